using UnityEngine;
using System;

/// <summary>
/// Feeds search results to the list; each row is an FD_SearchPanel.
/// </summary>
public class FD_SearchListGenerator : ListGenerator
{
	/// <summary>
	/// Callback
	/// </summary>
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
	private Callback callback;
	
	// リストに表示するデータのインスタンス.
	private FriendData[] dataList = new FriendData[0];
	
	/// <summary>
	/// Initializes a new instance of the <see cref="FD_SearchListGenerator"/> class.
	/// </summary>
	public FD_SearchListGenerator() : base (false) {}
	
	/// <summary>
	/// Sets the list of search.
	/// </summary>
	/// <param name="_list">_list.</param>
	public void SetSearchList(FriendData[] _list, Callback _callback)
	{
		// A null list is allowed and counts as empty.
		dataList = _list;
		callback = _callback;

		SetupList();
	}
	
	/// <summary>
	/// Gets the count of the list.
	/// </summary>
	/// <returns>The list count.</returns>
	protected override int GetListCount ()
	{
		if (dataList != null)
		{
			return dataList.Length;
		}
		return 0;
	}
	
	/// <summary>
	/// Sets the list item.
	/// </summary>
	/// <param name="item">Item.</param>
	protected override void SetListItem (ref IUIListObject item)
	{
		if (dataList != null)
		{
			var info = ((UIListItem)item).gameObject;
			
			FD_SearchPanel panel = info.gameObject.GetComponent<FD_SearchPanel>();
			if (panel != null)
			{
				// item.Index is used directly, so it must stay within the list set by the latest
				// SetSearchList.
				panel.SetData(item.Index, dataList[item.Index], CallbackSearchListGenerator);
			}
		}
	}

	private void CallbackSearchListGenerator(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if (callback != null)
		{
			// Search rows have no activity data, so null is always passed for it.
			callback(_index, _data, null, _stype);
		}
	}
}
