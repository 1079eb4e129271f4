using System.Collections.Generic;
using DataBase;

/// <summary>
/// ChallengeAward Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class ChallengeAwardDataManager : ManagerBase<ChallengeAwardDataManager, ChallengeAwardData>
{
	public ChallengeAwardDataManager() : base("challenge_awards", 1)
	{

	}

	/// <summary>
	/// Returns every award for the challenge type in stored order. The array is empty when none
	/// match.
	/// </summary>
	public static ChallengeAwardData[] GetAwards(int _challenge_type)
	{
		List<ChallengeAwardData> awardList = new List<ChallengeAwardData>();
		foreach (var data in AllData)
		{
			if (data.challenge_type == _challenge_type)
			{
				awardList.Add(data);
			}
		}
		return awardList.ToArray();
	}

}
