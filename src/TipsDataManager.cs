using DataBase;

/// <summary>
/// Loading tips.
/// </summary>
public class TipsDataManager : ManagerBase<TipsDataManager, TipsData>
{
	public TipsDataManager() : base("tips", 1)
	{
	}
}
