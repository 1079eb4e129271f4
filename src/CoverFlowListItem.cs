/*
 * Holds one list entry's values and applies them lazily. The setters only store a value and, for
 * Name and Image, raise a flag; Update then writes the name into a child SystemFontRenderer or
 * rebuilds the material. The icon is chosen from one of three data managers by m_nType and
 * item_id, so values set in the same frame take effect together.
 */
using UnityEngine;





public class CoverFlowListItem : MonoBehaviour {

	public long		m_nId;
	public int			m_nType;
	public string		m_strName;
	public string		m_strImage;
	
	// リストタイプ
	public static readonly int LIST_TYPE_ITEM = 1;	// アイテム
	public static readonly int LIST_TYPE_SHOP = 2;	// ショップ品物
	public static readonly int LIST_TYPE_IAP = 3;	// レア品物
	
	public int item_id;
	
	private bool		m_bUpdate = false;
	private bool		m_bUpdateImage = false;
	
	public Material		m_BaseMaterial;
	public Renderer		m_Renderer;

	/// <summary>
	/// アイテムの表示テクスチャ
	/// matrial取得する為読み出し専用
	/// </summary>
	public Texture ItemTexture{
		get{
			return m_Renderer.material.mainTexture;
		}
	}

	public void Id( long nId ){
		m_nId = nId;
	}
	
	public void Name( string strName ){
		m_strName = strName;
		m_bUpdate = true;
	}
	public void Image( string strImage ){
		m_strImage = strImage;

		m_bUpdateImage = true;
	}
	public void Type( int nType ){
		m_nType = nType;
	}

	public void SetItemID( int _id )
	{
		item_id = _id;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if( m_bUpdateImage ){

			// A fresh copy of m_BaseMaterial is made for each image change; if loading throws, the
			// copy is assigned with no texture.
			Material mat = new Material( m_BaseMaterial );
			try{
				Texture tex = null;
				
				tex = GetItemTexture();
				
				mat.mainTexture = tex;
				Resources.UnloadUnusedAssets();
			}
			catch{
				mat.mainTexture = null;
			}
			m_Renderer.material = mat;

			// リロードフラグを折る
			m_bUpdateImage = false;
		}
		if( m_bUpdate ){
			SystemFontRenderer font = gameObject.GetComponentInChildren<SystemFontRenderer>();
			if( font != null ){
				font.text = m_strName;
			}
			m_bUpdate = false;
		}
	}

	public Texture GetItemTexture()
	{
		// Falls back to the renderer's current texture when the type matches none of the three
		// values or no data entry exists for item_id.
		Texture tex = ItemTexture;

		if( m_nType == LIST_TYPE_ITEM )
		{
			ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
			if( itemData != null )
				tex = itemData.LoadIcon ();
		}
		else if( m_nType == LIST_TYPE_SHOP )
		{
			ShopItemData shopItemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(item_id);
			if( shopItemData != null )
				tex = shopItemData.LoadIcon ();
		}
		else if( m_nType == LIST_TYPE_IAP )
		{
			IapShopItemData iapShopItemData = DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>.Get(item_id);
			if( iapShopItemData != null )
				tex = iapShopItemData.LoadIcon ();
		}

		return tex;
	}



}
