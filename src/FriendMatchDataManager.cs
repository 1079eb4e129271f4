using DataBase;

/// <summary>
/// Friend match kinds.
/// </summary>
public class FriendMatchDataManager : ManagerBase<FriendMatchDataManager, FriendMatchData>
{
	public FriendMatchDataManager() : base("friend_matches", 1)
	{
	}
}
