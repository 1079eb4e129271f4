/*
 * Shows another club's profile in a popup and lets the player act on the friendship with it:
 * propose, withdraw a proposal, remove a friend, accept or decline a received proposal, send a
 * greeting, or send a present. A caller fills the labels with SetUserData, then OpendWindow
 * activates the view and picks the buttons from the friend's state. Each action handler sets
 * isPushButton to block further clicks and asks FD_FriendDataManager for the request. It then
 * shows a dialog with the outcome, and that dialog's callback records a RESULT and calls
 * CloseWindow, which hands friendData and that RESULT to the caller's Callback. The present flow
 * instead hides this view while a PresentScene runs and rebuilds it afterwards.
 */
using System;
using UnityEngine;

public class FD_UserDetailedInfoView : MonoBehaviour
{
	/// <summary>
	/// Profile shown in the view, set only by SetUserData. SetupButtons and every action handler
	/// read it, and the handlers use its UserData.id as the target of their requests; it is also
	/// passed back to the caller on close.
	/// </summary>
	private FriendData friendData;

	public GameObject emblemView;

	public GameObject clubHouseView;

	public Label nameView;

	public Label levelView;

	public Label hometownView;

	public Label leagueView;

	public Label supporterView;

	public Label commentView;

	public GameObject buttonFriendApply;

	public GameObject buttonFriendApplyCancel;

	public GameObject buttonFriendRemove;

	public GameObject buttonPresent;

	public GameObject buttonGreeting;

	public GameObject buttonFriendApproval_OK;

	public GameObject buttonFriendApproval_NG;

	public Label labelGreeted;

	public FD_GreetingView greetingViewPrefab;

	/// <summary>
	/// Greeting popup instance, alive only between OnClickGreetingButton and CallbackGreeting.
	/// </summary>
	private FD_GreetingView greetingView;

	public GameObject prefabBG;

	private GameObject objectBG;

	public GameObject prefabScreenMask;

	private GameObject objectScreenMask;

	/// <summary>
	/// Outcome reported to the caller when the window closes. OpendWindow resets it to NONE and
	/// each action's final dialog callback overwrites it, so closing with the close button before
	/// any action finished reports NONE.
	/// </summary>
	private FD_UserDetailedInfoView.RESULT result;

	/// <summary>
	/// Set by CallBackFriendPropose to decide whether the proposal flow closes with INVITING (true)
	/// or NONE (false).
	/// </summary>
	private bool removeFlag;

	/// <summary>
	/// Caller's completion handler, stored by OpendWindow and invoked on each CloseWindow; when
	/// null, closing reports nothing.
	/// </summary>
	private FD_UserDetailedInfoView.Callback callback;

	/// <summary>
	/// Click guard: set true when any action starts and cleared only when that flow ends, so a
	/// second tap during a pending request or an open dialog is ignored.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Layout mode given to OpendWindow and passed again to SetupButtons after a present is sent;
	/// the buttons themselves are chosen from the friend's state.
	/// </summary>
	public FD_UserDetailedInfoView.VIEW_TYPE viewType = FD_UserDetailedInfoView.VIEW_TYPE.FRIEND;

	/// <summary>
	/// Instantiated for each present flow and destroyed when that flow finishes.
	/// </summary>
	public GameObject mPresentPrefab;

	/// <summary>
	/// If this, the camera or the tab group is left unset in the inspector, OnClickPresentButton
	/// looks it up the first time a present is sent.
	/// </summary>
	public UIPanelManager mPanelManager;

	public Camera mUiCamera;

	public GameObject mTabButtonGroup;

