/*
 * Fills one row of the current inbox from an inbox record and forwards the row's receive and sale
 * clicks to the generator that created it. setView chooses the name, icon, position icon and stars
 * by the record's target type, removing the position icon or sale button where the type has no use
 * for them. It then sets the reason text and the stored date. Awake wires both buttons to this
 * component, and the click handlers only work after setView has stored the record and parent.
 */
using UnityEngine;
using Network;

public class InBoxListItem : MonoBehaviour {

	// Const
	public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";
	public static readonly string PLAYER_POSITION_ICON_F = "GUI/Position/uiTeamForward";
	public static readonly string PLAYER_POSITION_ICON_M = "GUI/Position/uiTeamFieldMidfielder";
	public static readonly string PLAYER_POSITION_ICON_D = "GUI/Position/uiTeamPositionDefense";
	public static readonly string PLAYER_POSITION_ICON_G = "GUI/Position/GKButton";

	public Renderer mImageRenderer;
    public GameObject mPositionIcon;
	public Label mName;
	public Label mDescription;
	public Label mDate;
	public LabelButton mButton;
	public LabelButton mSaleButton;
	public GameObject starPrefab;
	
	private MessageGetUserBoxItems.InBoxItemData mItemData;
	private InBoxListGenerator mParent;

    public void Awake()
    {
        mButton.scriptWithMethodToInvoke = this;
        mSaleButton.scriptWithMethodToInvoke = this;
    }


	public void setView(MessageGetUserBoxItems.InBoxItemData itemData, InBoxListGenerator parent)
	{
		mItemData = itemData;
		mParent = parent;

		string name = null;

		switch( itemData.target_type )
		{
		case MessageSellItem.ItemType.ITEM:
		{
            // Plain items have no position icon and no sale button, so both are destroyed; only
            // footballer rows keep the sale button.
            Destroy(mPositionIcon);
			ItemData idata = ItemDataManager.Get( itemData.target_id );
			if ( idata != null )
			{
				name = idata.name;
				// A positive count is appended: the friend-point item uses the points format and
				// any other item the multiplier format, so 3 of an item reads as its name followed
				// by x3.
				if ( itemData.cnt > 0 )
				{
					if (idata.category_id == ItemCategoryId.FRIEND_POINT) {
						name = string.Format("{0} {1}点", idata.name, itemData.cnt);
					} else {
						name = string.Format("{0} x{1}", idata.name, itemData.cnt);
					}
				}

				mImageRenderer.material.mainTexture = idata.LoadIcon();
			}

            Destroy(mSaleButton.gameObject);
		}
		break;
			
		case MessageSellItem.ItemType.PC_FOOTBALLER:
		{
			name = itemData.name;
			PcFootballerData pfdata = PcFootballerDataManager.Get( itemData.target_id );
			if ( pfdata != null )
			{
				RarityData rdata = RarityDataManager.Get( pfdata.rarity_id );

				// The rarity id is used directly as the star count; each star is parented to the
				// row and placed 24 units right of the previous one, the first at 295 units left.
				int star = rdata.id;
				for ( int k=0; k<star; k++ )
				{
					GameObject go = Instantiate(starPrefab) as GameObject;
						go.transform.parent = this.transform;
						go.transform.position = this.transform.position + new Vector3(-295.0f+(k*24.0f), -4.0f, -1.0f);
						go.layer = this.gameObject.layer;
				}
			}

			mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);

            // position icon
            if ( pfdata != null )
            {
            // When no footballer data is found, the position icon is kept with whatever texture it
            // already has; a position of Non destroys it.
            switch (pfdata.position_id)
            {
                case FootballerPositionType.FW:
                    mPositionIcon.renderer.material.mainTexture = loadImage(PLAYER_POSITION_ICON_F);
                    break;
                case FootballerPositionType.MF:
                    mPositionIcon.renderer.material.mainTexture = loadImage(PLAYER_POSITION_ICON_M);
                    break;
                case FootballerPositionType.DF:
                    mPositionIcon.renderer.material.mainTexture = loadImage(PLAYER_POSITION_ICON_D);
                    break;
                case FootballerPositionType.GK:
                    mPositionIcon.renderer.material.mainTexture = loadImage(PLAYER_POSITION_ICON_G);
                    break;
                case FootballerPositionType.Non:
                    Destroy(mPositionIcon);
                    break;
            }
            }
		}
		break;

		case MessageSellItem.ItemType.BC_FOOTBALLER:
		{
            Destroy(mPositionIcon);
            
            name = itemData.name;

			mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
		}
		break;
		}

		mName.Text = name;

		string mtstr = itemData.send_club_name;
		// The reason id selects the text key, so reason 3 uses C_INBOX_LABEL_REASON_3, and the
		// sending club's name is passed in for formatting.
		mDescription.Text = InBoxScene.getFormatedText<string>("C_INBOX_LABEL_REASON_" + (int)itemData.reason_id, mtstr);
		if( itemData.stored_at != null) 
			mDate.Text = itemData.stored_at;
	}

	
	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);		
	}

	public void onClick_Sale()
	{
        mParent.onListItemSelectedSale(mItemData);
	}

	private Texture loadImage( string path )
	{
		Texture img = Resources.Load(path) as Texture;
		return img;
	}

}
