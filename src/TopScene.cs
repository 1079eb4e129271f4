/*
 * Drives the club's top screen: it fills the status labels, cup and night-cup panels and banner
 * from cached game state, then runs a small per-frame state machine that opens web pages and the
 * login bonus in order. Awake tears down leftover data-manager singletons, resets master data,
 * reloads the static page addresses through SetUpUrl and frees memory. Start fills the view, then
 * calls getCupState, which runs callBackGetState, then getNigntCupState, then
 * callBackGetNightCupState, and StartShowInfo at the end of that chain. StartShowInfo sets
 * procState to INIT, and Update takes it from there. isPushButton keeps scene-change buttons to a
 * single transition, and cupRankImageList owns the rank images spawned by SetCupRank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataBase;

public class TopScene : MonoBehaviour
{
	// label
	public Label clubNameView;
	public Label clubLevelView;
	public Label clubLevelView_NextLv;
	public ProgressMeter clubExpMeterProgress;
	public Label supporterValue;
	public Label teamPowerValue;

	public GameObject emblemImageView;

	public Label labelLeagueRankingArea;
	public Label labelLeagueRankingCountry;
	public Label valueLeagueRankingArea;
	public Label valueLeagueRankingCountry;

	public Label m_labelCupInfo;
	public Label m_labelCupSchedule;

	public GameObject imageLeagueRankingEmblem;

	public Label nightLabelCupInfo;

	public LabelButton buttonGotoCup;//大会戦ボタン

	public GameObject texPrefab;
	public GameObject rankPos;

	public Texture2D[] TexNumberList;
	public Texture2D[] TexTop3List;
	public Texture2D TexWinByDefault;
	public Texture2D TexRank;

	/// <summary>
	/// Blocks the guarded scene-change buttons: Awake sets it, Start clears it one frame later, and
	/// each guarded handler sets it again so a second tap does nothing.
	/// </summary>
	private bool isPushButton;
	//ソーシャルボタン
	public UIButton buttonSocial;

	//チュートリアル2ボタン
	public UIButton buttonTutorial2;

	//フレンド申請バナー
	public UIButton buttonBanner;

	public NGUILabel buttonClubInfo;

	/// <summary>
	/// Steps of the Update state machine; NULL is the field default, so Update runs the default
	/// branch until something sets another state.
	/// </summary>
	private enum STATE
	{
		NULL = 0,
		INIT,
		CONFIRM_INIT,
		NEWS_INIT,
		WEBVIEW,
		LOGIN_BONUS,
		FADE_IN,
		FADE_OUT,
		END,
	}

	private Tutorial2Scene objectT2scene;

	public CampaignInfoDialog prefabCampaign;
	private CampaignInfoDialog objCampaign;

	/// <summary>
	/// Set to 1 only when a web view should open in the INIT step; checked right after it is
	/// computed.
	/// </summary>
	private int isWebViewEnable;

	/// <summary>
	/// These defaults are overwritten by SetUpUrl in Awake; the STA and DEV variants end up with
	/// the same value, the one returned when true is passed.
	/// </summary>
	private static string INDEX_URL = "https://info.example/login/index.htm";
	private static string INDEX_URL_STA = "https://stage-info.example/login/index.htm";
	private static string INDEX_URL_DEV = "https://stage-info.example/login/index.htm";

	private static string LOGIN_URL = "https://info.example/news/loginbonus/index.htm";
	private static string LOGIN_URL_STA = "https://stage-info.example/news/loginbonus/index.htm";
	private static string LOGIN_URL_DEV = "https://stage-info.example/news/loginbonus/index.htm";

	private static string NEWS_URL = "http://news.example/idx/i";
	private static string NEWS_URL_STA = "http://stage-news.example/idx/i";
	private static string NEWS_URL_DEV = "http://stage-news.example/idx/i";

	/// <summary>
	/// Replaced in SetBanner when the banner path is taken.
	/// </summary>
	private static string STRATEGY_URL = "http://web.example/sp/strategy_sp.html";

	/// <summary>
	/// Current step of the Update state machine; OnClickConfirm, OnClickNews, OnButtonClickNewsBack
	/// and StartShowInfo change it from outside Update.
	/// </summary>
	private TopScene.STATE procState;

	/// <summary>
	/// Hours after a night cup ends during which setNightDateText still shows the end text, e.g. 10
	/// hours after the end shows it and 30 hours after does not.
	/// </summary>
	public static readonly float END_MESSAGE_TIME = 24;

	/// <summary>
	/// Cup schedules and result cached by callBackGetState; IDs of 0 leave the matching schedule
	/// null.
	/// </summary>
	private CupScheduleData nowSchedule = null;
	private CupScheduleData previousSchedule = null;
	private CupScheduleData nextSchedule = null;
	private int currentScheduleID;
	private int previousScheduleID;
	private int nextScheduleID;
	private CupResultInfo nowCupResult = null;

	/// <summary>
	/// Night-cup counterparts cached by callBackGetNightCupState and read by setNightDateText.
	/// </summary>
	private NightCupScheduleData nowSchedule_night = null;
	private NightCupScheduleData previousSchedule_night = null;
	private NightCupScheduleData nextSchedule_night = null;
	int currentNightScheduleID;
	int previousNightScheduleID;
	int nextNightScheduleID;
	NightCupResultInfo nowCupResult_night = null;

	// user award window object
	public GameObject m_CompensationWindowObj;

	// バナー用カメラ
	public Camera m_bannerCamera;

	// 報酬表示ウィンドウ
	public AwardWindow m_awardWindow;
	public GameObject m_nightCupWindow;

	// ボーナスの状態
	public bool m_isReverse;

	// レジェンドの登場シーン
	public CLegendAppearanceScene m_appearanceLegendPrefab;
	private CLegendAppearanceScene m_appearanceLegendObj = null;

	public GameObject[] needHide = null;
	public GameObject NguiRoot = null;
	/// <summary>
	/// Owns every rank image spawned by SetCupRank so CupRankImageClear can destroy them before the
	/// next draw.
	/// </summary>
	private List<GameObject> cupRankImageList = new List<GameObject>();

	/// <summary>
	/// Static so another scene can set it before loading this one; Start clears it and opens the
	/// news page once.
	/// </summary>
	public static bool JumpGuess = false;

	/// <summary>
	/// Stays true after the first appearance-scene instantiation, so callLegendAppearance never
	/// builds a second one for this scene instance.
	/// </summary>
	private bool m_isCallLegendAppearance = false;

	int checkId = 10;

	public void Awake()
	{
		DebugTool.Log("TopScene#Awake");

		// Buttons stay locked until Start has waited one frame.
		isPushButton = true;
		GameStateManager.SetUseFullScreen(false);

		// Club-name and uniform data are not kept on the top screen, so their singletons are reset
		// and destroyed here.
		if (ClubNameDataManager.IsExistInstance)
		{
			ClubNameDataManager.Instance.Reset();
			Destroy(ClubNameDataManager.Instance.gameObject);
		}
		if (UniformSetDataManager.IsExistInstance)
		{
			UniformSetDataManager.Instance.Reset();
			Destroy(UniformSetDataManager.Instance.gameObject);
		}

		UserData userdata = GameStateManager.UserData.Value;

		if (userdata != null)
		{
			// When the tutorial2 status equals this value but progress isn't 2, progress is set to
			// 2 locally and reported to the server with no callbacks, so the release below runs in
			// the same Awake.
			if (GameStateManager.UserData.Value.tutorial2.status == 511 && GameStateManager.UserData.Value.tutorial2.progress != 2)
			{
				GameStateManager.UserData.Value.tutorial2.progress = 2;
				new MessageUpdateTutorial2Progress(null,null).Send();
			}

			// With progress at 2, the tutorial and challenge data managers are reset and
			// destroyed; each is checked first so a missing singleton is skipped.
			if (userdata.tutorial2.progress == 2)
			{
				//お茶濁しチュートリアル受け取りが終わってたらリソースを解放する。
				if (Tutorial2AwardsDataManager.IsExistInstance)
				{
					Tutorial2AwardsDataManager.Instance.Reset();
					Destroy(Tutorial2AwardsDataManager.Instance.gameObject);
				}

				if (Tutorial2DataManager.IsExistInstance)
				{
					Tutorial2DataManager.Instance.Reset();
					Destroy(Tutorial2DataManager.Instance.gameObject);
				}

				if (ChallengeDataManager.IsExistInstance)
				{
					ChallengeDataManager.Instance.Reset();
					Destroy(ChallengeDataManager.Instance.gameObject);
				}

				if (ChallengeEventDataManager.IsExistInstance)
				{
					ChallengeEventDataManager.Instance.Reset();
					Destroy(ChallengeEventDataManager.Instance.gameObject);
				}

				if (ChallengeAwardDataManager.IsExistInstance)
				{
					ChallengeAwardDataManager.Instance.Reset();
					Destroy(ChallengeAwardDataManager.Instance.gameObject);
				}

				if (ChallengeEventAwardDataManager.IsExistInstance)
				{
					ChallengeEventAwardDataManager.Instance.Reset();
					Destroy(ChallengeEventAwardDataManager.Instance.gameObject);
				}
			}
		}

		GameStateManager.Instance.ResetMasterData();

		// The page addresses must be in place before Update reaches INIT, CONFIRM_INIT or
		// NEWS_INIT.
		SetUpUrl();
		// Unloading unused assets and forcing a collection frees what the destroyed managers and
		// the previous scene held.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// Camera設定を初期化
		CameraUtility.setupCamera();

		// The NGUIGuess instance is created unless the text entry equals "1".
		if (TextDataManager.Change("L_GUESS_HIDE") != "1")
		{
			NGUIGuess.Instance();
		}
	}

	private IEnumerator Start()
	{
		UpdateView();

		// 大会情報のセットアップ
		SetCupInfo();

		// バナーのセットアップ
		SetBanner();

		// Runs the cup, night-cup and StartShowInfo chain synchronously from cached data; no
		// request is sent.
		getCupState();

		// Forwards VIP updates to VIPNum for as long as the subscription stands.
		GameStateManager.setVipInfo += GameStateManager_setVipInfo;

		// Yielding any plain value resumes the coroutine on the next frame, so buttons unlock one
		// frame after the first view setup.
		yield return false;
		isPushButton = false;

		GameObject go = GameObject.Find("MarkNetworkAccess(Clone)");
		// Pushes the network-access marker to z = 1 if it exists.
		if(go != null)
		{
			go.transform.localPosition = new Vector3(0f , 0f , 1f);
		}
		// Guess opens the news page directly rather than through NEWS_INIT, so OnNewsViewClose is
		// not attached on this path.
		if (JumpGuess)
		{
			JumpGuess = false;
			Guess();
		}
	}

	void GameStateManager_setVipInfo(string value)
	{
		// Does nothing when no VIPNum instance exists.
		if (VIPNum.Instance)
		{
			VIPNum.Instance.SetNum(value);
		}
	}

	//--------------------------------------------------------------------------------
	// 廃棄
	//--------------------------------------------------------------------------------
	void OnDestroy()
	{
		// Drops the legend appearance reference when the scene is destroyed.
		if(m_appearanceLegendObj != null)
		{
			Destroy(m_appearanceLegendObj);
			m_appearanceLegendObj = null;
		}
	}
	//--------------------------------------------------------------------------------
	//	@brief		お知らせ確認/ニュースをスキップ
	//	@param[in]
	//	@param[out]
	//--------------------------------------------------------------------------------
	public void Update()
	{
		// Android端末でのバックキー押し時のアプリ終了確認
		Android_Core.Android_CheckQuitApp();

		string url = null;
		// Each frame advances at most one step: INIT or CONFIRM_INIT or NEWS_INIT lead to WEBVIEW
		// (INIT can go straight to LOGIN_BONUS), WEBVIEW waits for the view to close, LOGIN_BONUS
		// shows the bonus once, and END falls to default.
		switch(procState)
		{
		// ------------------------------
		case STATE.INIT:
			isWebViewEnable = 0;
			if(CampaginSchedulesDataManager.IsWebView())
			{
				isWebViewEnable = 1;
			}
			UserData userdata = GameStateManager.UserData.Value;
			isWebViewEnable=0;
			if(GameStateManager.IsCheckTopWebView)
			{
				isWebViewEnable=0;
			}
			// Set every time INIT runs, so later INIT passes see it as already checked.
			GameStateManager.IsCheckTopWebView = true;
			// The page is chosen by build: release uses INDEX_URL; debug uses the STA address when
			// both test-server and stage-server flags are set and the DEV address otherwise.
			if(isWebViewEnable == 1)
			{
				procState = STATE.WEBVIEW;
				if(!DebugTool.isDebugBuild)
				{
					url = INDEX_URL;
				}
				else
				{
					if(Network.NetworkDefine.IS_TEST_SERVER && Network.NetworkDefine.IS_STAGE_SERVER)
					{
						url = INDEX_URL_STA;
					}
					else
					{
						url = INDEX_URL_DEV;
					}
				}
				NewsView.Instance.Open(url);
				procState = STATE.WEBVIEW;
			}
			else
			{
				procState = STATE.LOGIN_BONUS;
			}
			break;

		// ------------------------------
		case STATE.CONFIRM_INIT:
			// Same build-based choice as INIT, but for the login-bonus page; the machine then
			// waits in WEBVIEW.
			if(!DebugTool.isDebugBuild)
			{
				url = LOGIN_URL;
			}
			else
			{
				if(Network.NetworkDefine.IS_TEST_SERVER && Network.NetworkDefine.IS_STAGE_SERVER)
				{
					url = LOGIN_URL_STA;
				}
				else
				{
					url = LOGIN_URL_DEV;
				}
			}
			NewsView.Instance.Open(url);
			procState = STATE.WEBVIEW;
			break;

		// ------------------------------
		case STATE.NEWS_INIT:
			// Guess opens the page itself; the returned address is only kept in url.
			url = Guess();
			// Closing the news view triggers OnNewsViewClose, which refreshes money and game
			// points from the server.
			NewsView.Instance.onClose +=OnNewsViewClose;
			procState = STATE.WEBVIEW;
			break;

		// ------------------------------
		case STATE.WEBVIEW:
			// Polled every frame; once the view reports closed, the login bonus step follows, so
			// every web view closing leads to LoginShowInfo.
			if(!NewsView.Instance.IsOpen())
			{
				procState = STATE.LOGIN_BONUS;
			}
			break;

		// ------------------------------
		case STATE.LOGIN_BONUS:
			LoginShowInfo();
			procState = STATE.END;
			break;

		// ------------------------------
		default:
			// Covers NULL, END and both fade states: the banner camera is switched on once and the
			// GUI-Standard layer is added to its mask.
			if(!m_bannerCamera.gameObject.activeSelf)
			{
				//バナー用カメラを有効にする
				m_bannerCamera.gameObject.SetActive(true);
				// The XOR then OR leave the layer bit set whatever its earlier value; & 31 keeps
				// the shift in 0..31, so a missing layer (NameToLayer gives -1) maps to bit 31.
				m_bannerCamera.cullingMask ^= 1 << (LayerMask.NameToLayer("GUI-Standard") & 31);
				m_bannerCamera.cullingMask |= 1 << (LayerMask.NameToLayer("GUI-Standard") & 31);
			}
			break;
		}
	}

	/// <summary>
	/// Picks the news address with the same build rule as the other pages, appends the user ID and
	/// current session ID as uid and sid query values, opens it in NewsView and returns the full
	/// address.
	/// </summary>
	private string Guess()
	{
		string url;
		if (!DebugTool.isDebugBuild)
		{
			url = NEWS_URL;
		}
		else
		{
			if (Network.NetworkDefine.IS_TEST_SERVER && Network.NetworkDefine.IS_STAGE_SERVER)
			{
				url = NEWS_URL_STA;
			}
			else
			{
				url = NEWS_URL_DEV;
			}
		}
		Debug.Log(GameStateManager.UserId);
		url+= "?uid=" + GameStateManager.UserId + "&sid=" + NetworkManager.Instance.SessionId;
		NewsView.Instance.Open(url);

		return url;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ニュースを閉じた時
	/// </summary>
	//--------------------------------------------------------------------------------
	private static void OnNewsViewClose()
	{
		// ユーザーデータを更新
		Network.MessageGetUser message = new Network.MessageGetUser(new Network.Message.Callback(CallbackMessage));
		message.Send();
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// メッセージのコールバック
	/// </summary>
	//--------------------------------------------------------------------------------
	private static bool CallbackMessage(Network.Message message)
	{
		Network.MessageGetUser messageGetUser = (Network.MessageGetUser)message;

		// Only money and game_point are copied from the fresh user data; the return is true
		// whether or not the request succeeded.
		if (messageGetUser.IsSuccess == true)
		{
			// UserDataを更新
			UserData userData = GameStateManager.UserData.Value;
			userData.money      = messageGetUser.UserData.money;
			userData.game_point = messageGetUser.UserData.game_point;
		}

		return true;
	}

	//リーグモード
	private bool GetTransactionCallback(Network.Message message)
	{
		if (message.IsSuccess == false)
		{
			DebugTool.LogWarning("League：MessageStartLeagueMatch  Sent");
			return false;
		}

		Network.MessageBeginLeagueMatchTransaction messageBeginTransaction = 
			(Network.MessageBeginLeagueMatchTransaction)message;
		string transactionId = messageBeginTransaction.TransactionId;

		Network.MessageStartLeagueMatch.SendParameter param = new Network.MessageStartLeagueMatch.SendParameter();
		param.transaction_id = transactionId;

		DebugTool.LogWarning("League：MessageStartLeagueMatch  Sent");
		Network.MessageStartLeagueMatch messageStartLeagueMatch = new Network.MessageStartLeagueMatch(StartTheGameCallback, param);
		messageStartLeagueMatch.Send();

		return true;
	}

	//リーグモード
	private bool StartTheGameCallback(Network.Message message)
	{
		if (message.IsSuccess == false)
		{
			DebugTool.LogWarning("League：MessageStartLeagueMatch  Sent");
			return false;
		}
		CostProcess.StartProcess(CostProcess.CostType.Match, 2, false, null);

		return true;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	///	レジェンドの出現
	/// </summary>
	//--------------------------------------------------------------------------------
	public void callLegendAppearance(CLegendAppearanceScene._callBack in_callBack)
	{
		// レジェンド出現登場メッセージ非表示
		GameStateManager.SetBlinkLegendMission(false);

		bool end_flag = false;
		LegendInfo legend_info = GameStateManager.LegendInfo.Value;
		LegendScheduleData legend_schedule = LegendScheduleDataManager.GetData(legend_info.legend_schedule_id);
		// A nonzero current schedule ID means a legend event is scheduled; entry 1 of each
		// circle-result array holds the flags read here.
		if(legend_info.legend_schedule_id != 0)
		{
			// スケジュール中
			if(legend_schedule.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0)
			{
				LegendCircleResult legend_rank = legend_info.legend_circle_result[1];

				// An unviewed result from the previous event takes priority over the current one.
				if(legend_info.previous_legend_schedule_id != 0 && legend_info.previous_legend_circle_result != null &&
					legend_info.previous_legend_circle_result[1].entry_viewed == 1 && legend_info.previous_legend_circle_result[1].result_viewed == 0)
				{
					LegendScheduleData previous_legend_schedule = LegendScheduleDataManager.GetData(legend_info.previous_legend_schedule_id);
					in_callBack (1, previous_legend_schedule);
					return;
				}
				// 未エントリー
				else if(legend_rank.entry_viewed == 0)
				{
					// The appearance scene is built once; when its schedule lookup returns null,
					// end_flag stays false and the object is destroyed at the bottom with callback
					// 2.
					if(m_appearanceLegendObj == null && m_isCallLegendAppearance == false)
					{
						m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;
						if(m_appearanceLegendObj != null)
						{
							m_isCallLegendAppearance = true;
							LegendScheduleData schedule_data = LegendScheduleDataManager.GetData(GameStateManager.LegendInfo.Value.legend_schedule_id);
							if(schedule_data != null)
							{
								m_appearanceLegendObj.createLegendPlayerModel(schedule_data);
								m_appearanceLegendObj.changeLightActive(false);
								m_appearanceLegendObj.starteEngineRotation(in_callBack);
								end_flag = true;
							}
						}
					}
				}
				else
				{
					// Entered but result not yet viewed: the blinking mission marker is turned on,
					// then callback 2 follows at the end.
					if(legend_rank.result_viewed != 1)
					{
						GameStateManager.SetBlinkLegendMission(true);
					}
				}
			}
			else
			{
				// 前回大会が存在する場合
				if(legend_info.previous_legend_schedule_id > 0)
				{
					// 前回大会の結果をまだ見てなかった場合
					if(legend_info.previous_legend_circle_result != null)
					{
						if(legend_info.previous_legend_circle_result[1].entry_viewed == 1)
						{
							if(legend_info.previous_legend_circle_result[1].result_viewed == 0)
							{
								end_flag = true;
								LegendScheduleData previous_legend_schedule = LegendScheduleDataManager.GetData(legend_info.previous_legend_schedule_id);
								in_callBack (1, previous_legend_schedule);
								return;
							}
							else
							{
								in_callBack (2);
								return;
							}
						}
						else
						{
							in_callBack (2);
							return;
						}
					}
					else
					{
						in_callBack (2);
						return;
					}
				}
			}
		}
		// 大会が終わっていて、その後のスケジュールがない場合
		else if(legend_info.previous_legend_schedule_id != 0)
		{
			// 前回大会の結果をまだ見てなかった場合
			if(legend_info.previous_legend_circle_result != null)
			{
				if(legend_info.previous_legend_circle_result[1].result_viewed == 0)
				{
					end_flag = true;
					LegendScheduleData data = LegendScheduleDataManager.GetData(legend_info.previous_legend_schedule_id);
					in_callBack (1, data);
					return;
				}
				else
				{
					in_callBack (2);
					return;
				}
			}
			else
			{
				in_callBack (2);
				return;
			}
		}

		// Reached when no branch returned and no appearance scene took over; any leftover
		// appearance object is destroyed before reporting 2.
		if(end_flag == false)
		{
			if(m_appearanceLegendObj != null)
			{
				Destroy(m_appearanceLegendObj.gameObject);
				m_appearanceLegendObj = null;
			}

			in_callBack (2);
		}
	}

	// ----------------------- 各ボタン押下時のメソッド ---------------------------

	// URLのセットアップ
	public void SetUpUrl()
	{
		INDEX_URL = UrlWebViewDataManager.GetLoginAfter();
		INDEX_URL_STA = UrlWebViewDataManager.GetLoginAfter(true);
		INDEX_URL_DEV = UrlWebViewDataManager.GetLoginAfter(true);

		LOGIN_URL = UrlWebViewDataManager.GetLoginBonus();
		LOGIN_URL_STA = UrlWebViewDataManager.GetLoginBonus(true);
		LOGIN_URL_DEV = UrlWebViewDataManager.GetLoginBonus(true);

		NEWS_URL = UrlWebViewDataManager.GetTopNews();
		NEWS_URL_STA = UrlWebViewDataManager.GetTopNews(true);
		NEWS_URL_DEV = UrlWebViewDataManager.GetTopNews(true);
	}


    /// <summary>
    /// Fills the club labels, level progress, supporter count, rankings, emblem and team power from
    /// the cached user data; returns at once when there is none.
    /// </summary>
    public void UpdateView()
    {
        var userData = GameStateManager.UserData.Value;
        if (userData == null)
        {
            return;
        }
		DebugTool.Log("greeted_list: " + userData.greeted_list);
		clubNameView.Text = userData.club_name;

        //            
        // レベル表示
        // 
        string strGetData = null, strFormatData = null;
        //レベル文字
        string _Mleve = TextDataManager.Change("C_SELFTRAINING_LABEL_LV");
        string club_level = _Mleve + userData.level;

        int supporterCount = userData.clubLevelData.supporter_cnt;
        int maxSupporter = supporterCount;

        // レベル次
        string club_level_next;
        // Below the max level the next-level label shows the supporters still needed, e.g. a level
        // requirement of 100 with 40 gathered shows 60; at the max level it shows the max text.
        if (userData.level < ClubLevelDataManager.Instance.LevelMax)
        {
            strGetData = "C_TOP_LABEL_LEVEL_VALUE_NEXT_LV";
            strFormatData = TextDataManager.Change(strGetData);

            club_level_next = string.Format(strFormatData, (maxSupporter - userData.level_supporter_cnt));
        }
        else
        {
            strGetData = "C_TOP_LABEL_LEVEL_VALUE_NEXT_MAX";
            strFormatData = TextDataManager.Change(strGetData);

            club_level_next = string.Format(strFormatData);
        }


            clubLevelView.Text = club_level;
            clubLevelView_NextLv.Text = club_level_next;

        //            
        // レベル Exp表示
        // 
		float clubExpParcent = ((float)userData.level_supporter_cnt) / ((float)supporterCount);
		// label
        clubExpMeterProgress.Progress = clubExpParcent;

        //            
        // スポータ表示
        // 
        string supporter_sep = TextDataManager.Change("C_TOP_LABEL_SEPARATOR"); 
        strGetData = "C_TOP_LABEL_SUPPORTER_VALUE";
        strFormatData = TextDataManager.Change(strGetData);

        string supporter = supporter_sep + string.Format(strFormatData, userData.supporter_cnt);
        // label
        supporterValue.Text = supporter;
            
        //            
        // 地域と国順位
        // 
        labelLeagueRankingArea.Text = HometownDataManager.Get(userData.hometown_id).name;
        labelLeagueRankingCountry.Text = TextDataManager.Change("C_TOP_LABEL_RANKING_COUNTRY");
        CupInfo cupInfo = GameStateManager.CupInfo.Value;

        // Both rankings start as the out-of-rank text and are replaced only when the cup info
        // holds a rank above 0.
        string cup_ranking_in_hometown = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
        string cup_ranking = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");

		// 地域
		valueLeagueRankingArea.Text = cup_ranking_in_hometown;
		// 国
		valueLeagueRankingCountry.Text = cup_ranking;
        if (cupInfo != null)
        {
            // 地域
            if (cupInfo.league_ranking_in_hometown > 0)
            {
                cup_ranking_in_hometown = String.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking_in_hometown);
                valueLeagueRankingArea.Text = cup_ranking_in_hometown;
            }
            // 国
            if (cupInfo.league_ranking > 0)
            {
                cup_ranking = String.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking);
                valueLeagueRankingCountry.Text = cup_ranking;
            }
        }	            
            
		//            
		// リーグ順位エンブレム
		// 
		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
		imageLeagueRankingEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

        //チーム総合力の表示
		teamPowerValue.Text = "" + GetTeamTotal();

    }

	//バナー表示
	private void SetBanner() 
	{
		bool flg = false;
		bool friend_flg = true;//ボタン表示;
		UserData user = GameStateManager.UserData.Value;
		int banner_ebable = GameConstantDataManager.Get("TOP_BANNER_ENABLE").intValue;
		if(banner_ebable == 0)//ソーシャル
		{
			if(user != null)
			{
				flg = user.tutorial2.progress == 1;
				friend_flg = OptionScene.IsEnableInvite();
			}
			if(buttonSocial) 
			{
				if(friend_flg)
				{
					// The social button is moved to this object's layer before it and its children
					// are activated or deactivated.
					Utility.SetLayerRecursively(buttonSocial.gameObject , gameObject.layer);
					GameStateManager.DeactivateChildren(buttonSocial.gameObject, !flg);
					buttonSocial.gameObject.SetActiveRecursively(!flg);
				}
				else
				{
					// Nulling the field makes later SetBanner calls skip the social button.
					Destroy(buttonSocial.gameObject);
					buttonSocial = null;
				}
			}
		}
		else if(buttonBanner != null) //バナー
		{
			STRATEGY_URL = UrlWebViewDataManager.GetStrategy();
			buttonBanner.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Gate before the state machine starts: while the memory check reports a problem, a warning
	/// dialog is shown whose OK calls this method again, so INIT is set only once the check passes.
	/// </summary>
	private void StartShowInfo()
	{
		// メモリチェック
		if(GameStateManager.CheckMemory() == true)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_TITLE_WARNING_MEMORY"), 
		                             SystemDialog.AppearanceType.Infomation, 
		                             SystemDialog.ButtonType.Ok,
						(dialog,result)=>{
							StartShowInfo();
						});
			return;
		}
		
		// The short tutorial starts before INIT when an instance exists.
		ShortTutorialManager show_tutorial = ShortTutorialManager.GetInstance();
		if(show_tutorial != null)
		{
			show_tutorial.StartTutorial();
		}
		
		// 次の処理へ
		procState = STATE.INIT;
	}

	private void LoginShowInfo()
	{
		UserData user = GameStateManager.UserData.Value;
		// The login bonus dialog appears only after the tutorial is complete.
		if(user.IsCompletedTutorial())
		{
			GameStateManager.StartLoginBonusDialog();
		}
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 監督変更ボタン押されたとき
	/// </summary>
	//--------------------------------------------------------------------------------
	public void OnButtonClickEmblemChange()
	{
		// Guarded by isPushButton, so only the first tap changes scene.
		if (isPushButton == false)
		{
			isPushButton = true;

			GameStateManager.GotoScene(GameScene.Stats);
		}
	}

	//クラブソーシャルボタン押されたとき
	private void OnButtonClickSocial()
	{
		// The click sound plays even when the tap is blocked by isPushButton.
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
	
		if (isPushButton == false)
		{
			isPushButton = true;

			// The flag tells the Friends scene to open on the invite path.
			GameStateManager.IsJumpInvite = true;
			GameStateManager.GotoSceneFromMenuBar(GameScene.Friends);
		}
	}

	/// <summary>
	/// Either opens the login-after page and makes callback its only close handler, or calls
	/// callback right away, so the caller continues in both cases; a null callback is skipped only
	/// on the second path.
	/// </summary>
	public void StartShowWebView(NewsView.OnClose callback) 
    {
		if(CampaginSchedulesDataManager.IsWebView())
		{
			NewsView.Instance.Open(INDEX_URL);
			NewsView.Instance.onClose = callback;
		}
		else if(callback != null)
		{
			callback();
		}
	}

	//キャンペーン
	public bool StartCampaignInfo(int _state, CampaignInfoDialog.Callback _callback)
	{
		bool start = false;

		DebugTool.Log("<color=lime> Campene _state = " + _state.ToString() + "</color>");

		if(_state != 0)
		{
			objCampaign = Instantiate(prefabCampaign) as CampaignInfoDialog;
			if(objCampaign != null)
			{
				objCampaign.StartScene(_state , _callback);
				start = true;
			}
		}
		return start;
	}

	//////////////////////////////////////////
	//               コールバックメソッド               //
	//////////////////////////////////////////

	//--------------------------------------------------------------------------------
	/// <summary>
	/// お知らせ確認ボタンコールバック
	/// </summary>
	//--------------------------------------------------------------------------------
	public void OnClickConfirm()
	{
		// プロセス中にwebViewを開いた場合は何もしない
		if(procState == STATE.WEBVIEW)
		{
			return;
		}

		// The next Update opens the login-bonus page, and its close leads back through
		// LOGIN_BONUS.
		procState = STATE.CONFIRM_INIT;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ニュースボタンコールバック
	/// </summary>
	//--------------------------------------------------------------------------------
	public void OnClickNews()
	{
		// プロセス中にwebViewを開いた場合は何もしない
		if (procState == STATE.WEBVIEW)
		{
            return;
		}

        // The next Update opens the news page through Guess and attaches the close handler.
        procState = STATE.NEWS_INIT;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// バナーボタンコールバック
	/// </summary>
	//--------------------------------------------------------------------------------
	public void OnClickBanner()
	{
		// Opens the login-after page without changing procState.
		NewsView.Instance.Open(INDEX_URL);
	}
	//大会戦ボタン
	public void OnClickGotoCup()
	{
        GameStateManager.GotoScene(GameScene.RepresentationGame);
	}

	//ナイトカップボタン
	public void OnClickNightCup()
	{
		GameStateManager.GotoScene(GameScene.NightRepresentationGame);
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 大会情報のセットアップ
	/// </summary>
	//--------------------------------------------------------------------------------
	public void SetCupInfo()
	{
		DebugTool.Log("SetCupInfo");
		CupInfo cup_info = GameStateManager.CupInfo.Value;

		string sInfo = "";
		string sInfo2 = "";

		if(cup_info == null)
		{
			DebugTool.Log("NO DATA");
			return;
		}

		CupScheduleData schedule = null;

		if(cup_info.current_cup_schedule_id != 0)
		{
			schedule = CupScheduleDataManager.Get(cup_info.current_cup_schedule_id);
			if(schedule == null)
			{
				return;
			}
			// 開催中
			if(schedule.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0)
			{
				bool isPass = false;
				// phase_number is 1-based and the result arrays are 0-based, e.g. phase 2 reads
				// index 1.
				int n = schedule.phase_number - 1;
				// The player counts as taking part when the result belongs to this cup number and
				// the group for this phase is nonzero.
				if(cup_info.current_cup_result != null && cup_info.current_cup_result.cup_number == schedule.cup_number && cup_info.current_cup_result.group_number[n] != 0)
				{
					isPass = true;
				}

				// 参加中
				if(isPass)
				{
					m_labelCupInfo.drawAlign = Label.Align.Left;
					m_labelCupInfo.gameObject.transform.localPosition = new Vector3(1025, -36, -1);
					m_labelCupInfo.Text = schedule.GetCupName(true);
					ChnageRankObject(0, 0, sInfo);
					m_labelCupSchedule.Text = "";
					int ranking = cup_info.current_cup_result.ranking[n];
					// An out-of-rank result marked as a win by default is drawn with the
					// win-by-default image instead.
					if(ranking==CupResultRankImage.RANK_OUT && cup_info.current_cup_result.passed[n]==CupResultInfo.PASSED.WIN_BY_DEFAULT)
					{
						ranking = CupResultRankImage.RANK_WIN_BY_DEFAULT;
					}
					SetCupRank(ranking);
				}
				// 未参加中（予選中）
				else
				{
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_OPENING"), schedule.GetCupName(true));
					ChnageRankObject(1,1,sInfo);
					m_labelCupSchedule.Text = "";
				}
			}
			// 開催中ではない
			else
			{
				// 次の大会がある
				if(cup_info.next_cup_schedule_id != 0)
				{
					schedule = CupScheduleDataManager.Get(cup_info.next_cup_schedule_id);

					if(schedule != null)
					{
						m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), schedule.GetCupName(false));
						ChnageRankObject(1,0,sInfo);
						m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), schedule.GetString_StartAt(false, true));
					}
				}
				// 次の大会がない
				else
				{
					// 大会終了を表示
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END1"), schedule.GetCupName(false)); 
					m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END2")); 
                    ChnageRankObject(2,1,sInfo,sInfo2);
				}
			}
		}
		// 開催中の大会がない
		else
		{
			// 次の大会がある
			if(cup_info.next_cup_schedule_id != 0)
			{
				schedule = CupScheduleDataManager.Get(cup_info.next_cup_schedule_id);

				if(schedule != null)
				{
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), schedule.GetCupName(false));
					ChnageRankObject(1,0,sInfo);
					m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), schedule.GetString_StartAt(false, true));
					// Returns so the previous-cup and fallback texts below don't overwrite the
					// next-cup text.
					return;
				}
			}
			// 前回大会がある
			if(cup_info.previous_cup_schedule_id != 0)
			{
				schedule = CupScheduleDataManager.Get(cup_info.previous_cup_schedule_id);

				if(schedule != null)
				{
					TimeSpan span = schedule.GetTimeSpanFromEnd(DateTime.Now);
					// 終了後一定時間以内
					if(span.TotalHours < RepresentationGameScene.END_MESSAGE_TIME)
					{
						// 大会終了を表示
						m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END1"), schedule.GetCupName(false));
						m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END2"), schedule.GetCupName(false));
                        ChnageRankObject(2,1,sInfo,sInfo2);
						return;
					}
				}
			}
			// 上記以外
			m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED"));
			ChnageRankObject(1,1,sInfo);
			m_labelCupSchedule.Text = "";
		}
	}

	private void ChnageRankObject(int _type_text,int _type_button,string _text1,string _text2 = null)
	{
	}

	/// <summary>
	/// Rebuilds the rank images right to left from rankPos: width starts at -150 and grows by each
	/// image's width, and each image is centered at rankPos minus (width + half its width).
	/// </summary>
	public void SetCupRank(int _rank)
	{
		CupRankImageClear(true);
		
		float width = -150;
		Texture2D tex = null;
		float texW = 0;
		float texH = 0;
		float yPos = 6;
		const float SCALE = 0.75f;
		
		// When not reversed, rankPos is moved to the cup button's world x so the rank lines up
		// with it.
		if(!m_isReverse)
		{
			float x = buttonGotoCup.gameObject.transform.position.x;
			buttonGotoCup.gameObject.transform.position = new Vector3(x,buttonGotoCup.gameObject.transform.position.y,buttonGotoCup.gameObject.transform.position.z);
			rankPos.transform.position = new Vector3(x,rankPos.transform.position.y,rankPos.transform.position.z);
		}

		// The two special constants are checked before the numeric branch, so their values never
		// reach the TexTop3List or digit lookup.
		if(_rank == CupResultRankImage.RANK_WIN_BY_DEFAULT)
		{
			GameObject r = Instantiate(texPrefab) as GameObject;
			tex = TexWinByDefault;
			texW = tex.width;
			texH = tex.height;
			r.renderer.material.mainTexture = tex;
			// Scale is a tenth of the texture size times 0.75, e.g. an 80 by 40 texture gives 6 by
			// 3.
			r.transform.localScale = new Vector3(texW / 10 * SCALE, 1, texH / 10 * SCALE);
			r.transform.parent = rankPos.transform.parent;
			r.transform.position = rankPos.transform.position - new Vector3(width + (texW) / 2, yPos, 0);

			cupRankImageList.Add(r);
			width += texW;
		}
		else if(_rank == CupResultRankImage.RANK_OUT)
		{
			GameObject r = Instantiate(texPrefab) as GameObject;
			tex = TexTop3List[0];
			texW = tex.width;
			texH = tex.height;
			r.renderer.material.mainTexture = tex;
			r.transform.localScale = new Vector3(texW / 10 * SCALE, 1, texH / 10 * SCALE);
			r.transform.parent = rankPos.transform.parent;
			r.transform.position = rankPos.transform.position - new Vector3(width + (texW) / 2, yPos, 0);
			
			cupRankImageList.Add(r);
			width += texW;
		}
		else
		{
			// 名称
			{
				GameObject r = Instantiate(texPrefab) as GameObject;
				tex = TexRank;
				texW = tex.width;
				texH = tex.height;
				r.renderer.material.mainTexture = tex;
				// The rank label image is not scaled by SCALE and is raised to center on the top-3
				// image height.
				r.transform.localScale = new Vector3(texW / 10, 1, texH / 10);
				r.transform.parent = rankPos.transform.parent;
				r.transform.position = rankPos.transform.position - new Vector3(width + (texW) / 2, (TexTop3List[1].height - texH)/2 +4, -0.1f);
				
				cupRankImageList.Add(r);
				width += texW;
            }

			// 順位
			if(_rank < 4)
			{
				GameObject r = Instantiate(texPrefab) as GameObject;
				tex = TexTop3List[_rank];
				texW = tex.width;
				texH = tex.height;
				r.renderer.material.mainTexture = tex;
				r.transform.localScale = new Vector3(texW / 10 * SCALE, 1, texH / 10 * SCALE);
				r.transform.parent = rankPos.transform.parent;
				r.transform.position = rankPos.transform.position - new Vector3(width + (texW) / 2, yPos, 0);
				
				cupRankImageList.Add(r);
				width += texW;
			}
			else
			{
				
				// Draws digits least significant first, moving left, so they read correctly; e.g.
				// 123 draws 3, then 2, then 1. The t == 0 test makes a rank of 0 still draw one
				// "0".
				for(int t = 0 ; t == 0 || _rank != 0 ; t++ , _rank /= 10)
				{
					GameObject r = Instantiate(texPrefab) as GameObject;
					tex = TexNumberList[_rank % 10];
					texW = tex.width;
					texH = tex.height;
					r.renderer.material.mainTexture = tex;
					r.transform.localScale = new Vector3(texW / 10 * SCALE, 1, texH / 10 * SCALE);
					r.transform.parent = rankPos.transform.parent;
					r.transform.position = rankPos.transform.position - new Vector3(width + (texW) / 2, yPos, 0);
					
					cupRankImageList.Add(r);
					// Digits advance by their scaled width, unlike the other images, which advance
					// by full texture width.
					width += texW * SCALE;
				}
			}
		}
	}

	/// <summary>
	/// Destroys every spawned rank image and empties the list; with _unload true it also unloads
	/// unused assets and runs a collection.
	/// </summary>
	public void CupRankImageClear(bool _unload = true)
	{
		if(cupRankImageList != null)
		{
			for(int t = 0; t < cupRankImageList.Count; t++)
			{
				if(cupRankImageList[t] != null)
				{
					Destroy(cupRankImageList[t]);
					cupRankImageList[t] = null;
				}
			}
			cupRankImageList.Clear();
		}
		if(_unload)
		{
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
		}
	}
    
    /// <summary>
    /// チームの総合力取得
    /// </summary>
    /// <returns></returns>
    public int GetTeamTotal()
    {
        int num = 0;// チームのトータル

        // フォーメーションデータを取得
        Formation.GetFormationData();

        // 所持選手データがある場合
        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            // チーム情報を取得
            TeamData teamData = GameStateManager.TeamData.Value;

            DebugTool.Log(teamData.formation_id);
            // ゴールキーパー
            OwnedFootballerData ownedFootballerData = null;
            // The first owned footballer whose ID matches the team's keeper ID is taken.
            foreach (OwnedFootballerData tmpData in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (tmpData.id == teamData.user_footballer_id_keeper)
                {
                    ownedFootballerData = tmpData;
                    // 能力値
                    num += ownedFootballerData.GetTotal();
                    break;
                }
            }

            //フォーメーションボーナス取得
            int pp = 0;
            bool isBonus = GameStateManager.FomationData.Value.Count > 0;

            DebugTool.Log("<color=cyan? isBonus = " + isBonus + "</color>");

            // フィールドプレイヤー
            foreach (OwnedFootballerData tmpData in GameStateManager.OwnedFootballerData.Value.Values)
            {
                // Only players placed in a field slot count; the slot index feeds the bonus
                // calculation.
                int index = this.GetTeamFieldPlayerIndex(tmpData);
                if (index >= 0)
                {
                    // 能力値
                    num += tmpData.GetTotal();
                    if (isBonus)
                    {
                        // The bonus uses the keeper's defense value along with the player's slot.
                        num += FieldPlayer.GetBonusTotalPoint(tmpData, teamData, index, ownedFootballerData.dynamicData.defense);
                    }
                    pp++;
                }
            }
        }

        DebugTool.Log("total:" + num);

        return num;
    }

    /// <summary>
    /// Returns the player's slot in the team's fieldPlayers array, or -1 when the data, team, array
    /// or a match is missing; the first matching slot wins.
    /// </summary>
    public int GetTeamFieldPlayerIndex( OwnedFootballerData _data )
    {
		int ret = -1;
		if(_data != null)
		{
			if(GameStateManager.TeamData.Value != null)
			{
				long[] fieldPlayers = GameStateManager.TeamData.Value.fieldPlayers;
				if(fieldPlayers != null)
				{
					for(int t = 0;t < fieldPlayers.Length;t++)
					{
						if (_data.id == fieldPlayers[t]) {
							ret = t;
							break;
						}
					}
				}
			}
		}
		
		return ret;
	}





	private void OnButtonClickTutorial2()
	{
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		StartT2Scene();
	}

	public void StartT2Scene()
	{
		UserData user = GameStateManager.UserData.Value;

		// Only one tutorial2 scene is created; the prefab is loaded from Resources and the spawned
		// component is then found by type.
		if(objectT2scene == null)
		{
			UnityEngine.Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(prefab);
			this.objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if (objectT2scene != null)
			{
				this.objectT2scene.StartScene(new Tutorial2Scene.Callback(CallbackTutorial2));
			}
		}
	}


	public bool StartT2MissionClear(bool _complete)
	{
		bool ret = false;
		
		return ret;
	}

	/// <summary>
	/// After tutorial2 ends, its object is destroyed, the banner is rebuilt because tutorial
	/// progress may have changed, and the info sequence starts.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if(this.objectT2scene != null)
		{
			Destroy(this.objectT2scene.gameObject);
			this.objectT2scene = null;
		    Resources.UnloadUnusedAssets();
        }
		
		SetBanner();
		
		StartShowInfo();
	}
	//ニュースを閉じる際に呼ばれる

	public void OnButtonClickNewsBack()
	{
		// Only acts while a web view is pending; it moves to the login bonus without waiting for
		// the view to report closed.
		if (!(this.procState==STATE.WEBVIEW)){
			return;}
		this.procState = STATE.LOGIN_BONUS;
	}

	//VIP
	public void OnClickTeamInfo()
	{
		GameStateManager.GotoScene(GameScene.Vip);
	}

    public void setNightCupWindowActive(int in_active)
    {
        // 0 hides the night-cup window; any other value shows it.
        if( in_active == 0)
        {
            m_nightCupWindow.SetActive(false);
        }
        else
        {
            m_nightCupWindow.SetActive(true);
        }
    }

	private void getCupState()
	{
		// Passing null works because the callback reads only cached CupInfo.
		callBackGetState(null);
	}

	private bool onCallBackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {

		// Connection errors send the player to the Top scene and are reported as handled; any
		// other error returns false.
		if (error == Network.ErrorType.Connect)
		{
			// ローディングシーンに遷移
			GameStateManager.GotoScene(GameScene.Top);
			
			return true;
		}
		
		return false;
    }
	// 大会状態取得コールバック
	public bool callBackGetState(Network.Message _message)
	{
		// With no cup info, the cup panel is skipped and the night-cup step still runs.
		CupInfo cup_info = GameStateManager.CupInfo.Value;
		if(cup_info == null)
		{
			getNigntCupState();
			return true;
		}

		currentScheduleID = cup_info.current_cup_schedule_id;
		nowSchedule = null;
		if(currentScheduleID != 0)
		{
			nowSchedule = CupScheduleDataManager.Get(currentScheduleID);
		}
		previousScheduleID = cup_info.previous_cup_schedule_id;
		previousSchedule = null;
		if(previousScheduleID != 0)
		{
			previousSchedule = CupScheduleDataManager.Get(previousScheduleID);
		}
		nextScheduleID = cup_info.next_cup_schedule_id;;
		nextSchedule = null;
		if(nextScheduleID != 0)
		{
			nextSchedule = CupScheduleDataManager.Get(nextScheduleID);
		}
		nowCupResult = cup_info.current_cup_result;

		// The award window gets the current result's cup number, or the next schedule's cup number
		// when that is 0, e.g. no result and a next cup numbered 5 gives 5.
		int awardsWindow = 0;

		if(nowCupResult != null)
		{
			awardsWindow = nowCupResult.cup_number;
		}

		if(awardsWindow == 0 && nextSchedule != null)
		{
			awardsWindow = nextSchedule.cup_number;
		}
		DebugTool.Log("<color=cyan> awardsWindow:"+awardsWindow+"</color>");
		m_awardWindow.startChange(awardsWindow);

		getNigntCupState();

        return true;
	}

	//ナイトカップ
	public void getNigntCupState()
	{
        // With the night-cup window inactive this returns before the night-cup callback, so
        // StartShowInfo is not reached from this chain.
        if (!m_nightCupWindow.activeSelf)
        {
            return;
        }
		callBackGetNightCupState(null);
	}

	public bool callBackGetNightCupState(Network.Message in_message)
	{
		NightCupInfo nightcup_info = GameStateManager.NightCupInfo.Value;
		// Without night-cup info the date text is skipped, but the info sequence still starts.
		if(nightcup_info == null)
		{
			StartShowInfo();
			return true;
		}
		
		currentNightScheduleID = nightcup_info.current_night_cup_schedule_id;
		nowSchedule_night = null;
		if(currentNightScheduleID != 0) 
		{
			nowSchedule_night = NightCupScheduleDataManager.Get(currentNightScheduleID);
		}
		previousNightScheduleID = nightcup_info.previous_night_cup_schedule_id;
		previousSchedule_night = null;
		if(previousNightScheduleID != 0)
		{
			previousSchedule_night = NightCupScheduleDataManager.Get(previousNightScheduleID);
		}
		nextNightScheduleID = nightcup_info.next_night_cup_schedule_id;;
		nextSchedule_night = null;
		if(nextNightScheduleID != 0)
		{
			nextSchedule_night = NightCupScheduleDataManager.Get(nextNightScheduleID);
		}
		nowCupResult_night = nightcup_info.current_night_cup_result;

		int awardsWindow = 0;
		
		if(nowCupResult_night != null)
		{
			awardsWindow = nowCupResult_night.cup_number;
		}
		
		if(awardsWindow == 0 && nextSchedule_night != null)
		{
			awardsWindow = nextSchedule_night.id;
		}

		// The date text is set before StartShowInfo, which then moves the state machine to INIT.
		setNightDateText();

		StartShowInfo();

		return true;
	}

	void setNightDateText()
	{
        // Nothing is drawn while the night-cup window is hidden; otherwise the label position is
        // reset before any text is chosen.
        if (!m_nightCupWindow.activeSelf)
        {
            return;
        }

		nightLabelCupInfo.gameObject.transform.localPosition = new Vector3(-135, 0, -1);
		NightCupInfo nightcup_info = GameStateManager.NightCupInfo.Value;
		
		NightCupScheduleData schedule = null;
		
		if(nowSchedule_night != null)
		{
			schedule = NightCupScheduleDataManager.Get(nightcup_info.current_night_cup_schedule_id);
			if(schedule == null)
			{
				return;
			}
			// 開催中
			if(schedule.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0)
			{
				bool isPass = false;

				// 登場時間を拡張
				if(nowSchedule_night.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0)
				{
					nightLabelCupInfo.gameObject.transform.localPosition = new Vector3(-97, -16, -1);
					nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), "");
				}
			}
			// 開催中ではない
			else
			{
				// 次の大会がある
				if(nextSchedule_night != null)
				{
					schedule = NightCupScheduleDataManager.Get(nightcup_info.next_night_cup_schedule_id);
					
					// The label joins the next start time with the end string returned by
					// GetString_EndAt3.
					nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), schedule.GetString_StartAt(false, true)) + schedule.GetString_EndAt3();
				}
				// 次の大会がない
				else
				{
					nightLabelCupInfo.Text = TextDataManager.Change("C_TOP_LABEL_CUP_END2"); 
				}
			}
		}
		// 開催中の大会がない
		else
		{
			// 次の大会がある
			if(nextSchedule_night != null)
			{
				schedule = nextSchedule_night;
				
				nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), schedule.GetString_StartAt(false, true)) + schedule.GetString_EndAt3();
			}
			// 前回大会があり、終了後一定時間以内
			else if(previousSchedule_night != null && previousSchedule_night.GetTimeSpanFromEnd(DateTime.Now).TotalHours < END_MESSAGE_TIME)
			{
				nightLabelCupInfo.Text = TextDataManager.Change("C_TOP_LABEL_CUP_END2");
			}
			// 上記以外
			else
			{
				nightLabelCupInfo.Text = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
			}
		}
	}

	//--------------------------------------------------------------------------------
	//	@brief		レジェンド情報取得
	//	@param[in]	なし
	//	@param[out]	なし
	//--------------------------------------------------------------------------------
	private void getLegendState()
	{
		// Fetches legend info; the answer goes to CallBackGetLegendState and errors go to
		// OnCallbackLegendErrorDialog.
		new Network.MessageGetLegendInfo(CallBackGetLegendState, OnCallbackLegendErrorDialog).Send();
	}

	//--------------------------------------------------------------------------------
	//	@brief		レジェンド情報取得コールバック
	//	@param[in]	なし
	//	@param[out]	なし
	//--------------------------------------------------------------------------------
	public bool CallBackGetLegendState(Network.Message _message)
	{
		// A failed response leaves LegendInfo unchanged and doesn't start the info sequence.
		if(!_message.IsSuccess)
		{
			return false;
		}

		Network.MessageGetLegendInfo message = (Network.MessageGetLegendInfo)_message;
		// The cached LegendInfo is replaced before StartShowInfo so later legend checks read fresh
		// data.
		GameStateManager.LegendInfo.UpdateData(message.InfoData);
		DebugTool.Log("<color=lime>LegendInfo取得</color>");
		
		StartShowInfo();
		
		return true;
	}

	//--------------------------------------------------------------------------------
	//	@brief		レジェンドエラーダイアログ
	//	@param[in]	なし
	//	@param[out]	なし
	//--------------------------------------------------------------------------------
	private bool OnCallbackLegendErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// As in onCallBackErrorDialog, connection errors return to the Top scene and count as
		// handled.
		if (error == Network.ErrorType.Connect)
		{
			// ローディングシーンに遷移
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}
		
		return false;
	}
}
