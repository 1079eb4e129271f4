/*
 * Item-tab panel for emblems: it shows owned emblem items in a cover flow whose icons come from
 * each item's linked EmblemData. It also keeps the count dictionary mItemList in step when items
 * are consumed, rebuilding the flow once an item runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class ItemTabPanelEmblem : ItemTabPanel
{
		public override void activate(Dictionary<DataBasis, int> itemList)
		{
				if (mPanelManager == null) {
						return;
				}

				// The base panel is activated before the flow is built. A positive
				// mSpecifiedItemId then jumps to that item through a coroutine.
				base.activate(itemList);
				createCoverFlow(itemList, 0);

				// 指定掲載アイテムの表示
				if (mSpecifiedItemId > 0) {
						StartCoroutine(forceSelectItem(mSpecifiedItemId));
				}
		}

		public override void deleteItem(DataBasis itemData, int deleteCount)
		{
				ItemData deleteItem = (ItemData)itemData;
				// The item must be present in mItemList. A count still above zero is just stored
				// back; at zero or below the entry is removed and the flow rebuilt one position
				// earlier, clamped at 0. For example, deleting at index 3 selects 2, and at index
				// 0 keeps 0.
				int nowCount = mItemList[deleteItem];
				nowCount -= deleteCount;

				if (nowCount > 0) {
						mItemList[deleteItem] = nowCount;
				} else {
						mItemList.Remove(deleteItem);

						int selectIndex = mCoverFlow.SelectIndex - 1;
						if (selectIndex < 0) {
								selectIndex = 0;
						}

						createCoverFlow(mItemList, selectIndex);
				}
		}

		public void onSelectedItem()
		{
				int itemId = onCoverFlowSelectedItem();
				ItemData itemData = ItemDataManager.Get(itemId);
				// The child activator receives the selected item's current count from mItemList.
				mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
				gameObject.SetActive(true);
		}

		private void createCoverFlow(Dictionary<DataBasis, int> itemList, int selectIndex)
		{
				createCoverFlow(itemList, (DataBasis itemData, out string iconPath, out string name, out int id) => {
						ItemData emblemItem = (ItemData)itemData;
						EmblemData emblemData = getEmblemData(emblemItem);

						// An emblem item with no EmblemData gets the base texture path with an
						// empty file name.
						string emblemIconPath = string.Empty;
						if (emblemData != null) {
								emblemIconPath = emblemData.icon;
						}

						iconPath = EmblemData.RESOURCE_TEXTURE_PATH + emblemIconPath;
						name = emblemItem.name;
						id = emblemItem.id;
						return ;
				}, selectIndex);
		}

		private EmblemData getEmblemData(ItemData itemData)
		{
				return EmblemDataManager.GetData(itemData);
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
				return ItemCategoryId.EMBLEM;
		}
}
