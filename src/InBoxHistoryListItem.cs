/*
 * Fills one inbox history row from a history record whose fields arrive as strings, and forwards a
 * click on the row to the generator that created it. setView picks the name and icon by the
 * record's target type and adds one star per rarity level for PC footballers. It then sets the
 * reason text, the state labels and the dates. onClick_Received only works after setView, since it
 * uses the stored record and parent.
 */
using UnityEngine;
using Network;

public class InBoxHistoryListItem : MonoBehaviour {

	// Const
	public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";

	private enum Type
	{ 
		ITEM = 1,
		PC_FOOTBALLER = 2,
		BC_FOOTBALLER = 3,
		
	}


	public Renderer mImageRenderer;
	
	public Label mName;
	public Label mState;
	public Label mState2;
	public Label mDescription;
	public Label mDate;
	public Label mDate2;
	public LabelButton mButton;
	public GameObject starPrefab;

	private MessageGetUserBoxHistoryItems.InBoxHistoryItemData mItemData;
	private InBoxHistoryListGenerator mParent;

	public void Awake()
	{
	}


	public void setView(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData, InBoxHistoryListGenerator parent)
	{
		mItemData = itemData;
		mParent = parent;

		string name = null;

		// The numeric fields are parsed with int.Parse, which throws on text that is not an
		// integer; a target type other than 1, 2 or 3 leaves the name null and the image
		// unchanged.
		switch( int.Parse(itemData.target_type) )
		{
		case (int)Type.ITEM:
		{
			ItemData idata = ItemDataManager.Get( int.Parse(itemData.target_id) );
			if ( idata != null )
			{
				name = idata.name;
				// With a positive count, friend points use the points format and other items the
				// multiplier format, so a count of 5 gives the item name followed by x5.
				if ( int.Parse(itemData.cnt) > 0 )
				{
					if (idata.category_id == ItemCategoryId.FRIEND_POINT) {
						name = string.Format("{0} {1}点", idata.name, itemData.cnt);
					} else {
						name = string.Format("{0} x{1}", idata.name, itemData.cnt);
					}
				}

				mImageRenderer.material.mainTexture = idata.LoadIcon();
			}
		}
		break;
			
		case (int)Type.PC_FOOTBALLER:
		{
			name = itemData.name;
			PcFootballerData pfdata = PcFootballerDataManager.Get( int.Parse(itemData.target_id) );
			if ( pfdata != null )
			{
				RarityData rdata = RarityDataManager.Get( pfdata.rarity_id );

				int star = rdata.id;
				for ( int k=0; k<star; k++ )
				{
					GameObject go = Instantiate(starPrefab) as GameObject;
					go.transform.parent = this.transform;
					// Stars sit in a row 24 units apart, starting 295 units left of the row, so
					// the third star (k = 2) is at -247.
					go.transform.position = this.transform.position + new Vector3(-295.0f+(k*24.0f), -4.0f, -1.0f);
					go.layer = this.gameObject.layer;
				}
			}

			mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
		}
		break;

		case (int)Type.BC_FOOTBALLER:
		{
			name = itemData.name;

			mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
		}
		break;
		}

		mName.Text = name;

		string mtstr = itemData.send_club_name;
		mDescription.Text = InBoxScene.getFormatedText<string>("C_INBOX_LABEL_REASON_" + int.Parse(itemData.reason_id), mtstr);

		if( int.Parse(itemData.sell) == 1)
		{
			mState2.Text = TextDataManager.Change("C_PRESENT_SALE_RECEVIED");
		}else
		{
			mState2.Text = TextDataManager.Change("C_PRESENT_UPDATED_AT");
		}

		mState.Text = TextDataManager.Change("C_PRESENT_CREATED_AT");

		if( itemData.created_at != null) 
			mDate.Text = itemData.created_at;

		if (itemData.updated_at != null) 
			mDate2.Text = itemData.updated_at;

		// When received is 0, the second date label shows the received text instead of the update
		// date set above.
		if( int.Parse(itemData.received) == 0 )
		{
			mDate2.Text = string.Empty;
			mDate2.Text = TextDataManager.Change("C_PRESENT_RECEIVED");
		}

	}

	
	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);		
	}

	private Texture loadImage( string path )
	{
		Texture img = Resources.Load(path) as Texture;
		return img;
	}

}
