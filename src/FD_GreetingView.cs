/*
 * Lets the player pick a greeting comment and send it to one club. OpendWindow copies the comment
 * table, loading it first if it is empty, sorts it by id and shows the first entry; Next and Prev
 * step through it with wrap-around. Send goes through FD_FriendDataManager when one exists, else
 * sends MessageGreeting itself, and both paths end in CallbackGreeting. isPushButton blocks
 * further sends and cancels while a request or closing dialog is pending.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Greeting window: the player steps through the greeting comments and sends one to a club. The
/// callback gets 1 when a greeting was sent, 0 when the window closed without one.
/// </summary>
public class FD_GreetingView : MonoBehaviour
{
	public delegate void Callback(int _result);

	public Label labelComment;

	private Callback callback;
	private int userId;
	private List<GreetingCommentData> comments = new List<GreetingCommentData>();
	private int commentIndex;
	private bool isPushButton;

	public void OpendWindow(int _user_id, Callback _callback)
	{
		userId = _user_id;
		callback = _callback;
		isPushButton = false;
		if (GreetingCommentDataManager.Count == 0) {
			GreetingCommentDataManager.Instance.Load();
		}
		comments.Clear();
		comments.AddRange(GreetingCommentDataManager.AllData);
		comments.Sort(delegate(GreetingCommentData a, GreetingCommentData b) { return a.id - b.id; });
		commentIndex = 0;
		UpdateComment();

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
	}

	private void UpdateComment()
	{
		// An empty table shows an empty label; commentIndex is reset to 0 on each open, so it
		// stays within the list.
		labelComment.Text = (comments.Count > 0) ? comments[commentIndex].comment : string.Empty;
	}

	public void OnClickNext()
	{
		if (comments.Count > 0) {
			// With 5 comments, index 4 wraps to 0.
			commentIndex = (commentIndex + 1) % comments.Count;
			UpdateComment();
		}
	}

	public void OnClickPrev()
	{
		if (comments.Count > 0) {
			// Adding Count first keeps the value from going negative: with 5 comments, index 0
			// becomes (0 + 5 - 1) % 5 = 4.
			commentIndex = (commentIndex + comments.Count - 1) % comments.Count;
			UpdateComment();
		}
	}

	public void OnClickSend()
	{
		if (isPushButton || comments.Count == 0) {
			return;
		}
		isPushButton = true;
		int commentId = comments[commentIndex].id;
		FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
		if (fm != null) {
			fm.Greeting(userId, commentId, CallbackGreeting);
			return;
		}
		// Scenes without the friend data manager send the greeting themselves.
		new Network.MessageGreeting(delegate(Network.Message _message) {
			Network.MessageGreeting message = (Network.MessageGreeting)_message;
			UserData myData = GameStateManager.UserData.Value;
			// The point is read before the user data is updated, so the dialog can show the before
			// and after values.
			int oldPoint = (myData != null) ? myData.greeting_point : 0;
			if (message.IsSuccess && message.MyData != null) {
				GameStateManager.UpdateUserAndTutorial2Data(message.MyData);
			}
			CallbackGreeting(message.IsSuccess ? FD_FriendDataManager.RESULT.SUCCESS
				: (message.IsAlreadySend ? FD_FriendDataManager.RESULT.ALREADY_SEND : FD_FriendDataManager.RESULT.ERROR),
				oldPoint, (message.MyData != null) ? message.MyData.greeting_point : oldPoint);
			// True when the reply was handled here, either sent or already sent.
			return message.IsSuccess || message.IsAlreadySend;
		}, userId, commentId).Send();
	}

	private void CallbackGreeting(FD_FriendDataManager.RESULT _result, int _old_point, int _new_point)
	{
		DialogManager dm = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS) {
			string text = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_GREETING2"), _old_point, _new_point);
			dm.CallAppliDialog(text, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) { CloseWindow(1); }, 0f);
		} else if (_result == FD_FriendDataManager.RESULT.ALREADY_SEND) {
			dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_WARNNING_ALREADY_GREETING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) { CloseWindow(0); }, 0f);
		} else {
			// On an error the window stays open and the lock is lifted so the player can try
			// again.
			isPushButton = false;
		}
	}

	public void OnClickCancel()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		CloseWindow(0);
	}

	private void CloseWindow(int _result)
	{
		// Only reports the result; hiding the window is left to the callback's owner.
		if (callback != null) {
			callback(_result);
		}
	}
}
