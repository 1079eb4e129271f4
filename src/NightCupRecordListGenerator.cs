/*
 * Follows the same list pattern as the match list, but each item's NightCupRecordPanel receives
 * the item index, the ranking entry at that index and the schedule id. SetupList stores the id
 * before rebuilding, so rebuilt items use the new one; a null array yields an empty list.
 */
using UnityEngine;
using DataBase;

public class NightCupRecordListGenerator : ListGenerator
{
    private int schedule_id = 0;
    private NightCupRankingInfo[] dataList = new NightCupRankingInfo[0];
    public NightCupRecordListGenerator() : base(false) { }

    public void SetupList(NightCupRankingInfo[] _list, int _schedule_id)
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
        if (dataList != null)
        {
            UIListItem listItem = item as UIListItem;
            NightCupRecordPanel panel = listItem.gameObject.GetComponent<NightCupRecordPanel>();

            if (panel != null)
            {
                panel.SetData(item.Index, dataList[item.Index], schedule_id);
            }
        }
    }
}
