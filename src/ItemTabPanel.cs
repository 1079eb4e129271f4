using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;

/// <summary>
/// One tab of the item screen (items, uniforms, emblems): its owned items in a cover flow with the
/// selected one's name, description and count, and the pane that opens for it. The tab wires its
/// panes to itself, so it is the listener of their buttons: OK on a used item goes back to the
/// list, and "sell" asks for confirmation and sells one.
/// </summary>
public abstract class ItemTabPanel : MonoBehaviour, ItemTabPanelChildItemDetail.OnClickListener, ItemTabPanelChildPlayerDetail.OnClickListener
{
	/// <summary>Gives the cover-flow icon path, name and id of one item.</summary>
	public delegate void CoverFlowItemSetup(DataBasis item, out string iconPath, out string name, out int id);

	public CoverFlowList mCoverFlow;
	public ItemTabPanelChild mItemTabPanelChildActivator;
	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	/// <summary>Background picture of the tab; the item screen's boot background uses the item tab's.</summary>
	public Texture mBgImage;

	protected UIPanelManager mPanelManager;
	protected Dictionary<DataBasis, int> mItemList;
	protected int mSpecifiedItemId;
	/// <summary>The scene a tab opened for one item was reached from.</summary>
	protected GameScene mPrevScene = GameScene.Top;

	/// <summary>Id and count the labels show; an id of -1 forces a refresh.</summary>
	private int mShownItemId = -1;
	private int mShownCount = -1;

	protected abstract ItemCategoryId getCategory();

