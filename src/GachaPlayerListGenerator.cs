using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gacha history list: one row per draw, showing the footballer drawn and when. The callback gets
/// the selected row's index, its history entry and 0.
/// </summary>
public class GachaPlayerListGenerator : ListGenerator
{
	public delegate void Callback(int _index, GatyaHistoryData _data, int _result);

	private Callback callback = null;
	private List<GatyaHistoryData> dataList = new List<GatyaHistoryData>();

	public GachaPlayerListGenerator() : base(false) { }

	/// <summary>Keeps its own copy of the entries.</summary>
	public void SetList(GatyaHistoryData[] _list, Callback _callback)
	{
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;
		SetupList();
	}

	protected override int GetListCount()
	{
		return dataList.Count;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		GatyaHistoryData data = dataList[item.Index];
		string name = string.Empty;
		int footballerId;
		if (int.TryParse(data.pc_footballer_id, out footballerId)) {
			PcFootballerData footballer = PcFootballerDataManager.Get(footballerId);
			if (footballer != null) {
				name = footballer.name;
			}
		}
		item.Data = data;
		item.Text = name + " " + data.created_at;
	}

	/// <summary>With callSelected set, a selected row reports itself to the callback.</summary>
	public override void OnListSelect()
	{
		IUIListObject item = list.SelectedItem;
		if (callback != null && item != null && item.Index < dataList.Count) {
			callback(item.Index, dataList[item.Index], 0);
		}
	}

	/// <summary>Empties the list; false when it was already empty.</summary>
	public bool ClearALL()
	{
		if (dataList.Count == 0) {
			return false;
		}
		dataList.Clear();
		if (list != null) {
			list.ClearList(true);
		}
		return true;
	}
}
