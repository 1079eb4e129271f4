using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "training_npc_matches" table: a computer club a tactical drill's match can be played
/// against, with its weight (possibility).
/// </summary>
[Serializable]
public class TrainingNpcMatchData : DataBasis
{
	public readonly int id;
	public readonly int tactical_training_id;
	public readonly int possibility;
	public readonly int npc_club_id;

	private TrainingNpcMatchData(){}

	protected TrainingNpcMatchData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
