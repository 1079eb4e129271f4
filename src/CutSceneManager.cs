using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the match's scene chain from inside each cut scene (highlight, Goal, PenaltyKick,
/// Result_*, LeaguePromotion): after sceneTime seconds it moves on the way the highlight ended.
/// A highlight that scored goes to the Goal scene, one that ended in a foul to the penalty, any
/// other to the next highlight (CutScene.GoToNextScene). After the goal scene the chain goes on;
/// after the penalty it goes to the goal scene if the kick went in. The skip button
/// (SceneSkipButton.pushed) ends the half at once (CutScene.SkipAllScenes).
/// </summary>
public class CutSceneManager : MonoBehaviour
{
	public float sceneTime = 6f;

	private CutScene cutScene;
	private float elapsed;
	private bool moving;

	void Start()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	void Update()
	{
		if (moving || cutScene == null || cutScene.gameMaster == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (SceneSkipButton.pushed)
		{
			SceneSkipButton.pushed = false;
			moving = true;
			StartCoroutine(cutScene.SkipAllScenes());
		}
		else if (elapsed >= sceneTime)
		{
			moving = true;
			StartCoroutine(Next());
		}
	}

	private IEnumerator Next()
	{
		FinishPattern result = cutScene.theResult;
		bool highlight = !CutScene.isGoalScene && cutScene.gameMaster.CutSceneIndex < 5 && !GameResult.isVictory && result != null;
		if (highlight && Application.loadedLevelName == "PenaltyKick")
		{
			if (result.result_PK == FinishPattern.Result.Goaled)
			{
				yield return StartCoroutine(cutScene.RunningAfterGoal());
				yield break;
			}
		}
		else if (highlight && result.LevelOfSuccess == FinishPattern.Result.Goaled)
		{
			yield return StartCoroutine(cutScene.RunningAfterGoal());
			yield break;
		}
		else if (highlight && result.LevelOfSuccess == FinishPattern.Result.Fauled)
		{
			yield return StartCoroutine(cutScene.StartPK());
			yield break;
		}
		yield return StartCoroutine(cutScene.GoToNextScene());
	}
}
