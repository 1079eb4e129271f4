/*
 * Drives the options screen. It loads help and campaign data, refreshes its URLs, and shows or
 * hides buttons from server constants. Each button leads to a sub-window, a browser page or a
 * dialog. A single isPushButton flag gates every button: sub-windows clear it through
 * CallbackCloseWindow, URL buttons clear it right after opening the page, and other handlers clear
 * it in their own callbacks. The club phrase editor updates the cached UserData, sends a save
 * message and rolls the values back if the server reports failure.
 */
using UnityEngine;

public class OptionScene : MonoBehaviour
{
	// サポートURL
	/// <summary>
	/// 支持网址
	/// </summary>
	public static string SUPPORT_URL = "https://support.example/sp-inq/SOLMELOR002";

	/// <summary>
	/// 支持测试网址
	/// </summary>
	public static string SUPPORT_TEST_URL = "https://support.example/sp-inq/SOLMELOR002";

	// 個別認証パラメータ
	/// <summary>
	/// 个人认证参数
	/// </summary>
	public static string X_CY_IDENTIFY = "?id=";

	// アンケートURL
	/// <summary>
	/// 问卷URL
	/// </summary>
    public static string QUESTIONNAIRE_URL = "http://game.example/enq/e_input.php?tid=1&id=";

	// アンケートテストURL
	/// <summary>
	/// 测试包 问卷URL
	/// </summary>
    public static string QUESTIONNAIRE_TEST_URL = "http://dev.game.example/enq/e_input.php?tid=1&id=";

	// メルマガURL
	/// <summary>
	/// 便民圈URL
	/// </summary>
    public static string MAILMAGAJIN_URL = "http://game.example/shuriken/srk_index.php?id=";

	/// <summary>
	/// Used while invitations are enabled; buttonInvitationGlay is its grey twin, and SetupButton
	/// keeps at most one of the two active.
	/// </summary>
	public GameObject buttonInvitation;
	 	
	public GameObject buttonInvitationGlay;
	
	public GameObject[] needHide;

	/// <summary>
	/// When PlayerPrefs has no SHFWQ key, Start moves these to local position (4096, 4096, 0)
	/// rather than deactivating them.
	/// </summary>
	public GameObject[] shNeedHide;
		
	// User.Centerを入れるobject
	public GameObject UserCenterButton;

	public OP_SoundSetView soundView;
	
	public OP_CreditView creditView;
	
	public OP_HelpView helpView;

    public FD_InviteInputWindow invitationView;

	public OP_SerialInputView serialView;
	
	public OP_TwitterSetView twSetView;
	
	public OP_DeviceChangeView deviceChangeView;

	public OP_FpsView fpsView;

	// Twitterログイン/ログアウトボタン
	/// <summary>
	/// Twitter登入/登出按钮
	/// </summary>
	public UIButton twLoginButton;
	
	public UIButton twLogoutButton;
	
	// Facebookログイン/ログアウトボタン
	/// <summary>
	/// Facebook登入/登出按钮
	/// </summary>
	public UIButton fbLoginButton;

	public UIButton fbLogoutButton;
	
	// Helpボタン
	/// <summary>
	/// 帮助按钮
	/// </summary>
	public UIButton HelpButton;
	
	/// <summary>
	/// Shared re-entry guard for all option buttons. It is set when a button starts an action and
	/// cleared by the matching close or result callback, so a second tap during an open window or
	/// pending action is ignored.
	/// </summary>
	private bool isPushButton = false;
	
	// クラブフレーズ切り替え画面	
	/// <summary>
	/// 俱乐部简介转换画面
	/// </summary>
	public TP_ChangeCommentView changeCommentPrefab;
	/// <summary>
	/// Instance made from changeCommentPrefab while the phrase editor is open; it is set back to
	/// null when the editor is destroyed.
	/// </summary>
	private TP_ChangeCommentView changeCommentObject;
	/// <summary>
	/// Phrase ids from before the last save request, written back into UserData if that save fails.
	/// </summary>
	private int old_id1;
	private int old_id2;
	private int old_id3;
	