	/// <summary>
	/// Tutorial scene found by StartT2MissionClear, kept so CallbackTutorial2 can destroy it.
	/// </summary>
	private Tutorial2Scene objectT2scene;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Call SetUserData first, since SetupButtons shows no action buttons while friendData is null.
	/// The mask is parented before the recursive activation so it is switched on together with this
	/// view; CloseWindow destroys it.
	/// </summary>
	public void OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE _type, FD_UserDetailedInfoView.Callback _callback)
	{
		this.objectScreenMask = (UnityEngine.Object.Instantiate(this.prefabScreenMask) as GameObject);
		this.objectScreenMask.transform.parent = base.transform;
		GameStateManager.DeactivateChildren(base.gameObject, true);
		base.gameObject.SetActiveRecursively(true);
		this.viewType = _type;
		// Buttons are set up after the recursive activation because that activation turns every
		// child on, including every action button.
		this.SetupButtons(this.viewType);
		// Per-open state is reset here, so a previous session's result, flags or callback do not
		// carry into this one.
		this.result = FD_UserDetailedInfoView.RESULT.NONE;
		this.callback = _callback;
		this.isPushButton = false;
		this.removeFlag = false;
		DebugTool.Log("viewType:" + this.viewType);
	}

	/// <summary>
	/// Ends every flow: removes the mask, hides the view and its children, then reports. The
	/// callback runs after deactivation, so the caller sees the view already closed and receives
	/// the RESULT stored by the last finished action.
	/// </summary>
	public void CloseWindow()
	{
		UnityEngine.Object.Destroy(this.objectScreenMask);
		UnityEngine.Object.Destroy(this.objectBG);
		GameStateManager.DeactivateChildren(base.gameObject, false);
		base.gameObject.SetActiveRecursively(false);
		if (this.callback != null)
		{
			this.callback.Invoke(this.friendData, this.result);
		}
	}

	/// <summary>
	/// Hides all seven action buttons, then shows those that fit friendData.FriendState; _type is
	/// only logged. NONE and STATUS_INITIAL get apply and greeting, STATUS_FRIEND gets remove,
	/// greeting and present, STATUS_INVITED gets the two approval buttons, STATUS_INVITING gets
	/// apply-cancel and greeting. Any other state, such as STATUS_NPC, leaves every button hidden.
	/// </summary>
	public void SetupButtons(FD_UserDetailedInfoView.VIEW_TYPE _type)
	{
		GameStateManager.DeactivateChildren(this.buttonFriendApply.gameObject, false);
		GameStateManager.DeactivateChildren(this.buttonFriendRemove.gameObject, false);
		GameStateManager.DeactivateChildren(this.buttonFriendApplyCancel.gameObject, false);
		this.buttonFriendApply.gameObject.SetActiveRecursively(false);
		this.buttonFriendRemove.gameObject.SetActiveRecursively(false);
		this.buttonFriendApplyCancel.gameObject.SetActiveRecursively(false);
		GameStateManager.DeactivateChildren(this.buttonPresent.gameObject, false);
		GameStateManager.DeactivateChildren(this.buttonGreeting.gameObject, false);
		this.buttonPresent.gameObject.SetActiveRecursively(false);
		this.buttonGreeting.gameObject.SetActiveRecursively(false);
		GameStateManager.DeactivateChildren(this.buttonFriendApproval_OK.gameObject, false);
		GameStateManager.DeactivateChildren(this.buttonFriendApproval_NG.gameObject, false);
		this.buttonFriendApproval_OK.gameObject.SetActiveRecursively(false);
		this.buttonFriendApproval_NG.gameObject.SetActiveRecursively(false);
		// Text for labelGreeted; it stays empty unless the player has already greeted this user in
		// a state that offers greeting.
		string empty = string.Empty;
		DebugTool.Log("SetupButtons:" + _type);
		if (this.friendData != null)
		{
			// The greeting button shows only while the player's own data has no greeting recorded
			// for this user; once greeted, the label takes its place.
			bool isGreeted = GameStateManager.UserData.Value.IsGreeting(this.friendData.UserData.id);
			DebugTool.Log(this.friendData.FriendState.ToString());
			switch (this.friendData.FriendState)
			{
			case FriendData.STATE.NONE:
			case FriendData.STATE.STATUS_INITIAL:
				GameStateManager.DeactivateChildren(this.buttonFriendApply.gameObject, true);
				GameStateManager.DeactivateChildren(this.buttonGreeting.gameObject, !isGreeted);
				this.buttonFriendApply.gameObject.SetActiveRecursively(true);
				this.buttonGreeting.gameObject.SetActiveRecursively(!isGreeted);
				if (isGreeted)
				{
					empty = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;
			case FriendData.STATE.STATUS_FRIEND:
				GameStateManager.DeactivateChildren(this.buttonFriendRemove.gameObject, true);
				GameStateManager.DeactivateChildren(this.buttonGreeting.gameObject, !isGreeted);
				GameStateManager.DeactivateChildren(this.buttonPresent.gameObject, true);
				this.buttonFriendRemove.gameObject.SetActiveRecursively(true);
				this.buttonGreeting.gameObject.SetActiveRecursively(!isGreeted);
				this.buttonPresent.gameObject.SetActiveRecursively(true);
				if (isGreeted)
				{
					empty = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;
			// Received proposal: only the approval buttons, no greeting button, and the label
			// stays empty.
			case FriendData.STATE.STATUS_INVITED:
				GameStateManager.DeactivateChildren(this.buttonFriendApproval_OK.gameObject, true);
				GameStateManager.DeactivateChildren(this.buttonFriendApproval_NG.gameObject, true);
				this.buttonFriendApproval_OK.gameObject.SetActiveRecursively(true);
				this.buttonFriendApproval_NG.gameObject.SetActiveRecursively(true);
				break;
			case FriendData.STATE.STATUS_INVITING:
				GameStateManager.DeactivateChildren(this.buttonFriendApplyCancel.gameObject, true);
				GameStateManager.DeactivateChildren(this.buttonGreeting.gameObject, !isGreeted);
				this.buttonFriendApplyCancel.gameObject.SetActiveRecursively(true);
				this.buttonGreeting.gameObject.SetActiveRecursively(!isGreeted);
				if (isGreeted)
				{
					empty = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;
			}
			this.labelGreeted.Text = empty;
			return;
		}
		// Without friendData every button stays hidden and the label is cleared.
		this.labelGreeted.Text = empty;
	}

	/// <summary>
	/// _data must be non-null; if its UserData is null nothing is updated. For STATUS_NPC entries
	/// the league, hometown and supporter count show a dash, the background is id 1 and the comment
	/// is empty.
	/// </summary>
	public void SetUserData(FriendData _data)
	{
		this.friendData = _data;
		UserData userData = this.friendData.UserData;
		if (userData != null)
		{
			bool isNpc = this.friendData.FriendState == FriendData.STATE.STATUS_NPC;
			string separator = TextDataManager.Change("C_TOP_LABEL_SEPARATOR");
			this.nameView.Text = userData.club_name;
			this.levelView.Text = "Lv." + userData.level;
			string valueText;
			if (!isNpc)
			{
				valueText = LeagueDataManager.Get(userData.league_id).name;
			}
			else
			{
				valueText = "−";
			}
			// Each info line is the separator text followed by its value.
			this.leagueView.Text = separator + valueText;
			if (!isNpc)
			{
				valueText = "−";
				// hometown_id 0 and an id with no HometownData both fall back to the dash.
				if (userData.hometown_id != 0)
				{
					HometownData hometownData = HometownDataManager.Get(userData.hometown_id);
					if (hometownData != null)
					{
						valueText = hometownData.name;
					}
				}
			}
			else
			{
				valueText = "−";
			}
			this.hometownView.Text = separator + valueText;
			if (!isNpc)
			{
				valueText = userData.supporter_cnt.ToString();
			}
			else
			{
				valueText = "−";
			}
			// The value fills the supporter text template; e.g. 25 supporters puts 25 into the
			// template, then the separator is prepended, and NPCs get the dash in the same
			// template.
			valueText = string.Format(TextDataManager.Change("C_TOP_LABEL_SUPPORTER_VALUE"), valueText);
			this.supporterView.Text = separator + valueText;
			// With emblem_id 0 or less the emblem texture is left unchanged.
			if (userData.emblem_id > 0)
			{
				EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
				this.emblemView.renderer.material.mainTexture = emblemData.LoadIcon();
			}
			int backgroundId = 1;
			if (!isNpc)
			{
				backgroundId = userData.clubLevelData.background_id;
			}
			else
			{
				backgroundId = 1;
			}
			// The background comes from the user's club level data, or id 1 for NPCs.
			this.clubHouseView.gameObject.renderer.material.mainTexture = ClubLevelData.LoadBackground(backgroundId);
			if (!isNpc)
			{
				valueText = userData.CreateClubPhrase();
			}
			else
			{
				valueText = string.Empty;
			}
			this.commentView.Text = valueText;
		}
	}

	/// <summary>
	/// The click sound plays before the guard, so it is heard even while another action is in
	/// progress.
	/// </summary>
	private void OnClickCloseButton()
	{
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.CloseWindow();
	}

	/// <summary>
	/// Sends a friendship proposal to this user; the answer arrives in CallBackFriendPropose.
	/// </summary>
	private void OnClickFriendProposeButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
		if (fD_FriendDataManager != null)
		{
			fD_FriendDataManager.ProposeFriendships(this.friendData.UserData.id, new FD_FriendDataManager.Callback(this.CallBackFriendPropose));
		}
	}

	/// <summary>
	/// Shows one dialog per known result, every one routed to CallbackDialogFriendPropose.
	/// removeFlag becomes true for SUCCESS, TARGET_OVER, the ALREADY_ results and INVALID_STATE,
	/// and false for INVITER_OVER; NOT_FRIEND leaves it at its current value. Any other result
	/// shows no dialog and just re-enables the buttons.
	/// </summary>
	private void CallBackFriendPropose(FD_FriendDataManager.RESULT _result)
	{
		DialogManager dialogManager = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			// INVITER_OVER reports the player's own total of friends plus sent and received
			// proposals, e.g. 30 + 5 + 3 gives 38.
			int friendTotal = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), friendTotal), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = false;
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendPropose), 0f);
			this.removeFlag = true;
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// A true removeFlag closes with INVITING and may start the tutorial clear; otherwise the
	/// window closes with NONE. The window closes whichever dialog button was used.
	/// </summary>
	private void CallbackDialogFriendPropose(Dialog dialog, int _result)
	{
		this.isPushButton = false;
		if (this.removeFlag)
		{
			this.result = FD_UserDetailedInfoView.RESULT.INVITING;
			this.StartT2MissionClear();
		}
		else
		{
			this.result = FD_UserDetailedInfoView.RESULT.NONE;
		}
		this.CloseWindow();
	}

	/// <summary>
	/// Withdraws the player's pending proposal to this user; the answer arrives in
	/// CallBackFriendProposeCancel.
	/// </summary>
	private void OnClickFriendProposeCancelButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
		if (fD_FriendDataManager != null)
		{
			fD_FriendDataManager.ProposeCancelFriendships(this.friendData.UserData.id, new FD_FriendDataManager.Callback(this.CallBackFriendProposeCancel));
		}
	}

	/// <summary>
	/// Same result-to-dialog mapping as the proposal handler, but every dialog leads to
	/// CallbackDialogFriendProposeCancel and no flag is set; unknown results only re-enable the
	/// buttons.
	/// </summary>
	private void CallBackFriendProposeCancel(FD_FriendDataManager.RESULT _result)
	{
		DialogManager dialogManager = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING_CANCEL"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			int friendTotal = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), friendTotal), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeCancel), 0f);
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// Reports CANCEL_INVITING whether the dialog showed success or an error.
	/// </summary>
	private void CallbackDialogFriendProposeCancel(Dialog dialog, int _result)
	{
		this.isPushButton = false;
		this.result = FD_UserDetailedInfoView.RESULT.CANCEL_INVITING;
		this.CloseWindow();
	}

	/// <summary>
	/// Removing a friend first asks for confirmation in a Yes/No dialog; the request waits for
	/// CallbackDialogCheckFriendCancel.
	/// </summary>
	private void OnClickFriendCancelButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_CHECK_REMOVE"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, new Dialog.Callback(this.CallbackDialogCheckFriendCancel), 0f);
	}

	/// <summary>
	/// Only a dialog result of 1 goes on to the removal request; any other value ends the flow and
	/// frees the buttons without closing the window.
	/// </summary>
	private void CallbackDialogCheckFriendCancel(Dialog _dialog, int _result)
	{
		if (_result == 1)
		{
			FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
			if (fD_FriendDataManager != null)
			{
				fD_FriendDataManager.CancelFriendships(this.friendData.UserData.id, new FD_FriendDataManager.Callback(this.CallBackFriendCancel));
			}
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// Maps the removal outcome to a message as the other handlers do; each dialog leads to
	/// CallbackDialogFriendCancel.
	/// </summary>
	private void CallBackFriendCancel(FD_FriendDataManager.RESULT _result)
	{
		DialogManager dialogManager = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_REMOVE"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			int friendTotal = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), friendTotal), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendCancel), 0f);
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// Reports REMOVE regardless of which message was shown.
	/// </summary>
	private void CallbackDialogFriendCancel(Dialog _dialog, int _result)
	{
		this.isPushButton = false;
		this.result = FD_UserDetailedInfoView.RESULT.REMOVE;
		this.CloseWindow();
	}

	/// <summary>
	/// Accepts the proposal this user sent; the answer arrives in CallBackFriendProposeAccept.
	/// </summary>
	private void OnClickFriendProposeAcceptButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
		if (fD_FriendDataManager != null)
		{
			fD_FriendDataManager.AcceptFriendshipProposals(this.friendData.UserData.id, new FD_FriendDataManager.Callback(this.CallBackFriendProposeAccept));
		}
	}

	/// <summary>
	/// Same mapping again; INVALID_STATE uses the failed-inviting text here, as in the proposal and
	/// decline handlers, while the withdraw and removal handlers use the generic failure text.
	/// </summary>
	private void CallBackFriendProposeAccept(FD_FriendDataManager.RESULT _result)
	{
		DialogManager dialogManager = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITED_ACCEPT"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			int friendTotal = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), friendTotal), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeAccept), 0f);
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// Reports ACCEPT_INVITED for any shown outcome.
	/// </summary>
	private void CallbackDialogFriendProposeAccept(Dialog _dialog, int _result)
	{
		this.isPushButton = false;
		this.result = FD_UserDetailedInfoView.RESULT.ACCEPT_INVITED;
		this.CloseWindow();
	}

	/// <summary>
	/// Declines this user's proposal; the answer arrives in CallBackFriendProposeDecline.
	/// </summary>
	private void OnClickFriendProposeDeclineButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		FD_FriendDataManager fD_FriendDataManager = FD_FriendDataManager.GetInstance();
		if (fD_FriendDataManager != null)
		{
			fD_FriendDataManager.DeclineFriendshipProposals(this.friendData.UserData.id, new FD_FriendDataManager.Callback(this.CallBackFriendProposeDecline));
		}
	}

	/// <summary>
	/// Same mapping, with every dialog leading to CallbackDialogFriendProposeDecline.
	/// </summary>
	private void CallBackFriendProposeDecline(FD_FriendDataManager.RESULT _result)
	{
		DialogManager dialogManager = DialogManager.Instance;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITED_DECLINE"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			int friendTotal = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), friendTotal), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), this.friendData.UserData.club_name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback(this.CallbackDialogFriendProposeDecline), 0f);
		}
		else
		{
			this.isPushButton = false;
		}
	}

	/// <summary>
	/// Reports CANCEL_INVITED for any shown outcome.
	/// </summary>
	private void CallbackDialogFriendProposeDecline(Dialog _dialog, int _result)
	{
		this.isPushButton = false;
		this.result = FD_UserDetailedInfoView.RESULT.CANCEL_INVITED;
		this.CloseWindow();
	}

	/// <summary>
	/// Opens a separate greeting popup for this user; this view stays open and locked until
	/// CallbackGreeting runs.
	/// </summary>
	private void OnClickGreetingButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.greetingView = (UnityEngine.Object.Instantiate(this.greetingViewPrefab) as FD_GreetingView);
		this.greetingView.OpendWindow(this.friendData.UserData.id, new FD_GreetingView.Callback(this.CallbackGreeting));
	}

	/// <summary>
	/// A nonzero _result counts as a sent greeting. It is recorded on the friend's user data under
	/// the player's id, the button is swapped for the greeted label, and GREETING is stored. The
	/// window does not close here, so a later close reports GREETING unless another action replaces
	/// it. In every case the popup is destroyed and the buttons freed.
	/// </summary>
	public void CallbackGreeting(int _result)
	{
		DebugTool.Log("CallbackGreeting");
		if (_result != 0)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
			{
				this.friendData.UserData.SetGreeting(userData.id);
			}
			GameStateManager.DeactivateChildren(this.buttonGreeting.gameObject, false);
			this.buttonGreeting.gameObject.SetActiveRecursively(false);
			this.labelGreeted.Text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			this.result = FD_UserDetailedInfoView.RESULT.GREETING;
		}
		UnityEngine.Object.Destroy(this.greetingView.gameObject);
		this.greetingView = null;
		this.isPushButton = false;
	}

	/// <summary>
	/// Sending a present needs both enough total login days and enough club level, read from game
	/// constants. E.g. with limits of 7 days and level 5, a player with 10 days at level 3 gets the
	/// warning, and the flow ends when that dialog closes.
	/// </summary>
	private void OnClickPresentButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		UserData userData = GameStateManager.UserData.Value;
		// Login days are the first entry of TotalLoginData.
		int loginDays = GameStateManager.TotalLoginData.Value[0];
		int limitLoginDay = GameConstantDataManager.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
		int limitClubLevel = GameConstantDataManager.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
		int clubLevel = userData.level;
		if (loginDays < limitLoginDay || clubLevel < limitClubLevel)
		{
			string message = string.Format(TextDataManager.Change("C_PRESENT_LABEL_SEND_LIMIT_MESSAGE"), limitLoginDay, limitClubLevel);
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
			{
				this.isPushButton = false;
			}, 0f);
			return;
		}
		// Missing scene references are found by type or by object name on first use and kept for
		// later sends.
		if (this.mPanelManager == null)
		{
			this.mPanelManager = (UnityEngine.Object.FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager);
		}
		if (this.mTabButtonGroup == null)
		{
			this.mTabButtonGroup = GameObject.Find("TabButtonGroup");
		}
		if (this.mUiCamera == null)
		{
			this.mUiCamera = GameObject.Find("GUI Camera Default").camera;
		}
		// The current panel is captured before anything is hidden so the completion callback can
		// bring it back.
		UIPanelBase currentPanel = this.mPanelManager.CurrentPanel;
		GameStateManager.DeactivateChildren(base.gameObject, false);
		base.gameObject.SetActiveRecursively(false);
		if (this.mTabButtonGroup != null)
		{
			GameStateManager.DeactivateChildren(this.mTabButtonGroup, false);
			this.mTabButtonGroup.SetActiveRecursively(false);
		}
		// The present scene is parented to the panel manager, not to this view, so it stays active
		// while this view is hidden.
		GameObject presentObj = UnityEngine.Object.Instantiate(this.mPresentPrefab) as GameObject;
		presentObj.transform.parent = this.mPanelManager.transform;
		PresentScene presentScene = presentObj.GetComponent<PresentScene>();
		// Runs when the present scene finishes. It restores the panel, hides the friend list,
		// destroys the present scene and frees memory, then re-activates this view. SetupButtons
		// runs again because the recursive activation turns every button on.
		presentScene.presentStart(this.friendData.UserData.id, this.friendData.UserData.club_name, this.mPanelManager, this.mUiCamera, delegate
		{
			this.mPanelManager.BringIn(currentPanel);
			FriendScene friendScene = UnityEngine.Object.FindObjectOfType(typeof(FriendScene)) as FriendScene;
			if (friendScene != null)
			{
				friendScene.HideFriendList();
			}
			UnityEngine.Object.Destroy(presentObj);
			presentObj = null;
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
			GameStateManager.DeactivateChildren(base.gameObject, true);
			base.gameObject.SetActiveRecursively(true);
			this.SetupButtons(this.viewType);
			if (this.mTabButtonGroup != null)
			{
				GameStateManager.DeactivateChildren(this.mTabButtonGroup, true);
				this.mTabButtonGroup.SetActiveRecursively(true);
			}
			this.isPushButton = false;
		});
	}

	private void PresentStart()
	{
	}

	/// <summary>
	/// Plays the second tutorial's clear sequence only when its progress is 1 and IsClear reports
	/// it cleared; it is called when a proposal flow closes with INVITING.
	/// </summary>
	private void StartT2MissionClear()
	{
		UserData value = GameStateManager.UserData.Value;
		if (value != null)
		{
			if (value.tutorial2.progress == 1)
			{
				if (value.tutorial2.IsClear())
				{
					// The scene is found by type after instantiation rather than taken from
					// Instantiate's return value.
					UnityEngine.Object original = Resources.Load(Tutorial2Scene.PREFAB_PATH);
					UnityEngine.Object.Instantiate(original);
					this.objectT2scene = (UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene);
					if (this.objectT2scene != null)
					{
						this.objectT2scene.StartClearActionWithClearBits(value.tutorial2.clear_status, new Tutorial2Scene.Callback(this.CallbackTutorial2), false);
						// Clear bits are reset only after they have been handed to the scene, and
						// only if the scene was found.
						value.tutorial2.InitializeClearStatus();
					}
				}
			}
		}
	}

	/// <summary>
	/// Tutorial finished: its scene is destroyed and assets no longer referenced are unloaded.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if (this.objectT2scene != null)
		{
			UnityEngine.Object.Destroy(this.objectT2scene.gameObject);
			this.objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Signature of the caller's completion handler, given the shown profile and the RESULT of the
	/// session.
	/// </summary>
	public delegate void Callback(FriendData _data, FD_UserDetailedInfoView.RESULT _result);

	/// <summary>
	/// Reported to the caller on close: NONE when nothing finished or the proposal flow ended with
	/// removeFlag false, one value per friendship action, and GREETING after a greeting was sent.
	/// </summary>
	public enum RESULT
	{
		NONE,
		INVITING,
		CANCEL_INVITING,
		ACCEPT_INVITED,
		CANCEL_INVITED,
		REMOVE,
		GREETING
	}

	/// <summary>
	/// Mode stored in viewType; within this view it is only logged and passed back to SetupButtons.
	/// </summary>
	public enum VIEW_TYPE
	{
		NORMAL,
		FRIEND,
		SEARCH,
		PROPOSE,
		INVITING,
		GREETING,
		PRESENT,
		NPC
	}
}
