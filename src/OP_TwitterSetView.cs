/*
 * Shows a modal window that collects a user name and password and hands them to a callback.
 * OpendWindow adds a screen mask, activates the window, stores the callback and re-arms the
 * isPushButton guard. The field handlers copy the text into userName and password. OK and Cancel
 * each close the window and pass 1 or 0 with the captured values.
 */
using UnityEngine;

public class OP_TwitterSetView : MonoBehaviour
{
	public LabelButton buttonOK;
	public LabelButton buttonCancel;
	public TextField InputUserName;
	public TextField InputPassword;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private Callback callback = null;
	
	/// <summary>
	/// Not cleared on open, so if the field event does not fire again, a value from an earlier
	/// opening is passed on; it is null if the event never fired.
	/// </summary>
	private string userName;
	private string password;
	
	public delegate void Callback(int _result, string _username, string _password);
	
	private bool isPushButton = false;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void OpendWindow(Callback _callback)
	{
		objectScreenMask = Instantiate(prefabScreenMask)as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		
		callback = _callback;
		
		isPushButton = false;
	}
	
	public void CloseWindow()
	{
		Destroy(objectScreenMask);
		
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnButtonClickOK()
	{
		// Only the first OK or Cancel press after opening is handled; OpendWindow clears the flag
		// again.
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		CloseWindow();
		if (callback != null) {
			callback(1, userName, password);
		}
	}
	
	public void OnButtonClickCancel()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		CloseWindow();
		if (callback != null) {
			callback(0, userName, password);
		}
	}
	public void OnFieldInputUserName()
	{
		userName = InputUserName.Text;
		DebugTool.Log("userName:" + userName);
	}
	public void OnFieldInputPassword()
	{
		password = InputPassword.Text;
		DebugTool.Log("password entered");
	}
}
