/*
 * The same cover-flow panel for training items. Icons are built from
 * ItemData.RESOURCE_TEXTURE_PATH plus each item's image_id, and the category reported is
 * FOR_TRAINING.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class ItemTabPanelItem : ItemTabPanel
{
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

		public override void deleteItem(DataBasis itemData, int deleteCount)
		{
				ItemData deleteItem = (ItemData)itemData;
				// The item must be present in mItemList. When its count reaches zero it is removed
				// and the flow rebuilt with the selection moved back one, never below 0.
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
				// mItemList must hold the selected item, whose count is passed to the child
				// activator.
				mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
				gameObject.SetActive(true);
		}

		private void createCoverFlow(Dictionary<DataBasis, int>  itemList, int selectIndex)
		{
				createCoverFlow(itemList, (DataBasis itemData, out string iconPath, out string name, out int id) => {
						ItemData trainingItem = (ItemData)itemData;
						string itemIconPath = trainingItem.image_id;
						// The icon path is the resource texture path with image_id appended;
						// unlike the emblem panel, no further lookup is made.
						iconPath = ItemData.RESOURCE_TEXTURE_PATH + itemIconPath;
						name = trainingItem.name;
						id = trainingItem.id;
						return ;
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
				return ItemCategoryId.FOR_TRAINING;
		}
}
