using DataBase;

/// <summary>
/// The footballers of the computer (NPC) clubs.
/// </summary>
public class NpcFootballerDataManager : ManagerBase<NpcFootballerDataManager, NpcFootballerData>
{
	public NpcFootballerDataManager() : base("npc_footballers", 1)
	{
	}
}
