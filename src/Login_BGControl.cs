using UnityEngine;

//起動画面側の背景の表示調整

public class Login_BGControl : MonoBehaviour {

	public Texture2D t960;
	public Texture2D t1136;
	
	public Texture2D t1024;
	public Texture2D t2048;
	
	// Use this for initialization
	void Start () {
		// Scales the quad to the screen size in pixels; this assumes one world unit per pixel.
		transform.localScale = new Vector3( Screen.width, Screen.height, 1 );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
