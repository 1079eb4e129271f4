using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "gachas" table: a footballer in the line-up of a gacha group.
/// </summary>
[Serializable]
public class GachaData : DataBasis
{
	public readonly int id;
	public readonly int gacha_group_id;
	public readonly int seq;
	public readonly int pc_footballer_id;

	private GachaData(){}

	protected GachaData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
