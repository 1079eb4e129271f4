using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "legend_missions" table: a stage of a legend circle, its up to four missions
/// (legend_mission_types) and the item won.
/// </summary>
[Serializable]
public class LegendMissionsData : DataBasis
{
	public readonly int id;
	public readonly int legend_circle_id;
	public readonly int stage;
	public readonly int mission_type_id1;
	public readonly int mission_type_id2;
	public readonly int mission_type_id3;
	public readonly int mission_type_id4;
	public readonly int item_id;

	private LegendMissionsData(){}

	protected LegendMissionsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
