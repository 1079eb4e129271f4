/*
 * Shows the sale confirmation for a uniform item. It reuses the avatar preview built by
 * ItemTabPanelChildAvatarDetail and lists the sale price and the club money after the sale.
 * Confirming sends the sale request and shows a result dialog; once that dialog closes, it adds
 * the money, removes one copy locally and notifies the listener.
 */
using UnityEngine;

/**
 * アバター売却確認ウィンドウ
 */
public class ItemTabPanelChildAvatarSaleConfirm : ItemTabPanelChild
{
	/** アイテム名ラベル*/
	public Label mItemName;
	/** アイテム説明ラベル*/
	public Label mItemDesc;
	/** 価格ラベル */
	public Label[] mItemPrices = new Label[2];
	
	/**
	 * Class for callbacks.
	 */
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild);
		void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild);
	}
	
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
		// Relies on the detail window having already built the preview; a null here would throw on
		// the next line.
		GameObject avatarPreview = ItemTabPanelChildAvatarDetail.getAvatarPreview();
		
		avatarPreview.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(avatarPreview);
		avatarPreview.SetActiveRecursively(true);
		
		ItemTabPanelChildAvatarDetail.animateAvatar(avatarPreview);
		
		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;
		
		// Index 0 shows the price and index 1 shows getClubMoney for that price, so the array
		// needs both entries.
		mItemPrices[0].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_PRICE") + itemData.sell_price;
		mItemPrices[1].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_CLUB_MONEY") + getClubMoney(itemData.sell_price);
		
	}

	/**
	 * 売却OKボタンを押した際の処理.
	 */
	public void onCLickSaleOK()
	{
		ItemData itemData = mCurrentItemData;
		
		// アイテム売却
		mParent.sendSellItem(Network.MessageSellItem.ItemType.ITEM,itemData.id,delegate(bool isSuccess) {
			string message = ItemTabPanel.getFormatedText<string>(ItemConstants.ITEM_MESSAGE_SOLD_OK, itemData.name);

			//追加.
			DialogManager manager = DialogManager.Instance;

			// The money, list and stack updates run in the dialog's close callback, so they happen
			// only after the user dismisses the sold message.
			manager.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , delegate( Dialog dialog , int result ) { 
				
				// クラブマネー加算
				setClubMoney(itemData.sell_price);
				
				// 売却した場合、データを一つ削除する.
				ItemTabPanelAvatar parent = (ItemTabPanelAvatar)mParent;
				// mParent must be an ItemTabPanelAvatar for this cast. Both the list entry and the
				// stored stack drop by one.
				parent.deleteItem(itemData, 1);
				GameStateManager.DecItemStack(itemData.id, 1);
				
				if (mOnClickListener != null) {
					((OnClickListener)mOnClickListener).onCLickSaleOK(this);
				}

			} );
		});
	}
	
	/**
	 * 売却キャンセルボタンを押した際の処理.
	 */
	public void onCLickSaleCancel()
	{
		if (mOnClickListener != null) {
			((OnClickListener)mOnClickListener).onCLickSaleCancel(this);
		}
	}
}
