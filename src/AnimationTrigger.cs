/*
 * Plays an animation on whatever enters this trigger during a cut scene, once the entry passes
 * filters on the result level and shot type read from the CutScene found in Awake. OnTriggerEnter
 * runs the filters, may rewrite cutScene.progress, may wait until progress reaches whenStart, and
 * then starts three independent coroutines. PlayAnimation crossfades the clip, ShowCommentary sets
 * the shared speech text, and ShowParameter spawns a stat panel on the player or opponent side.
 * SceneSkipButton.pushed stops the sequence on entry and again after the waits.
 */
using UnityEngine;
using System.Collections;
using PlayerAvatar;

/// <summary>
/// エニメーション用トリガー
/// </summary>
public class AnimationTrigger : Triggers {
	public Color		gizmoColor;
	public AnimationId	animationID;	//	再生したいアニメーションID
	public bool useReverseAnimation;		//	逆サイドで再生したいアニメーションを別途指定するかどうか
	public AnimationId	revAnimationID;	//	逆サイドで再生したいアニメーションID
	public float	revAnimWait;	//	逆サイドでアニメーションを再生する際の間
	public float	crossFadeTime;
	public float	duration = 1.5f;
	string			animationName;

	public bool					ignoreLevelOfSuccess;
	public bool					reverseTheFlag;
	public FinishPattern.Result	levelOfSuccess;
	public bool					ignoreShotType;
	public bool					excludeSelectedShotType;
	public FinishPattern.ShotType		shotType;

	public bool			commentary;		//	吹き出しを表示するかどうか
	public CutScene.Commentary	selectCommentary;	//	吹き出しに何を表示するか
	public float		commentaryWait;	//	吹き出しを表示するまでの間
	public bool 		showParameter;	//	パラメータを表示するかどうか
	public Triggers.parameterType		parameter;		//	パラメータの種類
	public float 		parameterWait;	//	パラメータを表示するまでの間
	public GameObject	parameterPrefab;
	public bool			useFlag;
	public CutScene.Progress	whenStart;
	public bool			changeFlag;
	public CutScene.Progress	changeTo;
	bool				canStart;

	public GameObject playerParameterPrefab;
	public GameObject opponentParameterPrefab;

	CutScene	cutScene;
	
	/// <summary>
	/// Keeps the first CutScene found in the scene. Every later method dereferences cutScene, so
	/// one must exist before anything enters the trigger.
	/// </summary>
	void Awake(){
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	IEnumerator OnTriggerEnter(Collider target){
		GameObject	targetObject = target.gameObject;

		if (SceneSkipButton.pushed)
			yield break;

		// With reverseTheFlag false, only a matching levelOfSuccess passes. With it true, a match
		// is rejected and every other level passes. The shot type filter below uses
		// excludeSelectedShotType in the same way.
		if(!ignoreLevelOfSuccess){
			if(!reverseTheFlag){
				if(cutScene.levelOfSuccess != levelOfSuccess)
					yield break;
			} else if(cutScene.levelOfSuccess == levelOfSuccess)
					yield break;
		}
		if(!ignoreShotType){
			if(!excludeSelectedShotType){
				if(cutScene.shotType != shotType)
					yield break;
			} else if(cutScene.shotType == shotType)
					yield break;
		}
		
		// Progress is changed before the wait below. If changeTo equals whenStart, this trigger's
		// own wait is released on the next frame, and any other trigger waiting on that value is
		// released too.
		if(changeFlag)
			cutScene.progress = changeTo;
			
		if(useFlag){
			yield return StartCoroutine(WaitForGoSign());
		}

		// This delay applies on both sides whenever a reverse animation is configured.
		// PlayAnimation waits revAnimWait again when cutScene.reverseFlag is set.
		if(useReverseAnimation && revAnimWait > 0)
			yield return new WaitForSeconds(revAnimWait);

		// Checked again because the skip button may have been pressed during the waits above.
		if (SceneSkipButton.pushed)
			yield break;

		// The entering object may have been destroyed during the waits. Unity's overloaded null
		// comparison reports a destroyed object as null.
		if(!SceneSkipButton.pushed && targetObject != null)
			StartCoroutine(PlayAnimation(targetObject));

		if(targetObject != null)
			StartCoroutine(ShowCommentary(targetObject));

		if(targetObject != null)
			StartCoroutine(ShowParameter(targetObject));
		
		//	次の１フレーム分待つ（原因不明。？？？）
		yield return true;
	}
	
	/// <summary>
	/// Draws in the editor using the collider's size only. It needs a BoxCollider on this object
	/// and ignores the collider's center and the transform's rotation and scale.
	/// </summary>
	void OnDrawGizmos(){
		Vector3	size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, size);
	}