	protected abstract void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count);

	public virtual void initialize(UIPanelManager panelManager, Camera uiCamera)
	{
		mPanelManager = panelManager;
		if (mCoverFlow != null) {
			mCoverFlow.m_Camera = uiCamera;
		}
		if (mItemTabPanelChildActivator != null) {
			mItemTabPanelChildActivator.initialize(panelManager, this);
		}
	}

	public void setSpecifiedItemId(int itemId)
	{
		mSpecifiedItemId = itemId;
	}

	public int getSpecifiedItemId()
	{
		return mSpecifiedItemId;
	}

	public void setPrevScene(GameScene scene)
	{
		mPrevScene = scene;
	}

	/// <summary>True while the panel manager shows one of the tabs' panes.</summary>
	public static bool queryActiveItemTabPanelChild(UIPanelManager panelManager)
	{
		UIPanelBase current = panelManager.CurrentPanel;
		return current != null && current.GetComponent<ItemTabPanelChild>() != null;
	}

	public static string getFormatedText<T>(string textKey, T value)
	{
		return string.Format(TextDataManager.Change(textKey), value);
	}

	/// <summary>Shows the tab with this item-to-count list; subclasses then build the cover flow.</summary>
	public virtual void activate(Dictionary<DataBasis, int> itemList)
	{
		DebugTool.Log("ItemTabPanel#activate category=" + getCategory() + " count=" + itemList.Count);
		mItemList = itemList;
		mShownItemId = -1;
		mPanelManager.BringIn(GetComponent<UIPanel>());
	}

	/// <summary>Lowers the item's count, dropping it at zero.</summary>
	public virtual void deleteItem(DataBasis itemData, int deleteCount)
	{
		int count;
		if (!mItemList.TryGetValue(itemData, out count)) {
			return;
		}
		if (count - deleteCount > 0) {
			mItemList[itemData] = count - deleteCount;
		} else {
			mItemList.Remove(itemData);
		}
	}

	/// <summary>Back from a pane to the list; selectOffset moves the selection (0 keeps it).</summary>
	public void backFromChild(int selectOffset)
	{
		mPanelManager.BringIn(GetComponent<UIPanel>());
		if (selectOffset != 0 && mCoverFlow.SelectIndex >= 0) {
			mCoverFlow.SelectIndex = Mathf.Max(0, mCoverFlow.SelectIndex + selectOffset);
		}
		mShownItemId = -1;
	}

	protected void createCoverFlow(Dictionary<DataBasis, int> itemList, CoverFlowItemSetup setup, int selectIndex)
	{
		Hashtable[] rows = new Hashtable[itemList.Count];
		int i = 0;
		foreach (DataBasis item in itemList.Keys) {
			string iconPath;
			string name;
			int id;
			setup(item, out iconPath, out name, out id);
			rows[i] = new Hashtable();
			rows[i].Add("Image", iconPath);
			rows[i].Add("Name", name);
			rows[i].Add("Id", id);
			rows[i].Add("Type", CoverFlowListItem.LIST_TYPE_ITEM);
			rows[i].Add("SetItemID", id);
			i++;
		}
		mCoverFlow.SetItem(typeof(CoverFlowListItem), rows);
		mCoverFlow.SelectIndex = selectIndex;
		mShownItemId = -1;
	}

	/// <summary>Id of the item under the cover flow's selection, -1 when there is none.</summary>
	private int getSelectedItemId()
	{
		Hashtable row = (mCoverFlow != null) ? mCoverFlow.SelectItemData as Hashtable : null;
		return (row != null) ? (int)row["Id"] : -1;
	}

	/// <summary>The selected item's id, for the tab's select button.</summary>
	protected int onCoverFlowSelectedItem()
	{
		Sound.PlaySe(ItemConstants.SE_ITEM_SELECTED);
		return getSelectedItemId();
	}

	/// <summary>Selects the given item once the cover flow is built and opens its pane.</summary>
	protected IEnumerator forceSelectItem(int itemId)
	{
		yield return null;
		for (int i = 0; i < mCoverFlow.Length / 2; i++) {
			Hashtable row = mCoverFlow.GetItem(i) as Hashtable;
			if (row != null && (int)row["Id"] == itemId) {
				mCoverFlow.SelectIndex = i;
				yield return null;
				SendMessage("onSelectedItem");
				yield break;
			}
		}
	}

	/// <summary>Keeps the labels on the selected item.</summary>
	protected virtual void Update()
	{
		if (mItemList == null) {
			return;
		}
		int itemId = getSelectedItemId();
		string name = string.Empty;
		string desc = string.Empty;
		int count = 0;
		if (itemId >= 0) {
			getNameAndDesc(itemId, out name, out desc, out count);
		}
		if (itemId == mShownItemId && count == mShownCount) {
			return;
		}
		mShownItemId = itemId;
		mShownCount = count;
		if (mItemName != null) mItemName.Text = name;
		if (mItemDesc != null) mItemDesc.Text = desc;
		if (mItemCount != null) mItemCount.Text = (itemId >= 0) ? getFormatedText<int>(ItemConstants.ITEM_LABEL_OWNED_COUNT, count) : string.Empty;
	}

	// ---- requests ---------------------------------------------------------------------------

	/// <summary>
	/// Uses one of the item. The callback runs only on success (the panes treat any call as done);
	/// a failure gets the network error dialog.
	/// </summary>
	public void sendUseItem(int itemId, Action<bool> callback)
	{
		new MessageUseItem(delegate(Message message) {
			MessageUseItem m = (MessageUseItem)message;
			if (!m.IsSuccess) {
				return false;
			}
			if (m.UserData != null) {
				GameStateManager.UpdateUserAndTutorial2Data(m.UserData);
			}
			if (callback != null) {
				callback(true);
			}
			return true;
		}, itemId).Send();
	}

	/// <summary>
	/// Sells one item or footballer. The callback runs only on success; the caller adds the price
	/// to the club money. A refusal or failure gets the network error dialog.
	/// </summary>
	public void sendSellItem(MessageSellItem.ItemType itemType, int id, Action<bool> callback)
	{
		new MessageSellItem(delegate(Message message) {
			if (!message.IsSuccess) {
				return false;
			}
			if (callback != null) {
				callback(true);
			}
			return true;
		}, itemType, id).Send();
	}

	/// <summary>
	/// Saves a new emblem (no uniform items given) or a new uniform. The callback gets whether the
	/// server took it, so the caller can roll back.
	/// </summary>
	public void SendSaveUserEmblemUniform(int emblemId, UniformItemSet fieldUniformItems, UniformItemSet keeperUniformItems, Action<bool> callback)
	{
		if (fieldUniformItems == null && keeperUniformItems == null) {
			UserData userData = (UserData)GameStateManager.UserData.Value.Clone();
			userData.emblem_id = emblemId;
			new MessageSaveUser(delegate(Message message) {
				if (callback != null) {
					callback(message.IsSuccess);
				}
				return message.IsSuccess;
			}, userData).Send();
			return;
		}
		new MessageSaveUserUniform(delegate(Message message) {
			MessageSaveUserUniform m = (MessageSaveUserUniform)message;
			if (m.IsSuccess && m.UserData != null) {
				GameStateManager.UserData.Value.tutorial2.CopyFrom(m.UserData.tutorial2);
			}
			if (callback != null) {
				callback(m.IsSuccess);
			}
			return m.IsSuccess;
		}, 0, fieldUniformItems, keeperUniformItems).Send();
	}

	// ---- pane buttons -----------------------------------------------------------------------

	/// <summary>The pane has used its item (or confirmed its player): back to the list, or to the
	/// screen this tab was opened from for one item.</summary>
	public virtual void onCLickOk(ItemTabPanelChild itemTabPanelChild)
	{
		if (mSpecifiedItemId > 0) {
			GameStateManager.GotoScene(mPrevScene);
		} else {
			backFromChild(0);
		}
	}

	/// <summary>Asks, then sells one of the pane's item and adds its price to the club money.</summary>
	public virtual void onCLickSale(ItemTabPanelChild itemTabPanelChild)
	{
		ItemData itemData = itemTabPanelChild.CurrentItemData;
		if (itemData == null) {
			return;
		}
		DialogManager dm = DialogManager.Instance;
		string confirm = itemData.name + "\n" + TextDataManager.Change("C_ITEM_LABEL_SALE_PRICE") + itemData.sell_price;
		dm.CallAppliDialog(confirm, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result) {
			if (result != (int)SystemDialog.Result.Yes) {
				return;
			}
			sendSellItem(MessageSellItem.ItemType.ITEM, itemData.id, delegate(bool isSuccess) {
				GameStateManager.UserDataAddGamePoint(itemData.sell_price);
				deleteItem(itemData, 1);
				GameStateManager.DecItemStack(itemData.id, 1);
				dm.CallAppliDialog(getFormatedText<string>(ItemConstants.ITEM_MESSAGE_SOLD_OK, itemData.name),
					SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog d, int r) {
					onCLickOk(itemTabPanelChild);
				});
			});
		});
	}
}
