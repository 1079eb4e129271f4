/*
 * Spawns a skill effect prefab on whatever enters this trigger during a cut scene, but only when
 * the FinishPattern field chosen by this object's layer matches skillID. Awake caches the scene's
 * CutScene, which OnTriggerEnter later reads for the result and the ball.
 */
using UnityEngine;
using System.Collections;

public class SkillEffect : MonoBehaviour {
	public Color gizmoColor;
	public Player.SkillID skillID;

	public bool isChildOfTarget;
	public bool ballEffect;
	public float waitTime;
	public float duration;
	public GameObject effectPrefab;

	CutScene cutScene;

	void Awake() {
		cutScene = FindObjectOfType (typeof(CutScene)) as CutScene;
	}

	IEnumerator OnTriggerEnter(Collider target){

		if (SceneSkipButton.pushed) {
			yield break;
		}

		FinishPattern result = cutScene.theResult;

		// Each listed layer checks a different FinishPattern field, and layers 15 and 17 accept
		// either of two fields; any other layer skips the check and always spawns.
		switch (gameObject.layer) {

		case 13:
			if (result.initiaterUsedSkill != skillID) {
				yield break;
			}
			break;
			
		case 14:
			if (result.initiaterOpponentSkill != skillID) {
				yield break;
			}
			break;
			
		case 15:
			if (result.lastPasserUsedSkill != skillID && result.lastPasserSecondSkill != skillID) {
				yield break;
			}
			break;

		case 16:
			if (result.lastPasserOponentSkill != skillID) {
				yield break;
			}
			break;
			
		case 17:
			if (result.shooterUsedSkill != skillID && result.shooterSecondSkill != skillID) {
				yield break;
			}
			break;

		case 18:
			if (result.shooterOpponentSkill != skillID) {
				yield break;
			}
			break;

		case 9:
			if (result.keeperSkill != skillID) {
				yield break;
			}
			break;
		}

		if (waitTime > 0) {
			yield return new WaitForSeconds(waitTime);
		}

		// Checked again after the wait, so pressing skip during the delay still spawns nothing.
		if (SceneSkipButton.pushed) {
			yield break;
		}

		var effect = Instantiate(effectPrefab, target.gameObject.transform.position, Quaternion.identity) as GameObject;

		if(isChildOfTarget){
			effect.transform.parent = target.gameObject.transform;
		}
		// The prefab must carry an EffectEmitter, and for the ball copy also a TrailRenderer.
		effect.GetComponent<EffectEmitter>().duration = duration;

		if (ballEffect) {
			// The second copy is parented to the ball so it follows it, with its trail turned on.
			var balleffect = Instantiate(effectPrefab, cutScene.theBall.transform.position, Quaternion.identity) as GameObject;
			balleffect.transform.parent = cutScene.theBall.transform;
			balleffect.GetComponent<EffectEmitter>().duration = duration;
			balleffect.GetComponent<TrailRenderer>().enabled = true;
		}

		yield return true;

	}

	/// <summary>
	/// Draws the box collider's size as a solid cube in the editor; needs a BoxCollider on the same
	/// object.
	/// </summary>
	void OnDrawGizmos() {
		Vector3 gizmoSize = this.gameObject.GetComponent<BoxCollider>().size;

		Gizmos.color = this.gizmoColor;
		Gizmos.DrawCube(transform.position, gizmoSize);
	}
}
