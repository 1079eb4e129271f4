/*
 * Places, loads and shows a native web view through WebMediator, starting from inspector fields.
 * Each setter stores its value but sends it to WebMediator only after Start has run, and only when
 * the value changed or force is set; Start sends all three with force. On destroy the page is
 * blanked and hidden.
 */
using UnityEngine;

[AddComponentMenu("GUI/Misc/WebView")]
public class WebView : MonoBehaviour
{
	public readonly static string URL_BLANK = "about:blank";
	public string url = null;
	public float x = 0;
	public float y = 0;
	public bool visible = true;
	public float w = 1;
	public float h = 1;
	/// <summary>
	/// Stays false until Start installs WebMediator, so setter calls made earlier only store their
	/// values.
	/// </summary>
	private bool created = false;
	
	public void Awake()
	{
	}

	public void OnDestroy()
	{
		SetBlank();
		SetVisible(false, false);
	}
	
	public void Start()
	{
		WebMediator.Install();
		created = true;
		SetUrl(url, true);
		SetSize(x, y, w, h, true);
		SetVisible(visible, true);
	}
	
	public void SetBlank()
	{
		SetUrl(null, false);
	}

	public void SetUrl(string url, bool force = false)
	{
		bool changeUrl = (this.url != url);
		this.url = url;
		if (created) {
			if (changeUrl || force) {
				if (this.url != null) {
					WebMediator.LoadUrl(this.url);
				} else {
					// A null url loads about:blank.
					WebMediator.LoadUrl(URL_BLANK);
				}
			}
		}
	}

	public void SetVisible(bool visible, bool force = false)
	{
		bool changeVisible = (this.visible != visible);
		this.visible = visible;
		if (created) {
			if (changeVisible || force) {
				if (this.visible) {
					WebMediator.Show();
				} else {
					WebMediator.Hide();
				}
			}
		}
	}

	//params are 0~1
	public void SetSize(float x, float y, float w, float h, bool force = false)
	{
		bool changeSize = (this.x != x || this.y != y || this.w != w || this.h != h);
		this.x = x;
		this.y = y;
		this.w = w;
		this.h = h;
		if (created) {
			if (changeSize || force) {
				int screenW = Screen.width;
				int screenH = Screen.height;
				
				// x, y, w and h are screen fractions turned into pixel margins. Example: a
				// 1000-pixel width with x 0.1 and w 0.8 gives left 100 and right 100.
				int left = (int)(screenW * x);
				int right = (int)(screenW * (1 - x - w));
				int top = (int)(screenH * y);
				int bottom = (int)(screenH * (1 - y - h));
				
				WebMediator.SetMargin(left, top, right, bottom);
			}
		}
	}

	public void SetSize(float _x, float _y, float _w, float _h, float _base_w, float _base_h, bool _force = false)
	{
		// Narrows the width by the ratio of stage aspect to display aspect and centres it.
		// Example: a 960x640 stage (1.5) on a 2.0 screen with _x 0 and _w 1 gives width 0.75 and x
		// 0.125.
		float stageAspect = _base_w / _base_h;
		float displayAspect = (float)Screen.width / (float)Screen.height;
		
		float calcedStageWidth = _w * (stageAspect / displayAspect);
		float baseOffsetX = _x + (_w - calcedStageWidth) / 2;
		SetSize(baseOffsetX, _y, calcedStageWidth, _h, _force);
	}
}
