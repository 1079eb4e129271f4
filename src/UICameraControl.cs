/*
 * Sets the orthographic size so a 960x640 layout keeps its full 960-unit width on narrower
 * screens, never going below 320.
 */
using UnityEngine;

public class UICameraControl : MonoBehaviour
{
    private Camera cam;

    private float w = 960.0f;
    private float h = 640.0f;

	// Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
        SetSize();
	}
	
	// Update is called once per frame
	void Update () {

	}

    private void SetSize()
    {
        float size = 0.0f;
        float width = Screen.width;
        float height = Screen.height;
        float base_w = width / height * h;

        if (base_w < w)
        {
            // Example: 1024x768 gives base_w 853.3 and size 960/853.3*640*0.5 = 360, so the
            // visible width is 720*4/3 = 960. Screens with an aspect of at least 1.5 get 320.
            size = w / base_w * h * 0.5f;
        }
        else
        {
            size = 320.0f;
        }

        size = Mathf.Clamp(size, 320.0f, float.MaxValue);
        cam.orthographicSize = size;
    }
}
