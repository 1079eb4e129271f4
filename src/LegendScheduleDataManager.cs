using DataBase;

/// <summary>
/// Legend events.
/// </summary>
public class LegendScheduleDataManager : ManagerBase<LegendScheduleDataManager, LegendScheduleData>
{
	public LegendScheduleDataManager() : base("legend_schedules", 1)
	{
	}

	/// <summary>
	/// Like Get, but an unknown id (0 for "no event") gives null instead of the broken-data dialog.
	/// </summary>
	public static LegendScheduleData GetData(int id)
	{
		if (!ContainsId(id.ToString())) {
			return null;
		}
		return Get(id);
	}
}
