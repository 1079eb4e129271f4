using UnityEngine;

/// <summary>
/// Per-phase record list of one past cup; each row is a CupGameStatePanel, and the last row hides
/// its separator line.
/// </summary>
public class CupGameStatusListGenerator : ListGenerator
{
	private CupState[] dataList = new CupState[0];

	public CupGameStatusListGenerator() : base(false) { }

	public void SetupList(CupState[] _list)
	{
		dataList = _list;
		SetupList();
	}

	protected override int GetListCount()
	{
		return dataList != null ? dataList.Length : 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		UIListItem listItem = item as UIListItem;
		CupGameStatePanel panel = listItem.gameObject.GetComponent<CupGameStatePanel>();
		if (panel != null) {
			panel.SetData(dataList[item.Index], item.Index == dataList.Length - 1);
		}
	}
}
