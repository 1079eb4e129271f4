using UnityEngine;

/// <summary>
/// Past cup list of one year; each row is a CupMatchPanel holding its CupResultInfo.
/// </summary>
public class CupMatchListGenerator : ListGenerator
{
	private CupResultInfo[] dataList = new CupResultInfo[0];

	public CupMatchListGenerator() : base(false) { }

	public void SetupList(CupResultInfo[] _list)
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
		CupMatchPanel panel = listItem.gameObject.GetComponent<CupMatchPanel>();
		if (panel != null) {
			panel.SetData(dataList[item.Index]);
		}
	}
}
