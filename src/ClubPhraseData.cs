using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "club_phrases" table: a phrase a club profile comment is made of; category is the
/// slot (1 to 3) it can be chosen for.
/// </summary>
[Serializable]
public class ClubPhraseData : DataBasis
{
	public readonly int id;
	public readonly int category;
	public readonly string phrase;

	private ClubPhraseData(){}

	protected ClubPhraseData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
