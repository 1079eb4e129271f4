using UnityEngine;

/// <summary>
/// Cup ranking list (ranking view and my page); rows use the same NightCupRecordPanel as the night
/// cup's list.
/// </summary>
public class CupRecordListGenerator : ListGenerator
{
	private int schedule_id = 0;
	private CupRankingInfo[] dataList = new CupRankingInfo[0];

	public CupRecordListGenerator() : base(false) { }

	public void SetupList(CupRankingInfo[] _list, int _schedule_id)
	{
		dataList = _list;
		schedule_id = _schedule_id;
		SetupList();
	}

	protected override int GetListCount()
	{
		return dataList != null ? dataList.Length : 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		UIListItem listItem = item as UIListItem;
		NightCupRecordPanel panel = listItem.gameObject.GetComponent<NightCupRecordPanel>();
		if (panel != null) {
			panel.SetData(item.Index, dataList[item.Index], schedule_id);
		}
	}
}
