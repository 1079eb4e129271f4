using UnityEngine;

/// <summary>
/// Club search window. Name and invitation-id searches take a typed value; town and level searches
/// go out at once with the player's own hometown and level. The results land in
/// FD_FriendDataManager's search list, and the callback gets 1 when the search succeeded, else 0.
/// </summary>
public class FD_UserSearchView : MonoBehaviour
{
	public delegate void Callback(int _result);

	/// <summary>Sent as the request's type: 0 name, 1 town, 2 level, 3 invitation id.</summary>
	public enum SEARCH_TYPE
	{
		NAME,
		TOWN,
		LEVEL,
		INVAIT,
	}

	public TextField inputField;
	public Label labelTitle;

	private Callback callback;
	private SEARCH_TYPE searchType;
	private bool isPushButton;

	public void OpendWindow(SEARCH_TYPE _type, Callback _callback)
	{
		searchType = _type;
		callback = _callback;
		isPushButton = false;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		if (labelTitle != null) {
			labelTitle.Text = TextDataManager.Change("C_FRIEND_LABEL_SEARCH_" + _type);
		}

		UserData myData = GameStateManager.UserData.Value;
		if (_type == SEARCH_TYPE.TOWN && myData != null) {
			Search(myData.hometown_id.ToString());
		} else if (_type == SEARCH_TYPE.LEVEL && myData != null) {
			Search(myData.level.ToString());
		} else {
			inputField.Text = string.Empty;
		}
	}

	public void OnClickOKButton()
	{
		if (isPushButton) {
			return;
		}
		string value = inputField.Text;
		if (string.IsNullOrEmpty(value)) {
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH"),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0);
			return;
		}
		Search(value);
	}

	public void OnClickCancelButton()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		CloseWindow(0);
	}

	private void Search(string _value)
	{
		FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
		if (fm == null) {
			CloseWindow(0);
			return;
		}
		isPushButton = true;
		fm.GetFriendCandidates(delegate(FD_FriendDataManager.RESULT _result) {
			CloseWindow((_result == FD_FriendDataManager.RESULT.SUCCESS) ? 1 : 0);
		}, (int)searchType, WWW.EscapeURL(_value));
	}

	private void CloseWindow(int _result)
	{
		if (callback != null) {
			callback(_result);
		}
	}
}
