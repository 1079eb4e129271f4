/*
 * Each frame, fits this camera's viewport to the screen rectangle between two world-space markers,
 * as seen through a source camera, and scales its orthographic size with that rectangle's height.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class NGUIViewport : MonoBehaviour {

	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		 mCam = camera;

		 if (sourceCamera == null) 
		 { 
		 	sourceCamera = Camera.main; 
		 }
	}
	void LateUpdate() {

		if (topLeft != null && bottomRight != null) {

			Vector3 topScreenPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 buttomScreenPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
		
			// Viewport coordinates run 0..1 from the bottom-left, so x comes from topLeft and y
			// from bottomRight.
			Rect r = new Rect(topScreenPos.x / Screen.width , buttomScreenPos.y / Screen.height , 
				(buttomScreenPos.x - topScreenPos.x) / Screen.width , (topScreenPos.y - buttomScreenPos.y) / Screen.height);
				
			float s = fullSize * r.height;
		
				
			if (r != mCam.rect) mCam.rect = r;
			if (mCam.orthographicSize != s) mCam.orthographicSize = s;
		}
	}

}
