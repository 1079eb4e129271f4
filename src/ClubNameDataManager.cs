using System.Collections.Generic;
using DataBase;

/// <summary>
/// Club name suggestions.
/// </summary>
public class ClubNameDataManager : ManagerBase<ClubNameDataManager, ClubNameData>
{
	public ClubNameDataManager() : base("club_names", 1)
	{
	}

	/// <summary>
	/// The words of one type in id order.
	/// </summary>
	public static ClubNameData[] GetData(ClubNameData.TYPE type)
	{
		var list = new List<ClubNameData>();
		foreach (var data in AllData) {
			if (data.type == type) {
				list.Add(data);
			}
		}
		list.Sort(delegate(ClubNameData a, ClubNameData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
