/*
 * Drives a UI list of owned footballers. SetList replaces the backing list and callback and
 * rebuilds the list. SetListItem binds each row's PresentPlayerListPanel to the entry at the row's
 * index, and row results pass through CallbackGenerator to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;


public class PresentPlayerListGenerator: ListGenerator
{
	// Callback
	public delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private Callback callback;
	// Datas
	private List<OwnedFootballerData> dataList= new List<OwnedFootballerData>();
	
	public PresentPlayerListGenerator():base(false)
	{
		
	}
	
	public void SetList(OwnedFootballerData[] _list,Callback _callback)
	{
		dataList.Clear();
		dataList.AddRange(_list);
		callback=_callback;
		SetupList();
	}
	
	// リストの数取得
	protected override int GetListCount()
	{
		if(dataList != null){
			return dataList.Count;
		}

		return 0;
	}
	
	//リスト情報改新
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList==null){
			return;
		}
		UIListItem uii=(UIListItem)item;
		PresentPlayerListPanel plp=(uii.gameObject.GetComponent(typeof(PresentPlayerListPanel)) as PresentPlayerListPanel);
		if(plp!=null){
			plp.SetData(item.Index,dataList[item.Index],CallbackGenerator);
		}
		
	}	
	
	// Callback
	private void CallbackGenerator(int _index,OwnedFootballerData _data,int _result)
	{
		if(callback!=null){
			callback(_index,_data,_result);
		}
	}
	
	public void RemoveItem(OwnedFootballerData _data)
	{
		// Animation is skipped when removing the last entry. The row is removed before the data
		// entry, so both still share the index when it is used.
		bool isAnimation = dataList.IndexOf(_data) != dataList.Count - 1;
		int removeIndex = dataList.IndexOf(_data);
		
		list.RemoveItem(removeIndex, true, isAnimation);
		dataList.Remove(_data);
	}
	
	/// <summary>
	/// Returns true only when there were entries to clear.
	/// </summary>
	public bool ClearALL()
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