	// 再生するのを待つ用
	IEnumerator WaitForGoSign(){
		// Polls cutScene.progress once per frame and ends on the first frame it equals whenStart.
		while(!canStart){
			if(cutScene.progress == whenStart)
				canStart = true;
			yield return null;
		}
		// Resetting canStart makes the next entry wait for the go sign again instead of passing
		// straight through.
		canStart = false;
		yield return true;
	}
	
	IEnumerator PlayAnimation(GameObject target){		
		// ２回目以降であれば激しく固定 あまり使われてないので消しそう
		if(cutScene.reverseFlag && useReverseAnimation){
			if(revAnimWait > 0)
				yield return new WaitForSeconds(revAnimWait);
			animationID = revAnimationID;
		}
		
		if(target == null)
			yield break;
		
		// An AvatarController anywhere under the target takes the id directly. Without one, the
		// id's label is crossfaded on the target's own Animation component.
		AvatarController	controller = target.GetComponentInChildren<AvatarController>();
		
		if(controller == null){
			animationName = animationID.GetLabel();	
			target.animation.CrossFade(animationName, crossFadeTime);
		} else {
			controller.CrossFadeAnimation(animationID, crossFadeTime);
		}
		
		yield return true;
	}
	
	/// <summary>
	/// After commentaryWait seconds, shows the cutScene.commentaryTexts entry at selectCommentary's
	/// numeric value. The CS_CtoC scenes fill only some indices; for example, CS_CtoC_Middle sets
	/// 0, 6 and 9.
	/// </summary>
	IEnumerator ShowCommentary(GameObject	player){
		if(commentary){
			yield return new WaitForSeconds(commentaryWait);
			Player	playerParam = player.GetComponent<FieldPlayer>();
			if(!playerParam)
				playerParam = player.GetComponent<GoalKeeper>();
			cutScene.commentary.Text = cutScene.commentaryTexts[(int)selectCommentary];
		}
		yield return true;
	}

