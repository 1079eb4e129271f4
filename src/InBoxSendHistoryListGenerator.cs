/*
 * Keeps send-history entries in a list that parallels the UI list rows. addItems appends data and
 * creates one row per entry, SetListItem binds each row to the entry with the same index, and
 * removeItem drops both. Row selections go to an optional listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Network;
using static Network.MessageGetUserBoxSendHistoryItems;

public class InBoxSendHistoryListGenerator : ListGenerator
{
	/// <summary>
	/// Entry positions must match row indexes in list, because SetListItem looks data up by
	/// item.Index.
	/// </summary>
	private List<InBoxSendHistoryItemData> mInBoxItemDataList;

	private IOnInBoxSendHistoryListGeneratorListener mListener;

	public InBoxSendHistoryListGenerator()
		: base( false )
	{
	}

	public override void Awake()
	{
		base.Awake();

		mInBoxItemDataList = new List<InBoxSendHistoryItemData>();
	}

	public void setOnInBoxSendHistoryListGeneratorListener( IOnInBoxSendHistoryListGeneratorListener listener )
	{
		mListener = listener;
	}

	public void addItems(Dictionary<int, InBoxSendHistoryItemData>.ValueCollection itemDatas)
	{
		// The data is appended before the rows are created, so each new row's index already has
		// its entry when SetListItem runs.
		mInBoxItemDataList.AddRange(itemDatas);

		int itemCount = itemDatas.Count;
		DebugTool.Log("setOnInBoxSendHistoryListGeneratorListener count:" + itemCount);

		for (int i = 0; i < itemCount; i++)
		{
			DebugTool.Log("setOnInBoxSendHistoryListGeneratorListener:" + i);
			IUIListObject item = list.CreateItem(itemPrefab);
			SetListItem(ref item);
		}
	}

	public void removeItem(InBoxSendHistoryItemData itemData)
	{
		// The removal animates unless the entry is the last one in the list.
		bool animation = !(mInBoxItemDataList.IndexOf(itemData) == (mInBoxItemDataList.Count - 1));

		int idx = mInBoxItemDataList.IndexOf(itemData);

		list.RemoveItem(idx, true, animation);

		mInBoxItemDataList.Remove(itemData);
	}

	public int getItemCount()
	{
		return mInBoxItemDataList.Count;
	}

	protected override int GetListCount()
	{
		return mInBoxItemDataList.Count;
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		UIListItem view = (UIListItem)item;

		InBoxSendHistoryListItem itemView = (InBoxSendHistoryListItem)view.gameObject.GetComponent(typeof(InBoxSendHistoryListItem));

		itemView.setView( mInBoxItemDataList[ item.Index ], this );
	}

	public void onListItemSelected( InBoxSendHistoryItemData itemData )
	{
		if( mListener != null )
		{
			mListener.onSelectedListItem( itemData );
		}
	}

	/// <summary>
	/// Returns true only if there was data to clear; when empty it returns false and leaves list
	/// alone.
	/// </summary>
	public bool ClearALL()
	{
		if (mInBoxItemDataList.Count > 0)
		{
			mInBoxItemDataList.Clear();

			if (list != null)
			{
				list.ClearList(true);
			}
			return true;
		}

		return false;
	}

	public interface IOnInBoxSendHistoryListGeneratorListener
	{
		void onSelectedListItem( InBoxSendHistoryItemData itemData );
	}
}
