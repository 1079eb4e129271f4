using DataBase;

/// <summary>
/// Second tutorial awards.
/// </summary>
public class Tutorial2AwardsDataManager : ManagerBase<Tutorial2AwardsDataManager, Tutorial2AwardsData>
{
	public Tutorial2AwardsDataManager() : base("tutorial2_awards", 1)
	{
	}
}
