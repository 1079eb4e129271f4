/*
 * Fills one friend row and turns its buttons into shortcut reports. SetData stores the row's
 * index, data and callback, writes the labels from the friend's user data, then picks up to two
 * shortcut kinds from the friend state and binds the two buttons to OnClickButton and
 * OnClickButton2 by method name. Each tap goes through Notify, which passes index, data and kind
 * to the callback. SetupGreetingButton can be called again after a greeting to swap the button for
 * the greeted label.
 */
using UnityEngine;
using System;

/// <summary>
/// One row of the friend list: club name, level, last play date and friend count, with the
/// shortcut buttons the friend state allows. A tap on the row itself visits the club.
/// </summary>
public class FD_FriendPanel : MonoBehaviour
{
	/// <summary>
	/// Receives the row's position in the list, its friend data and the shortcut that was tapped.
	/// </summary>
	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype);

	public Label labelName;
	public Label labelLevel;
	public Label labelTime;
	public Label labelFriendNumber;
	public Label labelGreeted;
	public LabelButton button;
	public LabelButton button2;
	public GameObject imageEmblem;

	private int index;
	private FriendData friendData;
	private Callback callback;
	private FD_FriendView.SHORTCUT_TYPE stype1 = FD_FriendView.SHORTCUT_TYPE.NONE;
	private FD_FriendView.SHORTCUT_TYPE stype2 = FD_FriendView.SHORTCUT_TYPE.NONE;

	public void SetData(int _index, FriendData _data, Callback _callback)
	{
		index = _index;
		friendData = _data;
		callback = _callback;
		// The index, data and callback are already stored, so a tap on the row is still reported,
		// but the labels and buttons are left as they were.
		if (friendData == null || friendData.UserData == null) {
			return;
		}

		UserData uData = friendData.UserData;
		labelName.Text = uData.club_name;
		labelLevel.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), uData.level);
		if (!string.IsNullOrEmpty(uData.played_at)) {
			// DateTime.Parse throws on text it cannot read; only the date part is shown, with
			// month and day padded to two digits.
			DateTime playTime = DateTime.Parse(uData.played_at);
			labelTime.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY") + string.Format("{0}-{1:D2}-{2:D2}", playTime.Year, playTime.Month, playTime.Day);
		}
		ClubLevelData clData = ClubLevelDataManager.Get(uData.level);
		if (clData != null) {
			// Counts friends plus requests in both directions against the level's limit, e.g. 10
			// friends, 2 received and 1 sent requests show 13 of max_friend_cnt.
			int num = uData.friend_count + uData.friend_invited_count + uData.friend_inviting_count;
			labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), num, clData.max_friend_cnt);
		}
		if (uData.emblem_id > 0) {
			EmblemData eData = EmblemDataManager.Get(uData.emblem_id);
			if (eData != null) {
				imageEmblem.renderer.material.mainTexture = eData.LoadIcon();
			}
		}

		// A request I sent can be withdrawn, one I received accepted or declined, and a friend
		// greeted.
		switch (friendData.FriendState) {
		case FriendData.STATE.STATUS_INVITING:
			stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL;
			break;
		case FriendData.STATE.STATUS_INVITED:
			stype1 = FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT;
			stype2 = FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL;
			break;
		case FriendData.STATE.STATUS_FRIEND:
			stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
			break;
		}
		// The button calls back by method name, so renaming OnClickButton or OnClickButton2
		// silently unbinds it.
		SetupButton(button, stype1, "OnClickButton");
		SetupButton(button2, stype2, "OnClickButton2");
		SetupGreetingButton();
	}

	private void SetupButton(LabelButton _button, FD_FriendView.SHORTCUT_TYPE _stype, string _method)
	{
		if (_button == null) {
			return;
		}
		// A button whose kind is NONE is hidden, so the received-request state is the only one
		// that shows both.
		bool show = (_stype != FD_FriendView.SHORTCUT_TYPE.NONE);
		GameStateManager.DeactivateChildren(_button.gameObject, show);
		_button.gameObject.SetActiveRecursively(show);
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = _method;
	}

	/// <summary>
	/// Once this club has been greeted, the greeting button goes and the greeted label shows.
	/// </summary>
	public void SetupGreetingButton()
	{
		// Only friend rows carry a greeting button; rows in other states keep what SetupButton
		// gave them.
		if (friendData == null || stype1 != FD_FriendView.SHORTCUT_TYPE.GREETING) {
			return;
		}
		UserData myData = GameStateManager.UserData.Value;
		bool greeted = (myData != null && myData.IsGreeting(friendData.UserData.id));
		if (button != null) {
			GameStateManager.DeactivateChildren(button.gameObject, !greeted);
			button.gameObject.SetActiveRecursively(!greeted);
		}
		labelGreeted.Text = greeted ? TextDataManager.Change("C_FRIEND_LABEL_GREETED") : string.Empty;
	}

	public void OnClickButton()
	{
		Notify(stype1);
	}

	public void OnClickButton2()
	{
		Notify(stype2);
	}

	public void OnClickPanel()
	{
		Notify(FD_FriendView.SHORTCUT_TYPE.VISIT);
	}

	private void Notify(FD_FriendView.SHORTCUT_TYPE _stype)
	{
		// A NONE kind is dropped here, so a tap on a hidden button never reaches the callback.
		if (callback != null && _stype != FD_FriendView.SHORTCUT_TYPE.NONE) {
			callback(index, friendData, _stype);
		}
	}
}
