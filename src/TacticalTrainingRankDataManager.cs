/*
 * Holds the tactical drill ranks, which TacticalTrainingData.AfterSetup fetches for each drill
 * through Get(rank_id).
 */
using DataBase;

/// <summary>
/// Tactical drill ranks.
/// </summary>
public class TacticalTrainingRankDataManager : ManagerBase<TacticalTrainingRankDataManager, TacticalTrainingRankData>
{
	public TacticalTrainingRankDataManager() : base("tactical_training_ranks", 1)
	{
	}
}
