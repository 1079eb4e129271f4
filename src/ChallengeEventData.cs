using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "challenge_events" table: mission event_no of a challenge course, its text and the
/// award shown for it (icon is the award's item id).
/// </summary>
[Serializable]
public class ChallengeEventData : DataBasis
{
	public readonly int id;
	public readonly int challenge_type;
	public readonly int event_no;
	public readonly string name;
	public readonly string description;
	public readonly string award_name;
	public readonly string icon;

	private ChallengeEventData(){}

	protected ChallengeEventData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
