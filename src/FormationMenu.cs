/*
 * Fills a scroll list with formation names and reacts when the list snaps to an item. The snapped
 * position is mapped to a formation ID, which is applied to the shown team. The players are then
 * moved into position, and the player team is saved only when the ID differs from the old one.
 */
using System;
using UnityEngine;

public class FormationMenu: MonoBehaviour{
	public UIScrollList formation;
	public TeamManager teamManager;
	public GameObject itemPrefab;
	public Team playerTeam;

	// Use this for initialization
	void Start () {
		formation.AddItemSnappedDelegate(new UIScrollList.ItemSnappedDelegate(SelectFormation));
	}
	
	public void SelectFormation (IUIObject obj) {
		int num = formation.SnappedItem.Index;
		// List position is mapped through formationList to a one-based formation number, so an
		// entry of 5 becomes ID 4.
		num = teamManager.nowShowing.formationList[num]-1;

		int oldWestStrength = teamManager.nowShowing.SelectedFormationID;
		teamManager.nowShowing.SelectedFormationID = num;
		//手動選択時にフォーメーションIDを固定
		teamManager.nowShowing.originalFormationID=num;
		teamManager.nowShowing.DefineTheRole(num);
		teamManager.MoveToThePosition ();

		if (num != oldWestStrength){
			//フォーメーション変更の場合はデータを保存
			DebugTool.Log("Formation Change");
			playerTeam.SaveUserTeamData();
		}
	}

	public void AddFormation(int index){
		playerTeam = GameObject.Find ("Player Team").GetComponent<Team>();
		GameObject obj = GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		LabelListItem LItem = obj.GetComponent<LabelListItem>();
		// Formation data is looked up one-based, so index 0 reads entry 1.
		LItem.TextBuf = DataBase.ManagerBase<FormationDataManager,FormationData>.Get(index+1).name;
		formation.AddItem(obj);
	}
	public void ScrollTo(int index){
		formation.ScrollToItem(index, 0.1f);
	}
}
