/*
 * Shows the final sale screen for a uniform item. It moves the shared avatar preview under this
 * panel, replays its pose and shows the club money from getClubMoney(0). Exit returns to the
 * previous scene when the panel was opened for a specific item, and otherwise goes back to the
 * item list.
 */
using UnityEngine;

/**
 * アバター売却完了ウィンドウ
 */
public class ItemTabPanelChildAvatarSaleResult : ItemTabPanelChild
{
	/** アイテム名ラベル*/
	public Label mItemName;
	/** アイテム説明ラベル*/
	public Label mItemDesc;
	/** クラブマネーラベル */
	public Label mClubMoney;
	
	/**
	 * 有効化.
	 * @param parent   親.
	 * @param itemData アイテム情報.
	 * @param skip     入力スキップ.
	 */
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if (mPanelManager == null)
		{
			return;
		}
		
		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());
		setup(itemData);
	}
	
	/**
	 * セットアップ.
	 * @param itemData アイテム情報.
	 */
	private void setup(ItemData itemData)
	{
		GameObject avatarPreview = ItemTabPanelChildAvatarDetail.getAvatarPreview();
		
		avatarPreview.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(avatarPreview);
		avatarPreview.SetActiveRecursively(true);
		
		ItemTabPanelChildAvatarDetail.animateAvatar(avatarPreview);
		
		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;
		// Passes 0 as the added amount, unlike the confirm window, which passes sell_price.
		mClubMoney.Text = TextDataManager.Change("C_ITEM_LABEL_CLUB_MONEY") + getClubMoney(0);
	}
	
	/**
	 * アイテム売却終了ボタンを押した際の処理.
	 */
	public void onCLickSaleExit()
	{
		if (mParent.getSpecifiedItemId() > 0) {
			GameStateManager.GotoPrevScene();
		} else {
			mParent.backFromChild(0);
		}
	}
}
