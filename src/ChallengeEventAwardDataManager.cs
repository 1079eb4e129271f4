using System.Collections.Generic;
using DataBase;

/// <summary>
/// Challenge mission awards.
/// </summary>
public class ChallengeEventAwardDataManager : ManagerBase<ChallengeEventAwardDataManager, ChallengeEventAwardData>
{
	public ChallengeEventAwardDataManager() : base("challenge_event_awards", 1)
	{
	}

	/// <summary>
	/// The awards of a mission in id order (empty when there are none).
	/// </summary>
	public static ChallengeEventAwardData[] GetAwards(int challengeType, int eventNo)
	{
		var list = new List<ChallengeEventAwardData>();
		foreach (var data in AllData) {
			if (data.challenge_type == challengeType && data.event_no == eventNo) {
				list.Add(data);
			}
		}
		list.Sort(delegate(ChallengeEventAwardData a, ChallengeEventAwardData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
