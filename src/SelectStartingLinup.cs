using UnityEngine;

/// <summary>
/// Member list of the team screen: section headings (starting line-up, bench, reserves) and one
/// row per player; a row's PlayerListItem holds its player, so drag and drop can update it.
/// </summary>
public class SelectStartingLinup : MonoBehaviour
{
	public UIScrollList list;
	public GameObject listItem;
	public GameObject startingLineupsLabel;
	public GameObject subLabel;
	public GameObject reserveLabel;

	public void AddStartingLinup(GameObject player)
	{
		GameObject go = Instantiate(listItem, Vector3.zero, Quaternion.identity) as GameObject;
		PlayerListItem item = go.GetComponent<PlayerListItem>();
		if (item != null)
		{
			item.UpdatePlayer(player);
		}
		list.AddItem(go);
	}

	public void AddStartingLineupsLabel()
	{
		AddLabel(startingLineupsLabel);
	}

	public void AddSubLabel()
	{
		AddLabel(subLabel);
	}

	public void AddReservesLabel()
	{
		AddLabel(reserveLabel);
	}

	private void AddLabel(GameObject prefab)
	{
		GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(go);
	}
}
