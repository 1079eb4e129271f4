using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "challenge_event_awards" table: an item (cnt of item_id) given for clearing mission
/// event_no of a challenge course.
/// </summary>
[Serializable]
public class ChallengeEventAwardData : DataBasis
{
	public readonly int id;
	public readonly int challenge_type;
	public readonly int event_no;
	public readonly int item_id;
	public readonly int cnt;

	private ChallengeEventAwardData(){}

	protected ChallengeEventAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