	//	パラメータ表示用処理（パラメータは固定）
	IEnumerator ShowParameter(GameObject player){
		
		int			uniformNumber = 0;	// 背番号
		
		if(showParameter){
			yield return new WaitForSeconds(parameterWait);
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			GoalKeeper	goalKeeper = player.GetComponent<GoalKeeper>();
			
			bool	isPlayerTeam = false;	// プレイヤーのチームならtrue
			
			// A field player's number is positionID + 2, so positionID 3 gives 5; a keeper's is 1.
			// isPlayerTeam is true when the player's team equals theResult.playerTeam, and it
			// picks the panel side and prefab.
			if(fieldPlayer){
				uniformNumber = fieldPlayer.positionID + 2;
				if(fieldPlayer.hisTeam == cutScene.theResult.playerTeam){
					isPlayerTeam = true;
				} else {
					isPlayerTeam = false;
				}
			} else if(goalKeeper){
				uniformNumber = 1;
				if(goalKeeper.hisTeam == cutScene.theResult.playerTeam){
					isPlayerTeam = true;
				} else {
					isPlayerTeam = false;
				}
			}

			// Both cameras are looked up by name, so the scene needs objects named GUICamera and
			// CutSceneCamera.
			GameObject	guiCamera = GameObject.Find("GUICamera");
			GameObject	sceneCamera = GameObject.Find("CutSceneCamera");
			
			Vector3 pos = player.transform.position + Vector3.up * 2f;
			pos = sceneCamera.camera.WorldToScreenPoint(pos);
			
			// The panel's screen position depends only on the side. On a 1920x1080 screen, the
			// player panel goes to (480, 675) and the opponent panel to about (1640, 675). Each
			// point is then converted through the GUI camera with z forced back to 510.
			if(isPlayerTeam){
				pos = new Vector3(Screen.width * 0.25f, Screen.height * 0.625f , 510f);
			} else {
				pos = new Vector3(Screen.width * 0.8542f, Screen.height * 0.625f , 510f);
			}
			
			pos = guiCamera.camera.ScreenToWorldPoint(pos);
			pos.z = 510;

			GameObject showParam;
			if(isPlayerTeam){
				showParam = Instantiate(playerParameterPrefab, pos, Quaternion.identity) as GameObject;
			} else {
				showParam = Instantiate(opponentParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			// The spawned prefab must carry a ShowingParameter, and its uniform number label is
			// hidden.
			ShowingParameter labelController = showParam.GetComponent<ShowingParameter>();
			labelController.uniformNumber.enabled = false;
			Label paramTypeLabel = labelController.paramType;
			Label paramLabel = labelController.param;
			Label playerName = labelController.playerName;
			
			string	paramTypeText = string.Empty;
			string	paramText = string.Empty;
			// Field players show the base stat plus its bonus. Keepers have values only for
			// Toughness and Defense (both show Defense), Jump and Saving. Any other combination
			// leaves paramText empty, and Jump or Saving on a field player leaves the type label
			// empty as well. Type labels come from paramTypeLabels at indices 0 to 9 in case
			// order.
			switch(parameter){
			case Triggers.parameterType.Kick:
				if(fieldPlayer){
					paramText = (fieldPlayer.ShotPower + fieldPlayer.ShotBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[0];
				break;
			case Triggers.parameterType.Header:
				if(fieldPlayer){
					paramText = (fieldPlayer.Header + fieldPlayer.HeaderBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[1];
				break;
			case Triggers.parameterType.Speed:
				if(fieldPlayer){
					paramText = (fieldPlayer.Speed + fieldPlayer.SpeedBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[2];
				break;
			case Triggers.parameterType.Toughness:
				if(fieldPlayer){
					paramText = (fieldPlayer.Toughness + fieldPlayer.ToughnessBonus).ToString();
				} else {
					paramText = goalKeeper.Defense.ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[3];
				break;
			case Triggers.parameterType.Agility:
				if(fieldPlayer){
					paramText = (fieldPlayer.Agility + fieldPlayer.AgilityBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[4];
				break;
			case Triggers.parameterType.Assist:
				if(fieldPlayer){
					paramText = (fieldPlayer.Assist + fieldPlayer.AssistBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[5];
				break;
			case Triggers.parameterType.Control:
				if(fieldPlayer){
					paramText = (fieldPlayer.Control + fieldPlayer.ControlBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[6];
				break;
			case Triggers.parameterType.Defense:
				if(fieldPlayer){
					paramText = (fieldPlayer.Defense + fieldPlayer.DefenseBonus).ToString();
				} else {
					paramText = goalKeeper.Defense.ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[7];
				break;
			case Triggers.parameterType.Jump:
				if(goalKeeper){
					paramText = goalKeeper.Jump.ToString();
					paramTypeText = cutScene.paramTypeLabels[8];
				}
				break;
			case Triggers.parameterType.Saving:
				if(goalKeeper){
					paramText = goalKeeper.Saving.ToString();
					paramTypeText = cutScene.paramTypeLabels[9];
				}
				break;
			}
			
			// The line and labels are filled 0.1 seconds after the panel is spawned, and duration
			// (1.5 by default) is passed to DrawLine.
			yield return new WaitForSeconds(0.1f);
			
			// レンダリングテクスチャに線を引く
			labelController.DrawLine(player, duration);
			paramLabel.text = paramText;
			paramTypeLabel.text = paramTypeText;
			// The label shows the player's GameObject name, not a separate data field.
			labelController.playerName.text = player.name;
		}
		yield return true;
	}
}
