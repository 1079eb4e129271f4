/*
 * Holds owned footballers in a list shown as TradePlayerListPanel rows. Each panel's click result
 * reaches the caller through one stored callback, and RemoveItem and ClearALL change the data list
 * and the shown rows together.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradePlayerListGenerator : ListGenerator
{
	new public delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private	Callback	callback = null;
	private List<OwnedFootballerData> 	dataList = new List<OwnedFootballerData>();
	
	public TradePlayerListGenerator() : base(false) {}

	public void SetList(OwnedFootballerData[] _list,Callback _callback)
	{
		// SetList replaces the previous entries instead of adding to them.
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;
		
		SetupList();
	}
	
	// ダイアログ表示する項目数を取得.
	// Get the number of items to display the dialog
	protected override int GetListCount() {
		
		if(dataList != null)
		{
			return dataList.Count;
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null)
		{
			UIListItem	listItem = (UIListItem)item;
			TradePlayerListPanel panel = listItem.gameObject.GetComponent(typeof(TradePlayerListPanel)) as TradePlayerListPanel;
			if(panel != null)
			{
				// Rows are matched to entries by item.Index.
				panel.SetData(item.Index,dataList[item.Index],CallbackGenerator);
			}
		}
	}

	private void	CallbackGenerator(int _index,OwnedFootballerData _data,int _result)
	{
		if(callback != null)
		{
			callback(_index,_data,_result);
		}
	}
	public void	RemoveItem(OwnedFootballerData _data)
	{
		// The entry must be present. move is true unless it is the last one, so removing the first
		// of two passes index 0 with move true.
		bool move = !(dataList.IndexOf(_data) == (dataList.Count-1));
		int index = dataList.IndexOf(_data);
		
		list.RemoveItem(index,true,move);
		dataList.Remove(_data);
	}
	
	public bool	ClearALL()
	{
		if(dataList.Count > 0)
		{
			dataList.Clear();
			if(list != null)
			{
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
