/*
 * Fills one row of the sent-presents history list from a server record and reports clicks on that
 * row back to the generator that owns it. setView must run first: it stores the record and the
 * parent, then picks the title, icon and rarity stars from the record's target_type. The date and
 * description labels are filled afterwards, whatever the type. onClick_Received later hands the
 * same stored record back to the parent.
 */
using UnityEngine;
using Network;

public class InBoxSendHistoryListItem : MonoBehaviour
{
	//externから
	public Renderer mImageRenderer;

	public Label mName;
	public Label mState;
	public Label mState2;
	public Label mDescription;
	public Label mDate;
	public Label mDate2;
	public LabelButton mButton;

	// 星用プレハブ
	public GameObject starPrefab;

	public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";

	private MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData mItemData;
	private InBoxSendHistoryListGenerator mParent;

	public void Awake()
	{
	}

	/// <summary>
	/// Values match the numeric target_type strings from the server; ITEM starts at 1, so the
	/// others are 2 and 3.
	/// </summary>
	private enum Type
	{
		ITEM = 1,
		PC_FOOTBALLER,
		BC_FOOTBALLER,
	}

	public void setView(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData, InBoxSendHistoryListGenerator parent)
	{
		mItemData = itemData;
		mParent = parent;
		
		string title = null;
		// int.Parse throws on a non-numeric target_type, and a number outside 1–3 falls to
		// default, which leaves title null and the icon unchanged.
		switch ((Type)int.Parse(itemData.target_type))
		{
			case Type.ITEM:
				//アイテムならマスタを引く
				ItemData data = (ItemData)DataBase.ManagerBase<ItemDataManager, ItemData>.Get(int.Parse(itemData.target_id));
				if (null != data)
				{
					//マスタに含まれるなら
					title = data.name;
					
					// A count of zero or less leaves the bare item name. With cnt "50", friend
					// points read "name 50点" and other items read "name x50".
					if (0 < int.Parse(itemData.cnt))
					{
						if (data.category_id == ItemCategoryId.FRIEND_POINT)
						{
							//フレンドポイントのみ【名前 50点】のようにする
							title = string.Format("{0} {1}点", data.name, itemData.cnt);
						}
						else
						{
							//フレンドポイント以外【名前 x50】のようにする
							title = string.Format("{0} x{1}", data.name, itemData.cnt);
						}
					}
					
					//画像の用意
					mImageRenderer.material.mainTexture = data.LoadIcon();
				}
				break;
			// The title for footballers comes from the record's own name field, not from master
			// data.
			case Type.PC_FOOTBALLER:
				//選手の場合
				title = itemData.name;
				
				//マスタから、その選手のレア度を求める
				PcFootballerData pcdata = (PcFootballerData)DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(int.Parse(itemData.target_id));
				
				if (null != pcdata)
				{
					//レア度マスタから
					RarityData Rdata = (RarityData)DataBase.ManagerBase<RarityDataManager, RarityData>.Get(pcdata.rarity_id);
					
					//星を表示する
					int num = Rdata.id;
					// One star per unit of the rarity record's id, each 24 units right of the
					// last. An id of 3 puts stars at x offsets -295, -271 and -247 from the row,
					// with z -1 so they draw in front.
					for (int n = 0; n < num; ++n)
					{
						GameObject star = Instantiate(starPrefab) as GameObject;
						star.transform.parent = transform;
						star.transform.position = transform.position + new Vector3(-295 + n * 24, -4, -1);
						// Stars take the row's layer so the same UI camera renders them.
						star.layer = gameObject.layer;
					}
				}
				
				mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
				
				break;
			case Type.BC_FOOTBALLER:
				//代表選手の場合は、取り急ぎ現状の選手と同じ画像にしておく
				title = itemData.name;
				mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
				
				//代表選手は星出さない
				break;
			default:
				//未考慮のアイテムは何も表示しない
				break;
		}
		
		//名前の設定
		mName.Text = title;
		
		//説明
		string club_name = itemData.receive_club_name;
		mDescription.Text = string.Format(TextDataManager.Change("C_INBOX_LABEL_SEND_USER"), club_name);
		
		//種類の文字列
		mState2.Text = TextDataManager.Change("C_PRESENT_SEND_CREATED_AT");
		
		//日付
		//updated_atでなく、created_atにしておく
		if (null != itemData.created_at)
		{
			// When created_at is null, mDate2 keeps whatever text it already had.
			mDate2.Text = itemData.created_at;
		}
	}

	//====
	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);
	}

	private Texture loadImage(string path)
	{
		Texture texture = Resources.Load(path) as Texture;
		return texture;
	}
}
