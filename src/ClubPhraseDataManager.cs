using System.Collections.Generic;
using DataBase;

/// <summary>
/// Profile comment phrases.
/// </summary>
public class ClubPhraseDataManager : ManagerBase<ClubPhraseDataManager, ClubPhraseData>
{
	public ClubPhraseDataManager() : base("club_phrases", 1)
	{
	}

	/// <summary>
	/// The phrases of one category in id order.
	/// </summary>
	public static ClubPhraseData[] MakeList(int category)
	{
		var list = new List<ClubPhraseData>();
		foreach (var data in AllData) {
			if (data.category == category) {
				list.Add(data);
			}
		}
		list.Sort(delegate(ClubPhraseData a, ClubPhraseData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
