using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerAvatar;

public class NightRepresentationGameScene : MonoBehaviour
{
	/// <summary>
	/// The numeric values double as panel indices: they are cast to int for panelManager.BringIn
	/// and compared with panelManager.CurrentPanel.index, so reordering them changes which panel
	/// each value opens. NONE is 0 and MAX is one past the last real panel.
	/// </summary>
	public enum State
    {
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

    /// <summary>
    /// Caller-supplied notice for FriendInviting, given SystemDialog.Result.Yes when the proposal
    /// succeeded or the target was already invited, inviting or a friend; it is not called on the
    /// other results.
    /// </summary>
    public delegate void CallbackInviting(int _result);
    /// <summary>
    /// Kept from the last FriendInviting call until the next one overwrites it;
    /// CallBackFriendInviting reads it when the proposal result arrives.
    /// </summary>
    private CallbackInviting callback;

	public UIPanelManager panelManager;
	
	/// <summary>
	/// Busy flag shared by the click handlers: while true they return at once. Awake sets it to
	/// true, so nothing reacts until a server reply has set up a panel and SetupTop, SetupMyPage,
	/// SetupMatch, SetupHistory or a failure path clears it.
	/// </summary>
	private bool isPushButton = false;

	public LabelButton EmptyButton;
	public LabelButton NotNextButton;
	public LabelButton NextButton;
	public LabelButton BackButton;
	public LabelButton ItemButton;

	public Label LabelBar;
	public Label LabelBar2;
	/// <summary>
	/// Last text written to LabelBar and LabelBar2; SetupBarText runs every frame and compares
	/// against these so the labels are only reassigned when the text really changes.
	/// </summary>
	private string barText = string.Empty;
	private string barText2 = string.Empty;
	/// <summary>
	/// SetupBarText does nothing until CallBackGetPreviousCupFlags turns this on on the top-panel
	/// path; while a cup result is being shown the bar stays unchanged.
	/// </summary>
	private bool showBarText = false;

	/// <summary>
	/// Schedule ids from the last cup info reply; 0 means there is no such schedule, and
	/// CallBackGetState then leaves the matching schedule field null.
	/// </summary>
	private int currentScheduleID;
	private int previousScheduleID;
	private int nextScheduleID;
	/// <summary>
	/// Schedule records resolved from the ids above through NightCupScheduleDataManager; each is
	/// null when its id is 0 or the lookup finds nothing, and most display code checks them before
	/// use.
	/// </summary>
	private NightCupScheduleData nowSchedule;
	private NightCupScheduleData previousSchedule;
	private NightCupScheduleData nextSchedule;
	/// <summary>
	/// The player's results for the current and previous cup as sent with the cup info; either may
	/// be null, and SetMyData and SetupMyPage read nowCupResult directly once a current schedule
	/// exists.
	/// </summary>
	private NightCupResultInfo nowCupResult;
	private NightCupResultInfo previousCupResult;
	/// <summary>
	/// Calculated flags returned by the server for each cup number; they stay false when there is
	/// no result or its cup number is 0, and a false flag stops that cup's result from being shown.
	/// </summary>
	private bool nowCupFlags;
	private bool previousCupFlags;
	public Label Label_News_Date;
	public Label Label_News_Next_Date;
	public Label Label_News_Text;
	public Label Label_News_Text2;
	public Label Label_News_Out_Date;
	public Label Label_News_Out_Text;
	public Label Label_News_Out_Text2;
	/// <summary>
	/// News schedule active at the time the cup state was read; OnClickAward does nothing while it
	/// is null.
	/// </summary>
	private NightCupNewsScheduleData cupNewsSchedule;
	public NightCupAwardsWindow awardsWindow;
	private static readonly string URL_CUP_AWARD = "https://information.example/news/cup/cup_awards/index.html";
	private static readonly string URL_CUP_AWARD_STA = "https://sta-information.example/news/cup/cup_awards/index.html";
	private static readonly string URL_CUP_AWARD_DEV = "https://sta-information.example/news/cup/cup_awards/index.html";

	public LabelButton[] TabButtons;
	public ScrollList ListGame;
	public ScrollList ListGameStatus;
	public ScrollList ListRank;
	public Label LabelListName;
	public Label labelNoGameData;
	public Label labelNoRankData;
	/// <summary>
	/// Currently selected record tab, 0 to 2; the tab handlers redraw only when it changes, and
	/// OnClickRecord and CallBackGetUserCupResults reset it to 0.
	/// </summary>
	private int yearIndex;
	/// <summary>
	/// Upper bound on the number of distinct years kept for the past-record tabs; results of
	/// further years are dropped when grouping.
	/// </summary>
	private static readonly int OLD_RECORD_YEAR_NUM = 3;
	/// <summary>
	/// While grouping it holds the booked year per slot (0 for an unused slot); after grouping it
	/// holds the year shown on each tab, or -1 for an empty tab. SetupHistory shows a tab only for
	/// a positive value.
	/// </summary>
	private int[] resultsYearList = new int[OLD_RECORD_YEAR_NUM];
	private int yearNum;
	/// <summary>
	/// One list of past results per tab slot, indexed like resultsYearList; the lists are created
	/// on first use and cleared on every reload.
	/// </summary>
	private List<NightCupResultInfo>[] listCupResults = new List<NightCupResultInfo>[OLD_RECORD_YEAR_NUM];
	/// <summary>
	/// Once true, OnClickRecord reopens the record panel from the cached lists instead of
	/// requesting the past results again.
	/// </summary>
	private bool isLoadedOldRecord = false;
	/// <summary>
	/// Title that IsReturnFromRecord puts back when leaving the rank list; SetupHistory empties it.
	/// </summary>
	private string strCheckRecordCupName = string.Empty;

	public ScrollList ListMyPage;
	public Label labelNoNowRanking;
	public GameObject MyPageSet;
	public GameObject imgBorderLinePrefab;
	public Label LabelMyPageNowCupName;
	public Label LabelMyPageNowCupRecord;
	public Label LabelMyPageBorder;
	public Label LabelMyPageOldRanking;
	public Label LabelMyPageCupGameInfo;
	/// <summary>
	/// Replaced by the server list in CallBackGetCurrentCupRanking, with an entry for the player
	/// appended when the list lacks one; SetupMyPage shows it.
	/// </summary>
	private List<NightCupRankingInfo> MyPageRankingInfo = new List<NightCupRankingInfo>();
	/// <summary>
	/// Set when a new ranking list arrived; SetupMyPage rebuilds the scroll list only then and
	/// clears the flag, so reopening my page reuses the built list.
	/// </summary>
	private bool isUpdateMyPageRanking = false;
	public LabelButton buttonHelperList;
	private bool isGetHelper = false;
	/// <summary>
	/// Becomes true after the first ranking reply (or when there is no current schedule);
	/// afterwards OnClickNextButton opens my page without requesting the ranking again.
	/// </summary>
	private bool isGetRanking = false;

	public Label LabelCountGame;
	/// <summary>
	/// Set when the player has confirmed the one-game-left notice; OnClickMatchStart then calls
	/// itself again, skips the notice once and resets the flag.
	/// </summary>
	private bool emptyDialogInfoDisp = false;

	public ScrollList ListFriend;
	public Label labelNoHelper;
	public FD_GreetingView greetingViewPrefab;
	private FD_GreetingView greetingViewObject;
	/// <summary>
	/// Helper list handed to SetupFriend; StartCupMatch replaces it with a fresh empty list that it
	/// gives to the game.
	/// </summary>
	private List<CupHelper> helperList = new List<CupHelper>();
	/// <summary>
	/// SetupFriend rebuilds the helper scroll list only while this is true and clears it
	/// afterwards.
	/// </summary>
	private bool isUpdateHelper = false;

	public GameObject theGame;
	/// <summary>
	/// needGameCost is the match_point_cost of the running schedule, currentGameCost mirrors the
	/// player's match points, and afterGameCost is their difference; SetGameCostLabel keeps the
	/// three in step with the labels.
	/// </summary>
	private int needGameCost;
	private int currentGameCost;
	private int afterGameCost;
	/// <summary>
	/// Opponent chosen for the next match: a user team from the opponent reply, or an NPC club with
	/// its zero-based formation id. StartCupMatch builds the opposing team from whichever type is
	/// set.
	/// </summary>
	private OpponentType	opponentType;
	private OpponentData	opponent;
	private UserData		opposingUser;
	private NpcClubData		npcOpponent;
	private int				npc_formation_id;
	public Label LabelCupName;
	public Label LabelMyCulbName;
	public Label m_LabelMyNickName;
	public Label LabelMyCulbLevel;
	public GameObject ImageMyEmblem;
	public Label ValueMyMatch;
	public Label ValueMyWin;
	public Label ValueMyLose;
	public Label ValueMyDraw;
	public Label ValueMyRank;
	private int myWinCnt;
	private int myLoseCnt;
	private int myDrawCnt;
	private int myRanking;
	private int myScoreDiff;
	public Label LabelOpponentCulbName;
	public Label m_LabelOpponentNickName;
	public Label LabelOpponentCulbLevel;
	public GameObject ImageOpponentEmblem;
	public Label ValueOpponentMatch;
	public Label ValueOpponentWin;
	public Label ValueOpponentLose;
	public Label ValueOpponentDraw;
	public Label ValueOpponentRank;
	private int opponentWinCnt;
	private int opponentLoseCnt;
	private int opponentDrawCnt;
	private int opponentRanking;
	private int opponentScoreDiff;
	public GameResultScreen resultPrefab;
	/// <summary>
	/// True while the result screen of a just-finished game is open; Awake sets it and Start waits
	/// until it becomes false before reading the cup state.
	/// </summary>
	public bool isOpenResult = false;

	public NightCupResultDialog resultDialogPrefab;
	private bool isCupRsult = false;
	private NightCupResultDialog resultDialogObject;
	/// <summary>
	/// Static so the chosen result survives loading another level; Start passes them to
	/// ShowCupResult when GameResult.isVictory is set, which StartVictoryAction does before it
	/// changes level. CallbackEndCupResult clears both.
	/// </summary>
	public static int showCupResultScheduleID;
	public static int showCupResultRank;
	/// <summary>
	/// Game limit of the running cup (max_games, 0 for no limit) and the games played so far (wins
	/// + losses + draws); SetupMyPage derives matchState and the counter text from them.
	/// </summary>
	private int MatchMaxGameNum = 1;
	private int MatchNowGameNum = 1;

	public Label labelCurrentGameCost;
	public Label labelAfterGameCost;
	public Label labelAfterGameCostName;
	public Label labelNeededGameCost;
	public Label labelCantPlayMatch;
	public GameObject imgWindow;
	public GameObject matchCount;
	public bool RegulationWarning=false;
	public GameObject ExpUpObj;


	/// <summary>
	/// Game-count state of the running cup: INFINITY for no limit, NEXT_OVER when exactly one game
	/// remains, MATCH_OVER when the limit is reached, NORMAL otherwise.
	/// </summary>
	private enum MATCH_STATE
	{
		NONE = 0,
		INFINITY, 
		NORMAL,
		NEXT_OVER,
		MATCH_OVER,
	}
	/// <summary>
	/// Recomputed each time SetupMyPage runs for a current schedule; OnClickMatchStart reads it to
	/// decide whether to show the last-game notice.
	/// </summary>
	private MATCH_STATE matchState = MATCH_STATE.NONE;


	/// <summary>
	/// Minutes before the cup end within which CheckStartMatch asks the player to confirm before
	/// starting a match.
	/// </summary>
	private static readonly int WARNING_GO_MATCH = 10;

	/// <summary>
	/// Hours after the previous cup's end during which SetupBarText still announces that cup as
	/// ended; after that the next-cup-undecided text appears.
	/// </summary>
	public static readonly float END_MESSAGE_TIME = 24f;

	/// <summary>
	/// Tag strings that are also passed to ChangeTargetLayer as layer names, so each must exist
	/// both as a tag and as a layer.
	/// </summary>
	private static readonly string FIELD_PLAYER_TAG = "Field Player";
	private static readonly string GOALKEEPER_TAG = "Goal Keeper";
	/// <summary>
	/// Number of field players loaded for the player team; together with the keeper the team has
	/// eleven members, and field slots 0 to 9 wear numbers 2 to 11.
	/// </summary>
	private static readonly int FIELD_PLAYER_NUM = 10;

	/// <summary>
	/// Display avatar shown in the player information window; CallbackCloseWindow destroys it.
	/// </summary>
	private AvatarController avaterObjct;
	public GameObject GUIModelLight;
	public UnityEngine.Object	infoViewPrefab;
	private PlayerInformationWindow infoView;
	public Camera pFrendListCam;

	/// <summary>
	/// Club name of the user being invited, kept for the messages in CallBackFriendInviting.
	/// </summary>
	private string invitingClubName = string.Empty;

