using System.Collections.Generic;
using DataBase;

/// <summary>
/// Night cup awards.
/// </summary>
public class NightCupAwardDataManager : ManagerBase<NightCupAwardDataManager, NightCupAwardData>
{
	public NightCupAwardDataManager() : base("night_cup_awards", 1)
	{
	}

	/// <summary>
	/// The awards of a schedule in id order; with rank above 0 only those whose rank range holds it.
	/// </summary>
	public static NightCupAwardData[] GetAwards(int scheduleId, int rank = 0)
	{
		var list = new List<NightCupAwardData>();
		foreach (var data in AllData) {
			if (data.night_cup_schedule_id == scheduleId && (rank <= 0 || (data.min_rank <= rank && rank <= data.max_rank))) {
				list.Add(data);
			}
		}
		list.Sort(delegate(NightCupAwardData a, NightCupAwardData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
