/*
 * Shows an inventory item's icon, name, description and owned count, and handles using or selling
 * it. Using branches on category and id. Skill-ball, skill-spoit, level-up and status-reset items
 * open a player selection window. Ids 24 and 25 first send MessageGetItemExpRate and check a
 * GameStateManager flag. Other items are checked by isValidItem and then sent as a use request.
 * Each successful use ends by notifying the listener, removing one copy from the list and
 * decrementing the stored stack.
 */
using UnityEngine;
using Network;

/**
 * アイテムウィンドウ詳細用クラス
 */
public class ItemTabPanelChildItemDetail : ItemTabPanelChild
{
	/** アイコン表示用オブジェクト */
	public GameObject mImagePreview;
	/** アイコン表示用レンダラ */
	public Renderer mPreviewRenderer;
	/** アイテム名ラベル.*/
	public Label mItemName;
	/** アイテム説明ラベル.*/
	public Label mItemDesc;
	/** アイテム所持数ラベル */
	public Label mItemCount;
	/** ボタンを含んだゲームオブジェクト */
	public GameObject mButtonOkCancel;
	/** ボタンを含んだゲームオブジェクト */
	public GameObject mButtonOkCancelSale;


	/// <summary>
	/// A non-null value means an icon was already loaded, so setup skips reloading the texture;
	/// initialize and cleanupImagePreview reset it.
	/// </summary>
	public static GameObject sImagePreview = null;
	
