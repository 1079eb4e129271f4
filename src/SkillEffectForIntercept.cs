/*
 * A SkillEffect tied to the Intercept skill, with the same layer-gated spawning but driving
 * EffectEmitterKai durations. Awake sets skillID to Intercept, overriding any inspector value, and
 * fills its own cutScene field, which hides the base class field of the same name.
 */
using UnityEngine;
using System.Collections;

public class SkillEffectForIntercept : SkillEffect {
	CutScene cutScene;

	public float ballEffDuration;

	void Awake() {

		cutScene = FindObjectOfType (typeof(CutScene)) as CutScene;

		skillID = Player.SkillID.Intercept;
	}

	IEnumerator OnTriggerEnter(Collider target){

		if (SceneSkipButton.pushed) {
			yield break;
		}

		FinishPattern result = cutScene.theResult;
		
		// Same layer-to-field check as SkillEffect; layers outside the list skip it.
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
		
		// Checked again after the wait so a skip during the delay prevents spawning.
		if (SceneSkipButton.pushed) {
			yield break;
		}

		var effect = Instantiate(effectPrefab, target.gameObject.transform.position, Quaternion.identity) as GameObject;
		
		if(isChildOfTarget){
			effect.transform.parent = target.gameObject.transform;
		}
		// The target effect takes duration as its sub duration, while the ball copy below takes
		// ballEffDuration as its main duration, so the two can run for different lengths.
		effect.GetComponent<EffectEmitterKai>().subDuration = duration;
		
		if (ballEffect) {
			var balleffect = Instantiate(effectPrefab, cutScene.theBall.transform.position, Quaternion.identity) as GameObject;
			// Parented to the ball so it follows it; the prefab needs a TrailRenderer.
			balleffect.transform.parent = cutScene.theBall.transform;
			balleffect.GetComponent<EffectEmitterKai>().mainDuration = ballEffDuration;
			balleffect.GetComponent<TrailRenderer>().enabled = true;
		}
		
		yield return true;
		
	}

	void OnDrawGizmos() {
		Vector3 gizmoSize = this.gameObject.GetComponent<BoxCollider>().size;
		
		Gizmos.color = this.gizmoColor;
		Gizmos.DrawCube(transform.position, gizmoSize);
	}
}
