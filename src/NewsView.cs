/*
 * Shows a web page in a native web view over a UI region and slides it up from below. Awake starts
 * Init, which after 0.2 s measures the region between the tl and br anchors, installs JavaScript
 * hooks, sizes the view and calls Close to park the object at SCREEN_H. Open loads a URL, Update
 * scrolls the object to y = 0, and SetPosY keeps the web view's offset in step with it.
 */
using System.Collections;
using UnityEngine;

public class NewsView : MonoBehaviour {
	public	WebViewObject	webView;
	private	bool			isOpen;
	private	float			alpha_y;
	public	Transform		tl;
	public	Transform		br;
	public	Camera			cam;
	public	OnClose			onClose;

	public	delegate void	OnClose();

	private static NewsView	instance = null;
	public	static NewsView	Instance { get { return instance; } }

	private	readonly float	BASE_W = 960.0f;
	private	readonly float	BASE_H = 640.0f;

	public	float			SCREEN_H = -640.0f;
	public	float			SCROLL_SPEED = 2000.0f;

	public	void	Awake() {
		instance = this;
		StartCoroutine(Init());
	}

	private	IEnumerator	Init() {
		yield return new WaitForSeconds(0.2f);

		cam = Utility.GetUiCamera();

		// Viewport y runs upward from 0 to 1, so anchors at (0.1, 0.9) and (0.9, 0.1) give x 0.1,
		// y 1.1, w 0.8, h 0.8.
		Vector3 tlp = cam.WorldToViewportPoint(tl.position);
		Vector3 brp = cam.WorldToViewportPoint(br.position);

		webView.x	= tlp.x;
		webView.y	= 2.0f - tlp.y;
		webView.w	= brp.x - tlp.x;
		webView.h	= tlp.y - brp.y;

		if (webView != null) {
			webView.Init((string msg) => {
				DebugTool.Log(string.Format("CallFromJS[{0}]", msg));
			});

			switch (Application.platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
				webView.EvaluateJS(
					"window.addEventListener('load', function() {" +
					"\twindow.Unity = {" +
					"\t\tcall:function(msg) {" +
					"\t\t\tvar iframe = document.createElement('IFRAME');" +
					"\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
					"\t\t\tdocument.documentElement.appendChild(iframe);" +
					"\t\t\tiframe.parentNode.removeChild(iframe);" +
					"\t\t\tiframe = null;" +
					"\t\t}" +
					"\t}}, false);");
				break;
			}

			webView.EvaluateJS(
				"window.addEventListener('load', function() {" +
				"\twindow.addEventListener('click', function() {" +
				"\t\tUnity.call('clicked');" +
				"\t}, false);}, false);");

			// SetPosY adds one unit per BASE_H below zero, so y = 0 puts the view at 1 minus the
			// top anchor, and -640 puts it back at webView.y.
			alpha_y = webView.y - 1.0f;

DebugTool.Log("webView.SetSize");
			webView.SetSize(webView.x, webView.y, webView.w, webView.h, BASE_W, BASE_H, true);
		}

		Close();
	}

	public	void	Start() {
		DontDestroyOnLoad(this);
	}

	public	void	Update() {
		if (isOpen) {
			float	y = gameObject.transform.position.y;
			if (y < 0) {
				// Rises SCROLL_SPEED units per second and clamps at 0; from -640 at 2000 that
				// takes 0.32 s.
				y += Time.deltaTime * SCROLL_SPEED;
				if (y > 0) {
					y = 0;
				}
				SetPosY(y);
			}
		}
	}

	public	void	Open(string _url) {
		if (UrlWebViewDataManager.GetUrl(100) == "https://www.google.com.hk/") {
			return;
		}

		isOpen = true;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		webView.SetVisibility(true);

		webView.clearCache(true);
		webView.LoadURL(_url);
	}

	public	void	Close() {
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
		webView.SetVisibility(false);

		SetPosY(SCREEN_H);

		isOpen = false;

		// Cleared after firing, so a callback serves only one close, including the Close that Init
		// makes.
		if (onClose != null) {
			onClose();
			onClose = null;
		}
	}

	public	bool	IsOpen() {
		return isOpen;
	}

	public	void	SetPosY(float _y) {
		float	alpha	= -_y / BASE_H + alpha_y;

		webView.SetSize(webView.x, alpha, webView.w, webView.h, false);
		transform.position = new Vector3(transform.position.x, _y, transform.position.z);
	}

	public	void	OnClickBackButton() {
		Close();
	}
}
