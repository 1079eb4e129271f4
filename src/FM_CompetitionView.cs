using UnityEngine;

/// <summary>
/// Friend-match challenge window: the opponent club and what the match costs and pays. "Play"
/// reports GOTO_GAME to the goto-game callback; "close" reports CLOSE to the window's callback.
/// The FRIEND view is for a friend; NORMAL for another club found by id, which cannot be played.
/// </summary>
public class FM_CompetitionView : MonoBehaviour
{
	public delegate void Callback(FriendData _data, RESULT _result);

	public enum RESULT
	{
		CLOSE,
		GOTO_GAME,
	}

	public enum VIEW_TYPE
	{
		NORMAL,
		FRIEND,
	}

	public Label labelName;
	public Label labelLevel;
	public Label labelCost;
	public Label labelAward;
	public GameObject imageEmblem;
	public LabelButton buttonGotoGame;

	private FriendData friendData;
	private Callback callback;
	private Callback gotoGameCallback;
	private bool isPushButton;

	public void SetUserData(FriendData _data)
	{
		friendData = _data;
	}

	public void SetGotoGameCallBack(Callback _callback)
	{
		gotoGameCallback = _callback;
	}

	public void OpendWindow(VIEW_TYPE _type, FriendMatchData _matchData, Callback _callback)
	{
		callback = _callback;
		isPushButton = false;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		UserData user = (friendData != null) ? friendData.UserData : null;
		if (user != null) {
			labelName.Text = user.club_name;
			labelLevel.Text = "Lv." + user.level;
			if (user.emblem_id > 0) {
				EmblemData eData = EmblemDataManager.Get(user.emblem_id);
				if (eData != null) {
					imageEmblem.renderer.material.mainTexture = eData.LoadIcon();
				}
			}
		}
		if (_matchData != null) {
			labelCost.Text = _matchData.match_point_cost.ToString();
			labelAward.Text = _matchData.award_game_point.ToString();
		}
		// Only a friend can be challenged.
		bool canPlay = (_type == VIEW_TYPE.FRIEND && user != null);
		GameStateManager.DeactivateChildren(buttonGotoGame.gameObject, canPlay);
		buttonGotoGame.gameObject.SetActiveRecursively(canPlay);
	}

	public void OnClickGotoGame()
	{
		// Not locked: the scene locks itself and unlocks when the match cost is refused.
		if (isPushButton || gotoGameCallback == null) {
			return;
		}
		gotoGameCallback(friendData, RESULT.GOTO_GAME);
	}

	public void OnClickClose()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		if (callback != null) {
			callback(friendData, RESULT.CLOSE);
		}
	}
}
