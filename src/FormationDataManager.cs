using DataBase;

/// <summary>
/// Formation names.
/// </summary>
public class FormationDataManager : ManagerBase<FormationDataManager, FormationData>
{
	public FormationDataManager() : base("formations", 1)
	{
	}
}
