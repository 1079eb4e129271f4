using DataBase;

/// <summary>
/// Challenge missions.
/// </summary>
public class ChallengeEventDataManager : ManagerBase<ChallengeEventDataManager, ChallengeEventData>
{
	public ChallengeEventDataManager() : base("challenge_events", 1)
	{
	}

	/// <summary>
	/// Mission eventNo of a challenge course; null when there is none.
	/// </summary>
	public static ChallengeEventData GetEvent(int challengeType, int eventNo)
	{
		foreach (var data in AllData) {
			if (data.challenge_type == challengeType && data.event_no == eventNo) {
				return data;
			}
		}
		return null;
	}
}
