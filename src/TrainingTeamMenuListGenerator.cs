/*
 * Fills the team-training scroll list. SetList stores the training states, rebuilds the array from
 * TacticalTrainingDataManager.MakeList(0) and calls SetupList. The ListGenerator overrides size
 * the list from that array and fill each row with its data and, if states are present, its state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using DataBase;

/// <summary>チーム強化メニューリスト</summary>
public class TrainingTeamMenuListGenerator : ListGenerator
{		
	/// <summary>チームトレーニング状態</summary>
	private Dictionary<int, TrainingTeamState> teamStates;
	/// <summary>リストのデータ</summary>
	private TacticalTrainingData[] dataList = new TacticalTrainingData[0];

	public TrainingTeamMenuListGenerator() : base(false) {
		
	}
    /// <summary>
	/// チーム状態込のリストを作成。
	/// １件も無いとSetListItemが呼ばれない為、１件は必ずデータが返る
	/// </summary>
	/// <param name="teamStates">Team states.</param>
	public void SetList(Dictionary<int, TrainingTeamState> teamStates)
	{
		this.teamStates  = teamStates;
		dataList = TacticalTrainingDataManager.MakeList(0);
		
		SetupList();
	}
	
	#region ListGenerator members
	/// <summary>
	/// dataList starts as an empty array, so the count is 0 until SetList runs.
	/// </summary>
	protected override int GetListCount() {
        return dataList.Length;
    }
    protected override void SetListItem(ref IUIListObject item) {
		int i = item.Index;
		TacticalTrainingData data = dataList[i];
		((IEZDragDrop)item).Data										= data.id;
		TrainingTeamMenuListItem listItem	= (TrainingTeamMenuListItem)item;
		listItem.UpdateView(data);
		if (this.teamStates != null) {
			// teamStates must contain every id in dataList; a missing id throws
			// KeyNotFoundException.
			TrainingTeamState state	= teamStates[data.id];
			listItem.UpdateView(state);
		}
    }
	#endregion
}
