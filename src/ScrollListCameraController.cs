using UnityEngine;

/// <summary>
/// Camera that renders an auto-scrolling list through a window of the screen; the window is given
/// in viewport fractions.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ScrollListCameraController : MonoBehaviour
{
	public void SetCamRect(float x, float y, float width, float height)
	{
		GetComponent<Camera>().rect = new Rect(x, y, width, height);
	}
}
