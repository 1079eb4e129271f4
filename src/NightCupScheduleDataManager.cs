using DataBase;

/// <summary>
/// Night cup schedules.
/// </summary>
public class NightCupScheduleDataManager : ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>
{
	public NightCupScheduleDataManager() : base("night_cup_schedules", 1)
	{
	}

	/// <summary>
	/// The row of a night cup's step. A cup with fewer steps answers with its first step for a step
	/// at or below START and with its last step above it; null for an unknown cup.
	/// </summary>
	public static NightCupScheduleData GetData(int cupNumber, int step)
	{
		NightCupScheduleData first = null;
		NightCupScheduleData last = null;
		foreach (var data in AllData) {
			if (data.cup_number != cupNumber) {
				continue;
			}
			if (data.phase_number == step) {
				return data;
			}
			if (first == null || data.phase_number < first.phase_number) {
				first = data;
			}
			if (last == null || data.phase_number > last.phase_number) {
				last = data;
			}
		}
		return (step <= (int)NightCupScheduleData.STEP.START) ? first : last;
	}

	public static NightCupScheduleData GetData(int cupNumber, NightCupScheduleData.STEP step)
	{
		return GetData(cupNumber, (int)step);
	}

	/// <summary>
	/// The first step of a night cup.
	/// </summary>
	public static NightCupScheduleData GetData(int cupNumber)
	{
		return GetData(cupNumber, NightCupScheduleData.STEP.START);
	}
}