	/// <summary>
	/// Shared buffers reused by CreateKeeperAvatar and CreateFieldPlayerAvatar; each call
	/// overwrites person and uniform before SetInfomation, while number is only rewritten when the
	/// slot index is in range.
	/// </summary>
	private PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
	private PlayerAvatarInfomation src = new PlayerAvatarInfomation();

	public GameObject Label_RecordLObj;
	public GameObject Label_RecordRObj;
	public GameObject[] needHide;

	/// <summary>
	/// Sets up the scene before Start: positions labels by the LEGEND_ONOFF constant, resets flags,
	/// removes FinishPattern objects, loads cup master tables still empty, and opens the result
	/// screen when a game has just finished. The server state itself is read later from Start.
	/// </summary>
	public void Awake()
	{
		// V化表示フラグ取得
		if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)	//フット魂有り
		{
			// With LEGEND_ONOFF at 1 the nickname labels are shown and the club name, level and
			// record labels move to make room; otherwise the nicknames are hidden and those labels
			// use the alternate offsets.
			m_LabelMyNickName.SetVisible(true);
			m_LabelOpponentNickName.SetVisible(true);
			LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f,-85.0f,0.0f);
			LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f,-85.0f,0.0f);
			LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f,-138.0f,0.0f);
			LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f,-138.0f,0.0f);
			Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f,0.0f,0.0f);
			Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f,0.0f,0.0f);
		}
		else														//フット魂無し
		{
			m_LabelMyNickName.SetVisible(false);
			m_LabelOpponentNickName.SetVisible(false);
			LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f,-100.0f,0.0f);
			LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f,-100.0f,0.0f);
			LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f,-124.0f,0.0f);
			LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f,-124.0f,0.0f);
			Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f,10.0f,0.0f);
			Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f,10.0f,0.0f);
		}
		DebugTool.Log("RepresentationGameScene#Awake");
		GameStateManager.SetScreenForRepresentationGame(false);
		
		GameStateManager.SetBlinkNightCupFlg(false);
		
		CameraUtility.setupCamera();
		// A CHANGE representation type first brings in the WINDOW panel; the type is then reset to
		// TOP for whatever reads it next.
		if(GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.CHANGE)
		{
			panelManager.BringIn((int)State.WINDOW);
		}
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
		
		// Clicks stay blocked until a server reply has set up a panel and cleared the flag.
		isPushButton = true;
		isOpenResult = false;
		
		showBarText = false;
		
		// Every FinishPattern object present in the loaded scenes is destroyed here.
		FinishPattern[] targetObjs = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		foreach(FinishPattern finishPattern in targetObjs)
		{
			Destroy(finishPattern.gameObject);
		}
		targetObjs = null;
		
		// Each master table is loaded only when empty; OnDestroy resets the praise text, news
		// schedule and award managers, so those load again on the next visit.
		if(NightCupPraiseTextsDataManager.Count == 0)
		{
			NightCupPraiseTextsDataManager.Instance.Load();
		}
		
		if(NightCupNewsScheduleDataManager.Count == 0)
		{
			NightCupNewsScheduleDataManager.Instance.Load();
		}
		
		if(NightCupAwardDataManager.Count == 0)
		{
			NightCupAwardDataManager.Instance.Load();
		}
		
		if(NightCupScheduleDataManager.Count == 0)
		{
			NightCupScheduleDataManager.Instance.Load();
		}
		
		// A finished game opens the result screen and hides the bar buttons; isOpenResult holds
		// Start in WaitingForResultClosed until it is cleared.
		if(GameResult.isGameFinished)
		{
			isOpenResult = true;
			ShowBarButtons(false);
			SetupMacthResult();
		}
		
		// Frees assets no longer referenced and forces a collection after the setup above.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	/// <summary>
	/// Resets the praise-text, news-schedule and award managers that exist, including
	/// CupPraiseTextsDataManager, so their loaded data does not outlive the scene.
	/// </summary>
	public void OnDestroy()
	{
		DebugTool.Log("OnDestroy");
		
		if(CupPraiseTextsDataManager.IsExistInstance)
		{
			CupPraiseTextsDataManager.Instance.Reset();
		}
		
		if(NightCupPraiseTextsDataManager.IsExistInstance)
		{
			NightCupPraiseTextsDataManager.Instance.Reset();
		}
		
		if(NightCupNewsScheduleDataManager.IsExistInstance)
		{
			NightCupNewsScheduleDataManager.Instance.Reset();
		}
		
		if(NightCupAwardDataManager.IsExistInstance)
		{
			NightCupAwardDataManager.Instance.Reset();
		}
		
		if(NightCupScheduleDataManager.IsExistInstance)
		{
		}
	}
	
	/// <summary>
	/// Runs as a coroutine after Awake: waits until the result screen has closed, then either
	/// resumes a victory result from the static fields or starts the GetCupState request chain. The
	/// text data setup runs after either path has been started.
	/// </summary>
	private IEnumerator Start()
	{
		yield return StartCoroutine(WaitingForResultClosed());
		if(GameResult.isVictory == true)
		{
			ShowCupResult(showCupResultScheduleID, showCupResultRank);
		}
		else
		{
			GetCupState();
		}
		PlayerInformationText.SetTextData();
	}
	
	/// <summary>
	/// Refreshes the bar text every frame, which keeps its countdown moving, and on the match panel
	/// rechecks the match points; SetGameCostLabel(false) rewrites the cost labels only when the
	/// point total differs from the cached one.
	/// </summary>
	public void Update()
	{
		SetupBarText();
		if(panelManager.CurrentPanel.index == (int)State.MATCH)
		{
			SetGameCostLabel(false);
		}
	}
	
	/// <summary>
	/// Advances from the current panel: top or record fetches the current cup ranking and opens my
	/// page, while my page or friend requests an opponent and opens the match panel. The busy flag
	/// is set before dispatch, and the request paths clear it when they finish.
	/// </summary>
	public void OnClickNextButton()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		isPushButton = true;
		switch((State)panelManager.CurrentPanel.index)
		{
		case State.NONE:
			break;
			
		case State.TOP:
		case State.RECORD:
			Resources.UnloadUnusedAssets();
			GC.Collect();
			GetCurrentCupRanking();
			break;
			
		case State.MYPAGE:
			GetOpponentData();
			break;
			
		case State.FRIEND:
			GetOpponentData();
			break;
			
		case State.MATCH:
			// Nothing
			break;
			
		case State.RESULT:
			// Nothing
			break;
			
		default:
			DebugTool.Log("Not Found:" + panelManager.CurrentPanel.index);
			break;
		}
	}
	
	/// <summary>
	/// Chooses the heal item to offer. It starts from the HEAL_ITEM_MATCH_POINT constant, collects
	/// each item of the heal category that the player holds, in category order, and returns the one
	/// with the smallest can_gift value. Example: held items A with can_gift 1 and B with can_gift
	/// 0 return B; with none held the constant id is returned.
	/// </summary>
	private int getHealItem()
	{
		int				nRetHealItem 		= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_MATCH_POINT").intValue;
		int 			nHealCategoryItem 	= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
		int				nHaveCount 			= 0;
		int 			nCategoryMax		= ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)nHealCategoryItem);
		List<AutoUseHealItem> list 			= new List<AutoUseHealItem>();
		
		// ID順に処理をする
		for(int loopCnt = 0;loopCnt < nCategoryMax; loopCnt++)
		{
			ItemData itemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)nHealCategoryItem, loopCnt);
			if(itemData != null)
			{
				// 持っていなければ処理させない
				nHaveCount = GameStateManager.HaveItemStack(itemData.id);
				if(nHaveCount > 0)
				{
					list.Add(new AutoUseHealItem(itemData.id, itemData.can_gift));
				}
			}
		}
		// The loop starts from the first entry again, and the strict comparison keeps the earliest
		// of equal can_gift values.
		if(list.Count > 0)
		{
			nRetHealItem = list[0].nItemID;
			int nCanGiftMin = list[0].nCanGift;
			for(int i=0;i<list.Count;i++)
			{
				if(nCanGiftMin > list[i].nCanGift)
				{
					nCanGiftMin = list[i].nCanGift;
					nRetHealItem = list[i].nItemID;
				}
			}
		}
		list.Clear();
		return nRetHealItem;
	}
	/// <summary>
	/// Pairs an item id with its can_gift value; only used to choose an item in getHealItem.
	/// </summary>
	private class AutoUseHealItem
	{
		public int nItemID;
		public int nCanGift;

		public AutoUseHealItem(int _nItemID,int _nCanGift)
		{
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}
	
	/// <summary>
	/// Offers match-point recovery: at full points it only shows a notice; otherwise it asks to
	/// open the inventory when the chosen heal item is held, or the shop when it is not. Each No
	/// answer clears the busy flag, while Yes changes scene.
	/// </summary>
	public void OnClickItemButton()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		DialogManager dialog = DialogManager.Instance;
		
		UserData userData = GameStateManager.UserData.Value;
		// Without user data the click is ignored before the busy flag is set, so nothing stays
		// blocked.
		if(userData == null)
		{
			return;
		}
		
		isPushButton = true;

		if (userData.match_point == userData.max_match_point)
		{
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"),
			                       SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
			                       (Dialog dlg, int result)=>{isPushButton = false;},
			                       0.0f);
		}
		else
		{
			// The same item id is used to check the stock and passed on to the inventory or shop
			// scene.
			int item_id = getHealItem();
			if (GameStateManager.HaveItemStack(item_id) > 0)
			{
				dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"),
				                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
				                       (Dialog dlg, int result)=>{
					if(result == (int)SystemDialog.Result.Yes)
					{
						GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
					}
					else
					{
						isPushButton = false;
					}
				},
				0.0f);
			}
			else
			{
				dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"),
				                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
				                       (Dialog dlg, int result)=>{
					if(result == (int)SystemDialog.Result.Yes)
					{
						// 時限戦で補充ページを見た通知
						new Network.MessageSaveAccessHistory(
						(int)AccessHintConstant.CATEGORY_ID_ACCESS_HELP,
						(int)AccessHintHelpConstant.HELP_ID_HINT_MATCH_POINT,
						
						delegate(Network.Message _message) {
							// The shop opens only after the server accepts the access-history
							// save; a failed save returns false to the network layer.
							if(!_message.IsSuccess)
							{
								return false;
							}
							
							GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
							
							return true;
						}).Send();
					}
					else
					{
						isPushButton = false;
					}
				},
				0.0f);
			}
		}
	}
	
	/// <summary>
	/// Steps back one level according to the current panel. It never sets isPushButton itself, and
	/// only the top panel leaves the scene.
	/// </summary>
	public void OnClickBackButton()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		switch((State)panelManager.CurrentPanel.index)
		{
		case State.NONE:
			// Nothing
			break;
			
		case State.TOP:
			// TOPシーンへ戻る
			GameStateManager.GotoScene(GameScene.Top);
			break;
			
		// IsReturnFromRecord first closes an open rank list and returns false; only when none is
		// open does Back return to the top panel.
		case State.RECORD:
			if(IsReturnFromRecord() == true)
			{
				// TOP画面へ戻る
				panelManager.BringIn((int)State.TOP);
			}
			break;
			
		// Leaving my page or the friend list hides the match counter and EmptyButton and restores
		// Next, undoing what SetupMyPage shows when the cup's games are used up.
		case State.MYPAGE:
			panelManager.BringIn((int)State.TOP);
			GameStateManager.DeactivateChildren(matchCount,false);
			GameStateManager.DeactivateChildren(EmptyButton.gameObject,false);
			GameStateManager.DeactivateChildren(NextButton.gameObject,true);
			matchCount.SetActiveRecursively(false);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			break;
			
		case State.FRIEND:
			panelManager.BringIn((int)State.TOP);
			GameStateManager.DeactivateChildren(matchCount,false);
			GameStateManager.DeactivateChildren(EmptyButton.gameObject,false);
			GameStateManager.DeactivateChildren(NextButton.gameObject,true);
			matchCount.SetActiveRecursively(false);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			break;
			
		// From the match panel Back returns to my page and moves the single shared MyPageSet
		// object under that panel again, as it was parented to whichever panel was current.
		case State.MATCH:
			GameStateManager.DeactivateChildren(EmptyButton.gameObject,false);
			GameStateManager.DeactivateChildren(NextButton.gameObject,true);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			panelManager.BringIn((int)State.MYPAGE);
			MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
			GameStateManager.DeactivateChildren(MyPageSet.gameObject,true);
			MyPageSet.gameObject.SetActiveRecursively(true);
			break;
			
		// The result panel goes back to whatever panel the manager shows before it.
		case State.RESULT:
			panelManager.MoveBack();
			break;
			
		default:
			DebugTool.Log("Not Found:" + panelManager.CurrentPanel.index);
			break;
		}
	}
	
	/// <summary>
	/// Shows or hides Next, Back and Item together, toggling each through both DeactivateChildren
	/// and SetActiveRecursively as the other toggles in this scene do.
	/// </summary>
	private void ShowBarButtons(bool _flag)
	{
		GameStateManager.DeactivateChildren(NextButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(BackButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(ItemButton.gameObject, _flag);
		NextButton.gameObject.SetActiveRecursively(_flag);
		BackButton.gameObject.SetActiveRecursively(_flag);
		ItemButton.gameObject.SetActiveRecursively(_flag);
	}
	
	/// <summary>
	/// Builds the two status-bar lines from the schedules and the player's entry, writes them only
	/// on change, and swaps Next for NotNextButton whenever the player cannot go on to the running
	/// cup. The first line carries the countdown of an entered running cup; the second carries the
	/// opening, next, ended or undecided notices.
	/// </summary>
	private void SetupBarText()
	{
		if(showBarText == false)
		{
			return;
		}
		string barTextTmp = string.Empty;
		string barText2Tmp = string.Empty;
		string cupName = string.Empty;
		bool isNextButton = false;
		if(nowSchedule != null)
		{
			// [シーズン名][カップ名]
			cupName = nowSchedule.GetCupName();
			
			// A negative span from the end is treated as the cup still running.
			if(nowSchedule.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0d)
			{
				bool entried = false;
				// The player counts as entered when the current result belongs to this schedule
				// and has a nonzero group number.
				if(nowCupResult != null &&
				   nowCupResult.cup_number == nowSchedule.id &&
				   nowCupResult.group_number != 0)
				{
					// 参加済
					entried = true;
				}
				
				if(entried == true)
				{
					GameStateManager.SetBlinkNightCupFlg(true);
					cupName = nowSchedule.GetCupName();
					TimeSpan ts;
					// Whole days are folded into the hours. Example: 1 day, 2 hours and 5 minutes
					// left shows 26 hours, 5 minutes and the seconds.
					ts = DateTime.Parse(nowSchedule.end_at) - DateTime.Now;
					barTextTmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_TIME_LIMIT"),
					                           cupName,
					                           (ts.Hours + ts.Days* 24),
					                           ts.Minutes.ToString(),
					                           ts.Seconds.ToString());
					barText2Tmp = string.Empty;
				}
				else
				{
					// Running cup without an entry: only the opening notice on line two, and Next
					// is replaced.
					barTextTmp = string.Empty;
					barText2Tmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), cupName);
					isNextButton = true;
				}
			}
			else
			{
				// 次のカップがあれば
				if(nextSchedule != null)
				{
					// The current schedule has ended: line two names the next cup with its start
					// time, or says this cup ended; Next is replaced either way.
					cupName = nextSchedule.GetCupName();
					barTextTmp = string.Empty;
					barText2Tmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), cupName, nextSchedule.start_at);
				}
				else
				{
					barTextTmp = string.Empty;
					barText2Tmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), cupName);
				}
				isNextButton = true;
			}
		}
		else
		{
			// No current schedule: Next is replaced in every branch, and the text names the next
			// cup, a previous cup that ended less than END_MESSAGE_TIME hours ago, or the
			// undecided notice.
			isNextButton = true;
			// 次のカップがあれば
			if(nextSchedule != null)
			{
				cupName = nextSchedule.GetCupName();
				barTextTmp = string.Empty;
				barText2Tmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), cupName, nextSchedule.start_at);
			}
			else
			{
				// 前回のスケジュールがあれば
				if(previousSchedule != null)
				{
					// Example: a previous cup that ended 5 hours ago still shows its ended text;
					// once 24 hours have passed the undecided text appears.
					if(previousSchedule.GetTimeSpanFromEnd(DateTime.Now).TotalHours < END_MESSAGE_TIME)
					{
						cupName = previousSchedule.GetCupName();
						// [シーズン名][カップ名]は終了
						barTextTmp = string.Empty;
						barText2Tmp = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), cupName);
					}
					else
					{
						barTextTmp = string.Empty;
						barText2Tmp = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
					}
				}
				else
				{
					barTextTmp = string.Empty;
					barText2Tmp = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");

				}
			}
		}
		// Compared first because this method runs every frame from Update.
		if(barText.Equals(barTextTmp) == false)
		{
			LabelBar.Text = barTextTmp;
			barText = barTextTmp;
		}

		if(barText2.Equals(barText2Tmp) == false)
		{
			LabelBar2.Text = barText2Tmp;
			barText2 = barText2Tmp;
		}
		
		// Next is deactivated only while it is active, whereas NotNextButton is reactivated on
		// each call that needs it.
		if(isNextButton == true)
		{
			if(NextButton.gameObject.active)
			{
				GameStateManager.DeactivateChildren(NextButton.gameObject, false);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, true);
			NotNextButton.gameObject.SetActiveRecursively(true);
		}
		else
		{
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, false);
			NotNextButton.gameObject.SetActiveRecursively(false);
		}
	}
	
	private bool isEntry(int _cup_number,int _phase_id)
	{
		return false;
	}
	
	/// <summary>
	/// Starts the state chain; connection errors go to OnCallbackErrorDialog, which returns to the
	/// Top scene.
	/// </summary>
	private void GetCupState()
	{
		new Network.MessageGetNightCupInfo(CallBackGetState, OnCallbackErrorDialog).Send();
	}
	/// <summary>
	/// Stores the cup info and user data, resolves the three schedule ids into records, starts the
	/// awards window, fills the news date labels, and then requests the calculated flags. It runs
	/// again after a result dialog closes or a cup has ended, so each schedule field is reset
	/// before its lookup.
	/// </summary>
	public bool CallBackGetState(Network.Message _message)
	{
		if(!_message.IsSuccess)
		{
			return false;
		}
		
		// 保持データの更新
		Network.MessageGetNightCupInfo message = (Network.MessageGetNightCupInfo)_message;
		GameStateManager.NightCupInfo.UpdateData(message.InfoData);
		NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
		if(message.MyData != null)
		{
			GameStateManager.UserData.UpdateData(message.MyData);
			GameStateManager.SetInvitedNum(message.MyData.friend_invited_count);
			GameStateManager.SetInboxNum(message.MyData.user_box_cnt);
		}
		
		// 現在のスケジュール
		currentScheduleID = cupInfo.current_night_cup_schedule_id;
		nowSchedule = null;
		// An id of 0 means no schedule and leaves the field null.
		if(currentScheduleID != 0)
		{
			nowSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(currentScheduleID);
		}
		
		// 前回のスケジュール
		previousScheduleID = cupInfo.previous_night_cup_schedule_id;
		previousSchedule = null;
		if(previousScheduleID != 0)
		{
			previousSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(previousScheduleID);
		}
		
		// 次回のスケジュール
		nextScheduleID = cupInfo.next_night_cup_schedule_id;
		nextSchedule = null;
		if(nextScheduleID != 0)
		{
			nextSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(nextScheduleID);
		}
		
		nowCupResult = cupInfo.current_night_cup_result;
		previousCupResult = cupInfo.previous_night_cup_result;
		
		// The awards window shows the cup of the player's current result, falling back to the next
		// schedule, and gets 0 when neither exists. Example: no current result and next schedule
		// id 12 give 12.
		int changeShowID = 0;
		if(nowCupResult != null)
		{
			changeShowID = nowCupResult.cup_number;
		}
		if(changeShowID == 0 && nextSchedule != null)
		{
			changeShowID = nextSchedule.id;
		}
		awardsWindow.StartChange(changeShowID, 3.0f);
		DebugTool.Log("awardsWindow:" + changeShowID);
		
		DebugTool.Log("currentScheduleID:" + currentScheduleID);
		DebugTool.Log("previousScheduleID:" + previousScheduleID);
		DebugTool.Log("nextScheduleID:" + nextScheduleID);
		string showStartAt = string.Empty;
		string showEndAt = string.Empty;
		int nextShowOut = 0;
		// news[
		if(nextSchedule != null)
		{
			// The next schedule fills the dates first and the current one overwrites them, so with
			// both present the current dates are shown and nextShowOut becomes the current
			// schedule's follow-up id.
			showStartAt = nextSchedule.GetString_StartAt2();
			showEndAt = nextSchedule.GetString_EndAt2();
			nextShowOut = nextSchedule.next_night_cup_schedule_id;
			Label_News_Next_Date.Text = String.Format("{0}", TextDataManager.Change("C_NIGHT_CUP_NEXT_SCHEDULE"));
		}
		if(nowSchedule != null)
		{
			showStartAt = nowSchedule.GetString_StartAt2();
			showEndAt = nowSchedule.GetString_EndAt2();
			Label_News_Next_Date.Text = String.Format("{0}", TextDataManager.Change("C_NIGHT_CUP_NOW_SCHEDULE"));
			nextShowOut = nowSchedule.next_night_cup_schedule_id;
		}
		// Each news label first gets a placeholder; the first two then get the chosen dates, while
		// the out labels keep the placeholder unless a follow-up schedule is found.
		Label_News_Text.Text = String.Format("{0}", String.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"),
		                                                           TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE")));
		Label_News_Text2.Text = String.Format("{0}", String.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"),
		                                                            TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE")));
		Label_News_Out_Text.Text = String.Format("{0}", String.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"),
		                                                               TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE")));
		Label_News_Out_Text2.Text = String.Format("{0}", String.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"),
		                                                                TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE")));
		Label_News_Text.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), showStartAt);
		Label_News_Text2.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), showEndAt);
		// The out labels show the raw start_at and end_at of the follow-up schedule, not the
		// formatted strings used above.
		if(nextShowOut != 0)
		{
			NightCupScheduleData tmpData = NightCupScheduleDataManager.GetData(nextShowOut);
			if(tmpData!=null)
			{
				Label_News_Out_Text.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), tmpData.start_at);
				Label_News_Out_Text2.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), tmpData.end_at);
			}
		}
		// ]news
		
		cupNewsSchedule = NightCupNewsScheduleDataManager.GetData(DateTime.Now);
		
		// The chain continues with the current cup's flags, then the previous cup's flags, and
		// ends in the result decision.
		GetCurrentCupFlags();
		return true;
	}
	/// <summary>
	/// Requests calculated flags for the current cup number, or calls the callback directly with
	/// null when there is no result or its cup number is 0, so the chain moves on in both cases.
	/// </summary>
	private void GetCurrentCupFlags()
	{
		nowCupFlags = false;
		if(nowCupResult != null &&
		   nowCupResult.cup_number != 0)
		{
			new Network.MessageGetNightCupCalculatedFlags(nowCupResult.cup_number, CallBackGetCurrentCupFlags, OnCallbackErrorDialog).Send();
		}
		else
		{
			CallBackGetCurrentCupFlags(null);
		}
	}
	/// <summary>
	/// A null message means no request was made and nowCupFlags stays false; a failed reply returns
	/// false and stops the chain there.
	/// </summary>
	public bool CallBackGetCurrentCupFlags(Network.Message _message)
	{
		if(_message != null)
		{
			Network.MessageGetNightCupCalculatedFlags message = (Network.MessageGetNightCupCalculatedFlags)_message;
			if(!message.IsSuccess)
			{
				return false;
			}
			// 今回のカップの集計結果
			nowCupFlags = message.Flags;
		}
		
		GetPreviousCupFlags();
		return true;
	}
	/// <summary>
	/// Same step for the previous cup; it resets previousCupFlags first so a missing result counts
	/// as not calculated.
	/// </summary>
	private void GetPreviousCupFlags()
	{
		previousCupFlags = false;
		if(previousCupResult != null &&
		   previousCupResult.cup_number != 0)
		{
			new Network.MessageGetNightCupCalculatedFlags(previousCupResult.cup_number, CallBackGetPreviousCupFlags, OnCallbackErrorDialog).Send();
		}
		else
		{
			CallBackGetPreviousCupFlags(null);
		}
	}
	/// <summary>
	/// After both flags are known, picks a result to show: an unseen previous-cup result first,
	/// then an unseen current-cup result. If one is found the result flow starts; otherwise the bar
	/// text, bar buttons and top panel are set up and SetupTop releases clicks.
	/// </summary>
	public bool CallBackGetPreviousCupFlags(Network.Message _message)
	{
		if(_message != null)
		{
			Network.MessageGetNightCupCalculatedFlags message = (Network.MessageGetNightCupCalculatedFlags)_message;
			if(!message.IsSuccess)
			{
				return false;
			}
			// 前回のカップの集計結果
			previousCupFlags = message.Flags;
		}
		
		// リザルト画面のセットアップ判定
		int	showCupResultScheduleID = -1;
		int	showCupResultRank = 0;
		
		if(GetShowRsultPreviousCupScheduleID(out showCupResultScheduleID, out showCupResultRank) == true)
		{
			isCupRsult = true;
		}
		else if(GetShowRsultCurrentCupScheduleID(out showCupResultScheduleID, out showCupResultRank) == true)
		{
			isCupRsult = true;
		}
		else
		{
			isCupRsult = false;
		}
		if(isCupRsult == true)
		{
			ShowCupResult(showCupResultScheduleID, showCupResultRank);
		}
		else
		{
			showBarText = true;
			ShowBarButtons(true);
			
			GameStateManager.DeactivateChildren(LabelBar.gameObject, true);
			GameStateManager.DeactivateChildren(LabelBar2.gameObject, true);
			LabelBar.gameObject.SetActiveRecursively(true);
			LabelBar2.gameObject.SetActiveRecursively(true);

			SetupBarText();

			panelManager.BringIn((int)State.TOP);
			SetupTop();
		}
		return true;
	}
	// 開催中のカップのランキング取得
	private void GetCurrentCupRanking()
	{
		// Fetches the running cup's ranking only the first time; later calls reuse
		// MyPageRankingInfo and open my page directly. With no current schedule the callback runs
		// with null and my page opens without a new list.
		if(isGetRanking == false)
		{
			if(currentScheduleID > 0)
			{
				new Network.MessageGetNightCupRankUsers(currentScheduleID, CallBackGetCurrentCupRanking).Send();
			}
			else
			{
				CallBackGetCurrentCupRanking(null);
			}
		}
		else
		{
			GetHelper();
			
		}
	}
	/// <summary>
	/// Replaces MyPageRankingInfo with the server list and makes sure the player appears in it: a
	/// found entry copies its phase ranking into nowCupResult, a missing one is built from the
	/// player and nowCupResult. A failed reply clears the busy flag and leaves isGetRanking false,
	/// so the next click retries.
	/// </summary>
	public bool CallBackGetCurrentCupRanking(Network.Message _message)
	{
		if(_message != null)
		{
			Network.MessageGetNightCupRankUsers message = (Network.MessageGetNightCupRankUsers)_message;
			if(!message.IsSuccess)
			{
				isPushButton = false;
				return false;
			}
			
			MyPageRankingInfo.Clear();
			MyPageRankingInfo = message.RankingList;
			if(nowSchedule != null)
			{
				UserData userdata = GameStateManager.UserData.Value;
				int league_ranking = 0;
				if(MyPageRankingInfo.Count > 0)
				{
					bool used = false;
					for(int i = 0; i < MyPageRankingInfo.Count; i++)
					{
						if(userdata.id == MyPageRankingInfo[i].user.id)
						{
							// The phase ranking from the list becomes the rank shown on my page
							// and in the match header.
							nowCupResult.ranking = MyPageRankingInfo[i].phase_ranking;
							used = true;
							break;
						}
					}
					if(used == false)
					{
						NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
						if(cupInfo != null)
						{
							league_ranking = cupInfo.league_ranking;
						}
						
						// The added entry uses league_ranking from the cached cup info, or 0 when
						// that info is missing.
						NightCupRankingInfo carInfo = new NightCupRankingInfo(userdata, this.nowCupResult, 0, league_ranking , 0);
						MyPageRankingInfo.Add(carInfo);
					}
				}
				else
				{
					// On an empty list the player is added only after a win by default, so a
					// player with no games otherwise sees the under-ranking notice.
					if (this.nowCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT) 
					{
						NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
						if(cupInfo != null)
						{
							league_ranking = cupInfo.league_ranking;
						}
						NightCupRankingInfo carInfo = new NightCupRankingInfo(userdata, this.nowCupResult, 0, league_ranking , 0);
						MyPageRankingInfo.Add(carInfo);
		
					}
				}
				
				
			}
			// Tells SetupMyPage to rebuild the scroll list from the new data.
			isUpdateMyPageRanking = true;
		}
		
		GetHelper();
		
		// Set also on the null path, so a missing current schedule is not requested again on later
		// clicks.
		isGetRanking = true;
		return true;
	}
	// 戦績を取得
	public void GetUserCupResults()
	{
		// Requests the player's past cup results; CallBackGetUserCupResults groups them by year
		// and opens the record panel.
		new Network.MessageGetUserNightCupResults(CallBackGetUserCupResults).Send();
	}
	/// <summary>
	/// Groups past results into at most three calendar years taken from each schedule's start_at.
	/// Results are read from the end of the list backwards, each new year takes the next free
	/// bucket, and results of a further year or with an unknown schedule are dropped. The buckets
	/// are then placed into tab slots by comparing their years, and each tab's year is read back
	/// from its first result. A failed reply clears the busy flag.
	/// </summary>
	public bool CallBackGetUserCupResults(Network.Message _message)
	{
		Network.MessageGetUserNightCupResults message = (Network.MessageGetUserNightCupResults)_message;
		if(!message.IsSuccess)
		{
			isPushButton = false;
			return false;
		}
		
		int index = 0;
		int loopCnt;
		yearNum = 0;
		// All three buckets and years are reset before regrouping, creating the lists on first
		// use.
		for(index = 0;index < OLD_RECORD_YEAR_NUM; index++)
		{
			resultsYearList[index] = 0;
			if(listCupResults[index] == null)
			{
				listCupResults[index] = new List<NightCupResultInfo>();
			}
			listCupResults[index].Clear();
		}
		List<NightCupResultInfo> tempList1 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> tempList2 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> tempList3 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> cupList = message.UserNightCupResultList;
		if(cupList != null)
		{
			// Reading backwards means a year is booked in the order in which its last-listed
			// result appears.
			for(index = cupList.Count - 1; index >= 0; index--)
			{
				NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(cupList[index].cup_number);
				if(scheduleData != null)
				{
					DateTime dataTime = DateTime.Parse(scheduleData.start_at);
					int year = dataTime.Year;
					int booking = -1;
					// 既存？
					for(loopCnt = 0; loopCnt < resultsYearList.Length; loopCnt++)
					{
						// A slot holding 0 is unused and never matches a year.
						if(resultsYearList[loopCnt] == 0)
						{
							continue;
						}
						if(year == resultsYearList[loopCnt])
						{
							booking = loopCnt;
							break;
						}
					}

					// 新規？
					if(booking == -1)
					{
						// With all three slots booked, a result of a new year is skipped rather
						// than replacing a booked year.
						if(yearNum >= OLD_RECORD_YEAR_NUM)
						{
							continue;
						}
						
						resultsYearList[yearNum] = year;
						booking = yearNum;
						yearNum++;
					}

					// The bucket index chooses which temporary list receives the result.
					switch(booking)
					{
					case 0:
						tempList1.Add(cupList[index]);
						break;
						
					case 1:
						tempList2.Add(cupList[index]);
						break;
						
					case 2:
						tempList3.Add(cupList[index]);
						break;
					}
				}
			}
			// Each round takes the slot holding the largest remaining year, stores the round's
			// temporary list there and zeros that year. Example: an older year in slot 0 and a
			// newer one in slot 1 move slot 0's list to slot 1 in round 0 and slot 1's list to
			// slot 0 in round 1.
			for(index = 0;index < yearNum; index++)
			{
				// 新しい順に割り振る
				int maxYear = 0;
				int booking = -1;
				for(loopCnt = 0; loopCnt < resultsYearList.Length; loopCnt++)
				{
					if(resultsYearList[loopCnt] == 0)
					{
						continue;
					}
					if(resultsYearList[loopCnt] > maxYear)
					{
						booking = loopCnt;
						maxYear = resultsYearList[loopCnt];
					}
				}
				if(booking != -1)
				{
					switch(index)
					{
					case 0:
						listCupResults[booking] = tempList1;
						break;
						
					case 1:
						listCupResults[booking] = tempList2;
						break;
						
					case 2:
						listCupResults[booking] = tempList3;
						break;
					}
					resultsYearList[booking] = 0;
				}
			}
			// A slot without results gets -1, which SetupHistory treats as a hidden tab.
			for(index = 0;index < OLD_RECORD_YEAR_NUM; index++)
			{
				if(listCupResults[index].Count > 0)
				{
					NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(listCupResults[index][0].cup_number);
					DateTime dataTime = DateTime.Parse(scheduleData.start_at);
					resultsYearList[index] = dataTime.Year;
				}
				else
				{
					resultsYearList[index] = -1;
				}
			}
		}
		// Marks the cache as filled even when the server sent no list, so OnClickRecord does not
		// request it again.
		isLoadedOldRecord = true;
		
		// If the record panel is not showing yet, it is brought in on the first tab, and
		// SetupHistory clears the busy flag.
		if(panelManager.CurrentPanel.index != (int)State.RECORD)
		{
			isPushButton = true;
			
			panelManager.BringIn((int)State.RECORD);
			yearIndex = 0;
			SetupHistory(0);
		}
		return true;
	}
	
	/// <summary>
	/// Brings in the my-page panel and fills it; SetupMyPage releases the busy flag.
	/// </summary>
	private void GetHelper()
	{
		//  画面遷移
		panelManager.BringIn((int)State.MYPAGE);
		
		SetupMyPage();
	}
	
	// リザルト画面表示したことをセーブ
	private void SaveCupResultViewed(int _schedule_id)
	{
		// Marks the result as viewed on the server before showing it, since the result_viewed
		// checks skip viewed results on later loads; the callback then builds the dialog.
		new Network.MessageSaveNightCupResultViewed(_schedule_id, CallBackSaveResultViewed, OnCallbackErrorDialog).Send();
	}
	public bool CallBackSaveResultViewed(Network.Message _message)
	{
		if(!_message.IsSuccess)
		{
			return false;
		}
		
		SetupCupResult();
		return true;
	}

	// 対戦相手情報取得
	private void GetOpponentData()
	{
		// An opponent can be requested only while a schedule is running; otherwise the click is
		// just released.
		if(nowSchedule != null)
		{
			new Network.MessageGetNightCupMatchOpponent(nowSchedule.id, CallbackMessageGetOpponent).Send();
		}
		else
		{
			isPushButton = false;
		}
	}
	/// <summary>
	/// On success stores the opponent user and its cup record, requests VIP levels and opens the
	/// match panel. Known failures show a dialog: an ended cup or a missing entry warns and reloads
	/// the cup state on OK, a default pass only informs and releases clicks; these return true as
	/// handled. Any other failure releases clicks and returns false.
	/// </summary>
	private bool CallbackMessageGetOpponent(Network.Message _message)
	{
		if(_message != null)
		{
			Network.MessageGetNightCupMatchOpponent message = (Network.MessageGetNightCupMatchOpponent)_message;
			if(!message.IsSuccess)
			{
				string errorMessage = null;
				bool reload = false;
				if(message.IsCupNotOpen == true)
				{
					// カップ終了
					errorMessage = TextDataManager.Change("C_CUP_MESSAGE_ERROR_CUP_END");
					// リロード
					reload = true;
				}
				else if(message.IsPassedByDefault == true)
				{
					errorMessage = TextDataManager.Change("C_CUP_MESSAGE_ERROR_NO_OPPONENT");
				}
				else if(message.IsNotJoinedCup == true ||
				        message.IsNotReachedPhase == true)
				{
					errorMessage = TextDataManager.Change("C_NIGHT_CUP_MESSAGE_NOT_ENTRY");
					// リロード
					reload = true;
				}
				// エラーダイアログを表示
				if(string.IsNullOrEmpty(errorMessage) == false)
				{
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(errorMessage,
					                       reload ? SystemDialog.AppearanceType.Warning : SystemDialog.AppearanceType.Infomation,
					                       SystemDialog.ButtonType.Ok,
					                       (Dialog dialog2, int result) =>
					                       {
												if(reload == true)
												{
													GetCupState();
												}
												else
												{
													isPushButton = false;
												}
											},
											0.0f);
					return true;
				}

				// それ以外のエラー
				isPushButton = false;
				return false;
			}
			opponent = message.Opponent;
			opposingUser = opponent.user;
			opponentType = OpponentType.UserTeam;
			opponentWinCnt = message.WinCount;
			opponentLoseCnt = message.LoseCount;
			opponentDrawCnt = message.DrawCount;
			opponentRanking = message.Rank;
			opponentScoreDiff = message.ScoreDiff;
			// The VIP request runs alongside the panel setup; its labels are filled whenever the
			// reply arrives.
			new Network.MessageGetUserVipLevel(new Network.Message.Callback(this.GetUserVipLevelCallBack),opposingUser.id.ToString()).Send();

			panelManager.BringIn((int)State.MATCH);
			SetupMatch();
		}
		else
		{
			isPushButton = false;
		}
		return true;
	}

	public NGUILabel labelVIPSelf;
	public NGUILabel labelVIPOther;	
	/// <summary>
	/// Fills both VIP labels with a bold V prefix and the level; a level of "0" leaves a label as
	/// it was. A failed reply changes neither label.
	/// </summary>
	private bool GetUserVipLevelCallBack(Network.Message message)
	{
		Network.MessageGetUserVipLevel msg = message as Network.MessageGetUserVipLevel;
		if (!msg.IsSuccess)
		{
			return false;
		}
		// The player's own level comes from the cached VIP info, not from this reply.
		if(GameStateManager.VipInfo.level != "0")
		{
			labelVIPSelf.text = "[b]V" + GameStateManager.VipInfo.level;
		}
		if(msg.data != "0")
		{
			labelVIPOther.text = "[b]V" + msg.data;
		}

		return true;
	}



	// ランキング取得
	private void GetCupRanking(int _schedule_id)
	{
		// Requests the ranking of one schedule for the record panel's rank list.
		if(_schedule_id > 0)
		{
			new Network.MessageGetNightCupRankUsers(_schedule_id, CallBackGetCupRanking).Send();
		}
		else
		{
			CallBackGetCurrentCupRanking(null);
		}
	}
	/// <summary>
	/// Passes the list and its schedule id to SetupGameRankList; a null message shows the empty
	/// rank list.
	/// </summary>
	public bool CallBackGetCupRanking(Network.Message _message)
	{
		// 正常処理なら
		if(_message != null)
		{
			Network.MessageGetNightCupRankUsers message = (Network.MessageGetNightCupRankUsers)_message;
			if(!message.IsSuccess)
			{
				isPushButton = false;
				return false;
			}
			
			SetupGameRankList(message.RankingList, message.ScheduleID);
		}
		else
		{
			SetupGameRankList(null, 0);
		}
		
		return true;
	}

	// 招待
	public void FriendInviting(UserData _user, CallbackInviting _callback)
	{
		// Sends a friendship proposal for the given user and keeps the callback and club name for
		// CallBackFriendInviting; with no user or no friend manager the click is released at once.
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		isPushButton = true;
		
		if(_user != null)
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				invitingClubName = _user.club_name;
				manager.ProposeFriendships(_user.id, CallBackFriendInviting);
				callback = _callback;
				return;
			}
		}

		isPushButton = false;
	}
	/// <summary>
	/// Turns the proposal result into a dialog text and icon. Success and the already inviting,
	/// invited or friend cases also report Yes to the stored callback; ERROR shows no dialog. The
	/// busy flag is cleared at the end on every result.
	/// </summary>
	private void CallBackFriendInviting(FD_FriendDataManager.RESULT _result)
	{
		string message = null;
		SystemDialog.AppearanceType image = SystemDialog.AppearanceType.Infomation;
		if(_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			message = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), invitingClubName);
			image = SystemDialog.AppearanceType.Infomation;
			if(callback != null)
			{
				callback((int)SystemDialog.Result.Yes);
			}
		}
		else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			UserData userData = GameStateManager.UserData.Value;
			
			// The limit message shows friends plus outgoing and incoming invitations; for example
			// 20, 3 and 2 give 25.
			int	numOver = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			
			string msg = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER");
			string msgBody = string.Format(msg, numOver);
						
			message = msgBody;
			image = SystemDialog.AppearanceType.Warning;
		}
		else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			message = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), invitingClubName);
			image = SystemDialog.AppearanceType.Warning;
		}
		else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			message = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY");
			image = SystemDialog.AppearanceType.Warning;
			if(callback != null)
			{
				callback((int)SystemDialog.Result.Yes);
			}
		}
		else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			message = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), invitingClubName);
			image = SystemDialog.AppearanceType.Warning;
			if(callback != null)
			{
				callback((int)SystemDialog.Result.Yes);
			}
		}
		else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			message = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), invitingClubName);
			image = SystemDialog.AppearanceType.Warning;
			if(callback != null)
			{
				callback((int)SystemDialog.Result.Yes);
			}
		}
		else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			message = String.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), invitingClubName);
			image = SystemDialog.AppearanceType.Warning;
		}
		else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			message = TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING");
			image = SystemDialog.AppearanceType.Warning;
		}
		else if(_result == FD_FriendDataManager.RESULT.ERROR)
		{
			// エラー時はダイアログを出して終わり。
		}
		
		if(string.IsNullOrEmpty(message) == false)
		{
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(message, image, SystemDialog.ButtonType.Ok, null, 0.0f);
		}
		
		isPushButton = false;
	}
	
	// Networkの接続エラー
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		if(error == Network.ErrorType.Connect)
		{
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The top panel needs nothing beyond releasing clicks.
	/// </summary>
	public void SetupTop()
	{
		isPushButton = false;
	}
	
	/// <summary>
	/// Opens the news view for the news schedule read with the cup state. It does not set
	/// isPushButton; further clicks are held off by the NewsView.IsOpen checks in the handlers.
	/// </summary>
	public void OnClickAward()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		if(cupNewsSchedule == null)
		{
			return;
		}
		
		string url = cupNewsSchedule.url;
		// Debug builds open the schedule's sta_url instead of its url.
		if(DebugTool.isDebugBuild) 
		{
			url = cupNewsSchedule.sta_url;
		}
		
		NewsView.Instance.Open(url);
		
	}
	public void OnClickCloseWeb()
	{
	}
	
	/// <summary>
	/// Loads past results once through GetUserCupResults; later clicks reopen the record panel from
	/// the cache on the first tab. A click while the record panel is already showing does nothing.
	/// </summary>
	public void OnClickRecord()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		// 戦績取得
		if(isLoadedOldRecord == false)
		{
			isPushButton = true;
			GetUserCupResults();
		}
		// それ以外
		else if(panelManager.CurrentPanel.index != (int)State.RECORD)
		{
			isPushButton = true;
			
			panelManager.BringIn((int)State.RECORD);
			yearIndex = 0;
			SetupHistory(0);
		}
	}
	
	// 戦歴記録作成
	public void SetupHistory(int _index)
	{
		// Shows the game list for tab _index (0 to 2) and hides the status and rank lists, shows
		// only tabs with a positive year labelled with it, and fills the list from listCupResults.
		// It ends by releasing the busy flag.
		GameStateManager.DeactivateChildren(ListGame.gameObject, true);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
		GameStateManager.DeactivateChildren(ListRank.gameObject, false);
		ListGame.gameObject.SetActiveRecursively(true);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(false);
		
		Resources.UnloadUnusedAssets();
		
		for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++)
		{
			// A tab is hidden when its year is 0 or -1.
			GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
			TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
			if(resultsYearList[i] > 0)
			{
				TabButtons[i].Text = resultsYearList[i].ToString();
			}
		}
		
		// A tab without a year shows the no-data notice instead of an empty list.
		if(resultsYearList[_index] > 0)
		{
			labelNoGameData.Text = string.Empty;
		}
		else
		{
			labelNoGameData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_DATA");
		}
		
		LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
		strCheckRecordCupName = string.Empty;

		if(ListGame != null && listCupResults[_index] != null)
		{
			NightCupMatchListGenerator generator = ListGame.GetComponent<NightCupMatchListGenerator>();
			if(generator != null)
			{
				generator.SetupList(listCupResults[_index].ToArray());
				Resources.UnloadUnusedAssets();
				
				// -1 clears the selection in the rebuilt list.
				ListGame.SetSelectedItem(-1);
			}
		}
		
		isPushButton = false;
	}
	
	/// <summary>
	/// Returns true when Back may leave the record panel; while the rank list is showing it
	/// restores the game list, tabs and title and returns false instead.
	/// </summary>
	private bool IsReturnFromRecord()
	{
		// 試合結果リストから戻る
		if(ListRank.gameObject.active)
		{
			DebugTool.Log("ListGameStatus.gameObject");
			GameStateManager.DeactivateChildren(ListGame.gameObject, true);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(true);
			ListGameStatus.gameObject.SetActiveRecursively(false);
			ListRank.gameObject.SetActiveRecursively(false);
			
			for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++)
			{
				GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
				TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
				if(resultsYearList[i] > 0)
				{
					TabButtons[i].Text = resultsYearList[i].ToString();
				}
			}
			
			ListGame.SetSelectedItem(-1);
			LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
			return false;
		}
		// チームランキングから戻る
		else if(ListRank.gameObject.active)
		{
			DebugTool.Log("ListRank.gameObject");
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
			LabelListName.Text = strCheckRecordCupName;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The tab handlers redraw only when a different tab is picked, and they do not check
	/// isPushButton.
	/// </summary>
	public void OnClickTab1()
	{
		if(yearIndex != 0)
		{
			yearIndex = 0;
			SetupHistory(yearIndex);
		}
	}
	
	public void OnClickTab2()
	{
		if(yearIndex != 1)
		{
			yearIndex = 1;
			SetupHistory(yearIndex);
		}
	}
	
	public void OnClickTab3()
	{
		if(yearIndex != 2)
		{
			yearIndex = 2;
			SetupHistory(yearIndex);
		}
	}
	
	/// <summary>
	/// Returns to the top panel and leaves the record lists as they are; the next record open
	/// redraws them through SetupHistory.
	/// </summary>
	public void OnClickRecordCloseButton()
	{
		panelManager.BringIn((int)State.TOP);
	}
	
	/// <summary>
	/// Guarded entry for the rank list of one schedule; the reply ends in SetupGameRankList, which
	/// releases clicks.
	/// </summary>
	public void ShowGameRankList(int _id)
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		isPushButton = true;
		
		GetCupRanking(_id);
	}
	
	/// <summary>
	/// Fills the rank list and titles it with the cup name when the schedule is known, shows the
	/// no-prizewinner notice for a null or empty list, then switches the view to the rank list
	/// alone.
	/// </summary>
	private void SetupGameRankList(List<NightCupRankingInfo> _list, int _schedule_id)
	{
		bool isEmpty = true;
		if(_list != null)
		{
			NightCupRecordListGenerator rankList = ListRank.GetComponent<NightCupRecordListGenerator>();
			if(rankList != null)
			{
				NightCupScheduleData data = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(_schedule_id);
				if(data != null)
				{
					LabelListName.Text = data.GetCupName();
					rankList.SetupList(_list.ToArray(), _schedule_id);
				}
			}
			// isEmpty depends only on the list, so a list whose schedule is unknown still clears
			// the notice without filling the list.
			isEmpty = (_list.Count == 0);
		}
		
		if(isEmpty == true)
		{
			labelNoRankData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_PRIZEWINNER");
		}
		else
		{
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
	
	/// <summary>
	/// Reacts to a pick in the game list: reads the result from the picked panel, looks up its
	/// schedule and requests its ranking, then switches to the status list; the ranking reply later
	/// switches to the rank list.
	/// </summary>
	public void OnClickMatchPanel()
	{
		IUIListObject obj = ListGame.SelectedItem;
		if(obj != null)
		{
			Resources.UnloadUnusedAssets();
			NightCupResultInfo resultInfo = null;
			
			NightCupMatchPanel cupPanel = ((IUIObject)obj).gameObject.GetComponent<NightCupMatchPanel>();
			if(cupPanel != null)
			{
				resultInfo = cupPanel.GetNightCupResultInfo();
			}
			
			if(resultInfo != null)
			{
				CupGameStatusListGenerator gameList = ListGameStatus.GetComponent<CupGameStatusListGenerator>();
				
				NightCupScheduleData data = NightCupScheduleDataManager.GetData(resultInfo.cup_number, 1);
				ShowGameRankList(data.id);
			}
			
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Fills my page: rebuilds the ranking list when new data arrived, sets the ranking notice, and
	/// for a running cup shows the cup name with rank, the record line, the game counter and the
	/// match state. It ends by moving MyPageSet under the current panel and releasing clicks.
	/// </summary>
	public void SetupMyPage()
	{
		NightCupRecordListGenerator rankList = ListMyPage.GetComponent<NightCupRecordListGenerator>();
		// The rebuild also needs a current schedule id, because the list is built for that
		// schedule.
		if(isUpdateMyPageRanking == true && currentScheduleID != 0)
		{
			NightCupRecordListGenerator myPageRankList = ListMyPage.GetComponent<NightCupRecordListGenerator>();
			if(myPageRankList != null)
			{
				myPageRankList.SetupList(MyPageRankingInfo.ToArray(), currentScheduleID);
			}
		}
		
		isUpdateMyPageRanking = false;
		
		if(MyPageRankingInfo != null && MyPageRankingInfo.Count > 0)
		{
			labelNoNowRanking.Text = string.Empty;
		}
		else
		{
			labelNoNowRanking.Text = TextDataManager.Change("C_CUP_MESSAGE_MESSAGE_UNDER_A_TOTAL_RANKING");
		}
		
		if(nowSchedule != null)
		{
			string str = string.Empty;
			UserData userData = GameStateManager.UserData.Value;
			
			//お住まい
			HometownData	homeData	= DataBase.ManagerBase<HometownDataManager, HometownData>.Get(userData.hometown_id);
			AreaData		areaData	= DataBase.ManagerBase<AreaDataManager, AreaData>.Get(homeData.area_id);
			BlockData		blockData	= DataBase.ManagerBase<BlockDataManager, BlockData>.Get(areaData.block_id);
			str = string.Empty;
			
			LabelMyPageNowCupName.Text = nowSchedule.GetCupName();
			
			// A win by default takes precedence over the rank; a rank of 0 or below shows the
			// out-of-rank text.
			if (nowCupResult.passed==NightCupResultInfo.PASSED.WIN_BY_DEFAULT) 
			{
				str = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
			} 
			else if(nowCupResult.ranking > 0) 
			{
				str = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"),nowCupResult.ranking);
			}
			else
			{
				str = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
			}
			LabelMyPageNowCupName.Text = LabelMyPageNowCupName.Text + " : " + str;
			
			int winCnt = nowCupResult.win_cnt;
			int loseCnt = nowCupResult.lose_cnt;
			int drawCnt = nowCupResult.draw_cnt;
			int diffCnt = nowCupResult.score_diff;
			// Three points per win and one per draw. Example: 4 wins, 2 losses and 1 draw give 13
			// points over 7 games.
			int totalPoints = winCnt * 3 + drawCnt;
			LabelMyPageNowCupRecord.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD4"),
			                                             winCnt,
			                                             loseCnt,
			                                             drawCnt,
			                                             totalPoints,
			                                             diffCnt);
			
			int sum = winCnt + loseCnt + drawCnt;
			MatchNowGameNum = sum;
			MatchMaxGameNum = nowSchedule.max_games;
			DebugTool.Log("nowSchedule.max_games = "+nowSchedule.max_games);
			// Example with max_games 10: 9 games played give NEXT_OVER, 10 give MATCH_OVER and
			// fewer give NORMAL; max_games 0 gives INFINITY.
			if(MatchMaxGameNum == 0)
			{
				matchState = MATCH_STATE.INFINITY;
			}
			else if(MatchNowGameNum == MatchMaxGameNum-1)
			{
				matchState = MATCH_STATE.NEXT_OVER;
			}
			else if(MatchNowGameNum == MatchMaxGameNum)
			{
				matchState = MATCH_STATE.MATCH_OVER;
			}
			else
			{
				matchState = MATCH_STATE.NORMAL;
			}
			if(matchState == MATCH_STATE.INFINITY)
			{
				LabelCountGame.Text = TextDataManager.Change("C_CUP_LABEL_MACHE_COUNTER_INFO");
			}
			else
			{
				// Both numbers are padded to three digits, so 7 of 10 shows 007/010.
				LabelCountGame.Text = string.Format("{0:000}/{1:000}", MatchNowGameNum, MatchMaxGameNum);
			}
			
			// With the limit reached the counter turns red and EmptyButton replaces Next; Back
			// from my page restores Next.
			if(matchState == MATCH_STATE.MATCH_OVER)
			{
				LabelCountGame.textColor = new Color(255,0,0);
				GameStateManager.DeactivateChildren(EmptyButton.gameObject,true);
				GameStateManager.DeactivateChildren(NextButton.gameObject,false);
				EmptyButton.gameObject.SetActiveRecursively(true);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(matchCount,true);
			matchCount.SetActiveRecursively(true);
			LabelMyPageCupGameInfo.Text = string.Format(TextDataManager.Change("C_CUP_MAX_MATCH_COUNT"),MatchMaxGameNum);
			
			LabelMyPageOldRanking.Text = string.Empty;

		}

		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject,true);
		MyPageSet.gameObject.SetActiveRecursively(true);
		
		isPushButton = false;
	}
	
	// ヘルパー情報
	public void OnClickFriendPlayer()
	{
		// Toggles between the friend list and my page, moving MyPageSet under whichever panel is
		// shown; there is no busy check here.
		if(panelManager.CurrentPanel.index != (int)State.FRIEND)
		{
			panelManager.BringIn((int)State.FRIEND);
			SetupFriend();
		}
		else
		{
			panelManager.BringIn((int)State.MYPAGE);
			MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
			GameStateManager.DeactivateChildren(MyPageSet.gameObject,true);
			MyPageSet.gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Rebuilds the helper list only when isUpdateHelper is set and a cup is running, then shows
	/// the no-helper notice for an empty list and moves MyPageSet under the current panel.
	/// </summary>
	private void SetupFriend()
	{
		if(isUpdateHelper == true && currentScheduleID != 0)
		{
			CupFriendPlayerListGenerator friendList = ListFriend.GetComponent<CupFriendPlayerListGenerator>();
			if(friendList != null)
			{
				friendList.SetupList(helperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
			}
		}
		
		isUpdateHelper = false;
		
		if(helperList != null && helperList.Count > 0)
		{
			labelNoHelper.Text = string.Empty;
		}
		else
		{
			labelNoHelper.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_HELPER");
		}
		
		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject,true);
		MyPageSet.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Opens a single greeting view for the user and hides the friend list meanwhile; if one is
	/// already open the click is just released. GreetingCallback destroys the view and shows the
	/// list again.
	/// </summary>
	public void OpenGreetingView(int _user_id)
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		isPushButton = true;
		
		// greetingView
		if(greetingViewObject == null)
		{
			GameStateManager.DeactivateChildren(ListFriend.gameObject, false);
			ListFriend.gameObject.SetActiveRecursively(false);
			
			greetingViewObject = Instantiate(greetingViewPrefab) as FD_GreetingView;
			greetingViewObject.OpendWindow(_user_id, GreetingCallback);
		}
		else
		{
			isPushButton = false;
		}
	}
	
	/// <summary>
	/// Releases clicks even when no view exists, so a repeated callback leaves the scene usable.
	/// </summary>
	public void GreetingCallback(int _result)
	{
		if(greetingViewObject != null)
		{
			Destroy(greetingViewObject.gameObject);
			greetingViewObject = null;
			
			GameStateManager.DeactivateChildren(ListFriend.gameObject, true);
			ListFriend.gameObject.SetActiveRecursively(true);
		}
		isPushButton = false;
	}
	
	/// <summary>
	/// Asks each friend panel in the list to refresh its greeting button; items that are not
	/// UIListItem or lack the panel component are skipped.
	/// </summary>
	public void SetupGreeingButton()
	{
		for(int i = 0; i < ListFriend.Count; i++)
		{
			UIListItem panel = ListFriend.GetItem(i) as UIListItem;
			if(panel != null)
			{
				CupFriendPlayerPanel friend = panel.gameObject.GetComponent<CupFriendPlayerPanel>();
				if(friend != null)
				{
					friend.SetupGreetingButton();
				}
			}
		}
	}
	
	/// <summary>
	/// Prepares the match panel: hides Next, shows the experience-up marker only with the team exp
	/// item flag on the match panel, fills both team headers and the cost labels, and releases
	/// clicks. It is reached from CallbackMessageGetOpponent, after GetOpponentData found a running
	/// schedule.
	/// </summary>
	public void SetupMatch()
	{
		// NextBtnを消しておく
		GameStateManager.DeactivateChildren(NextButton.gameObject,false);
		NextButton.gameObject.SetActiveRecursively(false);

		// The marker rule is repeated in CallbackCloseWindow after the information window closes.
		if(GameStateManager.bTeamExpItem == true && panelManager.CurrentPanel.index == (int)State.MATCH)
		{
			ExpUpObj.SetActive(true);
		}
		else
		{
			ExpUpObj.SetActive(false);
		}
		// カップ名
		LabelCupName.Text = nowSchedule.GetCupName();
		// 自チーム
		SetMyData();
		//　対戦相手
		SetOpponentData();
		
		Resources.UnloadUnusedAssets();
		
		isPushButton = false;
		if(nowSchedule != null)
		{
			// The cost comes from the running schedule and is shown as a negative amount.
			needGameCost = nowSchedule.match_point_cost;
		}
		labelNeededGameCost.Text = "- " + needGameCost.ToString();
		SetGameCostLabel(true);
	}
	
	/// <summary>
	/// Shows the current match points and the points left after paying the cost, padded to four
	/// digits; a negative remainder hides the after-cost labels and shows the cannot-play label.
	/// Example: 25 points with cost 10 show 0025 and 0015, while 5 points show the warning. Without
	/// _force nothing is redrawn unless the points changed.
	/// </summary>
	private void SetGameCostLabel(bool _force)
	{
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null)
		{
			if(_force || this.currentGameCost != userData.match_point)
			{
				currentGameCost = userData.match_point;
				labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
				// The remainder is used only for display here; the match cost itself is spent
				// later by CostProcess.
				afterGameCost = currentGameCost - needGameCost;
				if(afterGameCost < 0)
				{
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
					labelCantPlayMatch.gameObject.SetActiveRecursively(true);
					labelAfterGameCost.gameObject.SetActiveRecursively(false);
					labelAfterGameCostName.gameObject.SetActiveRecursively(false);
				}
				else
				{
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
	
	/// <summary>
	/// Fills the player's club name, nickname (a default text when empty), level and emblem, and
	/// copies the cup record from nowCupResult into the my-fields. ValueMyMatch shows the score
	/// difference, and the rank label combines the rank text (out of rank for 0), points and games
	/// played.
	/// </summary>
	public void SetMyData()
	{
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null)
		{
			LabelMyCulbName.Text = userData.club_name;
			if(String.IsNullOrEmpty(userData.nickname) == true)
			{
				m_LabelMyNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");		
			}
			else
			{
				m_LabelMyNickName.text = userData.nickname;		
			}	
			LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + userData.level;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			myWinCnt = nowCupResult.win_cnt;
			myLoseCnt = nowCupResult.lose_cnt;
			myDrawCnt = nowCupResult.draw_cnt;
			myRanking = nowCupResult.ranking;
			myScoreDiff = nowCupResult.score_diff;
			int totalPoints = (myWinCnt * 3 + myDrawCnt);
			int matchCnt = myWinCnt + myLoseCnt + myDrawCnt;
			// Totals use the same rule as my page: three points per win, one per draw.
			ValueMyMatch.Text = myScoreDiff.ToString();
			ValueMyWin.Text = myWinCnt.ToString();
			ValueMyLose.Text = myLoseCnt.ToString();
			ValueMyDraw.Text = myDrawCnt.ToString();
			ValueMyRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"), 
			                                 (myRanking!=0) ? string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"),myRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"),
			                                 totalPoints,
			                                 matchCnt);
		}
	}
	
	/// <summary>
	/// Same layout for the opponent: a user opponent uses the record copied from the opponent
	/// reply, while an NPC opponent fills only name, default nickname, level and emblem.
	/// </summary>
	public void SetOpponentData()
	{
		if(opposingUser != null)
		{
			LabelOpponentCulbName.Text = opposingUser.club_name;
			if(String.IsNullOrEmpty(opposingUser.nickname) == true)
			{
				m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");		
			}
			else
			{
				m_LabelOpponentNickName.text = opposingUser.nickname;		
			}
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + opposingUser.level;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(opposingUser.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			int totalPoints = (opponentWinCnt * 3 + opponentDrawCnt);
			int matchCnt = opponentWinCnt + opponentLoseCnt + opponentDrawCnt;
			ValueOpponentMatch.Text = opponentScoreDiff.ToString();
			ValueOpponentWin.Text = opponentWinCnt.ToString();
			ValueOpponentLose.Text = opponentLoseCnt.ToString();
			ValueOpponentDraw.Text = opponentDrawCnt.ToString();
			ValueOpponentRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"), 
			                                 (opponentRanking!=0) ? string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"),opponentRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"),
			                                 totalPoints,
			                                 matchCnt);
		}
		else if(npcOpponent != null)
		{
			LabelOpponentCulbName.Text = npcOpponent.name;
			m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");		
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + npcOpponent.level;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(npcOpponent.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		}
	}
	
	/// <summary>
	/// Starts a match after the checks: with one game left it first shows an info notice once,
	/// whose OK sets emptyDialogInfoDisp and calls this method again, which then skips the notice
	/// and resets the flag. The timing checks follow in CheckStartMatch.
	/// </summary>
	public void OnClickMatchStart()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		
		// The notice is shown only for NEXT_OVER; the busy flag is not set yet while it is open.
		if(emptyDialogInfoDisp == false && matchState == MATCH_STATE.NEXT_OVER)
		{
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_NEXT_OVER_MATCH_INFOMATION"),
			                       SystemDialog.AppearanceType.Infomation, 
			                       SystemDialog.ButtonType.Ok,
			                       (Dialog2, result) => 
			                       {
				emptyDialogInfoDisp = true;
				OnClickMatchStart();
			                       },
			                       0.0f);
			return;
		}
		emptyDialogInfoDisp = false;
		
		
		isPushButton = true;
		
		CheckStartMatch(true);
	}
	/// <summary>
	/// Compares the cup end with now: an ended cup shows the ended dialog and reloads the state;
	/// within WARNING_GO_MATCH minutes the player confirms first, and the retry passes false to
	/// skip the question. Example: 7 minutes left asks for confirmation; 30 minutes left starts at
	/// once.
	/// </summary>
	private void CheckStartMatch(bool _confirm)
	{
		TimeSpan timeSpan = DateTime.Parse(nowSchedule.end_at) - DateTime.Now;
		double totalMinute = timeSpan.TotalMinutes;
		// Zero or fewer minutes counts as ended.
		if(totalMinute <= 0d)
		{
			// [｛シーズン名｝｛カップ名｝は終了]
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), nowSchedule.GetCupName()),
			                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
			                       (Dialog dialog2, int result) => {GetCupState();}, 
			                       0.0f);
		}
		// 終了時間が近い時
		else if(_confirm == true && totalMinute <= WARNING_GO_MATCH)
		{
			// A No answer clears the busy flag; Yes checks the time again without asking.
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_MATCH_START"),
			                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
			                       (Dialog dialog2, int result) => 
			                       {
										if(result == (int)SystemDialog.Result.Yes)
										{
											CheckStartMatch(false);
										}
										else
										{
											isPushButton = false;
										}
									},
									0.0f);
		}
		else
		{
			StartCupMatch();
		}
	}
	
	/// <summary>
	/// Spends the match cost through CostProcess and stops when it is refused; then creates the
	/// game object, configures it as a home night cup match with the cup's awards and helpers,
	/// builds the opposing team, records the opponent emblem and loads the Blank level.
	/// </summary>
	private void StartCupMatch()
	{
		Team opposingTeam = null;
		
		// A refused cost releases clicks and creates nothing.
		if(CostProcess.StartProcess(CostProcess.CostType.Cup, needGameCost, true, null) == false)
		{
			isPushButton = false;
			return;
		}
		
		GameObject	newGame 						= Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame		game	 						= newGame.GetComponent<TheGame>();
		game.gameCost		= needGameCost;
		game.matchType      = TheGame.MatchType.NightRepresentationGame; // 代表戦
		game.isHomeGame     = true;
		// The integer overload of Random.Range(0, 4) returns 0 to 3, so any of the four stadium
		// ids can be picked; the clamp keeps the index at most 3.
		int[]	stadiumIDSelect  = {4,5,6,7};
		int	selectRange			= UnityEngine.Random.Range(0,4);//配列数
		if(selectRange >= stadiumIDSelect.Length-1)
		{
			selectRange = stadiumIDSelect.Length-1;
		}
		game.stadiumID      = stadiumIDSelect[selectRange];
		game.isYaocho       = false;
		game.cup_schedule_id = currentScheduleID;
		
		// The game gets a fresh empty helper list, and the same list replaces this scene's
		// helperList.
		helperList = new List<CupHelper>();
		game.cup_helpers = helperList;
		
		// Experience and supporter awards for win, loss, draw and finish are copied from the
		// running schedule.
		game.award_win_exp = nowSchedule.award_win_exp;
		game.award_lose_exp = nowSchedule.award_lose_exp;
		game.award_draw_exp = nowSchedule.award_draw_exp;
		game.award_win_supporter_cnt = nowSchedule.award_win_supporter_cnt;
		game.award_lose_supporter_cnt = nowSchedule.award_lose_supporter_cnt;
		game.award_draw_supporter_cnt = nowSchedule.award_draw_supporter_cnt;
		game.award_finish_exp = nowSchedule.award_finish_exp;
		
		// The team prefab comes from the opponent data for a user team, or from the NPC club and
		// its formation id otherwise.
		if(opponentType == OpponentType.UserTeam)
		{
			opposingTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		}
		else
		{
			opposingTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		}
		
		// The emblem is read from the opposing user when there is one, else from the NPC club.
		if(opposingUser != null)
		{
			GameResult.opponentEmblemID = opposingUser.emblem_id;
		}
		else
		{
			GameResult.opponentEmblemID = npcOpponent.emblem_id;
		}
		
		// ゲーム読み込み開始。
		if(opposingTeam != null)
		{
			// The level is loaded only when the opposing team was created; otherwise clicks are
			// released and the scene stays.
			GameStateManager.LoadLevelAndEffect("Blank");
		}
		else
		{
			// どちらかのチーム取得に失敗すると試合が進行できない
			isPushButton = false;
		}
	}
	
	// NPC test
	private void GetRandomNPC(int _league_id)
	{
		// Picks a random row of the league's NPC match table and stores its club and zero-based
		// formation id as the NPC opponent. The integer Random.Range never returns length, so the
		// index stays within a non-empty table.
		DebugTool.Log("GetRandomNPC: " + _league_id);
		LeagueNpcMatchData[] rndData = LeagueNpcMatchDataManager.MakeList(_league_id);
		int length = rndData.Length;
		length = UnityEngine.Random.Range(0, length);
		// Formation ids in the table are one-based, hence the minus one.
		int npcID = rndData[length].npc_club_id;
		npc_formation_id = rndData[length].formation_id - 1;
		npcOpponent = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(npcID);
	}
	
	/// <summary>
	/// Creates the game result screen; Start waits on isOpenResult, which Awake sets right before
	/// calling this.
	/// </summary>
	public void SetupMacthResult()
	{
		Instantiate(resultPrefab);
	}
	
	/// <summary>
	/// Yields one frame at a time until isOpenResult is false, then finishes.
	/// </summary>
	private IEnumerator WaitingForResultClosed()
	{
		while(isOpenResult == true)
		{
			yield return null;
		}
		yield return true;
	}
	
	/// <summary>
	/// Victory path: shows network activity, creates the game object with stadium 1, sets
	/// GameResult.isVictory so that the next load of this scene resumes the stored result, builds
	/// the player team and loads the LeaguePromotion level. The network activity indicator is
	/// released at the end in both outcomes.
	/// </summary>
	private IEnumerator StartVictoryAction()
	{
		DialogManager.Instance.AddNetworkAccess();
		
		GameObject	newGame 						= Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		
		if(newGame != null)
		{
			TheGame		game	 						= newGame.GetComponent<TheGame>();
			game.stadiumID		= 1;
			game.matchType      = TheGame.MatchType.NightRepresentationGame;
			
			GameResult.isVictory = true;
			
			yield return StartCoroutine(LoadPlayerTeam());
			
			Application.LoadLevel("LeaguePromotion");
		}

		DialogManager.Instance.SubNetworkAccess();
	}
	
	/// <summary>
	/// Builds a Team for the player's club from the cached team and user data: zero-based
	/// formation, club name, emblem, the goalkeeper and FIELD_PLAYER_NUM field players loaded one
	/// after another, then hands the team to the game found in the scene.
	/// </summary>
	private IEnumerator LoadPlayerTeam()
	{
		DebugTool.Log("LoadPlayerTeam");
		TheGame	game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(game != null)
		{
			Team		playerTeam 		= null;
			if(playerTeam == null)
			{
				GameObject	playerTeamObj	= new GameObject("Player Team");
				playerTeam = playerTeamObj.AddComponent<Team>();
			}
			TeamData	tData	= GameStateManager.TeamData.Value;
			UserData	uData	= GameStateManager.UserData.Value;
			// チーム情報
			playerTeam.originalFormationID = tData.formation_id - 1;
			playerTeam.teamName            = uData.club_name;
			playerTeam.emblermID	       = uData.emblem_id;
			// GOALKEEPER
			yield return StartCoroutine(LoadGoalKeeper(playerTeam, tData, uData));				
			// FieldPlayer
			for(int index = 0; index < FIELD_PLAYER_NUM; index++)
			{
				yield return StartCoroutine(LoadFieldPlayer(playerTeam, index, tData, uData));
			}
			game.playerTeam = playerTeam;
		}
		yield return true;
	}
	
	/// <summary>
	/// Creates the keeper avatar in the keeper uniform, sets its tag and the layer of it and its
	/// children, attaches a GoalKeeper component and a trigger collider, and readies it for the cut
	/// scene.
	/// </summary>
	private IEnumerator LoadGoalKeeper(Team _team, TeamData tData, UserData uData)
	{
		long 					keeperID = tData.goalKeeper;
		OwnedFootballerData		keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];
		
		PlayerAvatar.AvatarController player = CreateKeeperAvatar(keeperData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture());
		player.name = keeperData.commonData.name;
		player.gameObject.tag = GOALKEEPER_TAG;
		ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
		
		GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
		goalKeeper.hisTeam = _team;
		_team.goalKeeper = player.gameObject;
		yield return StartCoroutine(AddCollider(player.gameObject));
		goalKeeper.ReadyForCutScene();
		goalKeeper.ShowOrHide(true);
		yield return true;
	}
	
	/// <summary>
	/// Same steps for field slot index: avatar in the field uniform, tag and layer, FieldPlayer
	/// with the slot as position id, collider, then stored in the team's field array at that slot.
	/// </summary>
	private IEnumerator LoadFieldPlayer(Team _team, int index, TeamData tData, UserData uData)
	{
		long playerID = tData.fieldPlayers[index];
		OwnedFootballerData pData = GameStateManager.OwnedFootballerData.Value[playerID];
		// Player
		PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform,
		                                                               GameStateManager.Instance.GetFeildPlayerBodyTexture());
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
	
	/// <summary>
	/// Appearance comes from the PC data's person or the barcode data's appearance, depending on
	/// the footballer type; the keeper always wears number 1. It writes into the shared src and
	/// avatarInfo fields.
	/// </summary>
	private PlayerAvatar.AvatarController CreateKeeperAvatar(OwnedFootballerData pData,
		UniformAvatarInfomation uData, Texture[] _bodyTextures)
	{
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData 	ownerData	= pData.pcData;
			src.person = ownerData.person;
		}
		else
		{
			BarcodeFootballerData 	ownerData	= pData.barcodeData;
			src.person = ownerData.appearance;
		}
		src.uniform = uData;
		src.number = 1;
		avatarInfo.SetInfomation(src, _bodyTextures);
		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}
	/// <summary>
	/// Same appearance choice as the keeper, writing into the same shared fields.
	/// </summary>
	private PlayerAvatar.AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData,
		UniformAvatarInfomation uData, Texture[] _bodyTextures)
	{
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData 	ownerData	= pData.pcData;
			src.person = ownerData.person;
		}
		else
		{
			BarcodeFootballerData 	ownerData	= pData.barcodeData;
			src.person = ownerData.appearance;
		}
		src.uniform = uData;
		// Slots 0 to 9 wear index + 2, giving shirts 2 to 11; a larger index keeps whatever number
		// src held before.
		if(index < FIELD_PLAYER_NUM)
		{
			src.number = index + 2;
		}
		avatarInfo.SetInfomation(src, _bodyTextures);
		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}
	
	/// <summary>
	/// Recursively sets the layer named _layerName on the target and every descendant; children are
	/// set once here and again by the recursive call.
	/// </summary>
	private void ChangeTargetLayer(Transform _target, string _layerName)
	{
		if(_target != null)
		{
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
			foreach(Transform child in _target)
			{
				child.gameObject.layer = LayerMask.NameToLayer(_layerName);
				ChangeTargetLayer(child, _layerName);
			}
		}
	}
	
	/// <summary>
	/// Adds a trigger box of 1 by 2 by 2 units centred one unit up; as a coroutine it finishes on
	/// its first step.
	/// </summary>
	private IEnumerator AddCollider(GameObject _player)
	{
		if(_player != null)
		{
			BoxCollider collider = _player.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.center = new Vector3(0.0f, 1.0f, 0.0f);
			collider.size   = new Vector3(1.0f, 2.0f, 2.0f);
		}
		yield return true;
	}
	
	
	/// <summary>
	/// Returns true with the previous cup's schedule id and rank when its calculated flag is set,
	/// the schedule is known, the result is unseen, the player had a group and either played a game
	/// or won by default, in which case the rank becomes RANK_WIN_BY_DEFAULT. Otherwise it returns
	/// false with id -1 and rank 0.
	/// </summary>
	private bool GetShowRsultPreviousCupScheduleID(out int _schedule_id, out int _rank)
	{
		DebugTool.Log("GetShowRsultPreviousCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		// 前回のカップ結果
		if(previousCupResult != null)
		{
			// 前回のフラグ
			if(previousCupFlags == false)
			{
				DebugTool.Log("Phase" + (1) + "Flag false");
				return false;
			}
			
			NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(previousCupResult.cup_number);
			if(scheduleData != null)
			{
				// 見せたことないよねフラグ
				if(previousCupResult.result_viewed == true)
				{
					DebugTool.Log("Phase" + (1) + " viewed");
					return false;
				}
				
				if(previousCupResult.group_number != 0)
				{
					if((previousCupResult.win_cnt + previousCupResult.lose_cnt + previousCupResult.draw_cnt) > 0)
					{
						_schedule_id 	= scheduleData.id;
						_rank			= previousCupResult.ranking;
						DebugTool.Log("Phase" + (1) + " Not viewed");
						return true;
					}
					else if(previousCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT)
					{
						_schedule_id 	= scheduleData.id;
						_rank			= CupResultRankImage.RANK_WIN_BY_DEFAULT;
						DebugTool.Log("Phase" + (1) + " Not viewed");
						return true;
					}
				}
			}
		}
		DebugTool.Log("No Data");
		return false;
	}
	/// <summary>
	/// Same checks for the current cup's result, with two more: a result whose schedule is still
	/// the current schedule is skipped, and so is one whose schedule has not yet ended.
	/// </summary>
	private bool GetShowRsultCurrentCupScheduleID(out int _schedule_id, out int _rank)
	{
		DebugTool.Log("GetShowRsultCurrentCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		// 今回のカップ結果
		if(nowCupResult != null)
		{
			if(nowCupFlags == false)
			{
				DebugTool.Log("Phase" + (1) + "Flag false");
				return false;
			}
			
			NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(nowCupResult.cup_number);
			if(scheduleData != null)
			{
				// The running cup's own result is never offered here.
				if(scheduleData.id == currentScheduleID)
				{
					return false;
				}
				
				// 見せたことないよねフラグ
				if(nowCupResult.result_viewed == false)
				{
				
					if(nowCupResult.group_number != 0)
					{
						// A negative span means the schedule has not ended, so nothing is
						// returned.
						if(scheduleData.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0d)
						{
							// 現在開催中のカップには戻らない
						}
						else
						{
							if((nowCupResult.win_cnt + nowCupResult.lose_cnt + nowCupResult.draw_cnt) > 0)
							{
								_schedule_id 	= scheduleData.id;
								_rank			= nowCupResult.ranking;
								DebugTool.Log("Phase" + (1) + " Not viewed");
								return true;
							}
							else if(nowCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT)
							{
								_schedule_id 	= scheduleData.id;
								_rank			= CupResultRankImage.RANK_WIN_BY_DEFAULT;
								DebugTool.Log("Phase" + (1) + " Not viewed");
								return true;
							}
						}
					}
				}
			}
		}
		DebugTool.Log("No Data");
		return false;
	}
	
	/// <summary>
	/// Stores id and rank in the static fields, then goes straight to SetupCupResult when resuming
	/// after the victory scene, or first saves the viewed state on the server.
	/// </summary>
	private void ShowCupResult(int _schedule_id, int _rank)
	{
		DebugTool.Log("ShowCupResult");
		showCupResultScheduleID = _schedule_id;
		showCupResultRank = _rank;
		
		if(GameResult.isVictory == true)
		{
			SetupCupResult();
		}
		// 見たとしてフラグを立てる
		else
		{
			SaveCupResultViewed(_schedule_id);
		}
	}
	
	/// <summary>
	/// A first place seen for the first time runs the victory action first; when the scene comes
	/// back with isVictory set, the flag is cleared and the result dialog is shown. Other ranks
	/// show the dialog directly with the current cup number as the shown result.
	/// </summary>
	private void SetupCupResult()
	{
		// 優勝したらとりあえずシーンが変わる
		if(showCupResultRank == 1 && GameResult.isVictory == false)
		{
			DebugTool.Log("StartVictoryAction");
			StartCoroutine(StartVictoryAction());
		}
		else
		{
			DebugTool.Log("Show Rank: " + showCupResultRank);
			GameResult.isVictory = false;
			NightCupScheduleData scheduleData = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(showCupResultScheduleID);
			int	cupNumber = scheduleData.id;
			// The dialog is always started with phase 1.
			int	phaseID = 1;
			int rank = showCupResultRank;
			
			resultDialogObject = Instantiate(resultDialogPrefab) as NightCupResultDialog;
			if(resultDialogObject != null)
			{
				int	showResultNumber = 0;
				if(nowCupResult != null)
				{
					showResultNumber = nowCupResult.cup_number;
				}
				DebugTool.Log((nowCupResult != null) + "number " + showResultNumber);
				resultDialogObject.StartCupResult(cupNumber, phaseID, rank, showResultNumber, CallbackEndCupResult);
			}
		}
	}
	/// <summary>
	/// Destroys the dialog, clears the static result values and reloads the cup state, which may
	/// show another unseen result or lead to the top panel.
	/// </summary>
	private void CallbackEndCupResult(int _result)
	{
		if(resultDialogObject != null)
		{
			Destroy(resultDialogObject.gameObject);
			resultDialogObject = null;
			
			Resources.UnloadUnusedAssets();
		}
		
		showCupResultScheduleID = 0;
		showCupResultRank = 0;
		GetCupState();
	}
	
	/// <summary>
	/// Plays the tab sound, records FRIENDSELECT as the representation type and changes scene; the
	/// busy flag stays set since the scene is left.
	/// </summary>
	private void ClickFriendSelectTab()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen() == true)
		{
			return;
		}
		
		isPushButton = true;
		
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.FRIENDSELECT;
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	/// <summary>
	/// Same as ClickFriendSelectTab, but with DISPATCH as the representation type.
	/// </summary>
	private void ClickDispatchTab()
	{
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen() == true)
		{
			return;
		}
		
		isPushButton = true;
		
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.DISPATCH;
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	/// <summary>
	/// Handles the help shortcut of a helper entry: hides the model light and panels, loads and
	/// creates the information window, finds it in the scene, builds a display avatar and passes it
	/// with the close callback. Other result codes are ignored, and nothing happens while a window
	/// is open.
	/// </summary>
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		DebugTool.Log("CallbackPlayerListShortCut");
		if(isPushButton == true)
		{
			return;
		}
		
		if(NewsView.Instance.IsOpen())
		{
			return;
		}
		if (_result == (int)PlayerListGenerator.CallBackDefaultBtn.CALLP_HELP) 
		{
			isPushButton = true;
			
			if(infoView == null)
			{
				DebugTool.Log("infoView");
				GameStateManager.DeactivateChildren(GUIModelLight, false);
				GUIModelLight.SetActiveRecursively(false);

				infoViewPrefab = Resources.Load("RepresentationGame/Player Information Window");
				Instantiate(infoViewPrefab);
				
				infoView = FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
				DebugTool.LogWarning("infoView " + infoView);
				DebugTool.LogWarning("infoView " + (infoView == null));
				
				bool isYourPlayer = false;
				UserData user = GameStateManager.UserData.Value;
				if(user != null)
				{
					// The flag passed on is true when the footballer's user id differs from the
					// player's id.
					isYourPlayer = (_data.user_id != user.id);
				}
				
				avaterObjct = CreatePlayerData(_data);
				infoView.UpdateTheInformation(avaterObjct.gameObject, isYourPlayer, CallbackCloseWindow);
				
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}			
		}
	}
	
	//PlayerInformationWindow
	private void CallbackCloseWindow(int _result)
	{
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		
		Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;
		
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		GameStateManager.DeactivateChildren(GUIModelLight, true);
		GUIModelLight.SetActiveRecursively(true);
		isPushButton = false;
		
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn(panelManager.CurrentPanel.index);
		GameStateManager.DeactivateChildren(matchCount.gameObject,false);
		matchCount.gameObject.SetActiveRecursively(false);
		// The counter shows again only when the window was opened from the friend panel.
		if(panelManager.CurrentPanel.index == (int)State.FRIEND)
		{
			GameStateManager.DeactivateChildren(matchCount,true);
			matchCount.SetActiveRecursively(true);
		}
		if(GameStateManager.bTeamExpItem == true && panelManager.CurrentPanel.index == (int)State.MATCH)
		{
			ExpUpObj.SetActive(true);
		}
		else
		{
			ExpUpObj.SetActive(false);
		}
	}
	/// <summary>
	/// Builds a display avatar for one footballer, in the field or keeper uniform by position,
	/// scaled by 75, turned 200 degrees and playing the select animation at local position (0, -45,
	/// 600). It returns null when the data or the user data is missing.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		PlayerAvatar.AvatarController playerObj = null;
		if(_data != null)
		{
			UserData user = GameStateManager.UserData.Value;
			if(user != null)
			{
				UniformAvatarInfomation uData = null;
				Texture[] bodyTexture = null;
				if(_data.commonData.position_id != FootballerPositionType.GK)
				{
					uData = user.field_uniform;
					bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uData = user.keeper_uniform;
					bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				playerObj = CreatePlayerAvatar(1, _data, uData, bodyTexture);
				playerObj.name = _data.commonData.name;
				// The avatar is scaled and placed for the information window's view.
				playerObj.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				playerObj.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
				playerObj.PlayAnimation(AnimationId.C_Select);
				playerObj.gameObject.transform.localPosition = new Vector3(0f, -45f, 600f);
			}
		}
		return playerObj;
	}
	
	/// <summary>
	/// Uses local src and avatarInfo, so the shared fields used by the team loaders are not
	/// touched. Adds a GoalKeeper or FieldPlayer whose stats are copied by a started coroutine.
	/// Field players get position 12 unless their id is found in the team's field slots, whose
	/// index is used instead; for example a footballer in fieldPlayers[3] gets position 3.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, 
		UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation src = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController player = null;
		
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			//pc選手を作る。
			PcFootballerData 	ownerData	= pData.pcData;
			
			src.person = ownerData.person;
		}
		else
		{
			//barcode
			BarcodeFootballerData 	ownerData	= pData.barcodeData;
			
			src.person = ownerData.appearance;
		}
		src.uniform = playerUniform;
		// Shirt numbers below 12 are applied; CreatePlayerData passes 1.
		if(_no < 12) {
			src.number = _no;
		}
		avatarInfo.SetInfomation(src, _bodyTextures);
		
		player = AvatarController.Create(avatarInfo);
		if(player == null)
		{
			return null;
		}
		
		if(pData.commonData.position_id == FootballerPositionType.GK)
		{
			player.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(player.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			player.gameObject.tag = "Field Player";
			ChangeTargetLayer(player.gameObject.transform, "Field Player");
			FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
			fieldPlayer.NumberInTheClub = pData.id;
			
			TeamData	tData;
			
			fieldPlayer.formationID = GameStateManager.TeamData.Value.formation_id - 1;
			fieldPlayer.isNoGame = true;
			// 12 is the position kept when the footballer is not in any field slot, and isNoGame
			// marks this player as outside a match.
			fieldPlayer.positionID = 12;
			tData = GameStateManager.TeamData.Value;
			if(tData != null)
			{
				long[] fieldPlayers = tData.fieldPlayers;
				if(fieldPlayers != null)
				{
					for(int j=0; j<fieldPlayers.Length; j++)
					{
						if(pData.id == fieldPlayers[j])
						{
							fieldPlayer.positionID = j;
							break;
						}
					}
				}
			}

		}
		
		return player;
	}
	
	// フィールドプレイヤー用データ取得
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		player.Name = playerData.commonData.name;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.MaxLevel = playerData.levelMax;
		
		UserData user = GameStateManager.UserData.Value;
		
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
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
		
		int skillID = 0;
		
		skillID = playerData.commonData.skill_id1;
		if(skillID > 0)
		{
			CopySkillData(0, player, skillID);
		}
		
		skillID = playerData.commonData.skill_id2;
		if(skillID > 0)
		{
			CopySkillData(1, player, skillID);
		}
		
		skillID = playerData.commonData.skill_id3;
		if(skillID > 0)
		{
			CopySkillData(2, player, skillID);
		}
		
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData
		                                                                            .commonData.rarity_id);
		player.rarityCount = rarity.id;
		
		player.nationalityID = playerData.commonData.nationality_id;
		yield return true;
	}
	
	// ゴールキーパー用データ取得
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.NumberInTheClub = keeperData.id;
		goalKeeper.positionCategory = 4;
		goalKeeper.MaxLevel = keeperData.levelMax;
		
		UserData user = GameStateManager.UserData.Value;
		
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness =  keeperData.dynamicData.toughness;
		goalKeeper.Stamina =  keeperData.dynamicData.stamina;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		
		int skillID = 0;
		
		skillID = keeperData.commonData.skill_id1;
		if(skillID > 0)
		{
			CopySkillData(0, goalKeeper, skillID);
		}
		
		skillID = keeperData.commonData.skill_id2;
		if(skillID > 0)
		{
			CopySkillData(1, goalKeeper, skillID);
		}
		
		skillID = keeperData.commonData.skill_id3;
		if(skillID > 0)
		{
			CopySkillData(2, goalKeeper, skillID);
		}
		
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		yield return true;
	}
	
	/// <summary>
	/// Writes skill id, level and logic skill id of the looked-up skill into row i of ownedSkill.
	/// </summary>
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
	}
}
