using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "night_cup_awards" table: like cup_awards, for a night cup schedule.
/// </summary>
[Serializable]
public class NightCupAwardData : DataBasis
{
	public readonly int id;
	public readonly int night_cup_schedule_id;
	public readonly int min_rank;
	public readonly int max_rank;
	public readonly int item_id;
	public readonly int footballer_id;
	public readonly int cnt;
	public readonly SHOW_TOP show_top;

	private NightCupAwardData(){}

	protected NightCupAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Where the award is shown on the cup's top panel.
	/// </summary>
	public enum SHOW_TOP
	{
		NONE = 0,
		LEFT = 1,
		RIGHT = 2,
	}
}
