using System.Collections.Generic;
using DataBase;

/// <summary>
/// Club emblems.
/// </summary>
public class EmblemDataManager : ManagerBase<EmblemDataManager, EmblemData>
{
	public EmblemDataManager() : base("emblems", 1)
	{
	}

	/// <summary>
	/// The emblems offered when a club is made: those of the current region, in id order.
	/// </summary>
	public static EmblemData[] MakeListForCreateClub()
	{
		var list = new List<EmblemData>();
		foreach (var data in AllData) {
			if (data.region_id == GameTotalDataManager.Region) {
				list.Add(data);
			}
		}
		list.Sort(delegate(EmblemData a, EmblemData b) { return a.id - b.id; });
		return list.ToArray();
	}

	/// <summary>
	/// The emblem an emblem item grants; null when none does.
	/// </summary>
	public static EmblemData GetData(ItemData item)
	{
		foreach (var data in AllData) {
			if (data.item_id == item.id) {
				return data;
			}
		}
		return null;
	}
}
