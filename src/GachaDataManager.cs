using System.Collections.Generic;
using DataBase;

/// <summary>
/// Gacha line-ups.
/// </summary>
public class GachaDataManager : ManagerBase<GachaDataManager, GachaData>
{
	public GachaDataManager() : base("gachas", 1)
	{
	}

	/// <summary>
	/// The line-up of a gacha group in seq order (the order the server's draw index refers to).
	/// With sortByRarity the rarest footballers come first, for the candidate view.
	/// </summary>
	public static GachaData[] MakeList(int groupId, bool sortByRarity = false)
	{
		var list = new List<GachaData>();
		foreach (var data in AllData) {
			if (data.gacha_group_id == groupId) {
				list.Add(data);
			}
		}
		list.Sort(delegate(GachaData a, GachaData b) { return (a.seq != b.seq) ? a.seq - b.seq : a.id - b.id; });
		if (sortByRarity) {
			SortByRarity(list);
		}
		return list.ToArray();
	}

	/// <summary>
	/// The line-up of an eleven-draw: the high group followed by the low group.
	/// </summary>
	public static GachaData[] MakeList2(int highGroupId, int lowGroupId, bool sortByRarity = false)
	{
		var list = new List<GachaData>(MakeList(highGroupId));
		list.AddRange(MakeList(lowGroupId));
		if (sortByRarity) {
			SortByRarity(list);
		}
		return list.ToArray();
	}

	private static void SortByRarity(List<GachaData> list)
	{
		var order = new Dictionary<GachaData, int>();
		for (int i = 0; i < list.Count; i++) {
			order[list[i]] = i;
		}
		list.Sort(delegate(GachaData a, GachaData b) {
			int r = PcFootballerDataManager.Get(b.pc_footballer_id).rarity_id - PcFootballerDataManager.Get(a.pc_footballer_id).rarity_id;
			return (r != 0) ? r : order[a] - order[b];
		});
	}
}
