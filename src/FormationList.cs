using UnityEngine;

/// <summary>
/// Formation picker of the team screen: a heading row, then one row per formation the team may
/// use, named from the formation master (ids there are 1-based, list indexes 0-based).
/// </summary>
public class FormationList : MonoBehaviour
{
	public UIScrollList list;
	public GameObject topLabel;
	public GameObject itemPrefab;

	public void AddTopLabel()
	{
		GameObject go = Instantiate(topLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(go);
	}

	public void AddFormation(int index)
	{
		GameObject go = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		LabelListItem item = go.GetComponent<LabelListItem>();
		if (item != null)
		{
			item.TextBuf = DataBase.ManagerBase<FormationDataManager, FormationData>.Get(index + 1).name;
		}
		list.AddItem(go);
	}
}
