using DataBase;

/// <summary>
/// Legend stages and their missions.
/// </summary>
public class LegendMissionsDataManager : ManagerBase<LegendMissionsDataManager, LegendMissionsData>
{
	public LegendMissionsDataManager() : base("legend_missions", 1)
	{
	}

	/// <summary>
	/// The stage of a circle; null when there is none.
	/// </summary>
	public static LegendMissionsData GetStageData(int circleId, int stage)
	{
		foreach (var data in AllData) {
			if (data.legend_circle_id == circleId && data.stage == stage) {
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// How many stages a circle has.
	/// </summary>
	public static int GetStageCnt(int circleId)
	{
		int count = 0;
		foreach (var data in AllData) {
			if (data.legend_circle_id == circleId) {
				count++;
			}
		}
		return count;
	}
}
