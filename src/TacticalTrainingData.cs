using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "tactical_trainings" table: a team drill, its formation, the supporters needed to
/// master it (target_point), its training point cost and the ranges of its rewards.
/// </summary>
[Serializable]
public class TacticalTrainingData : DataBasis
{
	public readonly int id;
	public readonly int rank_id;
	public readonly string name;
	public readonly string description;
	public readonly int formation_id;
	public readonly int target_point;
	public readonly int training_point;
	public readonly int experience;
	public readonly int max_experience;
	public readonly int game_point;
	public readonly int max_game_point;
	public readonly int supporter_cnt;
	public readonly int max_supporter_cnt;
	[NonSerialized]
	public TacticalTrainingRankData rankData;

	private TacticalTrainingData(){}

	protected TacticalTrainingData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		rankData = TacticalTrainingRankDataManager.Get(rank_id);
	}
}
