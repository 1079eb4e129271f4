using DataBase;

/// <summary>
/// Computer (NPC) clubs.
/// </summary>
public class NpcClubDataManager : ManagerBase<NpcClubDataManager, NpcClubData>
{
	public NpcClubDataManager() : base("npc_clubs", 1)
	{
	}
}
