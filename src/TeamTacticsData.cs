using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "team_tactics" table: for a formation (0-based index) and a Team.Roles value, the
/// field players (indices 0 to 9) that take the role, as a list like "0;3;5".
/// </summary>
[Serializable]
public class TeamTacticsData : DataBasis
{
	public readonly int id;
	public readonly int formation_id;
	public readonly int role_id;
	public readonly string actors;

	private TeamTacticsData(){}

	protected TeamTacticsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
