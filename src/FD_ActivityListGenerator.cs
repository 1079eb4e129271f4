//****************************************************************
/**
 * @file   FD_ActivityListGenerator.cs
 * @brief  FD_ActivityListGenerator
 */
//****************************************************************

//============================================================================
using UnityEngine;
using System;

//============================================================================
/**
 * @class FD_ActivityListGenerator
 * @brief アクティビティ履歴リスト生成クラス.
 */
public class FD_ActivityListGenerator : ListGenerator
{
	#region Variable

	/// <summary>
	/// Starts as an empty array, so the count is 0 before SetHistoryList is called.
	/// </summary>
	private ActivityData[] dataList = new ActivityData[0];
	
	private Callback callback = null;
	#endregion

	#region Constructor

	public FD_ActivityListGenerator() : base(false){}

	#endregion

	#region Method

	// ============================================== // 
	// 
	// @name    SetHistoryList
	// @brief   履歴リストを設定
	// @param   list
	// @param   callback
	// @return  なし
	//
	// ============================================== // 
	public void SetHistoryList( ActivityData[] _list, Callback _callback)
	{
		// Both the rows and the callback are stored before SetupList runs, so any row set up
		// during it reads the new data and callback.
		dataList = _list;
		callback = _callback;

		SetupList();
	}

	// ============================================== // 
	// 
	// @name    GetListCount
	// @brief   リスト件数を取得
	// @param   なし
	// @return  int
	//
	// ============================================== // 
	protected override int GetListCount(){
		// A null list passed to SetHistoryList counts as zero rows.
		if( dataList != null){
			return dataList.Length;
		}else{
			return 0;
		}
	}

	// ============================================== // 
	// 
	// @name    SetListItem
	// @brief   表示設定
	// @param   item
	// @return  なし
	//
	// ============================================== // 
	protected override void SetListItem(ref IUIListObject item){
		if( dataList != null){
			var component = (UIListItem)item;
			// Rows whose object has no FD_HistoryPanel are left as they are; item.Index picks the
			// matching entry in dataList.
			var history = component.gameObject.GetComponent<FD_HistoryPanel>();
			if(history != null){
				history.SetData( item.Index, dataList[ item.Index], CallbackHistoryListGenerator);
			}
		}
	}
	
	// ============================================== // 
	// 
	// @name    CallbackHistoryListGenerator
	// @brief   FD_HistoryPanelからのコールバック
	// @param   _index
	// @param   _data
	// @param   _stype
	// @return  なし
	//
	// ============================================== // 
	private void CallbackHistoryListGenerator(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE _stype){
		if(callback != null){
			// History rows carry only ActivityData, so the FriendData slot of the Callback is
			// passed as null.
			callback.Invoke(_index, null, _data, _stype);
		}
	}

	#endregion

	/// <summary>
	/// Has both a FriendData slot and an ActivityData slot; this generator always passes null for
	/// the FriendData one.
	/// </summary>
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
}
