using DataBase;

/// <summary>
/// The challenge courses (tutorial 2) and their complete awards.
/// </summary>
public class ChallengeDataManager : ManagerBase<ChallengeDataManager, ChallengeData>
{
	public ChallengeDataManager() : base("challenges", 1)
	{
	}

	/// <summary>
	/// The course of a challenge type; null when there is none.
	/// </summary>
	public static ChallengeData GetEvent(int challengeType)
	{
		foreach (var data in AllData) {
			if (data.challenge_type == challengeType) {
				return data;
			}
		}
		return null;
	}
}
