using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "tactical_training_ranks" table: a rank of tactical drills; unlockCriteria is the
/// rank that must be mastered first (0 for none), isSecret hides a locked drill's details.
/// </summary>
[Serializable]
public class TacticalTrainingRankData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int unlockCriteria;
	public readonly bool isSecret;

	private TacticalTrainingRankData(){}

	protected TacticalTrainingRankData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