	/// <summary>
	/// 推送邀请按钮面板
	/// </summary>
	public GameObject objPushButton;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	/// <returns>The wake.</returns>
	public void Awake ()
	{
		DebugTool.Log ("OptionScene.Awake()");
		
		// SetUseFullScreen gets true outside a game and false inside one.
		if (!GameStateManager.IsInGame) {
			GameStateManager.SetUseFullScreen (true);
		} else {
			GameStateManager.SetUseFullScreen (false);
		}
		
		// ヘルプデータ取得
		if (HelpMenuDataManager.Count == 0) {
			// Each manager loads only when it is empty, so existing data is reused; OnDestroy
			// resets all three.
			HelpMenuDataManager.Instance.Load ();
		}
		
		// ヘルプメッセージデータ取得
		if (HelpTextDataManager.Count == 0) {
			HelpTextDataManager.Instance.Load ();
		}
		
		// 公告信息
		if (CampaignDataManager.Count == 0) {
			CampaignDataManager.Instance.Load ();
		}

		// URLを更新
		SetUpUrl();

		// URLs are refreshed before any button can open them; SetupButton then sets the invitation
		// buttons from the current user data.
		SetupButton ();

		SetUpMelmagaButton();

		// カメラのセットアップ
		CameraUtility.setupCamera();
	}

	public void OnDestroy()
	{
		// ヘルプデータ削除
		DebugTool.Log ("OnDestroy");
		// Only existing instances are reset, so leaving the screen does not create a manager just
		// to clear it.
		if (HelpMenuDataManager.IsExistInstance) {
			HelpMenuDataManager.Instance.Reset();
		}
		if (HelpTextDataManager.IsExistInstance) {
			HelpTextDataManager.Instance.Reset();
		}
		// 公告データ削除
		if (CampaignDataManager.IsExistInstance) {
			CampaignDataManager.Instance.Reset();
		}
	}

	// Use this for initialization
	public void Start ()
	{
		if (!PlayerPrefs.HasKey ("SHFWQ")) {
			foreach (GameObject go in shNeedHide) {
				go.transform.localPosition = new Vector3 (4096, 4096, 0);
			}
		}

		// A TERMINAL_CHANGE_ENABLE value of 0 hides the device change button, and any other value
		// leaves it as laid out. GameObject.Find matches only active objects with this exact name,
		// otherwise nothing happens.
		int terminalchanenable = GameConstantDataManager.Get ("TERMINAL_CHANGE_ENABLE").intValue;
		if (terminalchanenable == 0) {
			GameObject deviceButtonObject = GameObject.Find ("OP_Button_DeviceChange");
			if (deviceButtonObject != null) {
				GameStateManager.DeactivateChildren (deviceButtonObject, false);
				deviceButtonObject.SetActiveRecursively (false);
			}
		}

        // Same check for the questionnaire button, here turned off with SetActive alone.
        int questionEnable = GameConstantDataManager.Get("OPTION_QUESTIONNAIRE_BUTTON_ENABLE").intValue;
        if (questionEnable == 0)
        {
            GameObject uaiQuestion = GameObject.Find("OP_Button_Questionnaire");
            if (uaiQuestion != null)
            {
                uaiQuestion.SetActive(false);
            }
        }

 		// プッシュ通知
		if (objPushButton != null) {
			// The push panel is switched off recursively at start, whatever the other settings
			// are.
			GameStateManager.DeactivateChildren (objPushButton, true);
			objPushButton.SetActiveRecursively (false);
		}
	}

	private void OnApplicationFocus (bool focus)
	{
	}

    public void Update()
    {
        Android_Core.Android_CheckBackToTopScene();
    }

    public void SetUpUrl()
    {
        // Each release and test pair comes from the same manager with the flag false or true;
        // MAILMAGAJIN_URL gets only the release value.
        SUPPORT_URL = UrlWebViewDataManager.GetSupport(false);
        SUPPORT_TEST_URL = UrlWebViewDataManager.GetSupport(true);
        QUESTIONNAIRE_URL = UrlWebViewDataManager.GetSurvey(false);
        QUESTIONNAIRE_TEST_URL = UrlWebViewDataManager.GetSurvey(true);
        MAILMAGAJIN_URL = UrlWebViewDataManager.GetMailMagajin(false);
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnButtonClickBack_Option()
    {
        if (isPushButton)
        {
            return;
        }
        // Nothing here clears the flag; the handler leaves the screen for the Login level.
        isPushButton = true;

        GameStateManager.LoadLevelAndEffect("Login");
    }
    /// <summary>
    /// Help按钮
    /// </summary>
    /// <returns>The button click help.</returns>
    public void OnButtonClickHelp ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		// The help window reports closing through CallbackCloseWindow, which clears the flag and
		// refreshes the invitation buttons.
		helpView.OpendWindow (new OP_HelpView.Callback (CallbackCloseWindow));
	}
	
