/*
 * Modal window for typing an invitation ID. OpenWindow clears the field, adds a screen mask under
 * the window, activates it and stores the callback. OK with non-empty text saves the text in
 * inputStrBuf, sets isSearchStart and closes. Empty text shows a warning dialog and leaves the
 * window open. Cancel also closes with result 0, so isSearchStart is the only thing that sets OK
 * apart from Cancel, and OpenWindow does not reset it. isPushButton blocks repeated clicks until
 * OpenWindow or the invite handler clears it. CallbackInviteMessage turns a MessageInvite reply
 * into a dialog and closes the window once a success dialog is dismissed.
 */
using UnityEngine;
using Network;

public class FD_SearchInviteInputWindow : MonoBehaviour 
{
	/// <summary>
	/// Callback
	/// </summary>
	public delegate void Callback(int _result);
	private Callback callback;
	
	public GameObject prefabScreenMask;
	/// <summary>
	/// Created by each OpenWindow and destroyed by CloseWindow.
	/// </summary>
	private GameObject objectScreenMask;

	private string inputStr = string.Empty;
	
	public TextField inputField;
	
	/// <summary>
	/// Holds the last text submitted with OK, for reading after the window closes.
	/// </summary>
	public string inputStrBuf = string.Empty;

	/// <summary>
	/// Set once a button is handled; the click handlers return at once while it is true.
	/// </summary>
	private bool isPushButton;
	public bool isSearchStart;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}

	public void OpenWindow(Callback _callback)
	{
		inputStr = string.Empty;
		inputField.Text = inputStr;

		objectScreenMask = GameObject.Instantiate(prefabScreenMask) as GameObject;
		// Parented to the window, so it shows and hides with it.
		objectScreenMask.transform.parent = this.transform;
		
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		
		callback = _callback;
		
		isPushButton = false;
	}
	
	/// <summary>
	/// The window is hidden before the callback runs, and every caller passes 0.
	/// </summary>
	public void CloseWindow(int _result)
	{
		GameObject.Destroy(objectScreenMask);

		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		if (callback != null)
		{
			callback(_result);
		}
	}

	public void OnClickOKButton()
	{
		if (isPushButton) {return;}
		DebugTool.LogWarning("OnClickOKButton");
		
		string inputText = inputField.Text;
		// Only null or empty text is refused; whitespace-only text passes.
		if (string.IsNullOrEmpty(inputText))
		{
			//エラー
			DialogManager instance = DialogManager.Instance;
			instance.CallAppliDialog(TextDataManager.Change("C_OPTION_WARNNING_INVITE_INPUT"),
				                     SystemDialog.AppearanceType.Warning,
				                     SystemDialog.ButtonType.Ok,
				                     null, 0);
		}
		else
		{
			isPushButton = true;
			
			isSearchStart = true;
			inputStrBuf = inputText;
			
			CloseWindow(0);
		}
	}

	#region Invite/Present
	private bool CallbackInviteMessage(Network.Message _message)
	{
		DialogManager instance = DialogManager.Instance;
		
		string msg;
		SystemDialog.AppearanceType type = SystemDialog.AppearanceType.Infomation;
		
		MessageInvite message = (MessageInvite)_message;
		if (!message.IsSuccess)
		{
			string key = null;
			if (message.IsNotFound)
			{
				key = "C_OPTION_ERROR_INVITATION_ID_NOT_FOUND";
			}
			else if (message.IsAlreadyInviting
			    || message.IsBonusAlreadyReceived)
			{
				key = "C_OPTION_ERROR_ALREADY_INVITING";
			}
			else
			{
				// Failures that are neither not-found nor already-inviting show no dialog,
				// re-enable the buttons and return false.
				isPushButton = false;
				return false;
			}
			
			msg = TextDataManager.Change(key);
			type = SystemDialog.AppearanceType.Warning;
		}
		else
		{
			// On success the user data and the invited and inbox counters are refreshed from the
			// reply when it carries MyData.
			if (message.MyData != null)
			{	
				GameStateManager.UserData.UpdateData(message.MyData);
				GameStateManager.SetInvitedNum(message.MyData.friend_invited_count);
				GameStateManager.SetInboxNum(message.MyData.user_box_cnt);
			}
			
			msg = TextDataManager.Change("C_OPTION_SUCCESS_INVITING");
		}
		
		// Only the success dialog gets a callback, so closing a warning dialog leaves the window
		// open.
		Dialog.Callback m_call = null;
		if (message.IsSuccess)
		{
			m_call = new Dialog.Callback(CallBackSuccess);
		}
		
		instance.CallAppliDialog(msg, type, SystemDialog.ButtonType.Ok, m_call, 0);
		
		isPushButton = false;
		
		return true;
	}
	
	/// <summary>
	/// Runs when the success dialog is dismissed and closes the window with result 0.
	/// </summary>
	private void CallBackSuccess(Dialog _dialog, int _result)
	{
		CloseWindow(0);
	}
	#endregion
	
	public void OnClickCancelButton()
	{
		if (isPushButton) {return;}
		isPushButton = true;
		DebugTool.LogWarning("OnClickCancelButton");
		CloseWindow(0);
	}
}
