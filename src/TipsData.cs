using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "tips" table: a loading tip (jp); no_apple 1 marks tips only shown when invitations are
/// enabled.
/// </summary>
[Serializable]
public class TipsData : DataBasis
{
	public readonly int id;
	public readonly int no_apple;
	public readonly string jp;

	private TipsData(){}

	protected TipsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
