using System;
using System.Runtime.Serialization;
using DataBase;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the "shop_items" table: a shop line-up entry, its prices in money, club money (game
/// points) and invitation points, the campaign money price, the sale flags and its icon; content is
/// what a purchase gives (shop_item_contents).
/// </summary>
[Serializable]
public class ShopItemData : DataBasis
{
	public readonly int id;
	public readonly ShopItemCategoryId category_id;
	public readonly string name;
	public readonly string description;
	public readonly int seq;
	public readonly string icon_id;
	public readonly int assetbundle_id;
	public readonly int money_price;
	public readonly int money_price_campaign;
	public readonly int game_point_price;
	public readonly int invitation_point_price;
	public readonly int sale_money;
	public readonly int sale_game_point;
	public readonly int sale_invitation_point;
	[NonSerialized]
	public ShopItemContentData[] content;

	private ShopItemData(){}

	protected ShopItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public static readonly string SHOP_BUNDLE_NAME = "shop{0}";

	public override void AfterSetup()
	{
		var list = new List<ShopItemContentData>();
		foreach (var data in ShopItemContentDataManager.AllData) {
			if (data.shop_item_id == id) {
				list.Add(data);
			}
		}
		list.Sort(delegate(ShopItemContentData a, ShopItemContentData b) { return a.id - b.id; });
		content = list.ToArray();
	}

	/// <summary>
	/// The icon from the locally stored shop bundle chosen by assetbundle_id; null when that bundle
	/// is not present.
	/// </summary>
	public Texture LoadIcon()
	{
		AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(string.Format(SHOP_BUNDLE_NAME, assetbundle_id));
		if (bundle == null) {
			return null;
		}
		return AssetBundleDownloader.Load(bundle, icon_id, typeof(Texture)) as Texture;
	}
}
