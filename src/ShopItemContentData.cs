using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "shop_item_contents" table: an item and its quantity inside one shop item.
/// </summary>
[Serializable]
public class ShopItemContentData : DataBasis
{
	public readonly int id;
	public readonly int shop_item_id;
	public readonly int item_id;
	public readonly int quantity;
	[NonSerialized]
	public ItemData itemData;

	private ShopItemContentData(){}

	protected ShopItemContentData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		itemData = ItemDataManager.Get(item_id);
	}
}
