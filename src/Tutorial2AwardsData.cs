using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "tutorial2_awards" table: an item (cnt of item_id) of the second tutorial.
/// </summary>
[Serializable]
public class Tutorial2AwardsData : DataBasis
{
	public readonly int id;
	public readonly int item_id;
	public readonly int cnt;

	private Tutorial2AwardsData(){}

	protected Tutorial2AwardsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
