using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "legend_mission_types" table: the text of a mission type.
/// </summary>
[Serializable]
public class LegendMissionTypesData : DataBasis
{
	public readonly int id;
	public readonly string text;

	private LegendMissionTypesData(){}

	protected LegendMissionTypesData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
