/*
 * Shows a modal text-entry window for writing a post and reports the outcome through a callback.
 * OpendWindow clears the text, places a screen mask under this window, activates it and stores the
 * callback. OnFieldInputPostStr copies the field text into postStr while the user edits. OK and
 * Cancel first close the window, then call the callback with 1 or 0 and the last captured text.
 */
using UnityEngine;

public class OP_TwitterPostView : MonoBehaviour
{
	public TextField InputMessageField;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private Callback callback = null;
	
	private string postStr = string.Empty;

	public delegate void Callback(int _result, string _message);

	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OpendWindow (Callback _callback)
	{
		postStr = string.Empty;
		InputMessageField.Text = postStr;

		objectScreenMask = Instantiate (prefabScreenMask)as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren (gameObject, true);
		gameObject.SetActiveRecursively (true);
		SetupWindow();

		callback = _callback;
	}
	
	public void CloseWindow ()
	{
		Destroy(objectScreenMask);
		
		GameStateManager.DeactivateChildren (gameObject, false);
		gameObject.SetActiveRecursively (false);
	}
	
	private void SetupWindow()
	{
	}

	public void OnFieldInputPostStr ()
	{
		postStr = InputMessageField.Text;

		DebugTool.Log ("Input:" + postStr);
	}

	public void ClickPostButton_OK()
	{
		CloseWindow();
		if (callback != null) {
			callback (1, postStr);
		}
	}
	
	public void ClickPostButton_Cancel()
	{
		CloseWindow();
		if (callback != null) {
			callback (0, postStr);
		}
	}
}
