/*
 * Defines in-app purchase shop rows and a manager that filters them by platform target and orders
 * them by seq. Each row can load its image from a local asset bundle; the bundle name comes from
 * the shared shop bundle format filled with assetbundle_id. Rows whose client_type is Both appear
 * for every target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class IapShopItemData : DataBase.DataBasis
{
    public enum Target
    {
        Both = 0,
        Iphone = 1,
        Android = 2
    }

	public readonly int id;
	public readonly string product_id;
	public readonly int item_id;
	public readonly string name;
	public readonly string description;
	public readonly int price_tier;
	public readonly int price;
	public readonly int quantity;
	public readonly int seq;
    public readonly string image_id;
    public readonly int client_type;
	public readonly int assetbundle_id;

    private IapShopItemData()
	{
	}

    protected IapShopItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

    /// <summary>
    /// Returns null when the bundle cannot be loaded locally or holds no texture named image_id.
    /// Nothing is logged in either case.
    /// </summary>
    public Texture LoadIcon()
    {
        AssetBundle bundle = null;
        Texture tex = null;

		bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (string.Format (ShopItemData.SHOP_BUNDLE_NAME, assetbundle_id));
		
        if (bundle != null)
        {
            tex = AssetBundleDownloader.Load(bundle, image_id, typeof(Texture)) as Texture;
        }

        return tex;
    }
}

public class IapShopItemDataManager : DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>
{

    public IapShopItemDataManager() : base("iap_shop_items", 1)
	{
	}
	
    /// <summary>
    /// With Both, every row is kept. Otherwise rows whose client_type equals the target or Both are
    /// kept. The result is sorted by ascending seq.
    /// </summary>
    public static IapShopItemData[] MakeList(IapShopItemData.Target _target = IapShopItemData.Target.Both)
	{
		var groups = new System.Collections.Generic.List<IapShopItemData>();
		
		foreach (var group in AllData)
		{
			if (!(group.client_type == (int)_target || _target == IapShopItemData.Target.Both || group.client_type == (int)IapShopItemData.Target.Both))
			{
				continue;
			}
			groups.Add(group);
		}

		// This compares by subtraction: seq 5 against seq 2 gives 3, so the seq-2 row goes first.
		// List.Sort is not stable, so rows with equal seq have no guaranteed relative order.
		groups.Sort(delegate(IapShopItemData a, IapShopItemData b)
		{
			return a.seq - b.seq;
		});

		return groups.ToArray();
	}
}
