using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "cup_awards" table: an item (cnt of item_id) or a footballer given to the ranks
/// min_rank..max_rank of a cup schedule, and where it is shown on the top panel.
/// </summary>
[Serializable]
public class CupAwardData : DataBasis
{
	public readonly int id;
	public readonly int cup_schedule_id;
	public readonly int min_rank;
	public readonly int max_rank;
	public readonly int item_id;
	public readonly int footballer_id;
	public readonly int cnt;
	public readonly SHOW_TOP show_top;

	private CupAwardData(){}

	protected CupAwardData(SerializationInfo info, StreamingContext context)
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
