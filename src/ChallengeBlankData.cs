/// <summary>
/// Handed to the ChallengeBlank scene: the scene to go on to and the challenge guidance to run
/// there.
/// </summary>
public class ChallengeBlankData
{
	private GameScene nextScene;
	private ChallengeGuidanceId challengeGuidanceId;

	public ChallengeBlankData(GameScene _nextScene, ChallengeGuidanceId _challengeGuidanceId)
	{
		nextScene = _nextScene;
		challengeGuidanceId = _challengeGuidanceId;
	}

	public GameScene GetNextScene()
	{
		return nextScene;
	}

	public ChallengeGuidanceId GetChallengeGuidanceId()
	{
		return challengeGuidanceId;
	}
}
