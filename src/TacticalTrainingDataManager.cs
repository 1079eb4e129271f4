using System.Collections.Generic;
using DataBase;

/// <summary>
/// Tactical team drills.
/// </summary>
public class TacticalTrainingDataManager : ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>
{
	public TacticalTrainingDataManager() : base("tactical_trainings", 1)
	{
	}

	/// <summary>
	/// The drills of one rank in id order; rank 0 lists them all.
	/// </summary>
	public static TacticalTrainingData[] MakeList(int rank)
	{
		var list = new List<TacticalTrainingData>();
		foreach (var data in AllData) {
			if (rank == 0 || data.rank_id == rank) {
				list.Add(data);
			}
		}
		list.Sort(delegate(TacticalTrainingData a, TacticalTrainingData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
