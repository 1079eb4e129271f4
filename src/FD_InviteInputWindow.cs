using UnityEngine;
using Network;

/// <summary>
/// Invitation-code window: OK sends the code to the server; a success closes the window after its
/// dialog, a refusal shows why and leaves it open. Cancel closes it. The callback always gets 0.
/// </summary>
public class FD_InviteInputWindow : MonoBehaviour
{
	public delegate void Callback(int _result);

	public TextField inputField;

	private Callback callback;
	private bool isPushButton;

	public void OpenWindow(Callback _callback)
	{
		callback = _callback;
		isPushButton = false;
		inputField.Text = string.Empty;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
	}

	public void CloseWindow(int _result)
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
		if (callback != null) {
			callback(_result);
		}
	}

	public void OnClickOKButton()
	{
		if (isPushButton) {
			return;
		}
		string inputText = inputField.Text;
		if (string.IsNullOrEmpty(inputText)) {
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_OPTION_WARNNING_INVITE_INPUT"),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0);
			return;
		}
		isPushButton = true;
		new MessageInvite(CallbackInviteMessage, inputText).Send();
	}

	public void OnClickCancelButton()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		CloseWindow(0);
	}

	/// <summary>
	/// Unknown code and already-invited are answered here; any other failure is left to the
	/// network error dialog.
	/// </summary>
	private bool CallbackInviteMessage(Message _message)
	{
		MessageInvite message = (MessageInvite)_message;
		string key;
		SystemDialog.AppearanceType type = SystemDialog.AppearanceType.Infomation;
		Dialog.Callback onClose = null;
		if (message.IsSuccess) {
			if (message.MyData != null) {
				GameStateManager.UserData.UpdateData(message.MyData);
				GameStateManager.SetInvitedNum(message.MyData.friend_invited_count);
				GameStateManager.SetInboxNum(message.MyData.user_box_cnt);
			}
			key = "C_OPTION_SUCCESS_INVITING";
			onClose = delegate(Dialog dialog, int result) { CloseWindow(0); };
		} else if (message.IsNotFound) {
			key = "C_OPTION_ERROR_INVITATION_ID_NOT_FOUND";
			type = SystemDialog.AppearanceType.Warning;
		} else if (message.IsAlreadyInviting || message.IsBonusAlreadyReceived) {
			key = "C_OPTION_ERROR_ALREADY_INVITING";
			type = SystemDialog.AppearanceType.Warning;
		} else {
			isPushButton = false;
			return false;
		}
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change(key), type, SystemDialog.ButtonType.Ok, onClose, 0);
		isPushButton = false;
		return true;
	}
}
