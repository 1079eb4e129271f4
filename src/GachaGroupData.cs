/*
 * Defines a gacha group row with prices, text, an icon name and a gift flag, and a manager that
 * filters and searches the loaded rows. Icon loading builds a name from icon, adds a suffix for
 * the large size if asked, then reads it either from Resources under a fixed folder or from a
 * given asset bundle. Each manager lookup walks AllData in order and returns the first match.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class GachaGroupData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int category_id;
	public readonly int position_id;
	public readonly int init_price;
	public readonly int init_price_campaign;
	public readonly int price;
	public readonly int price_campaign;
	public readonly string name;
	public readonly string description;
	/// <summary>
	/// Unlike the other row fields, icon is not readonly, so it can be reassigned after load.
	/// </summary>
	public string icon;
	public readonly int gacha_eleven_id;
	public readonly int payment_item_id;
	public readonly int can_gift;

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/GachaIcon/";
	public static readonly string LARGE_ICON_POSTFIX = "_L";

	public GachaGroupData()
	{
	}

    protected GachaGroupData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

    public Texture LoadIcon(AssetBundle _bundle)
    {
        return LoadIcon(false, _bundle);
    }

    public Texture LoadLargeIcon(AssetBundle _bundle)
    {
		return LoadIcon(true, _bundle);
    }

    /// <summary>
    /// Example: icon "abc" with isLarge true and no bundle gives the Resources path
    /// "GUI/GachaIcon/abc_L". With a bundle the folder prefix is not added, and "abc_L" is loaded
    /// from the bundle. A missing texture is logged and null is returned.
    /// </summary>
    public Texture LoadIcon(bool isLarge, AssetBundle _bundle)
    {
        Texture result = null;

        string path = icon;
        if (isLarge)
        {
            path += LARGE_ICON_POSTFIX;
        }

        if (_bundle == null)
        {
            path = RESOURCE_TEXTURE_PATH + path;
            result = Resources.Load(path) as Texture;
        }
        else
        {
            result = AssetBundleDownloader.Load(_bundle, path, typeof(Texture)) as Texture;
        }

        if (result == null)
        {
            DebugTool.LogError("GachaGroupData#LoadIcon not found path=" + path);
        }

        return result;
    }
	
	public bool IsCanGift()
	{
		return can_gift != 0;
	}
}

public class GachaGroupDataManager : DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>
{
	
	public GachaGroupDataManager() : base("gacha_groups", 1)
	{
	}
	
    /// <summary>
    /// Keeps AllData order and drops a group when its id appears anywhere in exceptIds; an empty
    /// exceptIds keeps every group.
    /// </summary>
    public static GachaGroupData[] MakeList(int[] exceptIds)
	{
		var groups = new System.Collections.Generic.List<GachaGroupData>();

		foreach (var group in AllData)
		{
			bool flag = false;

			foreach (var id in exceptIds)
			{
				if (group.id == id)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				groups.Add(group);
			}
		}

		return groups.ToArray();
	}
    /// <summary>
    /// Returns the id of the first group in AllData whose category_id is 3, or 0 when there is
    /// none.
    /// </summary>
    public static int GetElevenGachaId()
    {
        var groups = new System.Collections.Generic.List<GachaGroupData>();

        foreach (var group in AllData)
        {
            if (group.category_id == 3)
            {
                return group.id;
            }
        }

        return 0;
    }
    public static GachaGroupData GetGachaGroupDataWithGroupId(int id)
    {
        foreach (var data in AllData)
        {
            if (data.id == id)
            {
                return data;
            }
        }
        return null;
    } 
}
