using DataBase;

/// <summary>
/// Cup schedules, a row per cup phase.
/// </summary>
public class CupScheduleDataManager : ManagerBase<CupScheduleDataManager, CupScheduleData>
{
	public CupScheduleDataManager() : base("cup_schedules", 1)
	{
	}

	/// <summary>
	/// The row of a cup's phase; null when there is none.
	/// </summary>
	public static CupScheduleData GetData(int cupNumber, int phase)
	{
		foreach (var data in AllData) {
			if (data.cup_number == cupNumber && data.phase_number == phase) {
				return data;
			}
		}
		return null;
	}
}
