/*
 * Runs the cup tournament screen as a Unity component that switches between the panels named by
 * State through panelManager. Startup is a chain of request/callback pairs that each start the
 * next one: GetCupState, GetCupTeam, GetCurrentCupFlags and GetPreviousCupFlags run in that order,
 * and the chain ends either in a cup result dialog or on the TOP panel. The Next button moves
 * forward from TOP to MYPAGE by fetching the current ranking and then the helpers. From MYPAGE or
 * FRIEND it fetches an opponent, opens MATCH, and a kickoff creates the match object and loads
 * another scene. The isPushButton flag is shared by almost every handler: it is set before
 * asynchronous work and cleared in the matching callback or dialog close. Other scenes reach this
 * one through GameStateManager, GameResult and the static result fields.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using PlayerAvatar;

public class RepresentationGameScene : MonoBehaviour
{
	/// <summary>
	/// Called with 1 by CallBackFriendInviting when the invitation succeeds and when the target is
	/// already invited, inviting or a friend; it is not called for the other results.
	/// </summary>
	public delegate void CallbackInviting(int _result);
	
	/// <summary>
	/// Each value is cast to int and passed to panelManager.BringIn or compared with
	/// CurrentPanel.index, so each number must match that panel's index in the panel manager.
	/// </summary>
	public enum State {
		NONE = 0,
		TOP,
		RECORD,
		MYPAGE,
		FRIEND,
		MATCH,
		RESULT,
		WINDOW,
		MAX,
	}
	
	//	本番
	private static readonly string URL_CUP_SCHEDULE = "http://www.baidu.com";
	private static readonly string URL_CUP_SCHEDULE_STA = "http://www.baidu.com";
	private static readonly string URL_CUP_SCHEDULE_DEV = "http://www.baidu.com";
	private static readonly string URL_CUP_AWARD = "http://www.sougou.com";
	private static readonly string URL_CUP_AWARD_STA = "http://www.sougou.com";
	private static readonly string URL_CUP_AWARD_DEV = "http://www.sougou.com";
	private static readonly string URL_UPDATE_HISTORY = "http://www.youku.com";
	private static readonly string URL_UPDATE_HISTORY_STA = "http://www.youku.com";
	private static readonly string URL_UPDATE_HISTORY_DEV = "http://www.youku.com";
	
	/// <summary>
	/// Sets the size of resultsYearList and listCupResults and the number of year tabs that are
	/// looped over. CallBackGetUserCupResults has switch cases only for indexes 0 to 2, so raising
	/// this value also needs new cases there.
	/// </summary>
	private static readonly int OLD_RECORD_YEAR_NUM = 3;
	/// <summary>
	/// Measured in minutes. CheckStartMatch asks for confirmation when the current schedule ends in
	/// this many minutes or fewer, for example 7 minutes left.
	/// </summary>
	private static readonly int WARNING_GO_MATCH = 10;

	/// <summary>
	/// Set by FriendInviting and invoked by CallBackFriendInviting when the invitation ends.
	/// </summary>
	private RepresentationGameScene.CallbackInviting callback = null;
	
	public UIPanelManager panelManager = null;
	
	/// <summary>
	/// Awake sets this to true, so every guarded handler ignores input until the startup chain
	/// reaches SetupTop, which clears it.
	/// </summary>
	private bool	isPushButton;					//	押下済みフラグ(連打防止）
	
	public LabelButton	EmptyButton;			//	バーボタン（派遣　表示用）
	public LabelButton	NotNextButton;			//	バーボタン（次へなし）
	
	public LabelButton	NextButton;				//	バーボタン（次へ）
	public LabelButton	BackButton;				//	バーボタン（戻る）

	public LabelButton	ItemButton;				//	バーボタン（回復アイテム）
	public Label		LabelBar;
	public Label		LabelBar2;
	/// <summary>
	/// SetupBarText runs every frame from Update, but it does nothing until this flag is set. Only
	/// the branch of CallBackGetPreviousCupFlags that shows no result dialog sets it.
	/// </summary>
	private bool		showBarText;			//	足湯メッセージ表示フラグ
	
	/// <summary>
	/// Measured in hours. While the previous schedule's GetTimeSpanFromEnd is below this value and
	/// no next schedule is known, the bar shows that cup's end message.
	/// </summary>
	public static readonly float END_MESSAGE_TIME = 24.0f;
	
	/// <summary>
	/// Holds the text last written to LabelBar and LabelBar2, so the per-frame SetupBarText assigns
	/// a label only when its text changes.
	/// </summary>
	private string		barText = string.Empty;
	private string		barText2 = string.Empty;
	
	/// <summary>
	/// The value 0 means there is no such schedule. CallBackGetState looks up the schedule data
	/// only for IDs other than 0 and leaves the matching field null otherwise.
	/// </summary>
	private int			currentScheduleID;		//	開催中のスケジュールID
	private int			previousScheduleID;		//	終了したスケジュールID
	private int			nextScheduleID;			//	次のスケジュールID
	
	private CupScheduleData	nowSchedule;		//	開催中のスケジュールの情報
	private CupScheduleData	previousSchedule;	//	終了したスケジュールの情報
	private CupScheduleData	nextSchedule;		//	次のスケジュールの情報
	
	private CupResultInfo	nowCupResult;		//	開催中の自分の大会情報
	private CupResultInfo	previousCupResult;	//	終了した自分の大会情報
	
	/// <summary>
	/// Holds one entry per phase, at index phase_number - 1. CallBackGetCurrentCupFlags and
	/// CallBackGetPreviousCupFlags replace these arrays with the server's arrays, and the
	/// GetShowRsult methods read indexes 0 to 3.
	/// </summary>
	private bool[]			nowCupFlags = new bool[4];		//	開催中大会状態
	private bool[]			previousCupFlags = new bool[4];	//  終了している大会状態
	
	public Label	Label_News_Date;
	public Label	Label_News_Text;
	
	//	ニュース情報
	private CupNewsData cupNews;
	//	日本武道館大会開催日一覧情報
	private CupNewsSchedulesData	cupNewsSchedules = null;
	//	日本武道館大会　出場選手データ情報
	private CupNewsAwardsData cupNewsAwards;
	
	// 賞品授与フレーム
	public CupAwardsWindow	awardsWindow;

	//	Rankingボタン
	public LabelButton[]	TabButtons;				//	タブボタン（条件ボタン）
	public ScrollList		ListGame;				//	過去の大会記録　リスト
	public ScrollList		ListGameStatus;			//	過去の大会記録（フェイズ別）リスト
	public ScrollList		ListRank;				//	リーグ順位　リスト
	public Label			LabelListName;			//	リストの名前ラベル
	public Label			labelNoGameData;		//	No Game Data用ラベル
	public Label			labelNoRankData;		//	No Ranking Data用ラベル
	
	/// <summary>
	/// Holds the title of the past cup shown in the phase list. OnClickMatchPanel sets it, and
	/// IsReturnFromRecord restores it as the list title when going back from the ranking list.
	/// </summary>
	private string strCheckRecordCupName = string.Empty;
	
	/// <summary>
	/// Holds the selected year tab index. OnClickTab1 to OnClickTab3 rebuild the list only when
	/// this index changes.
	/// </summary>
	private int				yearIndex = 0;				//	描画年テーブル用Index
	
	/// <summary>
	/// OnClickRecord downloads past results only while this is false. After that the cached
	/// resultsYearList and listCupResults are reused.
	/// </summary>
	private bool			isLoadedOldRecord = false;	//	過去の大会記録取得済みフラグ
	
	/// <summary>
	/// While results are being grouped, each slot holds a year. After loading, a slot holds the
	/// year shown on its tab, or -1 when the slot has no results. SetupHistory shows a tab only
	/// when its slot is greater than 0.
	/// </summary>
	private int[]	resultsYearList = new int[OLD_RECORD_YEAR_NUM];
	private List<CupResultInfo>[] listCupResults = new List<CupResultInfo>[OLD_RECORD_YEAR_NUM];
	
	/// <summary>
	/// Counts the distinct years collected so far. It never goes above OLD_RECORD_YEAR_NUM, because
	/// results from further years are skipped.
	/// </summary>
	private int		yearNum;		//保存しておく年数
	
	//	MyPage
	public ScrollList		ListMyPage;				//	順位　リスト
	/// <summary>
	/// Replaced by each ranking response. CallBackGetCurrentCupRanking may then append the player's
	/// own row and insert an empty separator row, with null user and result, at the next-phase
	/// border.
	/// </summary>
	private List<CupRankingInfo>	MyPageRankingInfo = new List<CupRankingInfo>();
	
	public Label		labelNoNowRanking;			//	他プレイヤーランキング無しラベル

	public GameObject	MyPageSet = null;			//	マイページ、フレンド選択共通パーツ			
	public GameObject	imgBorderLinePrefab = null;	//	ボーダーライン画像プレハブ
	public Label		LabelMyPageNowCupName;		//	現在開催中大会名
	public Label		LabelMyPageNowCupRecord;	//	自分の現在の対戦成績
	public Label		LabelMyPageBorder;			//	ボーダーライン文言
	public Label		LabelMyPageOldRanking;		//	自分の前回の大会記録ランキング
	public Label		LabelMyPageCupGameInfo;		//	対戦回数情報
	/// <summary>
	/// Set when new ranking data arrives. SetupMyPage rebuilds the ranking list only while this is
	/// set, then clears it.
	/// </summary>
	private bool		isUpdateMyPageRanking = false;		//	ランキング更新フラグ
	
	/// <summary>
	/// SetupMyPage loads this from nowSchedule.max_games. A value of 0 selects
	/// MATCH_STATE.INFINITY.
	/// </summary>
	private int				MatchMaxGameNum = 1;		//	対戦回数 ---注
	//	  ---注 バックエンドには最大値として送っているがクライアントでは数値を使わない
	private int				MatchNowGameNum = 1;		//	対戦回数
	
	//	Helperの情報
	public LabelButton	buttonHelperList = null;
	/// <summary>
	/// After GetHelper has run, this list is handed to the match as cup_helpers and is shown in the
	/// friend list.
	/// </summary>
	private List<CupHelper>			helperList = new List<CupHelper>();
	/// <summary>
	/// After the first helper fetch, GetHelper skips the request and opens MYPAGE directly.
	/// </summary>
	private bool	isGetHelper = false;					//	ヘルパー情報取得済み
	/// <summary>
	/// After the first ranking fetch, GetCurrentCupRanking skips the request and goes straight to
	/// GetHelper.
	/// </summary>
	private bool	isGetRanking = false;		//	ランキング取得フラグ

	//	Counter
	public Label		LabelCountGame;				//	対戦回数カウンター
	/// <summary>
	/// SetupMyPage derives this from games played and max_games. With a maximum of 10, 9 games
	/// played gives NEXT_OVER, 10 or more gives MATCH_OVER, other counts give NORMAL, and a maximum
	/// of 0 gives INFINITY.
	/// </summary>
	private enum MATCH_STATE {
		NONE = 0,
		INFINITY,
		NORMAL,
		NEXT_OVER,
		MATCH_OVER,
	}
	private MATCH_STATE		matchState;					//	対戦フェーズ状態
	/// <summary>
	/// The NEXT_OVER dialog's close callback sets this before calling OnClickMatchStart again, so
	/// the second pass skips the dialog. OnClickMatchStart then clears it, so the next kickoff asks
	/// again.
	/// </summary>
	private bool			emptyDialogInfoDisp = false;//	ダイアログ用フラグ

	//	FriendSelect
	public ScrollList ListFriend;
	public Label labelNoHelper;
	public FD_GreetingView greetingViewPrefab;
	/// <summary>
	/// Holds the greeting view while it is open and is null otherwise. OpenGreetingView opens a new
	/// view only while this is null.
	/// </summary>
	private FD_GreetingView greetingViewObject;
	/// <summary>
	/// Set when a helper response is stored. SetupFriend rebuilds the friend list only while it is
	/// set, then clears it.
	/// </summary>
	private bool isUpdateHelper = false;				//ヘルパー情報更新
	/// <summary>
	/// Holds the invited club's name, which CallBackFriendInviting uses in its dialog texts.
	/// </summary>
	private string invitingClubName = string.Empty;
	
	//	Match
	public GameObject	theGame = null;					//	キックオフを行うゲームへのプレハブ
	
	/// <summary>
	/// SetupMatch loads the needed count from nowSchedule.match_point_cost. afterGameCost is the
	/// user's match_point minus this count.
	/// </summary>
	private int				needGameCost;						//	必要対戦回数
	private int				currentGameCost;					//	現在の最大回数
	private int				afterGameCost;						//	使用後回数

	/// <summary>
	/// StartCupMatch uses this to choose between building the opponent from opponent data and
	/// building it as an NPC team from npcOpponent and npc_formation_id.
	/// </summary>
	private OpponentType	opponentType = OpponentType.UserTeam;
	private OpponentData	opponent;
	private UserData		opposingUser;
	private NpcClubData		npcOpponent;
	private int				npc_formation_id;					//	対戦相手のフォーメーション
	
	public Label		LabelCupName;					//	大会名

	public Label		LabelMyCulbName;				//	自クラブ名
	public Label		m_LabelMyNickName;				//	自クラブ異名
	public Label		LabelMyCulbLevel;				//	自クラブレベル
	public GameObject	ImageMyEmblem;					//	自クラブエンブレム
	public Label		ValueMyMatch;					//	自クラブ得失点
	public Label		ValueMyWin;						//	自クラブ勝利数
	public Label		ValueMyLose;					//	自クラブ負け数
	public Label		ValueMyDraw;					//	自クラブ引き分け数
	public Label		ValueMyRank;					//	自クラブ現在順位

	/// <summary>
	/// SetMyData copies these from nowCupResult for the current phase.
	/// </summary>
	private int myWinCnt = 0;							//	自クラブ勝利数	-1は無効値
	private int myLoseCnt = 0;							//	自クラブ負け数	-1は無効値
	private int myDrawCnt = 0;							//	自クラブ引き分け数	-1は無効値
	private int myRanking = 0;							//	自クラブ現在順位	0はランキング外
	private int myScoreDiff = 0;						//	自クラブ得失点
	
	public Label		LabelOpponentCulbName;			//	対戦クラブ名
	public Label		m_LabelOpponentNickName;		//	対戦クラブ異名
	public Label		LabelOpponentCulbLevel;			//	対戦クラブレベル
	public GameObject	ImageOpponentEmblem;			//	対戦クラブエンブレム
	public Label		ValueOpponentMatch;				//	対戦クラブ得失点
	public Label		ValueOpponentWin;				//	対戦クラブ勝利数
	public Label		ValueOpponentLose;				//	対戦クラブ負け数
	public Label		ValueOpponentDraw;				//	対戦クラブ引き分け数
	public Label		ValueOpponentRank;				//	対戦クラブ現在順位
	
	/// <summary>
	/// CallbackMessageGetOpponent copies these from the opponent response, and SetOpponentData
	/// displays them.
	/// </summary>
	private int opponentWinCnt = 0;						//	対戦クラブ勝利数	-1は無効値
	private int opponentLoseCnt = 0;					//	対戦クラブ負け数	-1は無効値
	private int opponentDrawCnt = 0;					//	対戦クラブ引き分け数	-1は無効値
	private int opponentRanking = 0;					//	対戦クラブ現在順位	0はランキング外
	private int opponentScoreDiff = 0;					//	対戦クラブ得失点

	public GameResultScreen	resultPrefab = null;		//	リザルト画面プレハブ
	/// <summary>
	/// WaitingForResultClosed polls this once per frame. Start does not load news or cup state
	/// until it becomes false.
	/// </summary>
	public bool	isOpenResult = false;					//	リザルト時はtrue。
	
	public CupResultDialog	resultDialogPrefab;			//	大会終了ダイアログのプレハブ
	/// <summary>
	/// Static, so the value survives a scene change. After the victory scene, Start passes these
	/// stored values back into ShowCupResult, and CallbackEndCupResult resets both to 0.
	/// </summary>
	public static int showCupResultScheduleID = 0;		//	大会終了ダイアログで表示するスケジュールのID 0は無効な値
	public static int showCupResultRank = 0;			//	大会終了ダイアログで表示する順位
	/// <summary>
	/// Set by CallBackGetPreviousCupFlags when either GetShowRsult method found a result that has
	/// not been viewed.
	/// </summary>
	private bool	isCupRsult = false;					//	大会終了ダイアログ表示中
	private CupResultDialog	resultDialogObject;			//	大会終了ダイアログのインスタンス
	/// <summary>
	/// Set by SetupCupResult. While it is set, the first-visit guidance on the TOP panel is not
	/// started for this scene instance.
	/// </summary>
	private bool			showedCupResult = false;	//	大会終了ダイアログを表示した

	//	ConfirmHelperMenu
	public Label		labelCurrentGameCost;			//	現在の持ち回数
	public Label		labelAfterGameCost;				//	実行後不足回数
	public Label		labelAfterGameCostName;			//	実行後のテキスト
	public Label		labelNeededGameCost;			//	必要回数
	public Label		labelCantPlayMatch;				//	回数が足らない

	//	Window
	public GameObject	imgWindow;						//	枠画像
	public GameObject	matchCount;						//	試合回数表示
	public LabelButton	TeamSignUpButton;				//	チーム登録
	public LabelButton	TeamNotSignUpButton;			//	未登録の場合
	/// <summary>
	/// Set by SetUpDeckSignUp. When it is true, OnClickTeamSignUpButton shows a level warning
	/// before continuing to team sign-up.
	/// </summary>
	public bool			RegulationWarning = false;		//	規定警告
	public GameObject	ExpUpObj;						//	サッカー道具をボタンにのせた時表示する

	/// <summary>
	/// Set by SetUpDeckSignUp to 1 when the relevant schedule's registration is 1, to 2 for any
	/// other registration value, and to 0 when there is no relevant schedule. It chooses the text
	/// of the not-signed-up button and of its popup.
	/// </summary>
	private int								NotTeamSignUpMessageNo;
	/// <summary>
	/// Holds the avatar shown in the player information window. CallbackCloseWindow destroys it.
	/// </summary>
	private AvatarController			avaterObjct = null;
	public UnityEngine.Object					infoViewPrefab = null;
	private PlayerInformationWindow	infoView;

	public GameObject GUIModelLight = null;

	/// <summary>
	/// avatarInfo and src are shared scratch objects used by CreateKeeperAvatar and
	/// CreateFieldPlayerAvatar. Each call overwrites person and uniform, and the number is
	/// overwritten only when set. CreatePlayerAvatar uses its own local copies instead.
	/// </summary>
	private AvatarInfomation				avatarInfo = new AvatarInfomation();	//	アバター情報
	private PlayerAvatarInfomation			src = new PlayerAvatarInfomation();		//	アバター用データ
	
	public Camera			pFrendListCam = null;


#region	LegendModeSetting
	public GameObject	Label_RecordLObj;
	public GameObject	Label_RecordRObj;
	
	/// <summary>
	/// Copied from the LEGEND_ONOFF constant in Awake. SetMyData and SetOpponentData fill the
	/// nickname labels only when it is true.
	/// </summary>
	private bool		isLegendOn = false;
	
	public GameObject[] needHide;
#endregion

#region	VIP
	public NGUILabel		labelVIPSelf = null;
	public NGUILabel		labelVIPOther = null;	
#endregion
	
#region	SoccerTutorialMoveHelper
	/// <summary>
	/// Holds the tutorial clear scene while it plays. CallbackTutorial2 destroys it.
	/// </summary>
	private Tutorial2Scene objectT2scene = null;
#endregion
	
	public void Awake()
	{
		DebugTool.Log ("<color=lime>RepresentationGameScene Awake</color>");
		// When the constant is 1, the nickname labels are shown, the club name and level labels
		// move apart (y -85 and -138), and the record labels sit at y 0. Otherwise the nicknames
		// are hidden, name and level sit closer together (y -100 and -124), and the records sit at
		// y 10.
		if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1) {
			m_LabelMyNickName.SetVisible(true);
			m_LabelOpponentNickName.SetVisible(true);
			LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f, -85.0f, 0.0f);
			LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f, -85.0f, 0.0f);
			LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f, -138.0f, 0.0f);
			LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f, -138.0f, 0.0f);
			Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f, 0.0f, 0.0f);
			Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f, 0.0f, 0.0f);
			isLegendOn = true;
		} else {
			m_LabelMyNickName.SetVisible(false);
			m_LabelOpponentNickName.SetVisible(false);
			LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f, -100.0f, 0.0f);
			LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f, -100.0f, 0.0f);
			LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f, -124.0f, 0.0f);
			LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f, -124.0f, 0.0f);
			Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f, 10.0f, 0.0f);
			Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f, 10.0f, 0.0f);
			isLegendOn = false;
		}
		
		DebugTool.Log("RepresentationGameScene#Awake");

		GameStateManager.SetScreenForRepresentationGame(false);
		CameraUtility.setupCamera();
		
		// A CHANGE entry opens the WINDOW panel first. The type is then reset to TOP so that a
		// later visit does not repeat this.
		if(GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.CHANGE)
			panelManager.BringIn((int)RepresentationGameScene.State.WINDOW);
		
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
		
		// Blocks all guarded buttons until the cup state chain ends in SetupTop.
		isPushButton = true;
		isOpenResult =false;
		showBarText = false;

		// Removes every FinishPattern object present in the loaded scene.
		FinishPattern[] pattern_list = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		foreach(FinishPattern pattern in pattern_list)
			Destroy(pattern.gameObject);
		pattern_list = null;
		
		// Each master table is loaded only when it is empty. OnDestroy resets the same five
		// managers, so every visit to this scene loads them again.
		if(CupPraiseTextsDataManager.Count == 0)
			CupPraiseTextsDataManager.Instance.Load();
		
		if(CupNewsDataManager.Count == 0)
			CupNewsDataManager.Instance.Load();
		
		if(CupAwardDataManager.Count == 0)
			CupAwardDataManager.Instance.Load();
		
		if(CupNewsSchedulesDataManager.Count == 0)
			CupNewsSchedulesDataManager.Instance.Load();
		
		if(CupNewsAwardsDataManager.Count == 0)
			CupNewsAwardsDataManager.Instance.Load();
		
		// After a finished match the result screen prefab is created and the bar buttons are
		// hidden. Setting isOpenResult makes Start wait until the result screen is closed.
		if(GameResult.isGameFinished) {	//	通常の試合から戻ってきた場合はスケジュールデータ取得から行う
			isOpenResult = true;
			ShowBarButtons(false);
			SetupMacthResult();
		}
		

		// Frees assets and memory left over from the previous scene before the screen is built.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	
	public void OnDestroy()
	{
		DebugTool.Log("OnDestroy");

		// Each manager is reset only if its instance exists, so shutdown does not create a manager
		// that was never used.
		if(CupPraiseTextsDataManager.IsExistInstance)
			CupPraiseTextsDataManager.Instance.Reset();
		
		if(CupNewsDataManager.IsExistInstance)
			CupNewsDataManager.Instance.Reset();
		
		if(CupAwardDataManager.IsExistInstance)
			CupAwardDataManager.Instance.Reset();
		
		if(CupNewsSchedulesDataManager.IsExistInstance)
			CupNewsSchedulesDataManager.Instance.Reset();
		
		if(CupNewsAwardsDataManager.IsExistInstance)
			CupNewsAwardsDataManager.Instance.Reset();
	}
	
	private IEnumerator Start()
	{
		// Everything below waits until isOpenResult is false, so news and cup state are loaded
		// only after the match result screen closes.
		yield return StartCoroutine(WaitingForResultClosed());

		// News, schedule and award entries are chosen by the current local time. A null entry
		// leaves the news labels unchanged and makes the matching OnClickHistory, OnClickSchedule
		// or OnClickAward call return early.
		cupNews = CupNewsDataManager.GetData(DateTime.Now);

		if(cupNews != null)
		{
			Label_News_Date.Text = cupNews.time;
			Label_News_Text.Text = cupNews.text;
		}
		
		cupNewsSchedules = CupNewsSchedulesDataManager.GetData(DateTime.Now);
		
		cupNewsAwards = CupNewsAwardsDataManager.GetData(DateTime.Now);
		
		// Returning from the victory scene shows the stored result again through ShowCupResult.
		// Every other entry starts the full state chain through GetCupState.
		if(GameResult.isVictory) {
			// 大会終了後の挨拶画面に移る場合はスケジュールの更新をしない
			ShowCupResult(showCupResultScheduleID, showCupResultRank);
		} else {
			//	前回の状態を引き継ぐ場合はリストデータを再送しない
			GetCupState();
		}
		PlayerInformationText.SetTextData();
	}
	
	
	public void Update()
	{
		// The Escape key acts as the back button, except when the Android no-scene state is active
		// or an active dialog manager is on screen.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Android_Core.Is_NoSceneStateActive() == true){
				return;
			}
			else {
				if(DialogManager.IsExistInstance == false) {
					OnClickBackButton();
				} else if(DialogManager.Instance.isDialogManagerActive == false) {
					OnClickBackButton();
				}
			}
		}
		// SetupBarText returns at once until showBarText is set, so calling it every frame costs
		// little before startup finishes.
		SetupBarText();
		// While the MATCH panel is shown, the cost labels are refreshed if the user's match_point
		// changes, for example after a recovery item is used.
		if(panelManager.CurrentPanel.index == (int)RepresentationGameScene.State.MATCH)
			SetGameCostLabel(false);
	}
	
	


	public void OnClickNextButton()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		// Locks input until the callback of the started request clears the lock.
		isPushButton = true;

		switch( (RepresentationGameScene.State)panelManager.CurrentPanel.index) {
			case RepresentationGameScene.State.NONE:
				break;
			
			// TOP and RECORD lead to MYPAGE through GetCurrentCupRanking, then GetHelper, then
			// CallBackGetHelper.
			case RepresentationGameScene.State.TOP:
			case RepresentationGameScene.State.RECORD:
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				GetCurrentCupRanking();
				break;
			
			// MYPAGE and FRIEND lead to MATCH through the opponent request handled by
			// CallbackMessageGetOpponent.
			case RepresentationGameScene.State.MYPAGE:
			case RepresentationGameScene.State.FRIEND:
				GetOpponentData();
				break;

			case RepresentationGameScene.State.MATCH:
				break;
			case RepresentationGameScene.State.RESULT:
				break;
			
			default:
				DebugTool.Log("Not Found:"+ panelManager.CurrentPanel.index);
				//	unreachable
				break;
		}
	}

	/// <summary>
	/// Starts from the constant's default item ID. It collects the owned items of the heal category
	/// (stack above 0) and returns the one with the smallest can_gift value, and the earliest item
	/// wins a tie because the comparison is strict. For example, owned items A (can_gift 1), B (0)
	/// and C (0) give B. With no owned item, the constant's ID is returned.
	/// </summary>
	private int getHealItem() {
		int item_id = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_MATCH_POINT").intValue;
		int item_category_id = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
		int stack = 0;
		int count = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)item_category_id);
		List<AutoUseHealItem> healItemList = new List<AutoUseHealItem>();
		for (int i = 0; i < count; i++) {
			ItemData item = ItemDataManager.GetItemFromCategoryID( (ItemCategoryId)item_category_id, i);
			if (item != null) {
				stack = GameStateManager.HaveItemStack(item.id);
				if(stack > 0)
					healItemList.Add(new AutoUseHealItem(item.id, item.can_gift));
			}
		}
		if (healItemList.Count > 0) {
			item_id=healItemList[0].nItemID;
			int nMin = healItemList[0].nCanGift;
			for (int i = 0; i < healItemList.Count; i++) {
				if (nMin > healItemList[i].nCanGift){
					nMin = healItemList[i].nCanGift;
					item_id=healItemList[i].nItemID;
				}
			}
		}
		healItemList.Clear();
		return item_id;
	}
	
	/// <summary>
	/// Pairs an item ID with its can_gift value so getHealItem can compare the owned heal items.
	/// </summary>
	private class AutoUseHealItem {
		public int nItemID;
		public int nCanGift;

		public AutoUseHealItem(int _nItemID, int _nCanGift) {
			this.nItemID = _nItemID;
			this.nCanGift = _nCanGift;
		}
	}

	/// <summary>
	/// Has three outcomes. A full match_point shows a notice. An owned heal item offers to open the
	/// Inventory with that item. Otherwise it offers to open the Shop, recording the access before
	/// the scene change. The lock is released only on the notice, or when No is chosen.
	/// </summary>
	public void OnClickItemButton()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		DialogManager	manager = DialogManager.Instance;
		UserData userData = GameStateManager.UserData.Value;
		
		if(userData == null) {
			return;
		}
		
		isPushButton = true;
		
		// Compares the value against max_match_point, so any missing point at all moves on to the
		// item flow.
		if(userData.match_point == userData.max_match_point) {
			manager.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"),
				SystemDialog.AppearanceType.Infomation,
				SystemDialog.ButtonType.Ok,
				delegate(Dialog dlg, int result) {
					isPushButton = false;
				});
		} else {
			int item_id = getHealItem();
			if(GameStateManager.HaveItemStack(item_id) > 0) {
				manager.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dlg, int result) {
						if(result == (int)SystemDialog.Result.Yes) {
							GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
						} else {
							isPushButton = false;
						}
					});
			} else {
				manager.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dlg, int result) {
					if(result == (int)SystemDialog.Result.Yes) {
						// The scene change to the Shop happens only after the access history save
						// succeeds.
						new MessageSaveAccessHistory(1, (int)AccessHistoryCategory.SHOP_ACCESS_CATEGORY.HEAL_ITEM_WINDOW, 
							delegate(Message _message) {
								if(!_message.IsSuccess) {
									return false;
								}
								GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
								return true;
							}).Send();
					} else {
						isPushButton = false;
					}
				});
			}
		}
	}


	/// <summary>
	/// Unlike the other handlers, this one does not take the lock itself. Each panel chooses how
	/// far back to go.
	/// </summary>
	public void OnClickBackButton()
	{
		//	前へボタンの場合は基本的には下の診察にBringIn
		//	でも処理に戻るか前のパネルに戻るかは場合による
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		switch( (RepresentationGameScene.State)panelManager.CurrentPanel.index) {
			case RepresentationGameScene.State.NONE:
				break;

			case RepresentationGameScene.State.TOP:		//	クラブハウスに戻る
				GameStateManager.GotoScene(GameScene.Top, false);
				SetUpDeckSignUp();
				break;
			
			case RepresentationGameScene.State.RECORD:
				// IsReturnFromRecord first steps back through the list levels inside RECORD. Only
				// from the top-level year list does back return to TOP.
				if(IsReturnFromRecord()) {
					panelManager.BringIn( (int)RepresentationGameScene.State.TOP);
					SetUpDeckSignUp();
				}
				break;

			case RepresentationGameScene.State.MYPAGE:	//	トップページ
			case RepresentationGameScene.State.FRIEND:	//	トップページ
				// Returning to TOP hides the match counter and the empty bar button and shows Next
				// again. SetupMyPage may have swapped these when the match limit was reached.
				panelManager.BringIn( (int)RepresentationGameScene.State.TOP);
				GameStateManager.DeactivateChildren(matchCount, false);
				GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
				GameStateManager.DeactivateChildren(NextButton.gameObject, true);
				matchCount.SetActiveRecursively(false);
				EmptyButton.gameObject.SetActiveRecursively(false);
				NextButton.gameObject.SetActiveRecursively(true);
				SetUpDeckSignUp();
				break;
			
			case RepresentationGameScene.State.MATCH:	//	マイページ
				GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
				GameStateManager.DeactivateChildren(NextButton.gameObject, true);
				EmptyButton.gameObject.SetActiveRecursively(false);
				NextButton.gameObject.SetActiveRecursively(true);
				// MyPageSet is shared by the MYPAGE and FRIEND panels, so it is moved under the
				// panel that is now current and activated again.
				panelManager.BringIn( (int)RepresentationGameScene.State.MYPAGE);
				MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
				GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
				MyPageSet.gameObject.SetActiveRecursively(true);
				break;
			
			case RepresentationGameScene.State.RESULT:	//	結果画面は無効処理
				panelManager.MoveBack();
				break;
			
			default:
				DebugTool.Log("Not Found:"+ panelManager.CurrentPanel.index);
				//	unreachable
				break;
		}
	}

	
	//	戻るボタン,以降ボタン表示設定
	private void ShowBarButtons(bool _flag)
	{
		// Each button is toggled twice: through the children helper and through
		// SetActiveRecursively, the same pairing used throughout this class.
		GameStateManager.DeactivateChildren(NextButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(BackButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(ItemButton.gameObject, _flag);
		NextButton.gameObject.SetActiveRecursively(_flag);
		BackButton.gameObject.SetActiveRecursively(_flag);
		ItemButton.gameObject.SetActiveRecursively(_flag);
	}
	
	
	private void SetupBarText()
	{
		// The bar stays blank until the startup chain sets showBarText.
		if(!showBarText)
			return;
		
		bool		is_result = false;
		
		string		result_text = string.Empty;
		string		cup_text = string.Empty;
		string		cup_name = string.Empty;
		
		bool		is_not_next = false;
		
		// With a current schedule, an ended or ending cup shows its state. With no current
		// schedule, the bar announces the next cup, or the previous cup's end within
		// END_MESSAGE_TIME hours, or that nothing is scheduled.
		if(nowSchedule != null) {
			//	足湯におっちゃんパネルがが表示される場合	セットアップ処理でリターン
			cup_name = nowSchedule.GetCupName(false);
			
			// A negative span means the schedule's end has not been reached yet, the same reading
			// GetShowRsultCurrentCupScheduleID uses.
			if(nowSchedule.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0) {
				// A countdown is shown only if the player is in this cup and has a nonzero group
				// number for the current phase. Otherwise the cup is announced as opening and Next
				// is disabled.
				if(nowCupResult != null
					&& nowCupResult.cup_number == nowSchedule.cup_number
					&& nowCupResult.group_number[nowSchedule.phase_number - 1] != 0)
					is_result = true;
				
				if(is_result) {
					cup_name = nowSchedule.GetCupName(true);
					
					TimeSpan	remain = DateTime.Parse(nowSchedule.end_at) - DateTime.Now;
					
					// The hours shown are total hours. For example, 1 day, 3 hours and 20 minutes
					// left is shown as 27 hours, 20 minutes and the remaining seconds.
					result_text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_TIME_LIMIT"), cup_name, remain.Hours + remain.Days * 24, remain.Minutes, remain.Seconds);
					cup_text = string.Empty;
				} else {
					result_text = string.Empty;
					cup_text = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), cup_name);
					is_not_next = true;
				}
			} else {
				// After the current schedule's end, the bar shows the next cup's start, or the end
				// message when no next schedule is known. Next is disabled in both cases.
				if(nextSchedule != null) {
					cup_name = nextSchedule.GetCupName(false);
					result_text = string.Empty;
					cup_text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), cup_name, nextSchedule.start_at);
				} else {
					result_text = string.Empty;
					cup_text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), cup_name);
				}
				is_not_next = true;
			}
		} else {
			is_not_next = true;
			
			if(nextSchedule != null) {
				cup_name = nextSchedule.GetCupName(false);
				result_text = string.Empty;
				cup_text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), cup_name, nextSchedule.start_at);
			} else {
				if(previousSchedule != null
					&& previousSchedule.GetTimeSpanFromEnd(DateTime.Now).TotalHours < END_MESSAGE_TIME) {
					cup_name = previousSchedule.GetCupName(false);
					result_text = string.Empty;
					cup_text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), cup_name);
				} else {
					result_text = string.Empty;
					cup_text = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
				}
			}
		}
		
		// Each label is written only when its text differs from the cached text, which avoids
		// resetting the label every frame.
		if(!barText.Equals(result_text)) {
			LabelBar.Text = result_text;
			barText = result_text;
		}
		
		if(!barText2.Equals(cup_text)) {
			LabelBar2.Text = cup_text;
			barText2 = cup_text;
		}
		
		// Whenever Next is not allowed, it is swapped for the NotNext button. The other branch
		// only hides NotNext.
		if(is_not_next) {
			if(NextButton.gameObject.active) {
				GameStateManager.DeactivateChildren(NextButton.gameObject, false);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, true);
			NotNextButton.gameObject.SetActiveRecursively(true);
		} else {
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, false);
			NotNextButton.gameObject.SetActiveRecursively(false);
		}
	}



	//	大会に自己が参加してるかどうか	--	ここから消すと他へ影響が
	private bool	isEntry(int _cup_number, int _phase_id)
	{
		// Returns false whatever cup and phase are given.
		return false;
	}
	
	
	//	大会Team取得
	private void GetCupTeam()
	{
		// A cup deck number above 0 means a cup team is registered, and that team is requested.
		// Otherwise the callback is called at once with null, so the chain still continues to the
		// flag requests.
		int deck_cup_number = GameStateManager.getCupDeckCupNumber();
		GameStateManager.SaveCupTeamData(null); // なしで通信情報があれば上書きされる、そのままだと古い情報のまま
		if(deck_cup_number > 0) {
			new MessageGetUserTeam( CallBackGetCupTeam, 0, deck_cup_number, OnCallbackErrorDialog).Send();
		} else {
			CallBackGetCupTeam(null);
		}
	}
	
	//	大会Team
	public bool CallBackGetCupTeam(Network.Message _message)
	{
		// A null message stands for no request, and the saved cup team stays cleared. A failed
		// message returns false and the startup chain stops here.
		if(_message != null) {
			if(!_message.IsSuccess)
				return false;
			
			MessageGetUserTeam msg = (MessageGetUserTeam)_message;
			DebugTool.LogWarning("msg.TeamData " + msg.TeamData);
			GameStateManager.SaveCupTeamData(msg.TeamData);
		}
		
		GetCurrentCupFlags();
		return true;
	}
	
	
	//	大会情報受信
	private void GetCupState()
	{
		// Heads the startup chain. It is also called again after a cup-not-open error, after a
		// result dialog closes, and after the match-ended dialog.
		new MessageGetCupInfo(CallBackGetState, OnCallbackErrorDialog).Send();
	}
	
	//	大会情報受信
	public bool CallBackGetState(Network.Message _message)
	{
		// On failure, false is returned and the chain stops, so isPushButton stays set by Awake.
		if(!_message.IsSuccess)
			return false;
		MessageGetCupInfo	cupInfo = (MessageGetCupInfo)_message;
		
		// The global CupInfo is updated first, because the schedule IDs and results below are read
		// from its value.
		GameStateManager.CupInfo.UpdateData(cupInfo.InfoData);
		
		CupInfo	info = GameStateManager.CupInfo.Value;
		
		if(cupInfo.MyData != null) {
			GameStateManager.UserData.UpdateData(cupInfo.MyData);
			GameStateManager.SetInvitedNum	(	cupInfo.MyData.friend_invited_count	);//	ターゲットになっているものとしているもの
			GameStateManager.SetInboxNum	(	cupInfo.MyData.user_box_cnt			);
		}
		
		// Each schedule field is cleared and then looked up again, so an ID of 0 leaves it null
		// instead of keeping the previous schedule.
		currentScheduleID = info.current_cup_schedule_id;
		nowSchedule = null;
		if(currentScheduleID != 0)
			nowSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(currentScheduleID);
		
		previousScheduleID = info.previous_cup_schedule_id;
		previousSchedule = null;
		if(previousScheduleID != 0)
			previousSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(previousScheduleID);
		
		nextScheduleID = info.next_cup_schedule_id;
		nextSchedule = null;
		if(nextScheduleID != 0)
			nextSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(nextScheduleID);

		nowCupResult = info.current_cup_result;
		previousCupResult = info.previous_cup_result;
		
		// The awards window shows the cup of the player's current result. When that number is 0,
		// it shows the next schedule's cup, and it shows 0 when neither exists.
		int cup_number = 0;
		if(nowCupResult != null)
			cup_number = nowCupResult.cup_number;
		if(cup_number == 0 && nextSchedule != null)
			cup_number = nextSchedule.cup_number;
		
		awardsWindow.StartChange(cup_number, 3.0f);
		DebugTool.Log("awardsWindow:"+ cup_number);
		DebugTool.Log("currentScheduleID:"+ currentScheduleID);
		DebugTool.Log("previousScheduleID:"+ previousScheduleID);
		DebugTool.Log("nextScheduleID:"+ nextScheduleID);
		
		// 大会情報を受信したことによって、大会ヘルパートップのTeamローカルデータと異なる可能性があるため、再取得を行う
		GetCupTeam();
		return true;
	}
	
	
	
	
	
	//	大会情報受信（フラグ）
	private void GetCurrentCupFlags()
	{
		// The flags are cleared before the request, so a player with no current cup result moves
		// on with all four flags false.
		for(int n=0; n<nowCupFlags.Length; n++)
			nowCupFlags[n] = false;
		
		if(nowCupResult != null
			&& nowCupResult.cup_number != 0) {
			new MessageGetCupCalculatedFlags(nowCupResult.cup_number, CallBackGetCurrentCupFlags, OnCallbackErrorDialog).Send();
		} else {
			CallBackGetCurrentCupFlags(null);
		}
	}
	
	//	大会情報受信（フラグ）
	public bool CallBackGetCurrentCupFlags(Network.Message _message)
	{
		// A null message means no request was made and the flags stay cleared. On success the
		// server's array replaces nowCupFlags.
		if(_message != null) {
			
			MessageGetCupCalculatedFlags msg = (MessageGetCupCalculatedFlags)_message;
			
			if(!msg.IsSuccess)
				return false;
			
			nowCupFlags = msg.Flags;
		}
		
		// The previous-cup flags are always requested after the current ones, because the result
		// choice below needs both arrays.
		GetPreviousCupFlags();
		
		return true;
	}
	
	
	//	大会情報受信（フラグ）
	private void GetPreviousCupFlags()
	{
		// Works like GetCurrentCupFlags, but for the previous cup result.
		for(int n=0; n<previousCupFlags.Length; n++)
			previousCupFlags[n] = false;
		
		if(previousCupResult != null
			&& previousCupResult.cup_number != 0) {
			new MessageGetCupCalculatedFlags(previousCupResult.cup_number, CallBackGetPreviousCupFlags, OnCallbackErrorDialog).Send();
		} else {
			CallBackGetPreviousCupFlags(null);
		}
	}
	
	//	大会情報受信（フラグ）
	public bool CallBackGetPreviousCupFlags(Network.Message _message)
	{
		// A failed message returns false and stops the chain before TOP is opened or the lock is
		// cleared.
		if(_message != null) {
			MessageGetCupCalculatedFlags msg = (MessageGetCupCalculatedFlags)_message;
			
			if(!msg.IsSuccess)
				return false;
			
			previousCupFlags = msg.Flags;
		}
		
		// A result from the previous cup is preferred. A result from the current cup is used only
		// when the previous cup has none to show.
		int schedule_id = -1;
		int rank = 0;
		if(GetShowRsultPreviousCupScheduleID(out schedule_id, out rank)) {
			isCupRsult = true;
		} else if(GetShowRsultCurrentCupScheduleID(out schedule_id, out rank)) {
			isCupRsult = true;
		} else {
			isCupRsult = false;
		}
		
		// When a result dialog is shown, TOP is not set up here. CallbackEndCupResult calls
		// GetCupState afterwards, which runs this choice again.
		if(isCupRsult) {
			ShowCupResult(schedule_id, rank);
		} else {
			// With no result to show, the bar is turned on, TOP is opened, SetupTop clears the
			// input lock, and the sign-up buttons are set.
			showBarText = true;
			ShowBarButtons(true);
			GameStateManager.DeactivateChildren(LabelBar.gameObject, true);	//	足湯テキストが表示されている訳ではないので微妙に変
			GameStateManager.DeactivateChildren(LabelBar2.gameObject, true);	//	足湯テキストが表示されている訳ではないので微妙に変
			LabelBar.gameObject.SetActiveRecursively(true);	//	足湯テキストが表示されている訳ではないので微妙に変
			LabelBar2.gameObject.SetActiveRecursively(true);	//	足湯テキストが表示されている訳ではないので微妙に変
			SetupBarText();
			panelManager.BringIn( (int)RepresentationGameScene.State.TOP);
			SetupTop();
			SetUpDeckSignUp();
			// The first-visit guidance is started only when no cup result dialog was shown in this
			// scene instance.
			if(!showedCupResult) {
				GuidanceManager.StartGuidanceStateEasy(GuidanceState.REPRESENTATION_GAME_FIRST_DIALOG, true);
			}
		}
		return true;
	}
	
	//チーム登録ここから
	private void SetUpDeckSignUp()
	{
		// The sign-up button is shown when registration is nonzero, and the not-signed-up button
		// is shown otherwise. registration starts from the running schedule while a cup is
		// opening, and from the next schedule before one starts.
		TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP_BUTTON");
		TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2");
		int registration = 0;
		// Tells whether a cup team is already registered. It switches the button text to the
		// change-team wording and takes part in the checks below.
		bool DiskFlag = GameStateManager.IsCupDeckSignUp();
		int Now_Level = 0;
		CupInfo cup = GameStateManager.CupInfo.Value;
		UserData user = GameStateManager.UserData.Value;
		if (user != null) Now_Level = user.level;
		if (DiskFlag)  TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_CHANGE_UP_BUTTON");
		NotTeamSignUpMessageNo = 0;
		// While a cup is opening, registration is disabled when no team is registered and cup info
		// is present.
		if (nowSchedule != null && nowSchedule.isOpening(DateTime.Now))	//開催中
		{
			registration = nowSchedule.registration;
			if (registration == 1){ NotTeamSignUpMessageNo = 1; }
			else{ NotTeamSignUpMessageNo = 2;}
			if (cup != null && !DiskFlag) registration = 0;
		}
		else	//準備中
		{
			DebugTool.LogWarning("未開催");
			if (nextSchedule != null)
			{
				registration = nextSchedule.registration;
				if (registration == 1){ NotTeamSignUpMessageNo = 1; }
				else{ NotTeamSignUpMessageNo = 2; }
				// Before a cup, a player without a registered team can register only when the next
				// schedule is phase 1.
				if (nextSchedule.phase_number != 1 && !DiskFlag) registration = 0;
				// When the user's level is above a positive max_level, a registered team only gets
				// a warning, and only in phase 1. An unregistered player is refused. For example,
				// max_level 30, level 35 and a registered team in phase 1 keep registration and
				// set RegulationWarning.
				if (nextSchedule.max_level > 0 && Now_Level > nextSchedule.max_level)
				{
					if (DiskFlag){RegulationWarning = true; if (nextSchedule.phase_number != 1){ RegulationWarning = false; }}
					else{ registration = 0;}
				}
				// For phase 1 without a team, the next schedule's non-entry registration state
				// also disables sign-up.
				if (nextSchedule.phase_number == 1 && !DiskFlag)
				{
					if (cup.IsNextRagistStateNonEntry()) { registration = 0; }
				}
				// The SIGNUP_NON_ENTRY state for the next schedule clears any level warning set
				// above.
				if (cup.next_cup_schedule_registration_state == (int)CupInfo.CUP_RAGIST_STATE.SIGNUP_NON_ENTRY) RegulationWarning = false;
				DebugTool.LogWarning("registration " + registration);
			}
		}
		DebugTool.Log("current_cup_schedule_registration_state " + cup.current_cup_schedule_registration_state);
		DebugTool.Log("next_cup_schedule_registration_state " + cup.next_cup_schedule_registration_state);
		DebugTool.Log("registration " + registration);
		// A registration of 0 shows the disabled button. Its text depends on whether registration
		// was 1 for the schedule before the checks above.
		if (registration == 0)
		{
			GameStateManager.DeactivateChildren(TeamSignUpButton.gameObject, false);
			GameStateManager.DeactivateChildren(TeamNotSignUpButton.gameObject, true);
			TeamSignUpButton.gameObject.SetActiveRecursively(false);
			TeamNotSignUpButton.gameObject.SetActiveRecursively(true);
			if (NotTeamSignUpMessageNo == 1)
				TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2");
			else
				TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE3");
		}
		else
		{
			GameStateManager.DeactivateChildren(TeamSignUpButton.gameObject, true);
			GameStateManager.DeactivateChildren(TeamNotSignUpButton.gameObject, false);
			TeamSignUpButton.gameObject.SetActiveRecursively(true);
			TeamNotSignUpButton.gameObject.SetActiveRecursively(false);
		}
	}//チーム登録ここまで
	
	//	大会情報受信（ランキング）
	private void GetCurrentCupRanking()
	{
		// The ranking request passes no error handler. With no current schedule, the callback is
		// called with null and the flow goes on to GetHelper.
		if(!isGetRanking) {
			if(currentScheduleID > 0) {
				new MessageGetCupRankUsers(currentScheduleID, CallBackGetCurrentCupRanking, null).Send();
			} else {
				CallBackGetCurrentCupRanking(null);
			}
		} else {
			GetHelper();
		}
	}

	public bool CallBackGetCurrentCupRanking(Network.Message _message)
	{
		// A null message skips the ranking update but still continues to the helpers, so MYPAGE
		// opens without ranking data.
		if(_message != null) {
			
			MessageGetCupRankUsers msg = (MessageGetCupRankUsers)_message;
			
			// A failed message releases the lock and stops, so MYPAGE is not opened.
			if(!msg.IsSuccess) {
				isPushButton = false;
				return false;
			}
			
			// The server list replaces the cached ranking, and the player's own row is then added
			// or updated below.
			MyPageRankingInfo.Clear();
			MyPageRankingInfo = msg.RankingList;
			if(nowSchedule != null) {
				UserData	userData = GameStateManager.UserData.Value;
				int	now_league_ranking = 0;
				if(MyPageRankingInfo.Count > 0) {
					bool is_find = false;
					// When the player is in the list, their phase ranking is written back into
					// nowCupResult for the current phase, which SetupMyPage and SetMyData display.
					for(int n=0; n<MyPageRankingInfo.Count; n++) {
						if(userData.id == MyPageRankingInfo[n].user.id) {
							int	index = nowSchedule.phase_number - 1;
							nowCupResult.ranking[index] = MyPageRankingInfo[n].phase_ranking;
							is_find = true;
							break;
						}
					}
					// When the player is missing from a non-empty list, a row built from the local
					// result and the cup's league ranking is appended at the end.
					if(!is_find) {
						CupInfo cup = GameStateManager.CupInfo.Value;
						if(cup != null) {
							now_league_ranking = cup.league_ranking;
						}
						
						CupRankingInfo	info = new CupRankingInfo(userData, nowCupResult, 0, now_league_ranking, 0);
						MyPageRankingInfo.Add(info);
					}
					
					// Only for phases before the final, and only when japan_cup_flag is 0, an
					// empty row is inserted before the first entry ranked below next_phase_ranking
					// or unranked (0). No row is inserted when that entry is at index 0. For
					// example, a border of 3 with ranks 1, 2, 3, 4 puts the empty row at index 3.
					if(nowSchedule.phase_number != (int)CupPhase.FINAL
						&& nowSchedule.japan_cup_flag == 0) {
						int ranking = nowSchedule.next_phase_ranking;
						for(int n=0; n<MyPageRankingInfo.Count; n++) {
							if(MyPageRankingInfo[n].phase_ranking > ranking
								|| MyPageRankingInfo[n].phase_ranking == 0) {
								if(n > 0) {
									CupRankingInfo	info = new CupRankingInfo(null, null, 0, 0, 0);
									MyPageRankingInfo.Insert(n, info);
								}
								break;
							}
						}
					}
				} else {
					// With an empty list, the player's own row is shown only for a win by default
					// in the current phase.
					if(nowCupResult.passed[nowSchedule.phase_number - 1] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
						CupInfo cup = GameStateManager.CupInfo.Value;
						if(cup != null) {
							now_league_ranking = cup.league_ranking;
						}
						
						CupRankingInfo	info = new CupRankingInfo(userData, nowCupResult, 0, now_league_ranking, 0);
						MyPageRankingInfo.Add(info);
					}
				}
			}
			// The new list is marked fresh, so SetupMyPage rebuilds the ranking view.
			isUpdateMyPageRanking = true;
		}
		
		// The helper fetch runs before isGetRanking is set, so GetHelper carries on the MYPAGE
		// flow either way.
		GetHelper();
		isGetRanking = true;
		
		return true;
	}
	
	
	//	大会情報受信（過去ランキング）
	public void GetUserCupResults()
	{
		// Sent without an error handler. Only CallBackGetUserCupResults handles the reply.
		new MessageGetUserCupResults(CallBackGetUserCupResults).Send();
	}
	
	//	大会情報受信（過去ランキング）
	public bool CallBackGetUserCupResults(Network.Message _message)
	{
		// A failed reply releases the lock set by OnClickRecord and leaves isLoadedOldRecord
		// false, so the next tap requests the data again.
		MessageGetUserCupResults msg = (MessageGetUserCupResults)_message;
		
		if(!msg.IsSuccess) {
			isPushButton = false;
			return false;
		}
		
		int i, j;
		
		// Every year slot and list is cleared first, so a reload does not mix in results from an
		// earlier load.
		yearNum = 0;
		
		//	年号	研究履歴
		for(i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
			resultsYearList[i] = 0;
			if(listCupResults[i] == null)
				listCupResults[i] = new List<CupResultInfo>();
			listCupResults[i].Clear();
		}
		
		List<CupResultInfo>	first = new List<CupResultInfo>();
		List<CupResultInfo>	second = new List<CupResultInfo>();
		List<CupResultInfo>	third = new List<CupResultInfo>();
		
		List<CupResultInfo>	results = msg.UserCupResultList;
		
		if(results != null) {
			// Results are read from last to first. Each result is grouped by the start year of its
			// cup's phase 1, and the first three distinct years found take slots 0, 1 and 2. For
			// example, with years Y1, Y2, Y3 and Y4 met in that order, Y4's results are skipped.
			for(i = results.Count - 1; i >= 0; i--) {
				// A result whose phase 1 schedule is not in the master data is left out.
				CupScheduleData	schedule_data = CupScheduleDataManager.GetData(results[i].cup_number, 1);
				if(schedule_data != null) {
					DateTime	start = DateTime.Parse(schedule_data.start_at);
					int	year = start.Year;
					int index = -1;
					
					for(j = 0; j < resultsYearList.Length; j++) {
						if(resultsYearList[j] != 0 && year == resultsYearList[j]) {
							index = j;
							break;
						}
					}
					
					if(index == -1) {
						if(yearNum >= RepresentationGameScene.OLD_RECORD_YEAR_NUM)
							continue;
						resultsYearList[yearNum] = year;
						index = yearNum;
						yearNum++;
					}
					
					switch(index) {
						case 0:
							first.Add(results[i]);
							break;
							
						case 1:
							second.Add(results[i]);
							break;
							
						case 2:
							third.Add(results[i]);
							break;
					}
				}
			}
			
			for(i = 0; i < yearNum; i++) {
				int	max = 0;
				int index = -1;
				
				//	ダミーが入ってた場合の工夫
				for(j = 0; j < resultsYearList.Length; j++) {
					if(resultsYearList[j] != 0
						&& resultsYearList[j] > max) {
						index = j;
						max = resultsYearList[j];
					}
				}
				if(index != -1) {
					switch(i) {
						case 0:
							listCupResults[index] = first;
							break;
							
						case 1:
							listCupResults[index] = second;
							break;
							
						case 2:
							listCupResults[index] = third;
							break;
					}
					resultsYearList[index] = 0;
				}
			}

			//	テーブルのデータ設定
			for(i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
				// Each tab's year is taken again from the first result stored in its list. An
				// empty list marks the slot -1, which hides that tab.
				if(listCupResults[i].Count > 0) {
					CupScheduleData	schedule_data = CupScheduleDataManager.GetData(listCupResults[i][0].cup_number, 1);
					DateTime	start = DateTime.Parse(schedule_data.start_at);
					resultsYearList[i] = start.Year;
				} else {
					resultsYearList[i] = -1;
				}
			}
		}
	
		// The data is marked as loaded, and RECORD is opened on the first year tab unless it is
		// already the current panel.
		isLoadedOldRecord = true;
		
		if(panelManager.CurrentPanel.index != (int)RepresentationGameScene.State.RECORD) {
			isPushButton = true;
			panelManager.BringIn( (int)RepresentationGameScene.State.RECORD);
			yearIndex = 0;
			SetupHistory(0);
		}
		
		return true;
	}
	
	//	ヘルパー送信
	private void GetHelper()
	{
		// The first call requests helpers for the current schedule, limited by
		// nowSchedule.max_friends. Later calls, or a schedule ID of 0, open MYPAGE without a
		// helper list from the server.
		DebugTool.LogWarning("GetHelper " + isGetHelper);
		if(!isGetHelper) {
			if(currentScheduleID != 0) {
				new MessageGetHelpers(currentScheduleID, nowSchedule.max_friends, CallBackGetHelper, null).Send();
			} else {
				CallBackGetHelper(null);
			}
		} else {
			isGetHelper = true;
			panelManager.BringIn( (int)RepresentationGameScene.State.MYPAGE);
			SetupMyPage();
		}
	}
	
	//	ヘルパー受信
	public bool CallBackGetHelper(Network.Message _message)
	{
		// A null message means no request was sent, and MYPAGE opens with the helper list it
		// already had.
		if(_message != null) {
			MessageGetHelpers	msg = (MessageGetHelpers)_message;

			if(!msg.IsSuccess) {
				// A closed cup starts the state chain again instead of opening MYPAGE. A win by
				// default, not having joined the cup, or not having reached the phase still open
				// MYPAGE, with no helpers. Any other failure releases the lock and stops.
				if(msg.IsCupNotOpen) {
					GetCupState();
					return true;
				} else if(msg.IsPassedByDefault) { // NO ACTION　不戦勝なのでヘルパー取得はしない
				} else if(msg.IsNotJoinedCup || msg.IsNotReachedPhase) { //　NO ACTION
				} else {
					isPushButton = false;
					return false;
				}
			} else {
				// Storing new helpers marks them fresh, so SetupFriend rebuilds the friend list.
				helperList = msg.CupHelperList;
				isUpdateHelper = true;
			}
		}
		
		isGetHelper = true;
		
		panelManager.BringIn( (int)RepresentationGameScene.State.MYPAGE);
		SetupMyPage();
		
		return true;
	}

	
	//	送りランキング表示を送信
	private void SaveCupResultViewed(int _schedule_id)
	{
		// Marks the result as viewed on the server. The callback then refreshes the user data and
		// shows the result dialog through SetupCupResult.
		new MessageSaveCupResultViewed(_schedule_id, CallBackSaveResultViewed, OnCallbackErrorDialog).Send();
	}
	
	//	ランキング表示に送信
	public bool CallBackSaveResultViewed(Network.Message _message)
	{
		// On failure no dialog is shown and the chain stops here.
		if(!_message.IsSuccess)
			return false;
		
		MessageSaveCupResultViewed msg = (MessageSaveCupResultViewed)_message;
		
		UserData	user = msg.UserData;
		GameStateManager.UpdateUserAndTutorial2Data(user);
		
		SetupCupResult();
		
		return true;
	}

	//	相手データを送信
	private void GetOpponentData()
	{
		// Without a running schedule no request is sent, and only the lock is released.
		if(nowSchedule != null) {
			new MessageGetCupMatchOpponent(nowSchedule.id, CallbackMessageGetOpponent).Send();
		} else {
			isPushButton = false;
		}
	}
	
	//	相手データを受信
	private bool CallbackMessageGetOpponent(Message _message)
	{
		// A null message only releases the lock.
		if(_message != null) {
			MessageGetCupMatchOpponent msg = (MessageGetCupMatchOpponent)_message;

			// Each known failure shows a dialog. A closed cup, or not having joined or reached the
			// phase, shows a warning and reloads the state. A win by default shows an error and
			// releases the lock. Any unknown failure releases the lock and returns false without a
			// dialog.
			if(!msg.IsSuccess) {
				string	warning = null;
				bool	reload = false;
				if(msg.IsCupNotOpen) { 	//	大会終了していた場合、トップページをリロード
					warning = TextDataManager.Change("C_CUP_MESSAGE_ERROR_CUP_END");
					reload = true;
				} else if(msg.IsPassedByDefault) {	//	不戦勝の場合は、対戦出来ないメッセージを長すだけ
					warning = TextDataManager.Change("C_CUP_MESSAGE_ERROR_NO_OPPONENT");
				} else if(msg.IsNotJoinedCup || msg.IsNotReachedPhase) { //　未参加の場合は、大会リロード
					warning = TextDataManager.Change("C_CUP_MESSAGE_NOT_ENTRY");
					reload = true;
				}
				
				if(!string.IsNullOrEmpty(warning)) {
					DialogManager	manager = DialogManager.Instance;
					manager.CallAppliDialog(warning,
						reload ? SystemDialog.AppearanceType.Warning : SystemDialog.AppearanceType.Error, 
						SystemDialog.ButtonType.Ok,
						delegate(Dialog dialog, int result) {
							
							if(reload) {
								//	スケジュールリロード
								GetCupState();
							} else {
								isPushButton = false;
							}
							// When the failed reply also carries user data, that data is applied
							// on close, and a finished tutorial mission may start its clear
							// action.
							UserData	user = msg.UserData;
							if(user != null) {
								GameStateManager.UpdateUserAndTutorial2Data(user);
								StartT2MissionClear();
							}
						});
					
					return true;
				} else {
					isPushButton = false;
					return false;
				}
			}
			
			// On success the opponent and their stats are stored, MATCH is opened, and the
			// opponent's VIP level is requested. SetupMatch then fills the match panel and
			// releases the lock.
			opponent = msg.Opponent;
			//今のところは必ずユーザーチーム
			opposingUser = opponent.user;
			opponentType = OpponentType.UserTeam;
			opponentWinCnt = msg.WinCount;
			opponentLoseCnt = msg.LoseCount;
			opponentDrawCnt = msg.DrawCount;
			opponentRanking = msg.Rank;
			opponentScoreDiff = msg.ScoreDiff;
			panelManager.BringIn( (int)RepresentationGameScene.State.MATCH);
			new MessageGetUserVipLevel(GetUserVipLevelCallBack, opposingUser.id.ToString()).Send();
			
			SetupMatch();
		} else {
			isPushButton = false;
		}
		
		return true;
	}
	/// <summary>
	/// A level of "0" leaves the matching VIP label as it is. Any other level is shown after a "V"
	/// prefix with bold markup.
	/// </summary>
	private bool GetUserVipLevelCallBack( Message message )
	{
		var msg = message as MessageGetUserVipLevel;
		if( !msg.IsSuccess )
		{
			return false;
		}

		if( GameStateManager.VipInfo.level != "0" )
			labelVIPSelf.text = "[b]V"+GameStateManager.VipInfo.level;
		if( msg.data != "0" )
			labelVIPOther.text = "[b]V"+msg.data;

		return true;
	}
	//	他クラブランキング取得
	private void GetCupRanking(int _schedule_id)
	{
		// Requests the ranking of the given past schedule, and CallBackGetCupRanking shows it in
		// the record's ranking list.
		if(_schedule_id > 0) {
			new MessageGetCupRankUsers(_schedule_id, CallBackGetCupRanking, null).Send();
		} else {
			CallBackGetCurrentCupRanking(null);
		}
	}
	
	//	他クラブランキング受信
	public bool CallBackGetCupRanking(Network.Message _message)
	{
		// A failed reply releases the lock. A null message shows the empty ranking state.
		if(_message != null) {
			
			MessageGetCupRankUsers msg = (MessageGetCupRankUsers)_message;
			
			if(!msg.IsSuccess) {
				isPushButton = false;
				return false;
			}
			SetupGameRankList(msg.RankingList, msg.ScheduleID);
		} else  {
			SetupGameRankList(null, 0);
		}
		return true;
	}
	
	//	フレンド認証送信
	public void FriendInviting(UserData _user, RepresentationGameScene.CallbackInviting _callback)
	{
		// The lock stays set only while an invitation request is pending. A null user or a missing
		// friend data manager releases it at once.
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		isPushButton = true;
		
		if(_user != null) {
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();

			if(manager != null) {
				invitingClubName = _user.club_name;
				manager.ProposeFriendships(_user.id, CallBackFriendInviting);
				callback = _callback;
				return;
			}
		}
		isPushButton = false;
	}
	
	//	フレンド認証受信
	private void CallBackFriendInviting(FD_FriendDataManager.RESULT _result)
	{
		// Each result is turned into a dialog text and style. The success and already-related
		// results also report 1 through the stored callback. ERROR and unknown results show no
		// dialog, and every result releases the lock at the end.
		string warning = null;
		SystemDialog.AppearanceType	type = SystemDialog.AppearanceType.Infomation;
		
		if(_result == FD_FriendDataManager.RESULT.SUCCESS) {
			warning = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), invitingClubName);
			type = SystemDialog.AppearanceType.Infomation;
			if(callback != null)
				callback(1);
		} else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER) {
			// The limit message shows the user's total number of friends, outgoing invites and
			// incoming invites.
			UserData	userData = GameStateManager.UserData.Value;
			int	cnt = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			warning = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), cnt);
			type = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER) {
			warning = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), invitingClubName);
			type = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING) {
			warning = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY");
			type = SystemDialog.AppearanceType.Warning;
			if(callback != null)
				callback(1);
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED) {
			warning = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), invitingClubName);
			type = SystemDialog.AppearanceType.Warning;
			if(callback != null)
				callback(1);
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND) {
			warning = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), invitingClubName);
			type = SystemDialog.AppearanceType.Warning;
			if(callback != null)
				callback(1);
		} else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND) {
			warning = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), invitingClubName);
			type = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE) {
			warning = TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING");
			type = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.ERROR) {
			//	通信に失敗しました!
		} else {
			//	通信に失敗しました!
		}
		
		if(!string.IsNullOrEmpty(warning)) {
			DialogManager	manager = DialogManager.Instance;
			manager.CallAppliDialog(warning, type, SystemDialog.ButtonType.Ok,
				delegate(Dialog dialog, int result) {
					StartT2MissionClear();
				});
		}
		isPushButton = false;
	}


	//	エラー発生時、トップ画面へ
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// A connection error leaves for the Top scene and reports the error as handled. Any other
		// error returns false, so the caller's default error display handles it.
		if(error == Network.ErrorType.Connect) {
			GameStateManager.GotoScene(GameScene.Top, false);
			return true;
		}
		return false;	//	上位に表示を任せる
	}


	public	void SetupTop()
	{
		// This is the last step of the startup chain, and it only releases the input lock that
		// Awake set.
		isPushButton = false;
	}
	
	//	トップページ中央ボタン（ブログ）
	public void OnClickHistory()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		if(cupNews == null) {
			return;
		}
		// Uses the news entry chosen in Start. Nothing opens when no news entry matched the
		// current time.
		string url = cupNews.url;
		
		if(DebugTool.isDebugBuild) {
			if(NetworkDefine.IS_TEST_SERVER && NetworkDefine.IS_STAGE_SERVER) {
				url = cupNews.url;
			} else {
				url = cupNews.url;
			}
		}
		NewsView.Instance.Open(url);
	}

	public void OnClickHistory2()
	{
		if(isPushButton) {
			return;
		}
		if(cupNews == null) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		string url = cupNews.url;
		
		// Debug builds open the entry's sta_url instead of its url. OnClickSchedule and
		// OnClickAward do the same.
		if(DebugTool.isDebugBuild) {
			url = cupNews.sta_url;
		}
		NewsView.Instance.Open(url);
	}

	//	トップページ左ボタン（日程ページ）
	public void OnClickSchedule()
	{
		if(isPushButton) {
			return;
		}
		if(cupNewsSchedules == null) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		// Opens the schedule page chosen by time in Start. Nothing opens when no entry matched.
		string url = cupNewsSchedules.url;
		
		if(DebugTool.isDebugBuild) {
			url = cupNewsSchedules.sta_url;
		}
		NewsView.Instance.Open(url);
	}
	

	//	トップページ右ボタン（賞品ページ）
	public void OnClickAward()
	{
		if(isPushButton) {
			return;
		}
		if(cupNewsAwards == null) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		// Opens the award page chosen by time in Start. Nothing opens when no entry matched.
		string url = cupNewsAwards.url;
		
		if(DebugTool.isDebugBuild) {
			url = cupNewsAwards.sta_url;
		}
		NewsView.Instance.Open(url);
	}

	
	//	ニュースページを閉じる時の処理
	public void OnClickCloseWeb()
	{
	}
	
	
	public void OnClickRecord()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		// The first tap downloads past results, and CallBackGetUserCupResults opens RECORD. Later
		// taps only reopen RECORD on the first year tab.
		if(!isLoadedOldRecord) {
			isPushButton = true;
			GetUserCupResults();
		} else {
			if(panelManager.CurrentPanel.index != (int)RepresentationGameScene.State.RECORD) {
				isPushButton = true;
				panelManager.BringIn((int)RepresentationGameScene.State.RECORD);
				yearIndex = 0;
				SetupHistory(0);
			}
		}
	}
	
	/// <summary>
	/// Shows the year list level of RECORD: only ListGame is active, and only tabs whose slot is
	/// greater than 0 are shown, labelled with their year.
	/// </summary>
	public void SetupHistory(int _index)
	{
		GameStateManager.DeactivateChildren(ListGame.gameObject, true);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
		GameStateManager.DeactivateChildren(ListRank.gameObject, false);
		ListGame.gameObject.SetActiveRecursively(true);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(false);
		
		Resources.UnloadUnusedAssets();
		
		for(int i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
			GameStateManager.DeactivateChildren(TabButtons[i].gameObject, resultsYearList[i] > 0);
			TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
			if(resultsYearList[i] > 0) {
				TabButtons[i].Text = resultsYearList[i].ToString();
			}
		}
		
		// A selected slot of 0 or -1 shows the no-data message above an empty list.
		if(resultsYearList[_index] > 0) {
			labelNoGameData.Text = string.Empty;
		} else {
			labelNoGameData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_DATA");
		}

		LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
		
		// Cleared here so that a phase list opened later gets its title from OnClickMatchPanel.
		strCheckRecordCupName = string.Empty;
		
		if(ListGame != null && listCupResults[_index] != null) {
			CupMatchListGenerator listView = ListGame.GetComponent<CupMatchListGenerator>();
			if(listView != null)
			{
				listView.SetupList(listCupResults[_index].ToArray());
				Resources.UnloadUnusedAssets();
				ListGame.SetSelectedItem(-1);
			}
		}
		
		// Releases the lock taken by OnClickRecord or by CallBackGetUserCupResults.
		isPushButton = false;
	}
	
	//	Game(対戦詳細)から戻ってきた時RECORDだった場合
	private bool IsReturnFromRecord()
	{
		// RECORD has three list levels: years, then phases of a cup, then a phase ranking. This
		// steps back one level and returns false. It returns true only from the year level, so the
		// caller leaves for TOP.
		if(ListRank.gameObject.active) { //	戻り先はゲーム詳細
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
			LabelListName.Text = strCheckRecordCupName;
			return false;
		} else if(ListGameStatus.gameObject.active) { //	戻り先は過去の記録一覧
			// Going back to the year list shows the tabs again and clears the selection, so the
			// same cup can be opened again.
			GameStateManager.DeactivateChildren(ListGame.gameObject, true);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(true);
			ListGameStatus.gameObject.SetActiveRecursively(false);
			ListRank.gameObject.SetActiveRecursively(false);
			
			for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++) {
				GameStateManager.DeactivateChildren(TabButtons[i].gameObject, resultsYearList[i] > 0);
				TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
				if(resultsYearList[i] > 0) {
					TabButtons[i].Text = resultsYearList[i].ToString();
				}
			}
			ListGame.SetSelectedItem(-1);
			LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
			
			return false;
		}
		
		return true;
	}

	
	public void OnClickTab1()
	{
		// The list is rebuilt only when a different tab is chosen. These tab handlers do not check
		// the input lock.
		if(yearIndex != 0) {
			yearIndex = 0;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab2()
	{
		if(yearIndex != 1) {
			yearIndex = 1;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab3()
	{
		if(yearIndex != 2) {
			yearIndex = 2;
			SetupHistory(yearIndex);
		}
	}
	
	public void OnClickRecordCloseButton()
	{
		// Closes RECORD and refreshes the sign-up buttons on TOP.
		panelManager.BringIn((int)RepresentationGameScene.State.TOP);
		SetUpDeckSignUp();
	}
	
	
	
	
	
	//	state=> ランキング, status=> 対戦ごとの情報
	public void ShowGameRankList(int _id)
	{
		// Opened from the phase list with the phase's schedule ID. CallBackGetCupRanking clears
		// the lock through SetupGameRankList.
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		isPushButton = true;
		GetCupRanking(_id);
	}

	private void SetupGameRankList(List<CupRankingInfo> _list, int _schedule_id)
	{
		// The list title and rows change only when the schedule is in the master data. A null or
		// empty list shows the no-prizewinner message, and the ranking level is shown either way.
		bool is_empty = true;
		
		if(_list != null) {
			CupRecordListGenerator listView = ListRank.GetComponent<CupRecordListGenerator>();
			
			if(listView != null) {
				CupScheduleData scheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(_schedule_id);
				
				if(scheduleData != null) {
					LabelListName.Text = scheduleData.GetCupName(false);
					listView.SetupList(_list.ToArray(), _schedule_id);
				}
			}
			is_empty = (_list.Count == 0);
		}
		
		if(is_empty) {
			labelNoRankData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_PRIZEWINNER");
		} else {
			labelNoRankData.Text = string.Empty;
		}
		
		GameStateManager.DeactivateChildren(ListGame.gameObject, false);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
		GameStateManager.DeactivateChildren(ListRank.gameObject, true);
		ListGame.gameObject.SetActiveRecursively(false);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(true);
		
		isPushButton = false;
	}
	
	
	//	過去大会記録Panel
	public void OnClickMatchPanel()
	{
		// Builds the phase list of the selected past cup, with one row for each phase from 1 to 4.
		// It stops at the first phase that has no schedule data.
		IUIListObject item = ListGame.SelectedItem;
		
		if(item != null ) {
			Resources.UnloadUnusedAssets();
			CupResultInfo	data = null;
			
			CupMatchPanel	panel = item.gameObject.GetComponent<CupMatchPanel>();
			if(panel != null) {
				data = panel.GetCupResultInfo();
			}
			
			if(data != null) {
				CupGameStatusListGenerator	statusList = ListGameStatus.GetComponent<CupGameStatusListGenerator>();
				if(statusList != null) {
				
					List<CupState>	state = new List<CupState>();
				
					for(int i = 0; i < 4; i++) {
						CupState	cupState = new CupState();
						
						CupScheduleData scheduleData = CupScheduleDataManager.GetData(data.cup_number, i + 1);
						if(scheduleData == null) {
							break;
						}
						cupState.name = scheduleData.GetCupName (true);
						// The list title is the name of phase 4, and it is set only when
						// japan_cup_flag is 0.
						if(scheduleData.japan_cup_flag == 0 && i == 3)
							strCheckRecordCupName = cupState.name;
							
						// The rank codes are -2 for no group in that phase, -1 for a win by
						// default, 0 for unranked, and the actual rank otherwise.
						if(data.group_number[i] == 0) {
							cupState.rank = -2;
						} else if(data.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT){
							cupState.rank = -1;
						} else if(data.ranking[i] == 0) {
							cupState.rank = 0;
						} else {
							cupState.rank = data.ranking[i];
						}
						
						int win = data.win_cnt[i];
						int lose = data.lose_cnt[i];
						int draw = data.draw_cnt[i];
						int diff = data.score_diff[i];

						// A win is worth 3 points and a draw 1, so 4 wins, 1 loss and 2 draws give
						// 14 points.
						int point = win * 3 + draw;
						
						cupState.state = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD5"), win, lose, draw);
						cupState.state2 = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD6"), point, diff);
						cupState.id = scheduleData.id;
						cupState.phase = i + 1;
						state.Add(cupState);
					}
					
					statusList.SetupList(state.ToArray());
					LabelListName.Text = strCheckRecordCupName;
				}
			}
			
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
		}
	}
	
	
	//	state=> MyPage
	public void SetupMyPage()
	{
		// The ranking view is rebuilt only when the ranking is fresh and a cup is running.
		// Otherwise the view built before stays.
		if(isUpdateMyPageRanking && currentScheduleID != 0) {
			CupRecordListGenerator listView = ListMyPage.GetComponent<CupRecordListGenerator>();
			if(listView != null) {
				listView.SetupList(MyPageRankingInfo.ToArray(), currentScheduleID);
			}
		}
		isUpdateMyPageRanking = false;
		
		if(MyPageRankingInfo != null && MyPageRankingInfo.Count > 0) {
			labelNoNowRanking.Text = string.Empty;
		} else {
			labelNoNowRanking.Text = TextDataManager.Change("C_CUP_MESSAGE_MESSAGE_UNDER_A_TOTAL_RANKING");
		}
		
		// The current-cup details need a running schedule and the user's hometown, area and block
		// data. They are shown only when nowSchedule exists.
		if(nowSchedule != null) {
			int phase_id;

			string		occupied = string.Empty;
			
			UserData user = GameStateManager.UserData.Value;
			HometownData hometonw = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(user.hometown_id);
			AreaData area = DataBase.ManagerBase<AreaDataManager, AreaData>.Get(hometonw.area_id);
			BlockData block = DataBase.ManagerBase<BlockDataManager, BlockData>.Get(area.block_id);
			
			switch((CupPhase)nowSchedule.phase_number) {
			case CupPhase.HOMETOWN:
				occupied = hometonw.name;
				break;
				
			case CupPhase.AREA:
				occupied = area.name;
				break;
				
			case CupPhase.BLOCK:
				occupied = block.name;
				break;
				
			case CupPhase.FINAL:
				occupied = TextDataManager.Change("C_CUP_NAME_PHASE_FINAL");
				break;
			}
			
			// The cup name is followed by the player's standing in the current phase: a win by
			// default, a rank, or unranked.
			LabelMyPageNowCupName.Text = nowSchedule.GetCupName(true);
			phase_id = nowSchedule.phase_number - 1;
			if(nowCupResult.passed[phase_id] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
				occupied = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
			} else if(nowCupResult.ranking[phase_id] > 0) {
				occupied = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), nowCupResult.ranking[phase_id]);
			} else {
				occupied = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
			}
			
			LabelMyPageNowCupName.Text += " : " + occupied;
			
			int win = nowCupResult.win_cnt[phase_id];
			int lose = nowCupResult.lose_cnt[phase_id];
			int draw = nowCupResult.draw_cnt[phase_id];
			int diff = nowCupResult.score_diff[phase_id];
			
			int point = win * 3 + draw;
			
			LabelMyPageNowCupRecord.Text = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD4"), win, lose, draw, point, diff);
			
			// Games played is wins plus losses plus draws. It is compared with max_games to choose
			// the match state.
			int num = win + lose + draw;
			MatchNowGameNum = num;
			MatchMaxGameNum = nowSchedule.max_games;
			DebugTool.Log("nowSchedule.max_games = " + nowSchedule.max_games);
			
			if(MatchMaxGameNum == 0) {
				matchState = MATCH_STATE.INFINITY;
			} else if(MatchNowGameNum == MatchMaxGameNum - 1) {
				matchState = MATCH_STATE.NEXT_OVER;
			} else if(MatchNowGameNum >= MatchMaxGameNum) {
				matchState = MATCH_STATE.MATCH_OVER;
			} else {
				matchState = MATCH_STATE.NORMAL;
			}
			
			if(matchState == MATCH_STATE.INFINITY) {
				LabelCountGame.Text = TextDataManager.Change("C_CUP_LABEL_MACHE_COUNTER_INFO");
			} else {
				// The counter is zero-padded to three digits, so 9 of 10 games shows as "009/010".
				LabelCountGame.Text = string.Format("{0:000}/{1:000}",MatchNowGameNum, MatchMaxGameNum);
			}
			
			// When the limit is reached, the counter turns red and Next is swapped for the empty
			// bar button, so no further match can be opened from MYPAGE.
			if(matchState == MATCH_STATE.MATCH_OVER) {
				LabelCountGame.textColor = new Color(255, 0, 0);
				GameStateManager.DeactivateChildren(EmptyButton.gameObject, true);
				GameStateManager.DeactivateChildren(NextButton.gameObject, false);
				EmptyButton.gameObject.SetActiveRecursively(true);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			
			GameStateManager.DeactivateChildren(matchCount, true);
			matchCount.SetActiveRecursively(true);
			LabelMyPageCupGameInfo.Text = String.Format(TextDataManager.Change("C_CUP_MAX_MATCH_COUNT"), MatchMaxGameNum );

			// Before the final, and when japan_cup_flag is 0, a player with points sees the border
			// rank for the next phase. A player without points is told to earn win points first.
			if(nowSchedule.phase_number != (int)CupPhase.FINAL
				&& nowSchedule.japan_cup_flag == 0) {
				if(point > 0) {
					LabelMyPageOldRanking.Text = string.Format(TextDataManager.Change("C_CUP_LABEL_BORDER"), nowSchedule.next_phase_ranking);
				} else {
					LabelMyPageOldRanking.Text = TextDataManager.Change("C_CUP_LABEL_GET_WIN_POINT");
				}
			} else {
				LabelMyPageOldRanking.Text = string.Empty;
			}
		}

		// The shared parts are moved under the current panel so they appear on MYPAGE.
		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
		MyPageSet.gameObject.SetActiveRecursively(true);
		
		buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_HELPER_LIST");
		isPushButton = false;
	}

	//	マイページのボタン（フレンドビュー ＜==> ランキング）
	public void OnClickFriendPlayer()
	{
		// Toggles between FRIEND and MYPAGE and changes the button label to name the other list.
		// It does not check the input lock.
		if(panelManager.CurrentPanel.index != (int)RepresentationGameScene.State.FRIEND) {
			panelManager.BringIn( (int)RepresentationGameScene.State.FRIEND);
			SetupFriend();
			
			buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_RANKING_LIST");
		} else {
			panelManager.BringIn( (int)RepresentationGameScene.State.MYPAGE);
			MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
			GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
			MyPageSet.gameObject.SetActiveRecursively(true);

			buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_HELPER_LIST");
		}
	}
	
	//	state=> Friend
	private void SetupFriend()
	{
		// The helper list is rebuilt only when new helper data arrived and a cup is running. Taps
		// on a list entry go to CallbackPlayerListShortCut.
		if(isUpdateHelper && currentScheduleID != 0) {
			CupFriendPlayerListGenerator listView = ListFriend.GetComponent<CupFriendPlayerListGenerator>();
			if(listView != null) {
				listView.SetupList(helperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
			}
		}
		isUpdateHelper = false;
		
		if(helperList != null && helperList.Count > 0) {
			labelNoHelper.Text = string.Empty;
		} else {
			labelNoHelper.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_HELPER");
		}

		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
		MyPageSet.gameObject.SetActiveRecursively(true);
	}
	
	//	御礼送信ボタンの処理	open
	public void OpenGreetingView(int _user_id)
	{
		// Only one greeting view can exist. The friend list is hidden while it is open, and
		// GreetingCallback shows the list again.
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		isPushButton = true;
		
		if(greetingViewObject == null) {
			GameStateManager.DeactivateChildren(ListFriend.gameObject, false);
			ListFriend.gameObject.SetActiveRecursively(false);
			
			greetingViewObject = Instantiate(greetingViewPrefab) as FD_GreetingView;
			greetingViewObject.OpendWindow(_user_id, GreetingCallback);
		} else {
			isPushButton = false;
		}
	}
	
	//	送信成功でリスト更新
	public void GreetingCallback(int _result)
	{
		// Destroys the greeting view, shows the friend list again and releases the lock, whatever
		// the result.
		if(greetingViewObject != null) {
			Destroy(greetingViewObject.gameObject);
			greetingViewObject = null;
			GameStateManager.DeactivateChildren(ListFriend.gameObject, true);
			ListFriend.gameObject.SetActiveRecursively(true);
		}
		
		isPushButton = false;
	}
	
	//	御礼メッセージ送信済みで、ボタン無しに(ユーザー固有の設定で更新)
	public void SetupGreeingButton()
	{
		// Asks every panel in the friend list to refresh its greeting button.
		for(int i = 0; i < ListFriend.Count; i++) {
			UIListItem item = (UIListItem)ListFriend.GetItem(i);
			if(item != null) {
				CupFriendPlayerPanel panel = item.gameObject.GetComponent<CupFriendPlayerPanel>();
				if(panel != null) {
					panel.SetupGreetingButton();
				}
			}
		}
	}
	
	
	public void SetupMatch()
	{
		// Next is hidden on the match panel, because the kickoff button starts the match instead.
		GameStateManager.DeactivateChildren(NextButton.gameObject, false);
		NextButton.gameObject.SetActiveRecursively(false);
		
		// The experience-item marker is shown only while the team experience item flag is set and
		// MATCH is the current panel.
		if(GameStateManager.bTeamExpItem == true && panelManager.CurrentPanel.index == (int)State.MATCH)
			ExpUpObj.SetActive(true);
		else
			ExpUpObj.SetActive(false);
		
		LabelCupName.Text = nowSchedule.GetCupName(false);
		
		SetMyData();
		SetOpponentData();
		
		Resources.UnloadUnusedAssets();
		
		// Releases the lock taken by OnClickNextButton before the opponent request.
		isPushButton = false;
		
		if(nowSchedule != null) {
			needGameCost = nowSchedule.match_point_cost;
		}
		
		// Shows the cost that the kickoff takes. SetGameCostLabel then compares it with the points
		// the user has.
		labelNeededGameCost.Text = "- " + needGameCost;
		
		SetGameCostLabel(true);
	}
	
	private void SetGameCostLabel(bool _force)
	{
		UserData userData = GameStateManager.UserData.Value;

		if(userData != null) {
			// Update calls this with _force false, so the labels are rewritten only when
			// match_point changed. SetupMatch forces a first refresh.
			if(_force || currentGameCost != userData.match_point) {
				currentGameCost = userData.match_point;
				
				labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
				
				// The result is current minus needed, shown with four digits. For example, 12 and
				// 5 show 0007. With 3 and 5 the result is negative, and only the cannot-play label
				// is shown.
				afterGameCost = currentGameCost - needGameCost;
				
				if(afterGameCost < 0) {
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
					labelCantPlayMatch.gameObject.SetActiveRecursively(true);
					labelAfterGameCost.gameObject.SetActiveRecursively(false);
					labelAfterGameCostName.gameObject.SetActiveRecursively(false);
				} else {
					labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);
					labelCantPlayMatch.gameObject.SetActiveRecursively(false);
					labelAfterGameCost.gameObject.SetActiveRecursively(true);
					labelAfterGameCostName.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	//	自クラブ情報表示
	public void SetMyData()
	{
		UserData userData = GameStateManager.UserData.Value;
		
		if(userData != null) {
	
			LabelMyCulbName.Text = userData.club_name;
			if(isLegendOn == true) {
				if(string.IsNullOrEmpty(userData.nickname) == true) {
					m_LabelMyNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
				} else {
					m_LabelMyNickName.text = userData.nickname;
				}
			} else {
				 m_LabelMyNickName.text = string.Empty;
			}
			LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + userData.level;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			
			// All stats come from nowCupResult for the current phase, at index phase_number - 1.
			int	phase_id = nowSchedule.phase_number - 1;
			myWinCnt = nowCupResult.win_cnt[phase_id];
			myLoseCnt = nowCupResult.lose_cnt[phase_id];
			myDrawCnt = nowCupResult.draw_cnt[phase_id];
			myRanking = nowCupResult.ranking[phase_id];
			myScoreDiff = nowCupResult.score_diff[phase_id];
			
			// Points are 3 for each win and 1 for each draw. With the games played, they fill the
			// rank line, which shows unranked when the ranking is 0.
			int point = myWinCnt * 3 + myDrawCnt;
			
			int num = myWinCnt + myLoseCnt + myDrawCnt;
			
			ValueMyMatch.Text = myScoreDiff.ToString();
			
			ValueMyWin.Text = myWinCnt.ToString();
			ValueMyLose.Text = myLoseCnt.ToString();
			ValueMyDraw.Text = myDrawCnt.ToString();
			
			ValueMyRank.Text = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"),
											(myRanking != 0) ? String.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), myRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"),
											point,
											num);
		}
	}
	
	//	相手クラブ情報表示
	public void SetOpponentData()
	{
		if(opposingUser != null) {
			LabelOpponentCulbName.Text = opposingUser.club_name;
			if(isLegendOn == true) {
				if(string.IsNullOrEmpty(opposingUser.nickname) == true) {
					m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
				} else {
					m_LabelOpponentNickName.text = opposingUser.nickname;
				}			} else {
				m_LabelOpponentNickName.text = string.Empty;
			}
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + opposingUser.level;
			EmblemData EmblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(opposingUser.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = EmblemData.LoadIcon();
			
			// The opponent's line is built like SetMyData, from the stats stored by
			// CallbackMessageGetOpponent.
			int point = opponentWinCnt * 3 + opponentDrawCnt;
			
			int num = opponentWinCnt + opponentLoseCnt + opponentDrawCnt;
			
			ValueOpponentMatch.Text = opponentScoreDiff.ToString();
			ValueOpponentWin.Text = opponentWinCnt.ToString();
			ValueOpponentLose.Text = opponentLoseCnt.ToString();
			ValueOpponentDraw.Text = opponentDrawCnt.ToString();
			ValueOpponentRank.Text = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"),
													(opponentRanking != 0) ? String.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), opponentRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"),
													point,
													num);
		} else if(npcOpponent != null) {
			// An NPC opponent sets only its name, nickname, level and emblem. The stat labels keep
			// whatever they showed before.
			LabelOpponentCulbName.Text = npcOpponent.name;
			if(isLegendOn == true) {
				m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			} else {
				m_LabelOpponentNickName.text = string.Empty;
			}
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + npcOpponent.level;
			EmblemData EmblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(npcOpponent.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = EmblemData.LoadIcon();
		}
	}
	
	//	キックオフボタン押下
	public void OnClickMatchStart()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		//	最終回確認ダイアログ表示
		if(!emptyDialogInfoDisp) {
			// With one game left before the limit, an information dialog is shown first. Its close
			// callback sets emptyDialogInfoDisp and calls this method again.
			if(matchState == MATCH_STATE.NEXT_OVER) {
				DialogManager	manager = DialogManager.Instance;
				manager.CallAppliDialog(TextDataManager.Change("C_CUP_NEXT_OVER_MATCH_INFOMATION"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
										delegate(Dialog dialog, int result) {
					emptyDialogInfoDisp = true;
					OnClickMatchStart();
				});
				return;
			}
		}
		// Cleared so the information dialog appears again on the next kickoff attempt.
		emptyDialogInfoDisp = false;
		
		isPushButton = true;

		CheckStartMatch(true);
	}
	
	
	private void CheckStartMatch(bool _confirm)
	{
		// The remaining time of the current schedule decides the path. At zero or below, the end
		// dialog reloads the state. Within WARNING_GO_MATCH minutes, the player must confirm.
		// Otherwise the match starts.
		TimeSpan	remain = DateTime.Parse(nowSchedule.end_at) - DateTime.Now;
		if(remain.TotalMinutes <= 0) {
			DialogManager	manager = DialogManager.Instance;
			manager.CallAppliDialog(String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), nowSchedule.GetCupName(true)),
									SystemDialog.AppearanceType.Warning,
									SystemDialog.ButtonType.Ok,
									delegate(Dialog dialog, int result) {
										GetCupState();
									});
		} else if(_confirm && remain.TotalMinutes <= WARNING_GO_MATCH) {
			// 本戦時間終了注意ダイアログ	C_CUP_MESSAGE_CONFIRM_MATCH_START
			DialogManager	manager = DialogManager.Instance;
			manager.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_MATCH_START"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
									delegate(Dialog dialog, int result) {
										// Yes checks the time again with _confirm false, so the
										// warning is not shown twice. If the cup has ended by
										// then, the end dialog is still shown.
										if(result == (int)SystemDialog.Result.Yes) {
											CheckStartMatch(false);
										} else {
											isPushButton = false;
										}
									});
		} else {
			StartCupMatch();
		}
	}

	//	試合開始（大会選手交代が見抜けない）
	private void StartCupMatch()
	{
		Team opponentTeam = null;
		
		//	回数交代
		if(!CostProcess.StartProcess(CostProcess.CostType.Cup, needGameCost, true)) {
			// If the cost cannot be paid, the lock is released and no match object is created.
			isPushButton = false;
			return;
		}
		
		GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame game = newGame.GetComponent<TheGame>();
		game.gameCost = needGameCost;
		game.matchType = TheGame.MatchType.RepresentationGame;
		game.isHomeGame = true;
		// The stadium is phase_number + 1, so phase 2 plays in stadium 3. The final, or a cup with
		// japan_cup_flag 1, uses a random stadium from 5 to 9, because the upper bound of
		// Random.Range is exclusive for ints.
		game.stadiumID = nowSchedule.phase_number + 1;
		if(nowSchedule.phase_number == (int)CupPhase.FINAL
			|| nowSchedule.japan_cup_flag == 1) {//	日本代表のIDは5-9の中からランダム
			game.stadiumID = UnityEngine.Random.Range(5, 10);	
		}
		game.isYaocho = false;
		
		// The schedule, helpers and reward values are copied onto the match object for use after
		// the match.
		game.cup_schedule_id	= currentScheduleID;
		game.cup_helpers		= helperList;
		game.award_win_exp		= nowSchedule.award_win_exp;
		game.award_lose_exp		= nowSchedule.award_lose_exp;
		game.award_draw_exp		= nowSchedule.award_draw_exp;
		game.award_win_supporter_cnt	= nowSchedule.award_win_supporter_cnt;
		game.award_lose_supporter_cnt	= nowSchedule.award_lose_supporter_cnt;
		game.award_draw_supporter_cnt	= nowSchedule.award_draw_supporter_cnt;
		game.award_finish_exp	= nowSchedule.award_finish_exp;
		
		if(opponentType == OpponentType.UserTeam) {
			opponentTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		} else {
			opponentTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		}
		
		// The opponent's emblem is stored in GameResult, from the user opponent when there is one
		// and from the NPC otherwise.
		if(opposingUser != null) {
			GameResult.opponentEmblemID = opposingUser.emblem_id;
		} else {
			GameResult.opponentEmblemID = npcOpponent.emblem_id;
		}
		
		// The scene is loaded only when the opponent team was created. Otherwise the lock is
		// released.
		if(opponentTeam != null) {
			GameStateManager.LoadLevelAndEffect("Blank");
		} else {
			isPushButton = false;
		}
	}

#region No Used	NPC
	//	NPCクラブを呼び出し
	private void GetRandomNPC(int _league_id)
	{
		//	相手クラブの表示
		DebugTool.Log("GetRandomNPC: " + _league_id);
		// Picks a random NPC match entry for the league. The formation ID in the data starts at 1,
		// so 1 is subtracted to get the index stored in npc_formation_id.
		LeagueNpcMatchData[] npcs = LeagueNpcMatchDataManager.MakeList(_league_id);
		int rnd = npcs.Length;
		rnd = UnityEngine.Random.Range(0, rnd);
		int npcClub = npcs[rnd].npc_club_id;
		npc_formation_id = npcs[rnd].formation_id - 1;
		npcOpponent = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(npcClub);
	}
#endregion

	//	試合リザルト画面呼び出し
	public void SetupMacthResult()
	{
		// Creates the result screen used after a finished match.
		Instantiate(resultPrefab);
	}

	
	private IEnumerator WaitingForResultClosed()
	{
		// Yields once per frame until isOpenResult is false.
		while(isOpenResult)
			yield return null;
		
		yield return true;
	}
	
	
	private IEnumerator StartVictoryAction()
	{
		// The network indicator is shown while the player team is built. Setting
		// GameResult.isVictory makes Start show the stored result again when this scene is entered
		// later.
		DialogManager.Instance.AddNetworkAccess();
		GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		if(newGame != null) {
			TheGame game = newGame.GetComponent<TheGame>();
			game.stadiumID = 1;
			GameResult.isVictory = true;
			yield return StartCoroutine(LoadPlayerTeam());
			Application.LoadLevel("LeaguePromotion");
		}
		DialogManager.Instance.SubNetworkAccess();
	}
	
	
	private IEnumerator LoadPlayerTeam()
	{
		DebugTool.Log("LoadPlayerTeam");
		// Builds the player's team for the match object on the scene: a new team object with the
		// team's formation and the club's name and emblem, then the keeper, then the 10 field
		// players, one after another.
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(game != null) {
			Team	playerTeam = null;
			if(playerTeam == null) {
				GameObject playerTeamObj = new GameObject("Player Team");
				playerTeam = playerTeamObj.AddComponent<Team>();
			}
			
			TeamData	tData = GameStateManager.TeamData.Value;
			UserData	uData = GameStateManager.UserData.Value;
						
			// The stored formation ID starts at 1, and the team expects an index starting at 0.
			playerTeam.originalFormationID = tData.formation_id - 1;
			playerTeam.teamName = uData.club_name;
			playerTeam.emblermID = uData.emblem_id;

			yield return StartCoroutine(LoadGoalKeeper(playerTeam, tData, uData));
			
			for(int i=0; i<FIELD_PLAYER_NUM; i++) {
				yield return StartCoroutine(LoadFieldPlayer(playerTeam, i, tData, uData));
			}
			game.playerTeam = playerTeam;
		}
		
		yield return true;
	}
	
	
	/// <summary>
	/// These strings are used both as object tags and as layer names in ChangeTargetLayer.
	/// </summary>
	private static readonly string FIELD_PLAYER_TAG = "Field Player";
	private static readonly string GOALKEEPER_TAG = "Goal Keeper";
	/// <summary>
	/// Sets the number of field players loaded by LoadPlayerTeam. It also limits
	/// CreateFieldPlayerAvatar, which gives shirt numbers 2 to 11.
	/// </summary>
	private static readonly int FIELD_PLAYER_NUM = 10;
	
	private IEnumerator LoadGoalKeeper(Team _team, TeamData tData, UserData uData)
	{
		long			keeperID = tData.goalKeeper;
		// The keeper's owned-footballer record is looked up by the ID stored in the team data.
		OwnedFootballerData	keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];
		AvatarController	player = CreateKeeperAvatar(keeperData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture());
		
		player.name = keeperData.commonData.name;
		player.gameObject.tag = GOALKEEPER_TAG;
		ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
		
		// The keeper is made part of the team, gets a trigger collider, and is prepared and shown
		// for the cut scene.
		GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
		goalKeeper.hisTeam = _team;
		_team.goalKeeper = player.gameObject;
		yield return StartCoroutine(AddCollider(player.gameObject));
		
		goalKeeper.ReadyForCutScene();
		goalKeeper.ShowOrHide(true);
		
		yield return true;
	}
	
	
	private IEnumerator LoadFieldPlayer(Team _team, int index, TeamData tData, UserData uData)
	{
		// The field player at this lineup index is loaded and stored in the team at the same
		// index.
		long					playerID = tData.fieldPlayers[index];
		OwnedFootballerData		pData = GameStateManager.OwnedFootballerData.Value[playerID];
		AvatarController	player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture());
		
		player.name = pData.commonData.name;
		player.gameObject.tag = FIELD_PLAYER_TAG;
		ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
		
		FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
		fieldPlayer.positionID = index;
		fieldPlayer.hisTeam = _team;
		yield return StartCoroutine(AddCollider(player.gameObject));
		
		fieldPlayer.ReadyForCutScene();
		fieldPlayer.ShowOrHide(true);
		
		_team.fieldPlayers[index] = player.gameObject;
		
		yield return true;
	}
	
	
	private PlayerAvatar.AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData, UnityEngine.Texture[] _bodyTextures)
	{
		// PC footballers take their look from the PC data, and other footballers from the barcode
		// data's appearance. The keeper always wears number 1.
		if(pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData	pcPlayer = pData.pcData;
			
			src.person = pcPlayer.person;
		} else {
			BarcodeFootballerData	barcodePlayer = pData.barcodeData;
			
			src.person = barcodePlayer.appearance;
		}
		
		src.uniform = uData;
		src.number = 1;
		
		avatarInfo.SetInfomation(src, _bodyTextures);

		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}
	
	
	private PlayerAvatar.AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData, UniformAvatarInfomation uData, UnityEngine.Texture[] _bodyTextures)
	{
		if(pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData	pcPlayer = pData.pcData;
			
			src.person = pcPlayer.person;
		} else {
			BarcodeFootballerData	barcodePlayer = pData.barcodeData;
			
			src.person = barcodePlayer.appearance;
		}
		
		src.uniform = uData;
		
		// The shirt number is the lineup index plus 2, so index 0 wears 2 and index 9 wears 11.
		// For an index of 10 or more, the number left in the shared src is kept.
		if(index < FIELD_PLAYER_NUM) {
			src.number = (index + 2);
		}
		
		avatarInfo.SetInfomation(src, _bodyTextures);
		
		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}
	
	
	private void ChangeTargetLayer(Transform _target, string _layerName)
	{
		// Sets the layer on the target and on every descendant, recursing through each child.
		if(_target != null) {
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
			foreach (Transform child in _target) {
				child.gameObject.layer = LayerMask.NameToLayer(_layerName);
				ChangeTargetLayer(child, _layerName);
			}
		}
	}
	
	
	private IEnumerator AddCollider(GameObject _player)
	{
		if(_player != null) {
			// Adds a trigger box, 1 by 2 by 2, centred one unit up, so the player can be hit
			// without physical collision.
			BoxCollider collider = _player.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.center = new Vector3(0, 1, 0);
			collider.size = new Vector3(1, 2, 2);
		}
		
		yield return true;
	}
	
	
	private bool GetShowRsultPreviousCupScheduleID(out int _schedule_id, out int _rank)
	{
		DebugTool.Log ("GetShowRsultPreviousCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		
		// Walks the previous cup's phases from the last one back. At the latest flagged phase with
		// schedule data, an already viewed result stops the search. A result is returned when the
		// player played at least one game there or won by default. Otherwise the search moves on
		// to an earlier phase. For example, flags true, true, false, false with phase 2 not viewed
		// and 5 games played return phase 2's schedule.
		if(previousCupResult != null) {
			for(int index = 3; index >= 0; index--) {
				if(previousCupFlags[index]) {
					
					CupScheduleData	scheduleData = CupScheduleDataManager.GetData(previousCupResult.cup_number, index + 1);
					if(scheduleData != null) {
						if(previousCupResult.result_viewed[index]) {
							DebugTool.Log("Phase" + (index +1) + " viewed");
							return false; 
						}
						if(previousCupResult.group_number[index] != 0) {
							if(previousCupResult.win_cnt[index] + previousCupResult.lose_cnt[index] + previousCupResult.draw_cnt[index] > 0) {
								_schedule_id = scheduleData.id;
								_rank = previousCupResult.ranking[index];
								DebugTool.Log("Phase" + (index +1) + " Not viewed");
								return true;
							} else if(previousCupResult.passed[index] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
								// A win by default has no ranking, so the result dialog gets the
								// special win-by-default rank constant.
								_schedule_id = scheduleData.id;
								_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
								DebugTool.Log("Phase" + (index +1) + " Not viewed");
								return true;
							}
						}
					}
				} else {
					DebugTool.Log("Phase" + (index +1) + "Flag false");
				}
			}
		}
		
		DebugTool.Log("No Data");
		return false;
	}
	
	private bool GetShowRsultCurrentCupScheduleID(out int _schedule_id, out int _rank)
	{
		DebugTool.Log ("GetShowRsultCurrentCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		
		// Walks the current cup's phases from the first one forward. Reaching the running schedule
		// stops the search, because that phase has no final result yet.
		if(nowCupResult != null) {
			for(int index = 0; index <= 3; index++) {
				if(nowCupFlags[index]) {
					CupScheduleData	scheduleData = CupScheduleDataManager.GetData(nowCupResult.cup_number, index + 1);
					if(scheduleData != null) {
						
						if(scheduleData.id == currentScheduleID) { //	現在開催中の大会ならローカルでの表示しない
							return false; 
						}
						
						if(!nowCupResult.result_viewed[index] && nowCupResult.group_number[index] != 0) {
							// A phase whose end is still ahead is skipped, and later phases are
							// still checked.
							if(scheduleData.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0) { //	まだ試合終了時刻を迎えていないのでスキップ
								continue;
							}
							if(nowCupResult.win_cnt[index] + nowCupResult.lose_cnt[index] + nowCupResult.draw_cnt[index] > 0) {
								_schedule_id = scheduleData.id;
								_rank = nowCupResult.ranking[index];
								DebugTool.Log("Phase" + (index +1) + " Not viewed");
								return true;
							} else if(nowCupResult.passed[index] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
								_schedule_id = scheduleData.id;
								_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
								DebugTool.Log("Phase" + (index +1) + " Not viewed");
								return true;
							}
						}
					}
				} else {
					DebugTool.Log("Phase" + (index +1) + "Flag false");
				}
			}
		}
		
		DebugTool.Log("No Data");
		return false;
	}
	
	
	
	private void ShowCupResult(int _schedule_id, int _rank)
	{
		DebugTool.Log("ShowCupResult");
		showCupResultScheduleID = _schedule_id;
		showCupResultRank = _rank;
		
		// On return from the victory scene, the result was already saved as viewed before that
		// scene, so the dialog is shown directly.
		if(GameResult.isVictory) {
			SetupCupResult();
		} else {
			SaveCupResultViewed(_schedule_id);
		}
	}
	
	private void SetupCupResult()
	{
		// A first place seen for the first time plays the victory scene. Returning from it comes
		// back through Start and ShowCupResult, and then reaches the dialog branch below.
		if(showCupResultRank == 1 && !GameResult.isVictory) {
			DebugTool.Log("StartVictoryAction");
			StartCoroutine(StartVictoryAction());
		} else {
			DebugTool.Log("Show Rank: "+ showCupResultRank);

			// Cleared here, so only one return path shows the stored result again.
			GameResult.isVictory = false;
			
			CupScheduleData	scheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(showCupResultScheduleID);
			int		cup_number = scheduleData.cup_number;
			int		phase_id = scheduleData.phase_number;
			int		ranking = showCupResultRank;
			
			resultDialogObject = Instantiate(resultDialogPrefab) as CupResultDialog;
			if(resultDialogObject != null) {
				// The dialog also gets the current cup number, or 0 when there is no current
				// result.
				int next_number = 0;
				if(nowCupResult != null) {
					next_number = nowCupResult.cup_number;
				}
				DebugTool.Log((nowCupResult != null)+ "number " + next_number);
				resultDialogObject.StartCupResult(cup_number, phase_id, ranking, next_number, CallbackEndCupResult);
			}
		}
		showedCupResult = true;
	}
	
	private void CallbackEndCupResult(int _result)
	{
		if(resultDialogObject != null) {
			Destroy(resultDialogObject.gameObject);
			resultDialogObject = null;
			Resources.UnloadUnusedAssets();
		}
		// Resets the static result values to 0, which marks them as unused. A finished tutorial
		// mission may then play, and the state chain runs again, which shows the next unviewed
		// result or opens TOP.
		showCupResultScheduleID = 0;
		showCupResultRank = 0;
		
		StartT2MissionClear();
		GetCupState();
	}
	//チーム登録設定
	public void OnClickTeamNotSignUpButton()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		isPushButton = true;
		string cup = string.Empty;
		// The popup text follows NotTeamSignUpMessageNo. A value of 1 uses the registration
		// message, and any other value uses the non-registration message. Closing the popup
		// releases the lock.
		if (NotTeamSignUpMessageNo == 1){ cup = "C_CUP_RAGISTRATION_UP_POP_UP_MESSAGE"; }
		else{ cup = "C_CUP_NOT_RAGISTRATION_UP_POP_UP_MESSAGE"; }
			
			DialogManager	manager = DialogManager.Instance;
			manager.CallAppliDialog(TextDataManager.Change(cup), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
									delegate(Dialog dialog, int result) {
				isPushButton = false;
				return;
			});
	}
	
	//	画面移動からチーム登録画面
	public void OnClickTeamSignUpButton()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		isPushButton = true;
		
		// When a level warning is set, the warning dialog is shown before the scene change.
		if(RegulationWarning) {
			DialogManager	manager = DialogManager.Instance;
			manager.CallAppliDialog(TextDataManager.Change("C_CUP LEVEL_WARNING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
									delegate(Dialog dialog, int result) {
				NextDeckSignUp();
				return;
			});
		} else {
			NextDeckSignUp();
		}
	}
	
	//	シーンチェンジ実行処理（デッキ登録）
	private void NextDeckSignUp()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		isPushButton = false;
		// The flag is set before the "Blank" scene is loaded, and the lock is released first.
		GameStateManager.IsDeckSignUp = true;
		GameStateManager.LoadLevelAndEffect ("Blank");
	}
	
	//	タブ切り替え
	private void ClickFriendSelectTab()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		isPushButton = true;
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		
		// Sets the representation type before the scene change so the friend select scene opens in
		// friend mode. ClickDispatchTab opens the same scene in dispatch mode.
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.FRIENDSELECT;
		
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect, false);
	}
	
	private void ClickDispatchTab()
	{
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}

		isPushButton = true;
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		
		// Opens the friend select scene in dispatch mode.
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.DISPATCH;
		
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect, false);
	}
	
	
	//	ショートカット選手ビュー用、コールバック
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		DebugTool.Log("CallbackPlayerListShortCut");
		if(isPushButton) {
			return;
		}
		if(NewsView.Instance.IsOpen()) {
			return;
		}
		
		// Only a result of 1 opens the information window, and only when none is open. The lock is
		// released by CallbackCloseWindow.
		if(_result == 1) {
			isPushButton = true;
			
			if(infoView == null) {
				DebugTool.Log("infoView");
				
				// The GUI model light and all panels are hidden while the window shows its own
				// avatar.
				GameStateManager.DeactivateChildren(GUIModelLight, false);
				GUIModelLight.SetActiveRecursively(false);
				
				infoViewPrefab = Resources.Load("RepresentationGame/Player Information Window");
				Instantiate(infoViewPrefab);
				infoView = FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
				DebugTool.LogWarning("infoView " + infoView);
				DebugTool.LogWarning("infoView " + (infoView == null));
				// The flag tells the window whether the footballer belongs to another user, by
				// comparing user IDs. It stays false when no user data exists.
				bool infoFlag = false;
				UserData uData = GameStateManager.UserData.Value;
				if(uData != null) {
					infoFlag = (_data.user_id != uData.id);
				}
				avaterObjct = CreatePlayerData(_data);
				infoView.UpdateTheInformation(avaterObjct.gameObject, infoFlag, CallbackCloseWindow);
				
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	//	ウィンドウ終了後のコールバック
	private void CallbackCloseWindow(int _result)
	{
		// Destroys the window and its avatar, frees memory, shows the light and panels again, and
		// rebuilds the current panel together with the sign-up buttons.
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		
		Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		GameStateManager.DeactivateChildren(GUIModelLight, true);
		GUIModelLight.SetActiveRecursively(true);
		
		isPushButton = false;
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn(panelManager.CurrentPanel.index);
		SetUpDeckSignUp();
		// The match counter is hidden first and shown again only on the FRIEND panel.
		GameStateManager.DeactivateChildren(matchCount.gameObject, false);
		matchCount.gameObject.SetActiveRecursively(false);
		if(panelManager.CurrentPanel.index == (int)State.FRIEND) {
			GameStateManager.DeactivateChildren(matchCount, true);
			matchCount.SetActiveRecursively(true);
		}
		if(GameStateManager.bTeamExpItem == true && panelManager.CurrentPanel.index == (int)State.MATCH)
			ExpUpObj.SetActive(true);
		else
			ExpUpObj.SetActive(false);
	}
	
	
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		AvatarController ctrl = null;
		// Returns null when the footballer or the user data is missing. Keepers wear the keeper
		// uniform and body textures, and everyone else wears the field ones.
		if(_data != null) {
			UserData userData = GameStateManager.UserData.Value;
			if(userData != null) {
				UniformAvatarInfomation	playerUniform = null;
				Texture[] _bodyTextures = null;
				if(_data.commonData.position_id != FootballerPositionType.GK) {
					playerUniform = userData.field_uniform;
					_bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					playerUniform = userData.keeper_uniform;
					_bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				ctrl = CreatePlayerAvatar(1, _data, playerUniform, _bodyTextures);
				ctrl.name = _data.commonData.name;
				// Scales the avatar by 75, turns it 200 degrees on the Y axis, sets its position,
				// and plays the select animation for the information window.
				ctrl.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				ctrl.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
				ctrl.PlayAnimation(AnimationId.C_Select, UnityEngine.PlayMode.StopSameLayer);
				ctrl.gameObject.transform.localPosition = new Vector3(0f, -45f, 600f);
			}
		}
		return ctrl;
	}
	
	
	private AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, UnityEngine.Texture[] _bodyTextures)
	{
		// Uses its own local src and avatarInfo, so the shared objects used for the team build are
		// left untouched.
		PlayerAvatarInfomation	src = new PlayerAvatarInfomation();
		AvatarInfomation		avatarInfo = new AvatarInfomation();
		AvatarController			player = null;
		
		if(pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData	pcPlayer = pData.pcData;
			
			src.person = pcPlayer.person;
		} else {
			BarcodeFootballerData	barcodePlayer = pData.barcodeData;
			
			src.person = barcodePlayer.appearance;
		}
		
		src.uniform = playerUniform;
		// A number is set only when _no is below 12. Otherwise the number from a fresh src is
		// used.
		if(_no < 12) {
			src.number = _no;
		}
		
		avatarInfo.SetInfomation(src, _bodyTextures);
		player = AvatarController.Create(avatarInfo);
		
		//	オプションで、ゴールキーパーの場合に要素GoalKeeperを追加するしないが決められる
		if(player == null) {
			return null;
		}

		// A keeper gets the GoalKeeper component and the keeper tag and layer. Anyone else gets
		// FieldPlayer and the field tag and layer. A parameter coroutine then copies the
		// footballer's stats onto the component.
		if(pData.commonData.position_id == FootballerPositionType.GK) {
			player.gameObject.tag = GOALKEEPER_TAG;
			ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
			GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		} else {
				player.gameObject.tag = FIELD_PLAYER_TAG;
				ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
				FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
				StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
				fieldPlayer.NumberInTheClub = pData.id;
				TeamData	tData = GameStateManager.TeamData.Value;
				fieldPlayer.formationID = tData.formation_id - 1;
				fieldPlayer.isNoGame = true;
				// A positionID of 12 stays only when this footballer's ID is not in the team's
				// field lineup. Otherwise it becomes the lineup index, so an ID at fieldPlayers[3]
				// gives 3.
				fieldPlayer.positionID = 12;
				{
					if(GameStateManager.TeamData.Value != null) {
						long[] id_array = GameStateManager.TeamData.Value.fieldPlayers;
						if(id_array != null) {
							for(int i=0; i<id_array.Length; i++) {
								if(pData.id == id_array[i]) {
									fieldPlayer.positionID = i;
									break;
								}
							}
						}
					}
				}
		}
		return player;
	}
	
	
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		// The coroutine yields only at its end, so all stats are copied during the StartCoroutine
		// call itself.
		player.Name = playerData.commonData.name;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.MaxLevel = playerData.levelMax;
		
		UserData user = GameStateManager.UserData.Value;
		
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
		// The finish stat goes into Agility, and strategy goes into Tactics.
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;
		player.AllocatablePt = playerData.bonus_point;
		player.CurrentLevel = playerData.level;
		player.NeededEXP = playerData.levelData.experience;
		player.CurrentEXP = playerData.level_experience;

		// Each skill ID above 0 is copied into slots 0 to 2 in order. An ID of 0 leaves its slot
		// as it is.
		int skillID = 0;
		skillID = playerData.skill_id1;
		if(skillID > 0)
			CopySkillData(0, player, skillID);

		skillID = playerData.skill_id2;
		if(skillID > 0)
			CopySkillData(1, player, skillID);
		
		skillID = playerData.skill_id3;
		if(skillID > 0)
			CopySkillData(2, player, skillID);
		
		// The rarity record's id is stored as rarityCount.
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		
		player.nationalityID = playerData.commonData.nationality_id;
		
		yield return true;
	}
	
	
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.NumberInTheClub = keeperData.id;
		// A keeper's position category is set to 4 instead of being read from the data.
		goalKeeper.positionCategory = 4;
		goalKeeper.MaxLevel = keeperData.levelMax;
		
		UserData user = GameStateManager.UserData.Value;
		
		goalKeeper.Jump			= keeperData.dynamicData.jump;
		goalKeeper.Defense		= keeperData.dynamicData.defense;
		goalKeeper.Saving		= keeperData.dynamicData.saving;
		goalKeeper.Toughness	= keeperData.dynamicData.toughness;
		goalKeeper.Stamina		= keeperData.dynamicData.stamina;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		goalKeeper.CurrentLevel	= keeperData.level;
		goalKeeper.NeededEXP	= keeperData.levelData.experience;
		goalKeeper.CurrentEXP	= keeperData.level_experience;

		int skillID = 0;
		skillID = keeperData.skill_id1;
		if(skillID > 0)
			CopySkillData(0, goalKeeper, skillID);

		skillID = keeperData.skill_id2;
		if(skillID > 0)
			CopySkillData(1, goalKeeper, skillID);
		
		skillID = keeperData.skill_id3;
		if(skillID > 0)
			CopySkillData(2, goalKeeper, skillID);
		
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		
		yield return true;
	}
	
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData	skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		// Row i of ownedSkill holds the skill ID, the skill level and the logic skill ID, in that
		// order.
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
	}
	
#region	SoccerTutorialMoveHelper
	private void StartT2MissionClear()
	{
		UserData user = GameStateManager.UserData.Value;
		// Runs only when the tutorial2 progress is 1 and its missions are clear. The clear action
		// plays, and the local clear status is reset so it is not played again.
		if((user != null) && (user.tutorial2.progress == 1) && (user.tutorial2.IsClear())) {
			
			UnityEngine.Object obj = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(obj);
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if(objectT2scene != null) {
				objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, CallbackTutorial2);
				user.tutorial2.InitializeClearStatus();
			}
		}
	}

	private void CallbackTutorial2(int _result)
	{
		// Destroys the tutorial clear scene once it reports back and frees its assets.
		if(objectT2scene != null) {
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}
#endregion
}
