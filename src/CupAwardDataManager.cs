using System.Collections.Generic;
using DataBase;

/// <summary>
/// Cup awards.
/// </summary>
public class CupAwardDataManager : ManagerBase<CupAwardDataManager, CupAwardData>
{
	public CupAwardDataManager() : base("cup_awards", 1)
	{
	}

	/// <summary>
	/// The awards of a schedule in id order; with rank above 0 only those whose rank range holds it.
	/// </summary>
	public static CupAwardData[] GetAwards(int scheduleId, int rank = 0)
	{
		var list = new List<CupAwardData>();
		foreach (var data in AllData) {
			if (data.cup_schedule_id == scheduleId && (rank <= 0 || (data.min_rank <= rank && rank <= data.max_rank))) {
				list.Add(data);
			}
		}
		list.Sort(delegate(CupAwardData a, CupAwardData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
