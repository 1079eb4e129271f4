/*
 * Takes the next scene and challenge guidance id from a pending ChallengeBlankData hand-off and
 * clears it, then navigates via the menu bar, defaulting to Top.
 */
using UnityEngine;

public class ChallengeBlankScene : MonoBehaviour
{
	void Awake()
	{
		// 遷移先のシーン取得
		GameScene scene = GameScene.Top;
		if (GameStateManager.SceneDeliveryData!=null){
			ChallengeBlankData data = (ChallengeBlankData)GameStateManager.SceneDeliveryData;
			scene = data.GetNextScene();
			GameStateManager.RequestChallengeGuidance = data.GetChallengeGuidanceId();
			GameStateManager.SceneDeliveryData = null;
		}

		GameStateManager.GotoSceneFromMenuBar(scene, null);
	}
}
