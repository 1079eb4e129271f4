/*
 * Shows one shared message box through the static Instance, which is set in Start. Hiding parks it
 * far off-screen rather than disabling it. ShowDialog moves it on screen and queues a callback;
 * the OK click hides it, clears the handlers and runs the queued callbacks once.
 */
using UnityEngine;
using DataBase;

public class OKDialog : MonoBehaviour 
{
	private const string BTNSE = "13_button";
	private static OKDialog instance;
	public static OKDialog Instance
	{
		get { return instance; }
	}

	public NGUILabel label;
	public GameObject BtnOK;
	public delegate void Callback();
	private Callback callback;

	// Use this for initialization
	private void Start () 
	{
		// 一开始将对话框放远
		transform.localPosition = new Vector3(4096f, 4096f, 0);

		instance= this;
	}

	public void ShowDialog(string text, Callback callback = null)
	{
		transform.localPosition = new Vector3(0f, 0f, -300f);
		label.text = text;
		NGUIEventListener listener = NGUIEventListener.Get(BtnOK);// instantiate a UI Listener
		listener.onClick += OnBtnClick;
        this.callback += callback;
	}

	private void OnBtnClick(GameObject go)
	{	
		transform.localPosition = new Vector3(4096f, 4096f, 0);
		Sound.PlaySe (BTNSE);

        // The callback is copied and cleared before it runs, so a callback that reopens the dialog
        // keeps its new callback.
        Callback cb = callback;
        callback = null;
        NGUIEventListener listener = NGUIEventListener.Get(BtnOK);
        listener.onClick = null;
        if (cb != null)
        {
            cb();
        }
	}
}
