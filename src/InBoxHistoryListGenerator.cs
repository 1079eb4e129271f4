/*
 * Keeps the inbox history entries shown in a scroll list in step with a list of history data, and
 * passes a selected row's data on to one registered listener. addItems appends the data and then
 * creates one row per new entry, and SetListItem fills each row from the entry at that row's
 * index. removeItem and ClearALL change the data list and the visible rows together, so row
 * indexes keep matching data positions. Awake must run before any other call, since it creates the
 * data list.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;


public class InBoxHistoryListGenerator : ListGenerator {

    // interface ///////////////////////////////////////////////////////////

    public interface IOnInBoxHistoryListGeneratorListener {

        void onSelectedListItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData);
    }

    // members /////////////////////////////////////////////////////////////

    private List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData> mInBoxItemDataList = null;
    private IOnInBoxHistoryListGeneratorListener mListener = null;


    // methods /////////////////////////////////////////////////////////////

    // constructor
    public InBoxHistoryListGenerator() : base(false)
    {
    }

    // Awake
    public override void Awake()
    {
        base.Awake ();
        mInBoxItemDataList = new List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
    }

    // set listener
    public void setOnInBoxHistoryListGeneratorListener(IOnInBoxHistoryListGeneratorListener listener)
    {
        mListener = listener;
    }

    // add items
    public void addItems(Dictionary<int, MessageGetUserBoxHistoryItems.InBoxHistoryItemData>.ValueCollection itemDatas)
    {
        // The data are appended before the rows are created, so SetListItem can read the new entry
        // at each new row's index.
        mInBoxItemDataList.AddRange(itemDatas);
        
        int itemDataCount = itemDatas.Count;
		DebugTool.Log("setOnInBoxHistoryListGeneratorListener count:" + itemDataCount);

        for (int i = 0; i < itemDataCount; i++) {
			DebugTool.Log("setOnInBoxHistoryListGeneratorListener:" + i);

            IUIListObject item = list.CreateItem(itemPrefab);
            SetListItem(ref item);
        }
    }

    // remove item
    public void removeItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        // Row removal is animated except for the last entry; with three entries, removing the
        // third passes false.
        bool animation = (mInBoxItemDataList.IndexOf(itemData) != mInBoxItemDataList.Count - 1);
        int itemIndex = mInBoxItemDataList.IndexOf(itemData);
        list.RemoveItem(itemIndex, true, animation);
        mInBoxItemDataList.Remove(itemData);
    }

    // get item count
    public int getItemCount()
    {
        return mInBoxItemDataList.Count;
    }

    // implement ListGenerator
    protected override int GetListCount()
    {
        return mInBoxItemDataList.Count;
    }

    // implement ListGenerator
    protected override void SetListItem(ref IUIListObject item)
    {
        UIListItem uiItem = (UIListItem)item;
        InBoxHistoryListItem inBoxItem = (InBoxHistoryListItem)uiItem.gameObject.GetComponent(typeof(InBoxHistoryListItem));

        inBoxItem.setView(mInBoxItemDataList[item.Index], this);
    }

    public void onListItemSelected(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        if (mListener != null) {
            mListener.onSelectedListItem( itemData );
        }
    }

    public bool ClearALL()
    {
        // An empty data list returns false and leaves the scroll list untouched; otherwise both
        // are cleared and true is returned.
        if (mInBoxItemDataList.Count > 0)
        {
            mInBoxItemDataList.Clear ();
            if (list != null)
            {
                list.ClearList (true);
            }
            return true;
        }
        return false;
    }

}
