using DataBase;

/// <summary>
/// Legend mission texts.
/// </summary>
public class LegendMissionTypesDataManager : ManagerBase<LegendMissionTypesDataManager, LegendMissionTypesData>
{
	public LegendMissionTypesDataManager() : base("legend_mission_types", 1)
	{
	}

	/// <summary>
	/// The mission type; null for 0 or an unknown id.
	/// </summary>
	public static LegendMissionTypesData GetData(int id)
	{
		if (!ContainsId(id.ToString())) {
			return null;
		}
		return Get(id);
	}
}
