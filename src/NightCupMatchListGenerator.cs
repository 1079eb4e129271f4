/*
 * Feeds NightCupResultInfo entries to the base list. SetupList stores the array and rebuilds, and
 * GetListCount reports its length, or 0 for null. SetListItem hands the entry at each item's Index
 * to that item's NightCupMatchPanel, skipping items without one.
 */
using UnityEngine;
using DataBase;

public class NightCupMatchListGenerator : ListGenerator
{
    private NightCupResultInfo[] dataList = new NightCupResultInfo[0];
    public NightCupMatchListGenerator() : base(false){}

    public void SetupList(NightCupResultInfo[] _list)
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
        if (dataList != null)
        {
            UIListItem listItem = item as UIListItem;
            NightCupMatchPanel panel = listItem.gameObject.GetComponent<NightCupMatchPanel>();

            if (panel != null)
            {
                panel.SetData(dataList[item.Index]);
            }
        }
    }
}
