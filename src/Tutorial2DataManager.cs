using DataBase;

/// <summary>
/// Second tutorial steps.
/// </summary>
public class Tutorial2DataManager : ManagerBase<Tutorial2DataManager, Tutorial2Data>
{
	public Tutorial2DataManager() : base("tutorial2s", 1)
	{
	}
}
