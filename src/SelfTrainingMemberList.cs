/*
 * Builds a scrolling member list by adding player rows and section labels. Each row or label is a
 * new copy of its prefab, appended to the end of the list, so the order of Add calls sets the
 * on-screen order.
 */
using UnityEngine;

public class SelfTrainingMemberList : MonoBehaviour {
	public UIScrollList list;
	public GameObject listItem = null;
	public GameObject startingLineupsLabel;
	public GameObject subLabel;
	public GameObject reserveLabel;
	
	public void AddPlayer(int _index, long _id, OwnedFootballerData _data)
	{
		GameObject go = Instantiate(listItem, Vector3.zero, Quaternion.identity) as GameObject;
		MemberListItem item = go.GetComponent<MemberListItem>();
		
		// A prefab without MemberListItem is still added, just without data.
		if (item != null) {
			// This scene lookup runs again for every player added.
			SelfTrainingScene master = UnityEngine.Object.FindObjectOfType(typeof(SelfTrainingScene)) as SelfTrainingScene;
			item.SetParam(_index, _id, _data, master);
		}
		list.AddItem(go);
	}
	
	public void AddStartingLineupsLabel(){
		GameObject go = Instantiate(startingLineupsLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(go);
	}
	public void AddSubLabel(){
		GameObject go = Instantiate(subLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(go);
	}
	public void AddReservesLabel(){
		GameObject go = Instantiate(reserveLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(go);
	}
	public void ResetAll()
	{
		list.ClearList(true);
	}
}
