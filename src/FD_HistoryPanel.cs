using UnityEngine;

/// <summary>
/// One row of the activity history: who played or greeted, their record against us, the message
/// and the date, with a greeting button until that club has been greeted. A tap on the row visits
/// the club.
/// </summary>
public class FD_HistoryPanel : MonoBehaviour
{
	public delegate void Callback(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE _stype);

	public Label labelName;
	public Label labelLevel;
	public Label labelRecord;
	public Label labelMessage;
	public Label labelTime;
	public Label labelGreeted;
	public LabelButton buttonGreeting;
	public GameObject imageEmblem;

	private int index;
	private ActivityData activityData;
	private Callback callback;

	public void SetData(int _index, ActivityData _data, Callback _callback)
	{
		index = _index;
		activityData = _data;
		callback = _callback;
		if (activityData == null) {
			return;
		}
		labelName.Text = activityData.from_user_club_name;
		labelLevel.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), activityData.from_user_level);
		labelRecord.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD5"), activityData.from_user_win, activityData.from_user_lose, activityData.from_user_draw);
		labelMessage.Text = activityData.message;
		labelTime.Text = activityData.created_at;
		if (activityData.from_user_emblem_id > 0) {
			EmblemData eData = EmblemDataManager.Get(activityData.from_user_emblem_id);
			if (eData != null) {
				imageEmblem.renderer.material.mainTexture = eData.LoadIcon();
			}
		}
		if (buttonGreeting != null) {
			buttonGreeting.scriptWithMethodToInvoke = this;
			buttonGreeting.methodToInvoke = "OnClickButton";
		}
		SetupGreetingButton();
	}

	/// <summary>
	/// Hides the greeting button and shows the greeted label once this club has been greeted.
	/// </summary>
	public void SetupGreetingButton()
	{
		if (activityData == null) {
			return;
		}
		UserData myData = GameStateManager.UserData.Value;
		bool greeted = (myData != null && myData.IsGreeting(activityData.from_user_id));
		if (buttonGreeting != null) {
			GameStateManager.DeactivateChildren(buttonGreeting.gameObject, !greeted);
			buttonGreeting.gameObject.SetActiveRecursively(!greeted);
		}
		labelGreeted.Text = greeted ? TextDataManager.Change("C_FRIEND_LABEL_GREETED") : string.Empty;
	}

	public void OnClickButton()
	{
		if (callback != null) {
			callback(index, activityData, FD_FriendView.SHORTCUT_TYPE.GREETING);
		}
	}

	public void OnClickPanel()
	{
		if (callback != null) {
			callback(index, activityData, FD_FriendView.SHORTCUT_TYPE.VISIT);
		}
	}
}
