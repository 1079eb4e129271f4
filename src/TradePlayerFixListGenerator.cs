/*
 * Copies an owned footballer array into a list and shows it as rows of TradePlayerFixListPanel,
 * passing each panel's callback result on to one caller-supplied callback. RemoveItem and ClearALL
 * keep the data list and the displayed rows in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradePlayerFixListGenerator : ListGenerator
{
	new public delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private	Callback	callback = null;
	private List<OwnedFootballerData> 	dataList = new List<OwnedFootballerData>();
	
	public TradePlayerFixListGenerator() : base(false) {}

	public void SetList(OwnedFootballerData[] _list,Callback _callback)
	{
		// Clearing before AddRange makes each SetList call replace the previous entries instead of
		// appending to them.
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
			TradePlayerFixListPanel panel = listItem.gameObject.GetComponent(typeof(TradePlayerFixListPanel)) as TradePlayerFixListPanel;
			if(panel != null)
			{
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
		// _data must be in the list. move is false only when it is the last entry, so removing the
		// third of three passes index 2 with move false.
		bool move = !(dataList.IndexOf(_data) == (dataList.Count-1));
		int index = dataList.IndexOf(_data);
		
		list.RemoveItem(index,true,move);
		dataList.Remove(_data);
	}
	
	/// <summary>
	/// Returns false without touching the displayed list when there are no entries.
	/// </summary>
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
