using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "cup_praise_texts" table: the comment for finishing a cup phase (CupPhase) at a rank
/// in min_rank..max_rank; $cup_name and $rank_number are filled in by the caller.
/// </summary>
[Serializable]
public class CupPraiseTextsData : DataBasis
{
	public readonly int id;
	public readonly int phase_id;
	public readonly int min_rank;
	public readonly int max_rank;
	public readonly string text;

	private CupPraiseTextsData(){}

	protected CupPraiseTextsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
