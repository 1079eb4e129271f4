using System.Collections.Generic;
using DataBase;

/// <summary>
/// Opponents of the tactical drill matches.
/// </summary>
public class TrainingNpcMatchDataManager : ManagerBase<TrainingNpcMatchDataManager, TrainingNpcMatchData>
{
	public TrainingNpcMatchDataManager() : base("training_npc_matches", 1)
	{
	}

	/// <summary>
	/// Draws an opponent of the drill, weighted by possibility; null when the drill has none.
	/// </summary>
	public TrainingNpcMatchData GetRandom(int trainingId)
	{
		var list = new List<TrainingNpcMatchData>();
		int total = 0;
		foreach (var data in Dictionary.Values) {
			if (data.tactical_training_id == trainingId && data.possibility > 0) {
				list.Add(data);
				total += data.possibility;
			}
		}
		if (total == 0) {
			return null;
		}
		int value = UnityEngine.Random.Range(0, total);
		foreach (var data in list) {
			value -= data.possibility;
			if (value < 0) {
				return data;
			}
		}
		return list[list.Count - 1];
	}
}
