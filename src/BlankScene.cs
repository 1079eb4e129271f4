using UnityEngine;

public class BlankScene : MonoBehaviour {

	public void Awake()
	{
		DebugTool.Log("BlankScene#Awake");
		Resources.UnloadUnusedAssets();
		// Unloads unused assets first so the team scene loads with less memory held.
		GameStateManager.LoadLevelAndEffect("Team");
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
}
