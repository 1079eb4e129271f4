using DataBase;

/// <summary>
/// Contents of the shop items.
/// </summary>
public class ShopItemContentDataManager : ManagerBase<ShopItemContentDataManager, ShopItemContentData>
{
	public ShopItemContentDataManager() : base("shop_item_contents", 1)
	{
	}
}
