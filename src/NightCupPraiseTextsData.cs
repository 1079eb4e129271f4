using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "night_cup_praise_texts" table: like cup_praise_texts, for night cups.
/// </summary>
[Serializable]
public class NightCupPraiseTextsData : DataBasis
{
	public readonly int id;
	public readonly int phase_id;
	public readonly int min_rank;
	public readonly int max_rank;
	public readonly string text;

	private NightCupPraiseTextsData(){}

	protected NightCupPraiseTextsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
