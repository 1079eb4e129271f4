/*
 * Loads avatar motions and, outside the short tutorial, starts the cut scene for the first
 * first-half result's finish pattern. PlayTheScene calls SetDeviceSleep(false) before loading the
 * LoadMotion scene.
 */
using UnityEngine;
using System.Collections;

public class LoadMotionScene : MonoBehaviour {

	public void Awake()
	{
		DebugTool.Log("LoadMotionScene#Awake");
		PlayerAvatar.AvatarController.LoadMotion2();
		if (ShortTutorialManager.IsExec()==false){
			StartCoroutine(CutScene.PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID));
		}
		CameraUtility.setupCamera();
	}

	public void OnDestroy()
	{
		DebugTool.Log("OnDestroy");
	}

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}

	public static IEnumerator PlayTheScene()
	{

		MemoryUtility.SetDeviceSleep (false);
		
		Application.LoadLevel("LoadMotion");
		yield return true;
	}
	

}
