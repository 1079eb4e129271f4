using UnityEngine;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// Cover-flow tab for uniform items (field players' first, then keepers'). Its detail pane wears
/// the uniform; "sell" goes through the sale-confirm pane and, once sold, the sale-result pane.
/// </summary>
public class ItemTabPanelAvatar : ItemTabPanel, ItemTabPanelChildAvatarDetail.OnClickListener, ItemTabPanelChildAvatarSaleConfirm.OnClickListener
{
	public ItemTabPanelChildAvatarSaleConfirm mSaleConfirm;
	public ItemTabPanelChildAvatarSaleResult mSaleResult;

	public override void initialize(UIPanelManager panelManager, Camera uiCamera)
	{
		base.initialize(panelManager, uiCamera);
		mSaleConfirm.initialize(panelManager, this);
		mSaleResult.initialize(panelManager, this);
	}

	public override void activate(Dictionary<DataBasis, int> itemList)
	{
		if (mPanelManager == null) {
			return;
		}

		base.activate(itemList);
		createCoverFlow(itemList, 0);

		// 指定掲載アイテムの表示
		if (mSpecifiedItemId > 0) {
			StartCoroutine(forceSelectItem(mSpecifiedItemId));
		}
	}

	/// <summary>
	/// Same rule as the other tabs: at zero the entry goes and the cover flow is rebuilt with the
	/// selection one to the left, never below 0.
	/// </summary>
	public override void deleteItem(DataBasis itemData, int deleteCount)
	{
		base.deleteItem(itemData, deleteCount);
		if (!mItemList.ContainsKey(itemData)) {
			createCoverFlow(mItemList, Mathf.Max(0, mCoverFlow.SelectIndex - 1));
		}
	}

	public void onSelectedItem()
	{
		int itemId = onCoverFlowSelectedItem();
		ItemData itemData = ItemDataManager.Get(itemId);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
		gameObject.SetActive(true);
	}

	private void createCoverFlow(Dictionary<DataBasis, int> itemList, int selectIndex)
	{
		createCoverFlow(itemList, (DataBasis itemData, out string iconPath, out string name, out int id) => {
			ItemData avatarItem = (ItemData)itemData;
			iconPath = ItemData.RESOURCE_TEXTURE_PATH + avatarItem.image_id;
			name = avatarItem.name;
			id = avatarItem.id;
		}, selectIndex);
	}

	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		ItemData item = ItemDataManager.Get(coverFlowItemId);
		name = item.name;
		desc = item.description;
		count = mItemList[item];
	}

	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.AVATAR;
	}

	/// <summary>The detail pane's "sell" opens the sale-confirm pane for the same uniform.</summary>
	public override void onCLickSale(ItemTabPanelChild itemTabPanelChild)
	{
		ItemData itemData = itemTabPanelChild.CurrentItemData;
		mSaleConfirm.activate(this, itemData, CountOf(itemData), false);
	}

	/// <summary>Sold (the confirm pane has already dropped one): show the result.</summary>
	public void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild)
	{
		ItemData itemData = itemTabPanelChild.CurrentItemData;
		mSaleResult.activate(this, itemData, CountOf(itemData), false);
	}

	/// <summary>Not sold: back to the uniform's detail pane.</summary>
	public void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild)
	{
		ItemData itemData = itemTabPanelChild.CurrentItemData;
		mItemTabPanelChildActivator.activate(this, itemData, CountOf(itemData), false);
	}

	private int CountOf(ItemData itemData)
	{
		int count;
		return mItemList.TryGetValue(itemData, out count) ? count : 0;
	}
}
