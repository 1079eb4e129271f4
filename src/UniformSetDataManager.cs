using DataBase;

/// <summary>
/// Ready-made uniform sets (set 1 is the default).
/// </summary>
public class UniformSetDataManager : ManagerBase<UniformSetDataManager, UniformSetData>
{
	public UniformSetDataManager() : base("uniform_sets", 1)
	{
	}
}
