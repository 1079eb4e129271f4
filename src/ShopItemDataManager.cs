using System.Collections.Generic;
using DataBase;

/// <summary>
/// The shop line-up.
/// </summary>
public class ShopItemDataManager : ManagerBase<ShopItemDataManager, ShopItemData>
{
	public ShopItemDataManager() : base("shop_items", 1)
	{
	}

	/// <summary>
	/// The entries of one shop tab, ordered by seq then id.
	/// </summary>
	public static ShopItemData[] MakeList(ShopItemCategoryId category)
	{
		var list = new List<ShopItemData>();
		foreach (var data in AllData) {
			if (data.category_id == category) {
				list.Add(data);
			}
		}
		list.Sort(delegate(ShopItemData a, ShopItemData b) { return (a.seq != b.seq) ? a.seq - b.seq : a.id - b.id; });
		return list.ToArray();
	}
}