	// 選手選択ウィンドウ
	public SelectPlayerWindow prefabSelectWindow;
	private SelectPlayerWindow objectSelectWindow;
	/**
	 * Class for callbacks.
	 */
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		void onCLickOk(ItemTabPanelChild itemTabPanelChild);
		void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}
	
	/**
	 * 初期化.
	 * @param panelManager   UIPanelManager.
	 */
	public override void initialize(UIPanelManager panelManager, ItemTabPanelChild.OnClickListenerBase onClickListener)
	{
		base.initialize(panelManager, onClickListener);
		
		sImagePreview = null;
	}
	
	/**
	 * 有効化.
	 * @param parent   親.
	 * @param itemData アイテム情報.
	 * @param skip     入力スキップ.
	 */
	public override void activate( ItemTabPanel parent, ItemData itemData, int count, bool skip=false )
	{
		if (mPanelManager == null)
		{
			return;
		}
		
		base.activate(parent, itemData, count, skip);

		mPanelManager.BringIn(GetComponent<UIPanel>());
		setup(itemData);

		// With skip set, the OK action runs immediately, without waiting for a button press.
		if(skip)
		{
			onCLickOk();
		}

	}
	
	/**
	 * セットアップ.
	 * @param itemData アイテム情報.
	 */
	private void setup( ItemData itemData )
	{
		if (itemData != null) {
			mImagePreview.transform.parent = GetComponent<UIPanel>().transform;
			GameStateManager.DeactivateChildren(mImagePreview);
			mImagePreview.SetActiveRecursively(true);
			
			// Only the first setup after a reset loads the icon. Later calls, including the redraw
			// after the selection window, keep the current texture.
			if (sImagePreview == null) {
				mPreviewRenderer.material.mainTexture = itemData.LoadIcon();
			}

			sImagePreview = mImagePreview;

			mItemName.Text = itemData.name;
			mItemDesc.Text = itemData.description;
			mItemCount.Text = ItemTabPanel.getFormatedText<int>(ItemConstants.ITEM_LABEL_OWNED_COUNT, mCurrentCount);

			GameObject buttonObj;
			// Unlike the avatar window, this shows the sell button for any item whose can_sell is
			// above zero.
			if( itemData.can_sell > 0 )
			{
				// can sell
				GameStateManager.DeactivateChildren(mButtonOkCancel, false);
				mButtonOkCancel.SetActiveRecursively(false);
				buttonObj = mButtonOkCancelSale;
			}
			else
			{
				// cannot sell
				GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
				mButtonOkCancelSale.SetActiveRecursively(false);
				buttonObj = mButtonOkCancel;
			}

			if (mParent.getSpecifiedItemId() > 0) {
				changeButtonLabel(buttonObj);
			}
		}
	}
	
	/**
	 * OKボタンを押した際の処理.
	 */
	public void onCLickOk()
	{
		ItemData itemData = mCurrentItemData;
		
		if(itemData.category_id == ItemCategoryId.SKILL_BALL || itemData.category_id == ItemCategoryId.SKILL_SPOIT)
		{
			//ボールが必要なやつ
			OpenSelectPlayerWindow(itemData);
		}
		else if(itemData.id == 24)
		{
			// The flag is checked inside the reply callback, so the decision waits until the rate
			// request has answered.
			new MessageGetItemExpRate(delegate(Network.Message message3)
			{

				// While the flag is set, the item is not used and only a fixed message dialog
				// appears.
				if(GameStateManager.bPlayerExpItem)
				{
					string message2 = "请在双倍时间结束后再使用该物品";
					DialogManager manager2 = DialogManager.Instance;
					manager2.CallAppliDialog( message2 , SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , null);
					
				}
				else
				{
					//経験値アップ
					mParent.sendUseItem(itemData.id,delegate(bool isSuccess) {
						string message = ItemTabPanel.getFormatedText<string>(ItemConstants.ITEM_MESSAGE_USED_OK, itemData.name);
						
						//追加.
						DialogManager manager = DialogManager.Instance;
						
						manager.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , delegate( Dialog dialog , int result ) { 
							
							// 使った場合
							if (mOnClickListener != null) {
								((OnClickListener)mOnClickListener).onCLickOk(this);
							}
							ItemTabPanelItem parent = (ItemTabPanelItem)mParent;
							parent.deleteItem(itemData, 1);
							GameStateManager.DecItemStack(itemData.id, 1);

						} );
						
					});
				}
				return true;
				
			}, null).Send();
		}
		else if(itemData.id == 25)
		{
			new MessageGetItemExpRate(delegate(Network.Message message3)
			                          {
				
				// Same flow as the id 24 branch, but gated by bTeamExpItem.
				if(GameStateManager.bTeamExpItem)
				{
					string message2 = "请在双倍时间结束后再使用该物品";
					DialogManager manager2 = DialogManager.Instance;
					manager2.CallAppliDialog( message2 , SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , null);
					
				}
				else
				{
					//チーム経験値アップ
					mParent.sendUseItem(itemData.id,delegate(bool isSuccess) {
						string message = ItemTabPanel.getFormatedText<string>(ItemConstants.ITEM_MESSAGE_USED_OK, itemData.name);
						
						//追加.
						DialogManager manager = DialogManager.Instance;
						
						manager.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , delegate( Dialog dialog , int result ) { 
							
							// 使った場合
							if (mOnClickListener != null) {
								((OnClickListener)mOnClickListener).onCLickOk(this);
							}
							ItemTabPanelItem parent = (ItemTabPanelItem)mParent;
							parent.deleteItem(itemData, 1);
							GameStateManager.DecItemStack(itemData.id, 1);

						} );
						
					});
				}
				return true;
				
			}, null).Send();
		}
		else if(itemData.category_id == ItemCategoryId.LEVEL_UP || itemData.category_id == ItemCategoryId.STATUS_RESET)
		{//選手選択からのみ反映のなるアイテム！！
			OpenSelectPlayerWindow(itemData);
		}else{

			//お腹いっぱいになってるアイテムはシステムで防ぐ
			if(!isValidItem(itemData))
			{
				// A blocked item shows the cannot-use warning and sends no request.
				string message = ItemTabPanel.getFormatedText<int>(ItemConstants.ITEM_MESSAGE_CANNOT_USE, 0);
				
				//追加.
				DialogManager manager = DialogManager.Instance;
				
				manager.CallAppliDialog( message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok , delegate( Dialog dialog , int result ) {});
				return;
			}
			
			
			//それ以外のアイテム
			mParent.sendUseItem(itemData.id,delegate(bool isSuccess) {
				string message = ItemTabPanel.getFormatedText<string>(ItemConstants.ITEM_MESSAGE_USED_OK, itemData.name);
				
				//追加.
				DialogManager manager = DialogManager.Instance;
				
				manager.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok , delegate( Dialog dialog , int result ) { 
					
					// 使った場合
					if (mOnClickListener != null) {
						((OnClickListener)mOnClickListener).onCLickOk(this);
					}
					// The listener is notified first; then one copy leaves the list and the stored
					// stack. mParent must be an ItemTabPanelItem for this cast.
					ItemTabPanelItem parent = (ItemTabPanelItem)mParent;
					parent.deleteItem(itemData, 1);
					GameStateManager.DecItemStack(itemData.id, 1);
					
				} );
				
			});
		}
	}
	
	/**
	 * キャンセルボタンを押した際の処理.
	 */
	public void onCLickCancel()
	{
		if (mParent.getSpecifiedItemId() > 0) {
			GameStateManager.GotoPrevScene();
		} else {
			mParent.backFromChild(0);
		}
	}

	/**
	 * 売却ボタンを押した際の処理.
	 */
	public void onCLickSale()
	{
		if (mOnClickListener != null) {
			((OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

	/**
	 * プレビュー用の画像オブジェクトを取得. ポップアップ間でのプレビューのやり取りを行うために使用.
	 * @return 画像のプレビュー用オブジェクト.
	 */
	public static GameObject getImagePreview()
	{
		return sImagePreview;
	}

	/**
	 * 画像情報をクリアします。
	 */
	public static void cleanupImagePreview()
	{
		sImagePreview = null;
	}

	/**
	 * アイテムがステータス上限を超えた場合に受取できないように
	 * @param itemData アイテムデータ
	 * @return 受け取れるアイテムか
	 */
	private bool isValidItem(ItemData itemData)
	{
		// Starts false, so categories not listed here are rejected. For example, a training item
		// with training_Point 5 and a maximum of 5 fails, while 4 passes. Missing user data allows
		// the item.
		bool result = false;
		
		UserData userData = GameStateManager.UserData.Value;
		
		if(userData == null)
			return true;
		
		if(itemData.category_id == ItemCategoryId.FOR_TRAINING)
		{
			if(userData.training_Point < userData.max_training_point)
			{
				result = true;
			}

		}
		else if(itemData.category_id == ItemCategoryId.FOR_MATCH)
		{
			if(userData.match_point < userData.max_match_point)
			{
				result = true;
			}

		}
		else if(itemData.category_id == ItemCategoryId.FOR_LEGEND)
		{
			if(userData.legend_point < userData.max_legend_point)
			{
				result = true;
			}
		}

		return result;
		
	}

	/**
	 * レベルアイテム使用選手選択ウィンドウ
	 * @param _item 選択アイテム情報
	 */
	private void OpenSelectPlayerWindow(ItemData _item)
	{
		if(_item == null)
			return;
		
		// 自分のオブジェクトを非表示
		GameStateManager.DeactivateChildren(gameObject, false);
		// This window is hidden while the selection window is open, and is shown again only if the
		// item was not used.
		gameObject.SetActiveRecursively(false);
		
		// 選手選択ウィンドウ
		objectSelectWindow = Instantiate(prefabSelectWindow) as SelectPlayerWindow;
		objectSelectWindow.Open(_item, CallbackSelectPlayerWindow);
	}
	private void CallbackSelectPlayerWindow(SelectPlayerWindow.Result _result, ItemData _item)
	{
		DebugTool.Log("CallbackSelectPlayerWindow");
		
		// When the item was used, one copy is removed and the listener is notified, and this panel
		// stays hidden.
		if(_result == SelectPlayerWindow.Result.Used)
		{
			ItemTabPanelItem parent = (ItemTabPanelItem)mParent;
			parent.deleteItem(_item, 1);
			GameStateManager.DecItemStack(_item.id, 1);
			
			if (mOnClickListener != null) {
				((OnClickListener)mOnClickListener).onCLickOk(this);
			}
		}
		else
		{//完了ではない場合
			// Otherwise this window reappears, and setup redraws it with the same item.
			GameStateManager.DeactivateChildren(gameObject, true);
			gameObject.SetActiveRecursively(true);
			
			setup(_item);//自分を再描画
		}
		
		//destroyする=closeボタンを押したのと一緒
		if(objectSelectWindow != null)
		{
			DebugTool.Log("Destroy");
			// The selection window is destroyed in both cases.
			Destroy(objectSelectWindow.gameObject);
			objectSelectWindow = null;
		}
	}
}
