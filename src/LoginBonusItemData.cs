using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "login_bonus_items" table: an item (amount of item_id) and/or a footballer given at a
/// login bonus level.
/// </summary>
[Serializable]
public class LoginBonusItemData : DataBasis
{
	public readonly int id;
	public readonly int level;
	public readonly int item_id;
	public readonly int amount;
	public readonly int footballer_id;

	private LoginBonusItemData(){}

	protected LoginBonusItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
