/*
 * Feeds owned footballer data into a ListGenerator list. SetList copies the array, stores the
 * callback and calls SetupList, and each row's PlayerListPanel is bound to the entry at its index.
 * Panel events pass through CallbackGenerator to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerListGenerator : ListGenerator
{
	// Call back.
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );
	/// <summary>
	/// Value 1 matches the result code that PlayerListPanel.OnClickInfoButton reports.
	/// </summary>
	public enum CallBackDefaultBtn { CALLP_HELP = 1 }

	Callback callback	= null;

	List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	public PlayerListGenerator()
	:base(false)
	{
	}

	public void SetList(OwnedFootballerData[] _list, Callback _callback)
	{
		dataList.Clear();
		dataList.AddRange(_list);

		callback = _callback;
		
		SetupList();
	}

	/// <summary>
	/// Replaces the data without calling SetupList or changing the callback.
	/// </summary>
	public void Reload(OwnedFootballerData[] _list)
	{
		dataList.Clear();
		dataList.AddRange(_list);
	}

	protected override int GetListCount()
	{
		return (dataList == null ? 0 : dataList.Count);
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null)
		{
			UIListItem uiListItem = item as UIListItem;
			PlayerListPanel playerPanel  =  uiListItem.gameObject.GetComponent(typeof(PlayerListPanel)) as PlayerListPanel;
			
			if (playerPanel != null)
			{
				// Panels get CallbackGenerator rather than the caller's delegate, so a later
				// SetList changes the callback without rebinding rows.
				playerPanel.SetData(item.Index, dataList[item.Index], CallbackGenerator, false);
			}
		}
	}

	void CallbackGenerator(int _index, OwnedFootballerData _data, int _result)
	{
		if(callback != null)
		{
			callback(_index, _data, _result);
		}
	}

	public void RemoveItem( OwnedFootballerData _data )
	{
		// resetItem is false only for the last entry: with 5 items, removing index 4 passes false,
		// and any other index passes true.
		bool resetItem = (dataList.IndexOf(_data) != dataList.Count - 1);	// 末尾の要素か？
		int index = dataList.IndexOf(_data);
		list.RemoveItem(index, true, resetItem);

		dataList.Remove(_data);
	}

	public bool ClearALL()
	{
		// Returns true only when there was data to clear; an empty list leaves the UI untouched.
		bool ret = false;
		if( 0 < dataList.Count ){
			dataList.Clear();
			if(list != null) {
				list.ClearList(true) ;
			}
			ret = true;
		}
		return ret;
	}
}
