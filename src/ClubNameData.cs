using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "club_names" table: a word added to a hometown name to suggest a club name, as a
/// head (before) or centre (middle) part.
/// </summary>
[Serializable]
public class ClubNameData : DataBasis
{
	public readonly int id;
	public readonly TYPE type;
	public readonly string name;

	private ClubNameData(){}

	protected ClubNameData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public enum TYPE
	{
		HEAD = 1,
		CENTER = 2,
	}
}
