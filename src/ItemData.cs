/*
 * Defines item rows, including avatar clothing items, and a manager with lookups and asset checks.
 * Each item loads an icon from a locally stored asset bundle chosen by its category. Avatar items
 * can also load a texture from a separate bundle. They can write their part's ids into a uniform
 * item set or uniform appearance, picked from an array by avatar player type. The manager counts,
 * indexes and matches items by category or avatar part. Its two check methods try to load each
 * icon or avatar texture and log which ones are missing.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class ItemData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly ItemCategoryId category_id;
	public readonly string description;
	public readonly string image_id;
	public readonly int can_gift;
	public readonly int can_sell;
	public readonly int sell_price;
	public readonly ItemAvatarPartType avatar_part_type;
	public readonly PlayerAvatarType avatar_player_type;
	public readonly int avatar_shirt_id;
	public readonly int avatar_shirt_color_id;
	public readonly int avatar_pants_id;
	public readonly int avatar_pants_color_id;
	public readonly int avatar_socks_id;
	public readonly int avatar_socks_color_id;
	public readonly int avatar_shoes_id;
	public readonly int avatar_shoes_color_id;
	public readonly int avatar_gloves_id;
	public readonly int avatar_gloves_color_id;
	public readonly int avatar_number_id;
	/// <summary>
	/// Fills the icon bundle name format; texture_assetbundle_id below fills the avatar texture
	/// bundle format instead.
	/// </summary>
	public readonly int assetbundle_id;
	public readonly int texture_assetbundle_id;
	public readonly string texture_name;

	public static readonly string RESOURCE_TEXTURE_PATH = "Item/";
	/// <summary>
	/// {0} is filled with a bundle id, so item bundle id 7 gives "item7" and emblem bundle id 7
	/// gives "emblem7".
	/// </summary>
	public static readonly string ITEM_BUNDLE_NAME = "item{0}";
    public static readonly string EMBLEM_BUNDLE_NAME = "emblem{0}";

	public static readonly string AVATAR_ICON_BUNDLE_NAME = "avataricon{0}";
	public static readonly string AVATAR_TEXTURE_BUNDLE_NAME = "avatartexture{0}";

	private ItemData()
	{
	}

	protected ItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Overrides setup with an empty body and does not call the base AfterSetup.
	/// </summary>
	public override void AfterSetup()
	{
	}
	
	/// <summary>
	/// The category picks the bundle format: EMBLEM uses the emblem format, AVATAR uses the avatar
	/// icon format and every other category uses the item format, each filled with assetbundle_id.
	/// Example: an AVATAR item with assetbundle_id 3 loads bundle "avataricon3", then the texture
	/// named image_id. Returns null when the bundle or the texture is missing.
	/// </summary>
	public Texture LoadIcon()
	{
		DebugTool.Log (name + " LoadIcon()");
		
		AssetBundle bundle = null;
		Texture tex = null;
		switch (category_id) {
		case ItemCategoryId.EMBLEM:
			DebugTool.Log(string.Format(EMBLEM_BUNDLE_NAME, assetbundle_id));
			bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (string.Format (EMBLEM_BUNDLE_NAME, assetbundle_id));
			break;
		case ItemCategoryId.AVATAR:
			DebugTool.Log(string.Format(AVATAR_ICON_BUNDLE_NAME, assetbundle_id));
			bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (string.Format (AVATAR_ICON_BUNDLE_NAME, assetbundle_id));
			break;
		default:
			DebugTool.Log(string.Format(ITEM_BUNDLE_NAME, assetbundle_id));
			bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (string.Format (ITEM_BUNDLE_NAME, assetbundle_id));
			break;
		}
		
		if (bundle != null) {
			tex = AssetBundleDownloader.Load (bundle, image_id, typeof(Texture)) as Texture;
			DebugTool.Log("bundle.Load(" + image_id + ") " + (tex != null));
		}
		return tex;
	}
	
	/// <summary>
	/// Uses texture_assetbundle_id and texture_name rather than the icon fields. For example, 2
	/// loads bundle "avatartexture2". Returns null when the bundle or texture is missing.
	/// </summary>
	public Texture LoadTexture()
	{
		AssetBundle bundle = null;
		Texture tex = null;
		DebugTool.Log ("texture_assetbundle_id: "+texture_assetbundle_id);
		bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (string.Format (AVATAR_TEXTURE_BUNDLE_NAME, texture_assetbundle_id));
		DebugTool.Log ("LoadTexture: "+texture_name);
		if (bundle != null) {
			
			tex = AssetBundleDownloader.Load (bundle, texture_name, typeof(Texture)) as Texture;
		}
		return tex;
	}

	/// <summary>
	/// Picks the set whose index equals avatar_player_type's numeric value, so that value must be a
	/// valid index into itemsets or the indexing throws.
	/// </summary>
	public void SetUniformItem(ref UniformItemSet[] itemsets)
	{
		var player_type = avatar_player_type;
		var itemset = itemsets[(int)player_type];
		SetUniformItem(ref itemset);
	}
	
	/// <summary>
	/// Throws for non-avatar items and for any part type other than the five handled. Otherwise it
	/// stores this item's own id in the slot for its part; for example, a SOCKS item with id 40
	/// sets socks_item_id to 40.
	/// </summary>
	public void SetUniformItem(ref UniformItemSet itemset)
	{
		if (category_id != ItemCategoryId.AVATAR)
		{
			throw new Exception("not avatar id=" + id);
		}
		switch (avatar_part_type)
		{
		default:
			throw new Exception("wrong avatar_part_type=" + avatar_part_type + " id=" + id);
		case ItemAvatarPartType.SHIRT:
			itemset.shirt_item_id = id;
			break;
		case ItemAvatarPartType.TROUSERS:
			itemset.pants_item_id = id;
			break;
		case ItemAvatarPartType.SOCKS:
			itemset.socks_item_id = id;
			break;
		case ItemAvatarPartType.SHOES:
			itemset.shoes_item_id = id;
			break;
		case ItemAvatarPartType.GLOVE:
			itemset.gloves_item_id = id;
			break;
		}
	}
	
	/// <summary>
	/// Picks the uniform whose index equals avatar_player_type's numeric value, so that value must
	/// be a valid index into uniforms or the indexing throws.
	/// </summary>
	public void SetupUniform(ref UniformAvatarInfomation[] uniforms)
	{
		var player_type = avatar_player_type;
		var uniform = uniforms[(int)player_type];
		SetupUniform(ref uniform);
	}
	
	/// <summary>
	/// Throws in the same cases as SetUniformItem. Otherwise it copies the design and color ids of
	/// this item's part; a shirt item also sets number_id.
	/// </summary>
	public void SetupUniform(ref UniformAvatarInfomation uniform)
	{
		if (category_id != ItemCategoryId.AVATAR)
		{
			throw new Exception("not avatar id=" + id);
		}
		switch (avatar_part_type)
		{
		default:
			throw new Exception("wrong avatar_part_type=" + avatar_part_type + " id=" + id);
		case ItemAvatarPartType.SHIRT:
			uniform.shirt_id = avatar_shirt_id;
			uniform.shirt_color_id = avatar_shirt_color_id;
			uniform.number_id = avatar_number_id;
			break;
		case ItemAvatarPartType.TROUSERS:
			uniform.pants_id = avatar_pants_id;
			uniform.pants_color_id = avatar_pants_color_id;
			break;
		case ItemAvatarPartType.SOCKS:
			uniform.socks_id = avatar_socks_id;
			uniform.socks_color_id = avatar_socks_color_id;
			break;
		case ItemAvatarPartType.SHOES:
			uniform.shoes_id = avatar_shoes_id;
			uniform.shoes_color_id = avatar_shoes_color_id;
			break;
		case ItemAvatarPartType.GLOVE:
			uniform.gloves_id = avatar_gloves_id;
			uniform.gloves_color_id = avatar_gloves_color_id;
			break;
		}
	}
}

public class ItemDataManager : DataBase.ManagerBase<ItemDataManager, ItemData>
{
	public ItemDataManager() : base("items", 1)
	{
	}

	/// <summary>
	/// Overrides setup with an empty body and does not call the base AfterSetup.
	/// </summary>
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Calls LoadIcon on every item, so every icon bundle is loaded as it goes. Each miss is
	/// numbered from 0 and added to one warning. The summary shows the number of misses over the
	/// total row count.
	/// </summary>
	public static void CheckIconData()
	{
		DebugTool.Log("check item icon");
		
		var no_data = 0;
		var no_data_name = string.Empty;
		
		foreach (var data in AllData)
		{
			var icon = data.LoadIcon ();
			if (icon == null)
			{
				no_data_name += no_data + " No IconData id:" + data.id + " item name: " + data.name + " file name: " + data.image_id + "\n";
				no_data++;
			}
		}
		
		if (no_data > 0)
		{
			DebugTool.LogWarning(no_data_name);
		}
		DebugTool.Log("no icon data " + no_data + "/" + AllData.Count);
	}
	
	/// <summary>
	/// Checks only avatar items whose part type is one of the five handled. Other items keep an
	/// empty path and are skipped, but they still count in the total. The path is the part's name
	/// format filled with its design and color ids, loaded from Resources under Character/Textures.
	/// </summary>
	public static void CheckTextureData()
	{
		DebugTool.Log("check item texture");
		
		var no_data = 0;
		var no_data_name = string.Empty;
		
		foreach (var data in AllData)
		{
			if (data.category_id != ItemCategoryId.AVATAR)
			{
				continue;
			}
			
			var texture_path = string.Empty;
			
			switch (data.avatar_part_type)
			{
			case ItemAvatarPartType.SHIRT:
				// The cast to PlayerAvatar.PlayerType works only if the two enums share numeric
				// values.
				texture_path = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Shirt, (PlayerAvatar.PlayerType)data.avatar_player_type), data.avatar_shirt_id, data.avatar_shirt_color_id);
				break;
			case ItemAvatarPartType.TROUSERS:
				texture_path = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Pants, (PlayerAvatar.PlayerType)data.avatar_player_type), data.avatar_pants_id, data.avatar_pants_color_id);
				break;
			case ItemAvatarPartType.SOCKS:
				texture_path = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Socks, (PlayerAvatar.PlayerType)data.avatar_player_type), data.avatar_socks_id, data.avatar_socks_color_id);
				break;
			case ItemAvatarPartType.SHOES:
				texture_path = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Shoes, (PlayerAvatar.PlayerType)data.avatar_player_type), data.avatar_shoes_id, data.avatar_shoes_color_id);
				break;
			case ItemAvatarPartType.GLOVE:
				texture_path = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Gloves, (PlayerAvatar.PlayerType)data.avatar_player_type), data.avatar_gloves_id, data.avatar_gloves_color_id);
				break;
			}
			
			if (!string.IsNullOrEmpty(texture_path))
			{
				var texture = Resources.Load("Character/Textures/" + texture_path) as Texture2D;
				
				if (texture == null)
				{
					no_data_name += no_data + " No TextureData id:" + data.id + " item name: " + data.name + " file name: " + texture_path + "\n";
					no_data++;
				}
			}
		}
		
		if (no_data > 0)
		{
			DebugTool.LogWarning(no_data_name);
		}
		DebugTool.Log("no texture data " + no_data + "/" + AllData.Count);
	}

	/// <summary>
	/// Counts the rows whose category_id equals the given category; returns 0 when none match.
	/// </summary>
	public static int GetItemCountFromCategoryID(ItemCategoryId eItemCategoryID)
	{
		int nCount = 0;

		foreach (var data in AllData)
		{
			if (data.category_id == eItemCategoryID)
			{
				nCount++;
			}
		}
		
		return nCount;
	}

	/// <summary>
	/// nIndex is zero-based among items of this category, in AllData order, so index 1 returns the
	/// second such item. A negative or too-large index returns null.
	/// </summary>
	public static ItemData GetItemFromCategoryID(ItemCategoryId eItemCategoryID, int nIndex)
	{
		int nCount = 0;
		
		foreach (var data in AllData)
		{
			if (data.category_id == eItemCategoryID)
			{
				if (nCount == nIndex)
				{
					return data;
				}

				nCount++;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Compares part and player type as ints across two enum types, then checks the design and
	/// color ids held in that part's own fields; the first full match wins. For a part outside the
	/// five handled, it returns null at the first row whose part and player type match.
	/// </summary>
	public static ItemData GetAvatarItemData(PlayerAvatar.BodyPart _part, PlayerAvatar.PlayerType _playerType, int _design_id, int _color_id)
	{
		//_part = 選手の採寸項目
		//_playerType = 選手のplayer_type
		//_design_id = 採寸項目の_design_id（_part=Shirtならshirt_id、_part=Pantsならpants_id…と考えて下さい）
		//_color_id = 採寸項目の_color_id（_part=Shirtならshirt_color_id、_part=Pantsならpants_color_id…と考えて下さい）

		foreach (var data in AllData)
		{
			if ((int)_part == (int)data.avatar_part_type && (int)_playerType == (int)data.avatar_player_type)
			{
				if (_part == PlayerAvatar.BodyPart.Shirt)
				{//上半身
					if (_design_id == data.avatar_shirt_id && _color_id == data.avatar_shirt_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Pants)
				{//下半身
					if (_design_id == data.avatar_pants_id && _color_id == data.avatar_pants_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Socks)
				{//靴下
					if (_design_id == data.avatar_socks_id && _color_id == data.avatar_socks_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Shoes)
				{//スパイク
					if (_design_id == data.avatar_shoes_id && _color_id == data.avatar_shoes_color_id)
					{
						return data;
					}
				}
				else if (_part == PlayerAvatar.BodyPart.Gloves)
				{//グローブ
					if (_design_id == data.avatar_gloves_id && _color_id == data.avatar_gloves_color_id)
					{
						return data;
					}
				}
				else
				{
					return null;
				}
			}
		}
		
		return null;
	}
}
