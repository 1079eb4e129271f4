/*
 * Keeps the current inbox entries shown in a scroll list in step with a list of inbox data, and
 * routes a row's receive or sale click to one registered listener. addItems appends the data and
 * then creates one row per new entry, and SetListItem fills each row from the entry at the row's
 * index. removeItem and ClearALL change the data and the rows together so that indexes stay
 * aligned. Awake must run before the other methods, since it creates the data list.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;


public class InBoxListGenerator : ListGenerator {

    // interface ///////////////////////////////////////////////////////////

    public interface IOnInBoxListGeneratorListener {

		void onSelectedListItem(MessageGetUserBoxItems.InBoxItemData itemData);
		void onSelectedSaleListItem(MessageGetUserBoxItems.InBoxItemData itemData);
	}

    // members /////////////////////////////////////////////////////////////

    private List<MessageGetUserBoxItems.InBoxItemData> mInBoxItemDataList = null;
    private IOnInBoxListGeneratorListener mListener = null;


    // methods /////////////////////////////////////////////////////////////

    // constructor
    public InBoxListGenerator() : base(false)
    {
    }

    // Awake
    public override void Awake()
    {
        base.Awake ();
        mInBoxItemDataList = new List<MessageGetUserBoxItems.InBoxItemData>();
    }

    // set listener
    public void setOnInBoxListGeneratorListener(IOnInBoxListGeneratorListener listener)
    {
        mListener = listener;
    }

    // add items
    public void addItems(Dictionary<int, MessageGetUserBoxItems.InBoxItemData>.ValueCollection itemDatas)
    {
        // Appending first lets SetListItem find each new row's entry by its index.
        mInBoxItemDataList.AddRange(itemDatas);
        
        int itemDataCount = itemDatas.Count;
        for (int i = 0; i < itemDataCount; i++) {
            IUIListObject item = list.CreateItem(itemPrefab);
            SetListItem(ref item);
        }
    }

    // remove item
    public void removeItem(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // The removal animation is skipped only for the last entry in the list.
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
        InBoxListItem inBoxItem = (InBoxListItem)uiItem.gameObject.GetComponent(typeof(InBoxListItem));

        inBoxItem.setView(mInBoxItemDataList[item.Index], this);
    }

    public void onListItemSelected(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // Without a listener, both select methods do nothing.
        if (mListener != null) {
            mListener.onSelectedListItem( itemData );
        }
    }

	public void onListItemSelectedSale(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if (mListener != null) {
			mListener.onSelectedSaleListItem( itemData );
		}
	}

    public bool ClearALL()
    {
        // Returns false and leaves the rows alone when the data list is already empty; returns
        // true after clearing both.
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
