/*
 * Feeds a scroll list of owned footballers to pick as the target of an item. SetList stores the
 * footballers, the item and a caller callback, then builds the list. The base class asks for the
 * count and then binds each row, and each SelectPlayerPanel row gets its index, footballer, the
 * item and CallbackGenerator. Button presses in a row come back through CallbackGenerator to the
 * caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectPlayerListGenerator : ListGenerator
{
	public delegate void Callback(int _index, OwnedFootballerData _data, SelectPlayerState _result);

	private Callback callback = null;
	private ItemData useItem = null;
	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	/// <summary>
	/// Passes false to the ListGenerator constructor.
	/// </summary>
	public SelectPlayerListGenerator()
		: base(false)
	{
	}

	public void SetList(OwnedFootballerData[] _list, ItemData _item, Callback _callback)
	{
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;
		useItem = _item;
		SetupList();
	}

	/// <summary>
	/// Only replaces the data. The rows already built are not rebuilt or rebound here.
	/// </summary>
	public void Reload(OwnedFootballerData[] _list)
	{
		dataList.Clear();
		dataList.AddRange(_list);
	}

	protected override int GetListCount()
	{
		if(null != dataList)
		{
			return dataList.Count;
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if(null != dataList)
		{
			UIListItem listItem = (UIListItem)item;
			SelectPlayerPanel rc = listItem.gameObject.GetComponent(typeof(SelectPlayerPanel)) as SelectPlayerPanel;
			if(rc != null)
			{
				// item.Index must be within dataList, since the row is bound to the footballer at
				// that position.
				rc.SetData(item.Index, dataList[item.Index], useItem, CallbackGenerator);
			}
		}
	}

	private void CallbackGenerator(int _index, OwnedFootballerData _data, SelectPlayerState _result)
	{
		if(null != callback)
		{
			callback(_index, _data, _result);
		}
	}
	
	public void RemoveItem(OwnedFootballerData _data)
	{
		// 最後のアイテムだったら下矢印を表示しない
		bool isUpdateMode = !(dataList.IndexOf(_data) == (dataList.Count-1));
		
		int removeIndex = dataList.IndexOf(_data);
		// The row is removed by its index before the data, so the index is looked up while the
		// footballer is still in dataList.
		list.RemoveItem(removeIndex, true, isUpdateMode);
		dataList.Remove(_data);
	}

	/// <summary>
	/// Returns true only when there was data to clear. An empty list is left untouched, so later
	/// callbacks still reach nothing new.
	/// </summary>
	public bool ClearALL()
	{
		// カード詳細閉じたとき何も呼ばれないようにするため
		if(0 < dataList.Count)
		{
			dataList.Clear();
			if(null != list)
			{
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}

}