    /// <summary>
    /// 致谢按钮
    /// </summary>
    /// <returns>The button click credits.</returns>
    public void OnButtonClickCredits ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		creditView.OpendWindow (new OP_CreditView.Callback (CallbackCloseWindow));
	}
	
	/// <summary>
    /// 支持按钮
    /// </summary>
    /// <returns>The button click support.</returns>
    public void OnButtonClickSupport ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		string targetUrl = string.Empty;
		// デバック時とリリース時でURLを変える
		if (!DebugTool.isDebugBuild) {
			targetUrl = SUPPORT_URL;
		} else {
			targetUrl = SUPPORT_TEST_URL;
		}
		targetUrl = targetUrl + X_CY_IDENTIFY + CY_Encoder.GetEncodedString(NetworkManager.Instance.Uiid);
		DebugTool.Log("Encode: " + targetUrl);
		Application.OpenURL(targetUrl);
		// Application.OpenURL does not report a result, so the flag is cleared at once.
		isPushButton = false;
		
	}
	
	/// <summary>
	/// 问卷button
	/// </summary>
	/// <returns>The button click Questionaire.</returns>
	public void OnButtonClickQuestionnaire ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		string targetUrl = string.Empty;
		// デバック時とリリース時でURLを変える
		if (!DebugTool.isDebugBuild) {
			targetUrl = QUESTIONNAIRE_URL;
		} else {
			targetUrl = QUESTIONNAIRE_TEST_URL;
		}

		// ユーザーIDを乗せて、ゲームの状態を維持する
		targetUrl += CY_Encoder.GetEncodedString(NetworkManager.Instance.Uiid);

		// Unlike the support link, the encoded id is appended directly, because the questionnaire
		// URLs already end with their own id parameter.
		Application.OpenURL(targetUrl);
		isPushButton = false;
	}
	
	/// <summary>
	/// 声音控制按钮
	/// </summary>
	/// <returns>The button click sound.</returns>
	public void OnButtonClickSound ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		soundView.OpendWindow (new OP_SoundSetView.Callback (CallbackCloseWindow));
	}

	/// <summary>
	/// 推特登入/登出
	/// </summary>
	/// <returns>The button click twitter.</returns>
	public void OnButtonClickTwitter()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
	}

	/// <summary>
	/// 脸书登入/登出
	/// </summary>
	/// <returns>The button click facebook.</returns>
	public void OnButtonClickFacebook()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
	}

	/// <summary>
	/// 招待码按钮
	/// </summary>
	/// <returns>The button click invitation.</returns>
	public void OnButtonClickInvitation ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		// The invitation window closes through the same CallbackCloseWindow, so an accepted code
		// is reflected in the invite and grey buttons at once.
		invitationView.OpenWindow(new FD_InviteInputWindow.Callback (CallbackCloseWindow));
	}

	/// <summary>
	/// 序列号
	/// </summary>
	/// <returns>The button click serial.</returns>
	public void OnButtonClickSerial ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		serialView.OpendWindow (new OP_SerialInputView.Callback (CallbackCloseWindow));
	}

	/// <summary>
	/// User.Centerボタンを押す
	/// </summary>
	public void OnButtonClickUserCenter ()
	{
	}

	/// <summary>
	/// デバイス変更
	/// </summary>
	/// <returns>The button click device change.</returns>
	public void OnButtonClickDeviceChange ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		
		if (deviceChangeView != null) {
			deviceChangeView.OpendWindow (new OP_DeviceChangeView.Callback (CallbackCloseWindow));
		}
	}
	
	/// <summary>
	/// Pushボタンを押す
	/// </summary>
	/// <returns>The button click push.</returns>
	public void OnButtonClickPush()
	{
	}

	/// <summary>
	/// 邮报
	/// </summary>
	/// <returns>The button mail magajin.</returns>
	public void OnButtonMailMagajin()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		string targetUrl = string.Empty;
		// デバック時とリリース時でURLを変える
		if (!DebugTool.isDebugBuild) {
			targetUrl = MAILMAGAJIN_URL;
		} else {
			targetUrl = MAILMAGAJIN_URL;
		}

		// ユーザーIDを乗せて、ゲームの状態を維持する
		targetUrl += CY_Encoder.GetEncodedString(NetworkManager.Instance.Uiid);

		Application.OpenURL(targetUrl);
		isPushButton = false;
	}

	public void SetUpMelmagaButton()
	{	// 邮件button的开关 default off（0）
		// A value of 0 hides the object named OP_Button_MaikMagajin. The credit button is hidden
		// in both branches. Both are found by exact name among active objects only.
		int nMailMagajinEnable = GameConstantDataManager.Get("OPTION_MAILMAGAJIN_BUTTON_ENABLE").intValue;
		if (nMailMagajinEnable == 0)
		{
			GameObject obj_mailMagajin = GameObject.Find("OP_Button_MaikMagajin");
			if (obj_mailMagajin != null)
			{	// 关掉邮报按钮
				obj_mailMagajin.SetActive(false);
			}
			GameObject obj_credit = GameObject.Find("OP_Button_Credit");
			if (obj_credit != null)
			{	// 移动credits按钮
				obj_credit.SetActive(false);
			}
		}
		else
		{
			GameObject obj_credit = GameObject.Find("OP_Button_Credit");
			if (obj_credit != null)
			{
				obj_credit.SetActive(false);
			}	// 移动credits按钮			
			DebugTool.Log("nMailMagajinEnable = " + nMailMagajinEnable);
		}
	}
	/// <summary>
	/// 资源版本自动校验功能Recheck 点击事件
	/// </summary>
	public void OnButtonClickRecheck() 
	{
		// Asks for confirmation before the stored check value is cleared; RecheckCallback handles
		// the answer. This handler does not use isPushButton.
		SystemDialog bg = DialogManager.Instance.CallAppliDialog("是否重新进入游戏后进行本地资源版本校验？", SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, new Dialog.Callback(RecheckCallback), 0);
		bg.SetButtonLabel(SystemDialog.Result.Yes, "确定");
		bg.SetButtonLabel(SystemDialog.Result.No, "取消");
	}

	public void OnButtonClickFPS()
	{
		// Only switches the FPS view on; nothing here turns it off.
		fpsView.gameObject.SetActive(true);
	}

	/// <summary>
	/// 资源版本自动校验功能Recheck 回调函数
	/// </summary>
	/// <param name="dlge"> DialogTemplete对象 </param>		
	/// <param name="resulte"> Ok button </param>
	private void RecheckCallback(Dialog dlge, int resulte)
	{
		// Result 1 empties the "check" PlayerPrefs string and saves at once, so the value is
		// already empty when the game is next entered. The follow-up dialog only asks the user to
		// restart.
		if (resulte == 1) 
		{		// 点击确定以后，校验字符串为空
			PlayerPrefs.SetString("check", string.Empty); 
			PlayerPrefs.Save();
			SystemDialog bg = DialogManager.Instance.CallAppliDialog("请重新进入游戏进行自动修复！", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dlg, int result) {return;}, 0);
			bg.SetButtonLabel(SystemDialog.Result.Ok, "确定");
		}
	}
	
	/// <summary>
	/// Twitterのcallback
	/// </summary>
	/// <param name="_result">Result.</param>
	/// <param name="_name">Name.</param>
	/// <param name="_pass">Pass.</param>
	public void CallBackTwitterSet(int _result, string _name, string _pass)
	{
		// A nonzero result keeps the flag set and registers a network access with DialogManager;
		// zero is treated as a cancel and re-enables the buttons.
		if (_result != 0) {
			// 成功/失敗でメッセージを表示する
			DialogManager.Instance.AddNetworkAccess ();
		} else {
			isPushButton = false;
		}
	}
	
	/// <summary>
	/// Twitterのcallback
	/// </summary>
	/// <param name="_result">Result.</param>
	/// <param name="_pin">Pin.</param>
	public void CallBackTwitterPin(int _result, string _pin)
	{
		if (_result != 0) {
			// 成功/失敗でメッセージを表示する
			DialogManager.Instance.AddNetworkAccess ();
		}
	}
	
	public static bool IsEnableInvite ()
	{
		// Example: a constant of 0 disables invites, and so does a value equal to CLIENT_VERSION;
		// any other positive value enables them.
		int version = GameConstantDataManager.Get ("NO_INVITATION_VIEW_VERSION").intValue;

		// バージョンによって処理を変える
		return ((version > 0) && (version != Network.NetworkDefine.CLIENT_VERSION));
	}

	 
	private void SetupButton ()
	{
		if (IsEnableInvite ()) {
			// was_invited of 0 shows the active invite button, and any other value shows the grey
			// one, so exactly one is active while invites are enabled.
			bool isEnableBT = (GameStateManager.UserData.Value.was_invited == 0);
			GameStateManager.DeactivateChildren (buttonInvitation, isEnableBT);
			GameStateManager.DeactivateChildren (buttonInvitationGlay, !isEnableBT);
			buttonInvitation.SetActiveRecursively (isEnableBT);
			buttonInvitationGlay.SetActiveRecursively (!isEnableBT);
		} else {
			GameStateManager.DeactivateChildren (buttonInvitation, false);
			GameStateManager.DeactivateChildren (buttonInvitationGlay, false);
			buttonInvitation.SetActiveRecursively (false);
			buttonInvitationGlay.SetActiveRecursively (false);
		}
	}

	public void CallbackCloseWindow (int _result)
	{
		// Shared close callback for every sub-window; its result code is ignored.
		isPushButton = false;
		
		SetupButton();
	}
		
	/// <summary>
	/// ボタンが押された時の処理
	/// Gets the on button click change club phrase.
	/// </summary>
	/// <returns>The on button click change club phrase.</returns>
	public void OnButtonClickClubPhraseChange ()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		UserData myUser = GameStateManager.UserData.Value;
		if (myUser != null) {
			// A new editor is instantiated from the prefab for each opening and given the three
			// current phrase ids; CallbackChangeCommentEnd or the save callback destroys it.
			changeCommentObject = Instantiate(changeCommentPrefab) as TP_ChangeCommentView;
			changeCommentObject.OpenWindow(CallbackChangeCommentEnd, myUser.club_phrases_id1,myUser.club_phrases_id2,myUser.club_phrases_id3);
		}
		
	}
	
	/// <summary>
	/// Callbacks the change comment end.
	/// </summary>
	/// <returns>The change comment end.</returns>
	/// <param name='_result'>
	/// _result.
	/// </param>
	/// <param name='_id1'>
	/// _id1.
	/// </param>
	/// <param name='_id2'>
	/// _id2.
	/// </param>
	/// <param name='_id3'>
	/// _id3.
	/// </param>
	private void CallbackChangeCommentEnd (int _result, int _id1, int _id2, int _id3)
	{
		// 編集画面を閉じる時
		if (_result == -1) {
			changeCommentObject.CloseWindow ();
			Destroy (changeCommentObject.gameObject);
			changeCommentObject = null;
		} else {
			// 入力したデータを、UserDataにキャッシュする。
			UserData myUser = GameStateManager.UserData.Value;
			// A save is sent only if any of the three ids changed. The old values are kept first
			// so CallbackMessageChangeComment can roll them back.
			if (myUser.club_phrases_id1 != _id1 || myUser.club_phrases_id2 != _id2 || myUser.club_phrases_id3 != _id3) {
				old_id1 = myUser.club_phrases_id1;
				old_id2 = myUser.club_phrases_id2;
				old_id3 = myUser.club_phrases_id3;
				
				// UserData takes the new ids before the server answers, so the client sees them
				// while the request is still in flight.
				myUser.club_phrases_id1 = _id1;
				myUser.club_phrases_id2 = _id2;
				myUser.club_phrases_id3 = _id3;
				// セーブする
				Network.MessageSaveUser message = new Network.MessageSaveUser (CallbackMessageChangeComment, myUser, null);
				message.Send ();
			} else {
				// 変更がないので、セーブしない
				changeCommentObject.CloseWindow ();
				Destroy (changeCommentObject.gameObject);
				changeCommentObject = null;
			}
		}
		// The flag is cleared even while a save is pending; the editor stays open until the save
		// callback closes it.
		isPushButton = false;
	}
	
	/// <summary>
	/// ユーザー情報を保存した時
	/// Callbacks the message change comment.
	/// </summary>
	/// <returns>The message change comment.</returns>
	/// <param name='message'>
	/// Message.
	/// </param>
	private bool CallbackMessageChangeComment (Network.Message message)
	{
		// For SaveUser, success closes the editor and returns true. Failure restores the three old
		// ids, closes the editor and returns false. Other commands return false and leave the
		// editor as it is.
		if (message.Command == Network.Command.SaveUser) {
			if (message.IsSuccess) {
				// 変更しました。
				changeCommentObject.CloseWindow();
				Destroy (changeCommentObject.gameObject);
				changeCommentObject = null;
				return true;
			} else {
				// エラー
				UserData myUser = GameStateManager.UserData.Value;
				myUser.club_phrases_id1 = old_id1;
				myUser.club_phrases_id2 = old_id2;
				myUser.club_phrases_id3 = old_id3;
				changeCommentObject.CloseWindow();
				Destroy (changeCommentObject.gameObject);
				changeCommentObject = null;
				return false;
			}
		}
		// 何もせず、キャッシュする
		return false;
	}

}
