/*
 * Runs a challenge-board tutorial screen as a per-frame state machine driven by Update. Each
 * public Start method prepares the masks and sets one mode flag: normal board, single-panel clear
 * animation, or all-panels-complete sequence. It also starts a fade, which runs to the end before
 * any mode proceeds. All three modes share actionStep, action_cnt and wait: a step's setup runs
 * when action_cnt is 0, and later frames add up elapsed time. Dialog OK handlers, prefab callbacks
 * and server responses move actionStep forward between frames. Panel progress is a nine-bit mask
 * in tutorial2.status, and effect_status records which clear animations have been shown.
 */
using UnityEngine;

public class Tutorial2Scene : MonoBehaviour {

	// Prefabパス.
	public static readonly string PREFAB_PATH = "Tutorial2/Tutorial2Manager";
	
	// コールバック.
	public delegate void Callback(int _result);
	/// <summary>
	/// Set by every Start method and by the first-clear dialog path. The shown code calls it only
	/// with 0, at the end of the complete sequence or from the close button when not in the
	/// level-up flow.
	/// </summary>
	private Callback callback = null;

	/// <summary>
	/// Seconds the two fade bars take to grow from zero to full height in ProcFade.
	/// </summary>
	private float FADE_START_WAIT = 0.6f;	// 演出開始までのWait.

	/// <summary>
	/// The scene that each mission's challenge button sends the player to. OnClickChallengeButton
	/// compares it with the current scene. For example, mission 4 or 13 reads entry 4, which is
	/// Team.
	/// </summary>
	private GameScene[] JUMP_LIST = new GameScene[]{ 
	GameScene.Inbox,	
	GameScene.Inbox,	
	GameScene.Training,	
	GameScene.Team,
	GameScene.League,
	GameScene.Team,
	GameScene.Friends,
	GameScene.Gachapon,
	GameScene.SelfTraining,
	GameScene.Training,
	};

	/// <summary>
	/// Parallel to JUMP_LIST and read with the same folded index. The chosen value is stored in
	/// GameStateManager.RequestChallengeGuidance before the jump. For example, mission 2 or 11
	/// gives LOGIN_BONUS.
	/// </summary>
	private ChallengeGuidanceId[] GUIDANCE_ID = new ChallengeGuidanceId[]{ 
	ChallengeGuidanceId.NONE,	
	ChallengeGuidanceId.LOGIN_BONUS,	
	ChallengeGuidanceId.NONE,	
	ChallengeGuidanceId.MEMBER_CHANGE,
	ChallengeGuidanceId.NONE,
	ChallengeGuidanceId.NONE,
	ChallengeGuidanceId.NONE,
	ChallengeGuidanceId.NONE,
	ChallengeGuidanceId.SELF_TRAINING,
	ChallengeGuidanceId.NONE,
	};

	//--------------------------------------------------------------

	public GameObject objectBall;	// ボール.
	/// <summary>
	/// Only the material alpha of this image and imageBall2 is changed, fading out during the break
	/// step. objectBall itself is moved, scaled and rotated.
	/// </summary>
	public GameObject imageBall;	// ボールImage.
	public GameObject objectBall2;	// ボール2.
	public GameObject imageBall2;	// ボール2Image.
	public GameObject objectCrash;	// 「crash」Image.
	public GameObject imageCrash;	// 「crash」Image.
	/// <summary>
	/// Serves as the full-screen fade curtain: black, alpha faded from 1 to 0 by the START steps.
	/// In clear STEP3 it is reused as a faint orange overlay.
	/// </summary>
	public GameObject objectMask;	// マスク.
	/// <summary>
	/// Acts as the lower half of the opening fade. Later it becomes the 30% black backdrop behind
	/// the mission info window. SetMissionButtonGuidance skips guidance while it is active.
	/// </summary>
	public GameObject objectMask2;	// マスク2.
	/// <summary>
	/// Tap prompt that blinks during clear STEP4 and complete STEP2. It is visible only in the
	/// second half of each cycle.
	/// </summary>
	public GameObject objctTouchScreen;	// タッチスクリーン.
	/// <summary>
	/// Tap prompt on the start window. It is visible in the first half of each STEP1 cycle.
	/// </summary>
	public GameObject objctTouchScreen2;	// タッチスクリーン.
	public T2_MissionClear prefabMissionClear;	// MissionClearPrefab.
	private T2_MissionClear objectMissionClear = null;	// MissionClearPrefab.
	public T2_PanelBreak prefabPanelBreak;	// PanelBreakPrefab.
	private T2_PanelBreak objectPanelBreak = null;	// PanelBreakPrefab.
	public T2_MissionComplete prefabMissionComplete;	// MissionCompletePrefab.
	private T2_MissionComplete objectMissionComplete = null;	// MissionCompletePrefab.
	/// <summary>
	/// Indices 1..9 are used. InitialNewChallenge overwrites them with the T2_Panel1..9 children of
	/// the level's panel prefab.
	/// </summary>
	public GameObject[] objectPanel;	// チャレンジパネル.
	/// <summary>
	/// Indexed by clear_no (1..9). StartClearAction pushes each node's z in front of this object
	/// before the ball follows the path.
	/// </summary>
	public iTweenPath[] path_Ball;
	/// <summary>
	/// Entries 1..9 are used. At YOUNG level they are rewired to call OnClick_Panel10..18 by method
	/// name.
	/// </summary>
	public LabelButton[] buttonPanel;	// ボタンパネル.

	/// <summary>
	/// Makes Update run ProcCompleteAction, but only when neither the fade, normal mode nor clear
	/// action is active. So a clear action that also sets this flag plays first.
	/// </summary>
	private bool isComplete = false;	// 全クリアフラグ.
	/// <summary>
	/// Set when a clear action hands over to the complete sequence. Complete START then hides the
	/// mask at once instead of fading it again.
	/// </summary>
	private bool isCleared = false;	    // 全クリアフラグ.
	private bool isFade = false;	// フェード処理中フラグ.
	/// <summary>
	/// Set only by StartScene and ChangeNormal, and checked first after the fade, so it takes
	/// priority over the other modes.
	/// </summary>
	private bool isNormal = false;	// 通常挑戦状モード.
	/// <summary>
	/// Cleared when the clear awards have been saved or ChangeNormal runs. The clear action ends
	/// either way.
	/// </summary>
	private bool isClearAction = false;	// クリア演出モード.
	/// <summary>
	/// When true, the normal START step shows the start window and waits for a tap instead of
	/// showing the board.
	/// </summary>
	private bool isStart = false;	// TutorialStartフラグ.

	//-----------------------------------------------
	// フェード用.
	//-----------------------------------------------
	private enum FADE_STEP
	{
		NONE = 0, //無し

		START,   // フェードオープン.
		END,     // フェードクローズ.
	};

	/// <summary>
	/// Starts at START so a fade is ready. Each Start method sets it back to START together with
	/// isFade.
	/// </summary>
	private FADE_STEP fadeStep = FADE_STEP.START;

	//-----------------------------------------------
	// クリア演出用.
	//-----------------------------------------------
	private int clear_no = -1;	// クリアパネル番号.
	/// <summary>
	/// Shared by ProcNormal, ProcClearAction and ProcCompleteAction. What each STEP value means
	/// depends on which of the three is running.
	/// </summary>
	private enum STEP : int
	{
		NONE = 0, //無し.

		START,   // スタート.
		STEP1,  // 画像移動.
		STEP2,  // ブレイク.
		STEP3,  // エフェクト.
		STEP4,  // 画面連打.
		STEP5,  // 報酬表示.
		STEP6,  // 報酬表示後Wait.
		STEP7,	// 遷移.
		END,      // 終了.
	};
	
	/// <summary>
	/// Advanced by the procedures themselves and also by dialog, prefab and network callbacks that
	/// run outside Update.
	/// </summary>
	private STEP actionStep = STEP.START;// ステップ.
	/// <summary>
	/// Frames spent in the current step. Zero selects the step's one-time setup. Resetting it to 0
	/// without changing actionStep reruns that setup, which is how the blinking prompts repeat.
	/// </summary>
	private int action_cnt = 0;		// サブカウンタ.
	/// <summary>
	/// Seconds accumulated in the current step. It is reset in each step's setup frame.
	/// </summary>
	private float wait = 0.0f;		// ウエイト.

	// 通常動作用
	private float START_WAIT = 0.5f;		// フェード開始Wait.
	/// <summary>
	/// Length of the ball flight. The ball also shrinks from scale 1 to 0.2 over this time.
	/// </summary>
	private float STEP1_WAIT = 0.4f;		// STEP1のWait.
	private float STEP2_WAIT = 0.3f;		// STEP2のWait.
	private float STEP4_WAIT = 2.0f;		// STEP4のWait.
	private float STEP6_WAIT = 2.0f;		// STEP6のWait.
	private float BALL_DEFAULT_ALPHA = 0.3f;	// なくなる時のアルファ.
	private float CRASH_DEFAULT_ALPHA = 1.0f;	// なくなる時のアルファ.
	/// <summary>
	/// The crash image grows from 0.6 to 0.6 + 0.8 = 1.4 over STEP2_WAIT.
	/// </summary>
	private float CRASH_DEFAULT_SCALE = 0.6f;	// なくなる時の初期スケール.
	private float CRASH_SUB_SCALE = 0.8f;	// なくなる時の増加スケール.

	/// <summary>
	/// Increases by 1440 degrees per second, four turns a second. It is wrapped back below 360.
	/// </summary>
	private float rotZ = 0.0f;	// Z回転角.

	/// <summary>
	/// The masks are sized in these units. At full height the two fade bars, centred at ±320, cover
	/// the whole 960 by 640 area.
	/// </summary>
	private float SCREEN_W = 960;	// スクリーン幅.
	private float SCREEN_H = 640;	// スクリーン高.

	//-----------------------------------------------
	// クリア報酬表示用.
	//-----------------------------------------------
	public LabelButton buttonChallenge;	// チャレンジButton.
	public Label labelAwardName1;		// 報酬名1.
	public Label labelAwardName2;		// 報酬名2.
	public GameObject imageAward1;		// 報酬アイコン1.
	public GameObject imageAward2;		// 報酬アイコン2.
	public Label labelMissionName;		// ミッション名.
	public Label labelMissionInfo;		// ミッション説明.
	public GameObject objectsBase;		// ベース.
	public GameObject objectsClear;		// クリア.
	public GameObject objectsNormal;		// 通常.
	public GameObject objectsInfo;		// 情報.
	public GameObject objectsStart;		// Start.
	public GameObject objectsComplete;		// Complete.
	public GameObject panelButtons;		//PanelButtons.
	/// <summary>
	/// Points to the bar created for the current level. It is hidden when a clear action starts
	/// with inner set.
	/// </summary>
	private GameObject barChallenge;	// バー.
	/// <summary>
	/// 1..9 on the ROOKIE board and 10..18 on the YOUNG board. OpenMissionInfo sets it, and the
	/// challenge button reads it.
	/// </summary>
	private int selectMissionNo = -1;	// 選択ミッション.

	//-----------------------------------------------
	// 全クリア報酬表示用.
	//-----------------------------------------------
	public enum LEVEL
	{
		ROOKIE,		// 初級.
		YOUNG,	// 中級.
	};

	/// <summary>
	/// Recomputed by InitialNewChallenge through CheckLevel. SetupPanel, OpenMissionInfo and the
	/// award lookups all branch on it.
	/// </summary>
	private LEVEL level = LEVEL.ROOKIE;	// レベル.
	/// <summary>
	/// Set when the ROOKIE complete sequence ends. It makes StartScene show the start window, makes
	/// the close button destroy this object, and makes InitialNewChallenge hide the ROOKIE objects.
	/// </summary>
	private bool isLevelUp = false;	// レベルアップフラグ.
	/// <summary>
	/// Extra panel bits OR-ed into effect_status after the clear awards are saved. StartClearAction
	/// clears it, so StartClearActionWithClearBits must assign it afterwards.
	/// </summary>
	private int clearBits = 0;
	private GameObject object_CompleteAwards1;	//コンプリートアワーズ（初級）.
	private GameObject object_CompleteAwards2;	//コンプリートアワーズ（中級）.
	private GameObject object_Window_Start1;	//Windowスタート（初級）.
	private GameObject object_BG_Rookie;	//背景（初級）.
	private GameObject object_First_Panels;		//ファーストパネル.
	private GameObject object_Bar_Challenge_Rookie;	//バーチャレンジ（初級）.
	private GameObject object_AssistantMessage_Rookie;	//アシスタントメッセージ（初級）.
	/// <summary>
	/// Lowest uncleared panel, 1..9, found by SetupPanel, or 0 when none is found. That panel
	/// pulses and is guided. Several methods reset its z to 0 to undo the guidance depth of -60.
	/// </summary>
	private int nextPanelNo = 0;	// 次に挑戦するパネル.

	private ChallengeAwardData[] challengeAward = null;	// 達成報酬データ.
	private ChallengeEventAwardData[] missionAward = null;	// ミッション報酬データ.
	/// <summary>
	/// Position in whichever award array the current dialog chain walks. Clear awards and complete
	/// awards both reuse it.
	/// </summary>
	private int award_index = 0;	// 報酬index.

	/// <summary>
	/// Filled by StartShowCompleteBriefingMessage and emptied after its last dialog, so a later run
	/// does not repeat old messages.
	/// </summary>
	private System.Collections.ArrayList briefingMessage = new System.Collections.ArrayList();	// 達成の概要メッセージ.
	private int briefing_index = 0; // 概要メッセージindex.

	private ShortTutorialManager tm;		// ShortTutorialManager.
	/// <summary>
	/// True while a guidance mask from ShortTutorialManager is shown. Checked before drawing a new
	/// mask and when the info window opens.
	/// </summary>
	private bool bGuidance = false;			// 誘導中フラグ.

	//--------------------------------------------------------

	private Vector3 object_CompleteAwards1_localScale = new Vector3(541.0f, 87.0f, 1.0f);	//コンプリートアワーズ１（初級）localScale.
	private Vector3 object_CompleteAwards2_localScale = new Vector3(541.0f, 87.0f, 1.0f);	//コンプリートアワーズ２（中級）localScale.
	private Vector3 object_Panel_localScale = new Vector3(1.0f, 1.0f, 1.0f);				//Panel１localScale.

	//--------------------------------------------------------

	public void Awake()
	{
		UserData userData = GameStateManager.UserData.Value;
			
		//ステータスとプログレスズレ修正
		// ステータスがコンプリートしているのにも関わらずプログレスが2以外になっていたら
		// プログレスを2に修正する
		if(GameStateManager.UserData.Value.tutorial2.status == 511 && GameStateManager.UserData.Value.tutorial2.progress != 2) {
			new MessageUpdateTutorial2Progress(null,null).Send();
			GameStateManager.UserData.Value.tutorial2.progress = 2;
		}

	}

	// Use this for initialization.
	public void Start() {
		UserData userData = GameStateManager.UserData.Value;
	}

	// Update is called once per frame.
	public void Update() {
		// Runs every frame before the mode checks, so the Android back handling works during fades
		// and animations as well.
		Android_Core.Android_CheckBackToTopScene();
		//-----------------------------------------------
		// フェードの時は以下処理をしない.
		//-----------------------------------------------
		if(isFade) {
			ProcFade();
			return;
		}

		// Only one procedure runs per frame. The order normal, clear, complete decides which mode
		// wins when several flags are set.
		if(isNormal) {
			ProcNormal();
			return;
		}
		if(isClearAction) {
			ProcClearAction();
			return;
		}
		if(isComplete) {
			ProcCompleteAction();
			return;
		}
	}

	// 削除される時.
	public void OnDestroy()
	{
	}

	//===============================================
	// 画面タッチ有効化スタート.
	//===============================================
	public bool StartScene(Callback _callback)
	{
		// Resets to the board view. The mask is opaque black, and the tap prompts and crash image
		// are hidden until the fade and the START step reveal the board.
		callback = _callback;

		// マスク作成.
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask, true);
		GameStateManager.DeactivateChildren(objctTouchScreen, false);
		GameStateManager.DeactivateChildren(objectCrash, false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively(false);
		objectCrash.SetActiveRecursively(false);

		// Pauses the pulse on the panel that was guided last time. SetupPanel resumes or creates
		// the pulse later.
		StopTween();

		action_cnt = 0;
		actionStep = STEP.START;
		isNormal = true;
		isClearAction = false;
		isStart = false;

		UserData userData = GameStateManager.UserData.Value;
		if(userData != null) {
			// The start window is shown when progress is 0, when progress is 1 with no panel
			// cleared and no effect shown, or after a ROOKIE-to-YOUNG level-up. Without user data
			// it stays hidden.
			if(userData.tutorial2.progress == 0) {
				isStart = true;
			}
			else if(userData.tutorial2.progress == 1 && userData.tutorial2.status == 0 && userData.tutorial2.effect_status == 0) {
				isStart = true;
			}
			else if(isLevelUp) {
				isStart = true;
			}
		}

		// フェード開始.
		isFade = true;
		// Always returns true. The board itself is built on the first normal START frame after the
		// fade.
		fadeStep = FADE_STEP.START;

		return true;
	}

	//===============================================
	// クリア演出画面開始.
	//===============================================
	public bool StartClearAction(int _no, Callback _callback, bool inner = false)
	{

		// Moves the previously guided panel back from z -60 to 0 before the board is rebuilt or
		// reused.
		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		// Folds the mission number into 1..9. For example, 12 gives (11 % 9) + 1 = 3 and 9 gives
		// 9. In C#, 0 gives (-1 % 9) + 1 = 0.
		clear_no = ((_no - 1) % 9) + 1;
		clearBits = 0;

		// With inner set, the board already on screen is reused. Otherwise a new board for the
		// current level is instantiated.
		if(!inner) {
			// 最初から新しいチャレンジを動的に作成.
			InitialNewChallenge();
		}

		callback = _callback;


		// Sets every node of this panel's ball path to 10 units below this object's world z, so
		// the ball flies at that depth.
		if(path_Ball[clear_no] != null){
			float neoZ = this.gameObject.transform.position.z-10;
			for(int i=0;i<path_Ball[clear_no].nodeCount;i++){
				Vector3 vec3 = path_Ball[clear_no].nodes[i];
				vec3.z = neoZ;
				path_Ball[clear_no].nodes[i] = vec3;
			}
		}
		// マスク作成.
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask, true);
		GameStateManager.DeactivateChildren(objctTouchScreen, false);
		GameStateManager.DeactivateChildren(objectCrash, false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively(false);
		objectCrash.SetActiveRecursively(false);

		StopTween();

		SetupPanel();

		// SetupPanel hides any panel whose status bit is set. The panel being cleared is shown
		// again so the break animation has a target.
		GameStateManager.DeactivateChildren(objectPanel[clear_no], true);
		objectPanel[clear_no].SetActiveRecursively(true);

		// SE番号作成.
		string name = string.Empty;
		switch(clear_no) {
		case 1:	name = "10016";	break;
		case 2:	name = "10017";	break;
		case 3:	name = "10018";	break;
		case 4:	name = "10019";	break;
		case 5:	name = "10020";	break;
		case 6:	name = "10021";	break;
		case 7:	name = "10022";	break;
		case 8:	name = "10023";	break;
		case 9:	name = "10024";	break;
		default:	break;
		}

		action_cnt = 0;
		actionStep = STEP.START;
		isClearAction = true;
		isNormal = false;
		isComplete = false;

		UserData userData = GameStateManager.UserData.Value;
		// isComplete is also set when all nine ROOKIE bits are in status but effect_status is
		// below 511, meaning some clear effects have not been shown. In that case the complete
		// sequence follows this clear action.
		if(userData != null) {
			isComplete = userData.tutorial2.IsComplete();
			if(!isComplete) {
				int status = Tutorial2Scene.GetRookieCompleteStatus();
				isComplete = userData.tutorial2.status == status && userData.tutorial2.effect_status < status;
			}
		}
		// フェード開始.
		isFade = true;
		fadeStep = FADE_STEP.START;

		// Skips the fade and the black curtain. It hides the buttons, the assistant and the bar so
		// only the clear animation plays over the existing board.
		if(inner) {
			isFade = false;
			GameStateManager.DeactivateChildren(objectMask, false);
			objectMask.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren(panelButtons.gameObject, false);
			panelButtons.gameObject.SetActiveRecursively(false);
			objectsNormal.transform.FindChild("Assistant").gameObject.SetActiveRecursively(false);
			barChallenge.SetActiveRecursively(false);
		}

		return true;
	}

	//===============================================
	// クリア演出画面開始(クリア報酬獲得分を演出).
	//===============================================
	public bool StartClearActionWithClearBits(int bits, Callback _callback, bool inner = false)
	{

		// A zero mask starts nothing and returns false.
		if(bits == 0) {
			return false;
		}

		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		// Finds the highest set bit among the low nine. For example, bits 0b10100 (panels 3 and 5)
		// gives panel_no 5.
		int panel_no = 0;
		for(int i = 0; i < 9; ++i) {
			if((bits & (1 << i)) != 0) {
				panel_no = i + 1;
			}
		}
		StartClearAction(panel_no, _callback, inner);

		// Assigned after StartClearAction, which resets clearBits to 0. The other panels in the
		// mask are then marked as shown together with panel_no when the awards are saved.
		clearBits = bits;

		return true;
	}

	//===============================================
	// 全てクリア後の演出画面開始.
	//===============================================
	public bool StartCompleteAction(Callback _callback)
	{

		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		// Goes straight to the complete sequence. isCleared is false, so its START step fades the
		// black mask first.
		callback = _callback;

		// 最初から新しいチャレンジを動的に作成.
		InitialNewChallenge();

		// マスク作成.
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask, true);
		GameStateManager.DeactivateChildren(objctTouchScreen, false);
		GameStateManager.DeactivateChildren(objectCrash, false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively(false);
		objectCrash.SetActiveRecursively(false);

		StopTween();

		SetupPanel();

		action_cnt = 0;
		actionStep = STEP.START;
		// isClearAction and isNormal are both cleared, so after the fade Update reaches
		// ProcCompleteAction.
		isClearAction = false;
		isNormal = false;
		isComplete = true;
		isCleared = false;

		// フェード開始.
		isFade = true;
		fadeStep = FADE_STEP.START;

		return true;
	}

	//===============================================
	// コンプリートチェック.
	//===============================================
	public static int GetRookieCompleteStatus()
	{
		// 2^9 - 1 = 511, one bit per panel. Both levels use the same value.
		return ((int)System.Math.Pow(2, 9) - 1);
	}

	public static int GetYoungCompleteStatus()
	{
		return ((int)System.Math.Pow(2, 9) - 1);
	}

	//===============================================
	// レベルチェック.
	//===============================================
	public static LEVEL CheckLevel()
	{
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null) {
			int status = Tutorial2Scene.GetRookieCompleteStatus();

			// YOUNG only when status and effect_status both reach 511: all ROOKIE panels are
			// cleared and all their clear animations have been shown. With no user data the result
			// is ROOKIE.
			if(status <= userData.tutorial2.status && status <= userData.tutorial2.effect_status) {
				return LEVEL.YOUNG;
			}
		}
		return LEVEL.ROOKIE;
	}

	//*****************************************
	//CompleteAwards オブジェクト.
	//*****************************************
	private void CompleteAwardsObOb()
	{
		if(object_CompleteAwards1 != null)
		{
			// The first call adds a looping ping-pong scale tween from the stored scale to 521 by
			// 85 over 0.6 seconds. Later calls resume that component. Each award object is handled
			// separately, and a null one is skipped.
			TweenScaleAnimation scaleAnim = object_CompleteAwards1.GetComponent<TweenScaleAnimation>();
			if(scaleAnim == null)
			{
				scaleAnim = object_CompleteAwards1.AddComponent<TweenScaleAnimation>();
				scaleAnim.fromX = object_CompleteAwards1_localScale.x;
				scaleAnim.fromY = object_CompleteAwards1_localScale.y;
				scaleAnim.fromZ = object_CompleteAwards1_localScale.z;
				scaleAnim.toX = 521.0f;
				scaleAnim.toY = 85.0f;
				scaleAnim.toZ = scaleAnim.fromZ;
				scaleAnim.time = 0.6f;
				scaleAnim.delay = 0.0f;
				scaleAnim.loopType = iTween.LoopType.pingPong;
				scaleAnim.easeType = iTween.EaseType.linear;
			}
			else
			{
				scaleAnim.Resume();
			}
		}

		if(object_CompleteAwards2 != null)
		{
			TweenScaleAnimation scaleAnim = object_CompleteAwards2.GetComponent<TweenScaleAnimation>();
			if(scaleAnim == null)
			{
				scaleAnim = object_CompleteAwards2.AddComponent<TweenScaleAnimation>();
				scaleAnim.fromX = object_CompleteAwards2_localScale.x;
				scaleAnim.fromY = object_CompleteAwards2_localScale.y;
				scaleAnim.fromZ = object_CompleteAwards2_localScale.z;
				scaleAnim.toX = 521.0f;
				scaleAnim.toY = 85.0f;
				scaleAnim.toZ = 1.0f;
				scaleAnim.time = 0.6f;
				scaleAnim.delay = 0.0f;
				scaleAnim.loopType = iTween.LoopType.pingPong;
				scaleAnim.easeType = iTween.EaseType.linear;
			}
			else
			{
				scaleAnim.Resume();
			}
		}
	}

	//*****************************************
	//Mission panel オブジェクト.
	//*****************************************
	private void MissionPanelObOb()
	{
		if(0 < nextPanelNo)
		{
			// Pulses the next panel between its saved scale and 1.04 every 0.5 seconds. It is
			// resumed with iTween.Resume because StopTween pauses it with iTween.Pause.
			TweenScaleAnimation scaleAnim = objectPanel[nextPanelNo].GetComponent<TweenScaleAnimation>();
			if(scaleAnim == null)
			{
				scaleAnim = objectPanel[nextPanelNo].AddComponent<TweenScaleAnimation>();
				scaleAnim.fromX = object_Panel_localScale.x;
				scaleAnim.fromY = object_Panel_localScale.y;
				scaleAnim.fromZ = object_Panel_localScale.z;
				scaleAnim.toX = 1.04f;
				scaleAnim.toY = 1.04f;
				scaleAnim.toZ = 1.0f;
				scaleAnim.time = 0.5f;
				scaleAnim.delay = 0.0f;
				scaleAnim.loopType = iTween.LoopType.pingPong;
				scaleAnim.easeType = iTween.EaseType.linear;
			}
			else
			{
				// Runs after the pulse so the panel that was just chosen is also the one given the
				// guidance mask.
				iTween.Resume(scaleAnim.gameObject);
			}

			SetMissionButtonGuidance();
		}
	}

	//===============================================
	// 最初からチャレンジを作成する.
	//===============================================
	private void InitialNewChallenge()
	{
		GameObject loadObject = null;

		// Instantiates new copies of the level's prefabs on every call. StartScene's first normal
		// frame, StartClearAction (without inner) and StartCompleteAction each rebuild the board
		// this way.
		level = CheckLevel();
		if(level == LEVEL.ROOKIE) {
			//コンプリートアワーズ1.
			object_CompleteAwards1 = Instantiate(Resources.Load("Tutorial2/CompleteAwards1")) as GameObject;
			object_CompleteAwards1.transform.parent = objectsBase.transform;
			object_CompleteAwards1_localScale = object_CompleteAwards1.transform.localScale;

			//Windowスタート1.
			object_Window_Start1 = Instantiate(Resources.Load("Tutorial2/Window_Start1")) as GameObject;
			object_Window_Start1.transform.parent = objectsStart.transform;

			//背景（初級）.
			object_BG_Rookie = Instantiate(Resources.Load("Tutorial2/BG_Rookie")) as GameObject;
			object_BG_Rookie.transform.parent = objectsBase.transform;

			//ファーストパネル.
			object_First_Panels = Instantiate(Resources.Load("Tutorial2/First_Panels")) as GameObject;
			loadObject = object_First_Panels;

			//バーチャレンジ（初級）.
			object_Bar_Challenge_Rookie = Instantiate(Resources.Load("Tutorial2/Bar_Challenge_Rookie")) as GameObject;
			object_Bar_Challenge_Rookie.transform.parent = objectsNormal.transform;
			barChallenge = object_Bar_Challenge_Rookie;

			//アシスタントメッセージ（初級）.
			object_AssistantMessage_Rookie = Instantiate(Resources.Load("Tutorial2/AssistantMessage_Rookie")) as GameObject;
			object_AssistantMessage_Rookie.transform.parent = objectsStart.transform.FindChild("Assistant");
		}
		else if(level == LEVEL.YOUNG) {

			//コンプリートアワーズ2.
			object_CompleteAwards2 = Instantiate(Resources.Load("Tutorial2/CompleteAwards2")) as GameObject;
			object_CompleteAwards2.transform.parent = objectsBase.transform;
			object_CompleteAwards2_localScale = object_CompleteAwards2.transform.localScale;

			//Windowスタート2.
			GameObject object_Window_Start2 = Instantiate(Resources.Load("Tutorial2/Window_Start2")) as GameObject;
			object_Window_Start2.transform.parent = objectsStart.transform;

			//背景（中級）.
			GameObject object_BG_Young = Instantiate(Resources.Load("Tutorial2/BG_Young")) as GameObject;
			object_BG_Young.transform.parent = objectsBase.transform;

			//セカンドパネル.
			loadObject = Instantiate(Resources.Load("Tutorial2/Second_Panels")) as GameObject;

			// パネルにイベントを設定.
			for(int i = 1; i <= 9; ++i) {
				// The YOUNG board reuses the same nine buttons. Method names shifted by nine make
				// them open missions 10..18.
				buttonPanel[i].GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
				buttonPanel[i].GetComponent<LabelButton>().methodToInvoke = "OnClick_Panel" + (i + 9);
			}

			// バーチャレンジ.
			barChallenge = Instantiate(Resources.Load("Tutorial2/Bar_Challenge_Young")) as GameObject;
			barChallenge.transform.parent = objectsNormal.transform;

			// アシスタント画像設定
			Transform rect;
			objectsInfo.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
			objectsNormal.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
			objectsStart.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
			GameObject assistant0 = Instantiate(Resources.Load("Tutorial2/Assistant_Young")) as GameObject;
			assistant0.transform.parent = objectsInfo.transform.FindChild("Assistant");
			rect = objectsInfo.transform.FindChild("Assistant").FindChild("Image_Assistant");
			assistant0.transform.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, rect.localPosition.z);

			GameObject assistant1 = Instantiate(Resources.Load("Tutorial2/Assistant_Young")) as GameObject;
			assistant1.transform.parent = objectsNormal.transform.FindChild("Assistant");
			rect = objectsNormal.transform.FindChild("Assistant").FindChild("Image_Assistant");
			assistant1.transform.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, rect.localPosition.z);
			// Scales the YOUNG assistant evenly so its height matches the image it replaces. For
			// example, a target y scale of 200 and a prefab y of 100 give scale1 = 2 on every
			// axis.
			float scale1 = rect.localScale.y / assistant1.transform.localScale.y;
			assistant1.transform.localScale = new Vector3(assistant1.transform.localScale.x * scale1, assistant1.transform.localScale.y * scale1, assistant1.transform.localScale.z * scale1);

			GameObject assistant2 = Instantiate(Resources.Load("Tutorial2/Assistant_Young")) as GameObject;
			assistant2.transform.parent = objectsStart.transform.FindChild("Assistant");
			rect = objectsStart.transform.FindChild("Assistant").FindChild("Image_Assistant");
			assistant2.transform.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, rect.localPosition.z);

			// アシスタントメッセージ.
			GameObject assistantMessage0 = Instantiate(Resources.Load("Tutorial2/AssistantMessage_Young")) as GameObject;
			assistantMessage0.transform.parent = objectsStart.transform.FindChild("Assistant");
		}

		loadObject.transform.parent = objectsBase.transform;
		// The shared objectPanel slots now point to the new board, so later code addresses panels
		// only through these nine entries.
		for(int i = 1; i <= 9; ++i) {
			objectPanel[i] = loadObject.transform.FindChild("T2_Panel" + i).gameObject;
		}

		// パネル１のスケールを保存.
		object_Panel_localScale = objectPanel[1].transform.localScale;

		//各種オブジェクト表示状態調整.
		if(isLevelUp) {
			object_BG_Rookie.SetActiveRecursively(false);
			object_CompleteAwards1.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren(object_First_Panels, false);
			object_First_Panels.SetActiveRecursively(false);
			object_AssistantMessage_Rookie.SetActiveRecursively(false);
			object_Bar_Challenge_Rookie.SetActiveRecursively(false);
			object_Window_Start1.SetActiveRecursively(false);
		}

		//チャレンジ情報用Window調整.
		Transform trans;
		// Fixed positions for the mission window (y 118) and award window (y -150) on the info
		// screen.
		trans = objectsInfo.transform.FindChild("T2_Window_Mission");
		trans.localPosition = new Vector3(trans.localPosition.x, 118, trans.localPosition.z);
		trans = objectsInfo.transform.FindChild("T2_Window_Awards");
		trans.localPosition = new Vector3(trans.localPosition.x, -150, trans.localPosition.z);

		// Hides the scene's built-in start window, background and panels, which the instantiated
		// prefabs replace.
		objectsStart.transform.FindChild("T2_Window_Start").gameObject.SetActiveRecursively(false);
		objectsBase.transform.FindChild("BG").gameObject.SetActiveRecursively(false);
		objectsBase.transform.FindChild("Panels").gameObject.SetActiveRecursively(false);
		// ボタン表示調整.
		trans = objectsStart.transform.FindChild("TouchScreen");
		trans.localPosition = new Vector3(trans.localPosition.x, 10, trans.localPosition.z);
		objectsNormal.transform.FindChild("T2_Bar_Challenge").gameObject.SetActiveRecursively(false);
		// Hides the old window graphics by disabling their renderers and adds new mission and
		// reward boxes on top, leaving their child labels in use.
		objectsInfo.transform.FindChild("T2_Window_Mission").renderer.enabled = false;
		var awardWindow1 = Instantiate(Resources.Load("Tutorial2/mission_box2")) as GameObject;
		awardWindow1.transform.parent = objectsInfo.transform;
		objectsInfo.transform.FindChild("T2_Window_Awards").renderer.enabled = false;
		var awardWindow2 = Instantiate(Resources.Load("Tutorial2/reward_box2")) as GameObject;
		awardWindow2.transform.parent = objectsInfo.transform;

		// 閉じるボタン.
		GameObject closeButton = Instantiate(Resources.Load("Tutorial2/Button_Close")) as GameObject;
		// A new close button calls OnClick_Close by name. A child named exactly Button_Close is
		// then destroyed so only one remains.
		closeButton.transform.parent = objectsNormal.transform.FindChild("Buttons");
		closeButton.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		closeButton.GetComponent<LabelButton>().methodToInvoke = "OnClick_Close";
		if(objectsNormal.transform.FindChild("Buttons").FindChild("Button_Close") != null)
			DestroyObject(objectsNormal.transform.FindChild("Buttons").FindChild("Button_Close").gameObject);

		// ミッション情報用Window.
		GameObject closeButton2 = Instantiate(Resources.Load("Tutorial2/Button_Close")) as GameObject;
		closeButton2.transform.parent = objectsInfo.transform;
		closeButton2.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		closeButton2.GetComponent<LabelButton>().methodToInvoke = "OnClickChallengeBackButton";
		if(objectsInfo.transform.FindChild("Button_Close") != null)
			DestroyObject(objectsInfo.transform.FindChild("Button_Close").gameObject);

		// チャレンジボタン.
		GameObject buttonChallenge2 = Instantiate(Resources.Load("Tutorial2/Button_Challenge")) as GameObject;
		buttonChallenge2.transform.parent = objectsInfo.transform;
		buttonChallenge2.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		if(objectsInfo.transform.FindChild("Button_Challenge") != null)
			DestroyObject(objectsInfo.transform.FindChild("Button_Challenge").gameObject);

		// Repoints the field to the new button, so OpenMissionInfo shows or hides this one.
		buttonChallenge = buttonChallenge2.GetComponent<LabelButton>();

		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Label_MissionClear").GetComponent<Label>().textId = "C_TUTORIAL2_LABEL_CHALLENGE_CLEAR";
		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Label_MissionComplete").GetComponent<Label>().textId = "C_TUTORIAL2_LABEL_CHALLENGE_COMPLETE";
	}

	//===============================================
	// フェード処理.
	//===============================================
	private void ProcFade()
	{
		float dt = Time.deltaTime;

		switch(fadeStep) {
		case FADE_STEP.START:
			// Frame 0 collapses both bars to zero height at y = ±320 and puts them on this
			// object's layer, so they draw with the rest of the screen.
			if(action_cnt == 0) {

				objectMask.transform.localScale = new Vector3(SCREEN_W, 0, 1);
				objectMask2.transform.localScale = new Vector3(SCREEN_W, 0, 1);
				objectMask.transform.position = new Vector3(0, SCREEN_H / 2f, objectMask.transform.position.z);
				objectMask2.transform.position = new Vector3(0, -SCREEN_H / 2f, objectMask2.transform.position.z);

				objectMask.layer = gameObject.layer;
				objectMask2.layer = gameObject.layer;

				wait = 0.0f;
			}
			else {
				wait += dt;
				if(wait >= FADE_START_WAIT) {

					// When time is up, the top bar becomes one full-screen quad centred at 0 and
					// the bottom bar is hidden, so only objectMask remains for the START step to
					// fade.
					objectMask.transform.position = new Vector3(0, 0, objectMask.transform.position.z);
					objectMask.transform.localScale = new Vector3(SCREEN_W, SCREEN_H, 1);
					GameStateManager.DeactivateChildren(objectMask2, false);
					objectMask2.SetActiveRecursively(false);

					fadeStep = FADE_STEP.END;
					action_cnt = 0;

					break;
				}
				else {

					// Height grows linearly. At wait 0.3 of 0.6, each bar is 320 high.
					float newScaleY = SCREEN_H*(wait/FADE_START_WAIT);
					objectMask.transform.localScale = new Vector3(960, newScaleY, 1);
					objectMask2.transform.localScale = new Vector3(960, newScaleY, 1);
				}
			}
			++action_cnt;
			break;

		case FADE_STEP.END:
			// END is reached one frame after the bars close. Clearing isFade lets Update run the
			// mode's START setup on the next frame.
			isFade = false;
			break;
		}
	}

	//===============================================
	// 通常処理.
	//===============================================
	private void ProcNormal()
	{
		float dt = Time.deltaTime;

		switch(actionStep) {
		case STEP.START:
			// The setup frame builds the board, then puts either the start window or the normal
			// overlay on this object's layer. The panel buttons stay hidden while the curtain is
			// still dark.
			if(action_cnt == 0) {

				//============
				//チャレンジ.
				//============
				InitialNewChallenge();
				SetupPanel();

				Utility.SetLayerRecursively(objectsBase, gameObject.layer);
				if(isStart) {
					GameStateManager.DeactivateChildren(objctTouchScreen2, false);
					objctTouchScreen2.SetActiveRecursively(false);
					Utility.SetLayerRecursively(objectsStart, gameObject.layer);
				}
				else {
					GameStateManager.DeactivateChildren(panelButtons.gameObject, false);
					panelButtons.gameObject.SetActiveRecursively(false);
					Utility.SetLayerRecursively(objectsNormal, gameObject.layer);
				}

				wait = 0.0f;

			}
			else {

				wait += dt;
				// After START_WAIT the curtain is gone and the buttons are enabled. The start
				// window goes to STEP1, where it waits for a tap, and the board goes to STEP2.
				if(wait >= START_WAIT) {

					GameStateManager.DeactivateChildren(objectMask, false);
					GameStateManager.DeactivateChildren(panelButtons.gameObject, true);
					objectMask.SetActiveRecursively(false);
					panelButtons.gameObject.SetActiveRecursively(true);

					actionStep = (isStart == true ? STEP.STEP1 : STEP.STEP2);
					action_cnt = 0;

					break;
				}
				else {

					Color col = objectMask.renderer.material.color;
					// Alpha falls linearly from 1 to 0. At wait 0.25 of 0.5 it is 0.5.
					col.a = (START_WAIT - wait) / START_WAIT;
					objectMask.renderer.material.color = col;
				}
			}
			++action_cnt;
			break;

		case STEP.STEP1:

			// Blinking prompt: visible for the first half of each 2-second cycle. Resetting
			// action_cnt at the end restarts the cycle. Only OnClickScreenButton moves past this
			// step.
			if(action_cnt == 0) {

				GameStateManager.DeactivateChildren(objctTouchScreen2, true);
				objctTouchScreen2.SetActiveRecursively(true);

				wait = 0;

			}
			else {

				wait += dt;
				if(wait >= STEP4_WAIT) {
					action_cnt = 0;
					break;
				}
				else {

					GameStateManager.DeactivateChildren(objctTouchScreen2, (wait < STEP4_WAIT / 2.0f));
					objctTouchScreen2.SetActiveRecursively((wait < STEP4_WAIT / 2.0f));
				}
			}
			++action_cnt;
			break;

		case STEP.STEP2:
			// Refreshes the panels once, then stays in STEP2. From there on the player uses the
			// panel buttons, which call OpenMissionInfo.
			if(action_cnt == 0) {

				UserData userData = GameStateManager.UserData.Value;
				SetupPanel();

			}
			++action_cnt;
			break;

		case STEP.STEP3:
			++action_cnt;
			break;
		case STEP.STEP4:
			++action_cnt;
			break;

		case STEP.STEP5:
			++action_cnt;
			break;

		case STEP.END:
			++action_cnt;
			break;

		}
	}

	// 達成状況をサーバに保存
	private void SaveTeamEstablished()
	{
		new Network.MessageSaveTeamEstablished(CallbackSaveTeamEstablished).Send();
	}

	// 達成状況をサーバに保存完了コールバック
	private bool CallbackSaveTeamEstablished(Network.Message message)
	{
		if(!message.IsSuccess) {
			return false;
		}

		Network.MessageSaveTeamEstablished msg = (Network.MessageSaveTeamEstablished)message;
		GameStateManager.UpdateUserAndTutorial2Data(msg.UserData);

		if(GameStateManager.UserData.Value.tutorial2.IsClear(1)) {
			ShowFirstChallengeClearDialog();
		}
		actionStep = STEP.END;
		action_cnt = 0;
		return true;
	}

	// 初回クリア処理
	private void ShowFirstChallengeClearDialog()
	{
		string message = TextDataManager.Change("C_CHALLENGE_GUIDANCE_MESSAGE");
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (_dialog, _result) => 
			{
				// クリア演出再開
				StartClearAction(1, callback, true);
			});
	}

	// パネル状態の設定.
	private void SetupPanel()
	{
		// ROOKIE panel i is shown only while status bit i-1 is clear. For example, status 5
		// (binary 101) hides panels 1 and 3, and nextPanelNo becomes 2.
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null) {

			int status = userData.tutorial2.status;
			nextPanelNo = 0;

			for(int i = 1; i <= 9; ++i) {

				if(level == LEVEL.ROOKIE) {
					bool bActive = (status & (1 << (i - 1))) == 0;
					GameStateManager.DeactivateChildren(objectPanel[i], bActive);
					objectPanel[i].SetActiveRecursively(bActive);

					// The loop only touches panels at ROOKIE level. On the YOUNG board nextPanelNo
					// stays 0, so no pulse or guidance is set.
					if(nextPanelNo == 0 && bActive == true) {
						nextPanelNo = i;
					}
				}
			}

		}
		
		// Called even without user data. MissionPanelObOb then only acts if an earlier pass left
		// nextPanelNo above 0.
		MissionPanelObOb();

	}

	// ミッション概要を開く.
	private void OpenMissionInfo(int _no)
	{
		GameStateManager.TalkingDataEvent("Tutorial_Challenge", "ChallengeID" + _no, _no);

		// Opening any mission ends the guidance, removing the mask and moving the guided panel
		// back to z 0.
		if(bGuidance) {
			//誘導リセット.
			tm.ResetMask();
			if(nextPanelNo > 0) {
				objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
			}
			bGuidance = false;
		}

		GameStateManager.DeactivateChildren(objectsNormal, false);
		objectsNormal.SetActiveRecursively(false);

		selectMissionNo = _no;

		// The dimming backdrop is placed 0.1 behind the info window in world z. While it is active
		// SetMissionButtonGuidance does nothing.
		objectMask2.transform.localScale = new Vector3(SCREEN_W, SCREEN_H, 1);
		objectMask2.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.3f);
		objectMask2.transform.position = objectsInfo.transform.position + new Vector3(0.0f, 0.0f, 0.1f);
		GameStateManager.DeactivateChildren(objectMask2, true);
		objectMask2.SetActiveRecursively(true);

		ChallengeEventData missionData = null;
		ChallengeData awardData = null;

		// ROOKIE reads mission _no from event set 1. YOUNG reads set 2 with the number moved back
		// into 1..9, so mission 12 reads entry 3.
		if(level == LEVEL.ROOKIE) {
			missionData = ChallengeEventDataManager.GetEvent(1, selectMissionNo);
			awardData = ChallengeDataManager.GetEvent(1);
		}
		else if(level == LEVEL.YOUNG) {
			missionData = ChallengeEventDataManager.GetEvent(2, selectMissionNo - 9);
			awardData = ChallengeDataManager.GetEvent(2);
		}

		labelAwardName1.Text = missionData.award_name;
		labelAwardName2.Text = awardData.award_name;
		//報酬アイコン画像.
		{
			ItemData itemData = null;

			// The icon fields are parsed as item ids. An id with no item data leaves the previous
			// texture in place.
			itemData = ItemDataManager.Get(int.Parse(missionData.icon));
			if(itemData != null) {
				imageAward1.renderer.material.mainTexture = itemData.LoadIcon();
			}
			itemData = ItemDataManager.Get(int.Parse(awardData.icon));
			if(itemData != null) {
				imageAward2.renderer.material.mainTexture = itemData.LoadIcon();
			}
			// Unloads the current asset bundle once both icons have been loaded.
			AssetBundleLoader.UnLoadCurrentAssetBundle();
		}

		labelMissionName.Text = missionData.name;
		labelMissionInfo.Text = missionData.description;

		GameStateManager.DeactivateChildren(objectsInfo, true);
		objectsInfo.SetActiveRecursively(true);

		// チャレンジボタン.
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null) {
			int status = userData.tutorial2.status;
			// The challenge button appears only while the mission's bit in status is clear. For
			// missions 10..18 this tests bits 9..17.
			GameStateManager.DeactivateChildren(buttonChallenge.gameObject, (status & (1 << (selectMissionNo - 1))) == 0);
			buttonChallenge.gameObject.SetActiveRecursively((status & (1 << (selectMissionNo - 1))) == 0);

		}

		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Img_Award2").gameObject.SetActiveRecursively(false);
		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Label_Award2").gameObject.SetActiveRecursively(false);
		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Label_AwardName2").gameObject.SetActiveRecursively(false);
		objectsInfo.transform.FindChild("T2_Window_Awards").FindChild("Label_MissionComplete").gameObject.SetActiveRecursively(false);

		// アシスタント非表示.
		if(level == LEVEL.YOUNG) {
			objectsInfo.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
		}

		// 後から作ったUIはlayer更新されないものもあるので必要なやつは念のためlayer更新
		if(objectsInfo.layer != gameObject.layer) {
			Utility.SetLayerRecursively(objectsInfo, gameObject.layer);
		}

		Resources.UnloadUnusedAssets();

	}

	//===============================================
	// クリア演出処理.
	//===============================================
	private void ProcClearAction()
	{
		float dt = Time.deltaTime;

		switch(actionStep) {
		case STEP.START:
			// Puts the board and the clear overlay on this object's layer, then fades the black
			// curtain over START_WAIT as in normal mode.
			if(action_cnt == 0) {

				Utility.SetLayerRecursively(objectsBase, gameObject.layer);
				Utility.SetLayerRecursively(objectsClear, gameObject.layer);

				wait = 0.0f;
			}
			else {
				wait += dt;
				if(wait >= START_WAIT) {

					GameStateManager.DeactivateChildren(objectMask, false);
					objectMask.SetActiveRecursively(false);

					actionStep = STEP.STEP1;
					action_cnt = 0;

					break;
				}
				else {

					Color col = objectMask.renderer.material.color;
					col.a = (START_WAIT - wait) / START_WAIT;
					objectMask.renderer.material.color = col;
				}
			}
			++action_cnt;
			break;

		case STEP.STEP1:

			if(action_cnt == 0) {
				
				rotZ = 0.0f;
				
				// Starts the ball along the path named Path_Ball plus the panel number, linear
				// over STEP1_WAIT, without turning it to face the path.
				iTween.MoveTo(objectBall, iTween.Hash(
					"path", iTweenPath.GetPath("Path_Ball" + clear_no),
					"time", STEP1_WAIT,
					"easeType", iTween.EaseType.linear,
					"movetopath", false,
					"orienttopath", false
				));

				wait = 0.0f;
			}
			else {
				wait += dt;
				if(wait >= STEP1_WAIT) {
					actionStep = STEP.STEP2;
					action_cnt = 0;
					break;
				}
				else {
					// Scale falls from 1 at wait 0 to (0.4 - 0.32) / 0.4 = 0.2 at the end.
					float scale = (STEP1_WAIT - wait * 0.8f) / STEP1_WAIT;
					objectBall.transform.localScale = new Vector3(scale, scale, 1.0f);
					objectBall.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotZ);
					// At 1440 degrees per second a single subtraction keeps the angle below 360,
					// as long as a frame adds less than 360 degrees.
					rotZ += 1440.0f * dt;
					if(rotZ >= 360.0f) {
						rotZ -= 360.0f;
					}
					
					objectBall2.transform.localScale = objectBall.transform.localScale;
					objectBall2.transform.localRotation = objectBall.transform.localRotation;
					// The second ball copies the first one's scale and rotation. It is offset by
					// -50 times scale on x and y, so it moves closer to the first ball as both
					// shrink.
					objectBall2.transform.position = objectBall.transform.position + new Vector3(-50.0f * scale, -50.0f * scale, 1.0f);
				}
			}
			++action_cnt;
			break;

		case STEP.STEP2:
			if(action_cnt == 0) {

				// Frame 0 hides the cleared panel, shows the crash image 0.1 behind the ball at
				// scale 0.6, and starts the break prefab. The break prefab's callback destroys it.
				GameStateManager.DeactivateChildren(objectPanel[clear_no], false);
				GameStateManager.DeactivateChildren(objectBall2, false);

				objectPanel[clear_no].SetActiveRecursively(false);
				objectBall2.SetActiveRecursively(false);

				// clearパネル表示.
				objectCrash.transform.position = objectBall.transform.position + new Vector3(0.0f, 0.0f, 0.1f);
				float scale = CRASH_DEFAULT_SCALE;
				objectCrash.transform.localScale = new Vector3(scale, scale, 1.0f);
				GameStateManager.DeactivateChildren(objectCrash, true);
				objectCrash.SetActiveRecursively(true);

				// パネル破片作成.
				objectPanelBreak = Instantiate(prefabPanelBreak, objectCrash.transform.position, Quaternion.identity) as T2_PanelBreak;
				// Parented under this object and moved to this object's position. Its StartAction
				// receives the crash object and CallBackPnaelBreak.
				if(objectPanelBreak != null) {
					objectPanelBreak.gameObject.transform.parent = this.transform;
					objectPanelBreak.gameObject.transform.position = this.transform.position;
					objectPanelBreak.StartAction(objectCrash, CallBackPnaelBreak);
				}

				wait = 0.0f;
			}
			else {
				wait += dt;
				if(wait >= STEP2_WAIT) {

					GameStateManager.DeactivateChildren(objectBall, false);
					GameStateManager.DeactivateChildren(objectBall2, false);
					GameStateManager.DeactivateChildren(objectCrash, false);

					objectBall.SetActiveRecursively(false);
					objectBall2.SetActiveRecursively(false);
					objectCrash.SetActiveRecursively(false);

					// The step waits until CallBackPnaelBreak has nulled the break object. Until
					// then the hiding above simply repeats each frame.
					if(objectPanelBreak == null) {
						actionStep = STEP.STEP3;
						action_cnt = 0;
						break;
					}

				}
				else {
					// ボールα変化.
					{
						Color col = imageBall.renderer.material.color;
						// The ball fades from BALL_DEFAULT_ALPHA (0.3) to 0, and the second ball
						// uses 70% of that.
						col.a = (STEP2_WAIT - wait) / STEP2_WAIT * BALL_DEFAULT_ALPHA;
						imageBall.renderer.material.color = col;

						col.a *= 0.7f;
						imageBall2.renderer.material.color = col;
					}
					// Crashα変化.
					if(action_cnt > 1) {
						// Starts on the third frame of the step. Crash alpha falls from 1 to 0
						// while the following lines grow its scale.
						Color col = imageCrash.renderer.material.color;
						col.a = (STEP2_WAIT - wait) / STEP2_WAIT * CRASH_DEFAULT_ALPHA;
						imageCrash.renderer.material.color = col;

						// At wait 0.15 of 0.3 the scale is 0.6 + 0.5 * 0.8 = 1.0.
						float scale = CRASH_DEFAULT_SCALE + ((wait / STEP2_WAIT) * CRASH_SUB_SCALE);
						objectCrash.transform.localScale = new Vector3(scale, scale, 1.0f);
					}
				}
			}
			++action_cnt;
			break;

		case STEP.STEP3:
			if(action_cnt == 0) {

				// A faint orange overlay (alpha 0.1) behind the mission-clear banner, which sits
				// 50 units in front in z. The banner's callback moves to STEP4.
				objectMask.renderer.material.color = new Color(1.0f, 0.4f, 0.0f, 0.1f);
				GameStateManager.DeactivateChildren(objectMask, true);
				objectMask.SetActiveRecursively(true);

				objectMissionClear = Instantiate(prefabMissionClear) as T2_MissionClear;
				if(objectMissionClear != null) {
					objectMissionClear.gameObject.transform.parent = this.transform;
					objectMissionClear.gameObject.transform.position = this.transform.position + new Vector3(0.0f, 0.0f, -50.0f);
					objectMissionClear.StartAction(CallBackMissionClear);
				}

				wait = 0.0f;
			}
			++action_cnt;
			break;

		case STEP.STEP4:
			if(action_cnt == 0) {

				wait = 0.0f;

				GameStateManager.DeactivateChildren(objctTouchScreen, false);
				objctTouchScreen.SetActiveRecursively(false);
			}
			else {

				wait += dt;
				if(wait >= STEP4_WAIT) {
					action_cnt = 0;
					break;
				}
				else {
					// Prompt visible only after the first second of each 2-second cycle. A tap in
					// OnClickScreenButton moves to STEP5.
					GameStateManager.DeactivateChildren(objctTouchScreen, (wait > STEP4_WAIT / 2.0f));
					objctTouchScreen.SetActiveRecursively((wait > STEP4_WAIT / 2.0f));
				}
			}
			++action_cnt;
			break;

		case STEP.STEP5:
			// Always entered with action_cnt 0. It hides the prompt, starts the award dialogs and
			// returns before the frame count increases, so STEP6 runs its setup on the next frame.
			if(action_cnt == 0) {
				wait = 0.0f;

				// タッチスクリーン非表示.
				GameStateManager.DeactivateChildren(objctTouchScreen, false);
				objctTouchScreen.SetActiveRecursively(false);

				// クリア報酬表示.
				StartShowClearAwards();

				actionStep = STEP.STEP6;
				action_cnt = 0;
				return;
			}

			{
				wait += dt;
			}
			++action_cnt;
			break;

		case STEP.STEP6:
			// Idles while the award dialogs run. The save response after the last dialog moves the
			// step to END or hands over to the complete sequence.
			if(action_cnt == 0) {
				wait = 0.0f;
			}
			else {
				wait += dt;

			}
			++action_cnt;
			break;

		case STEP.END:
			if(action_cnt == 0) {

				// Pauses the panel pulse before ChangeNormal restores the board and starts the
				// pulse for the new next panel.
				StopTween();
				ChangeNormal();

			}
			++action_cnt;
			break;

		}
	}
	// 通常アクションに戻す.
	private void ChangeNormal()
	{
		// Only acts while a clear action is running. actionStep stays END, so ProcNormal then just
		// counts frames while the board and its buttons are live.
		if(isClearAction) {
			isNormal = true;
			isClearAction = false;

			if(objectMissionClear != null) {
				Destroy(objectMissionClear.gameObject);
				objectMissionClear = null;
			}

			GameStateManager.DeactivateChildren(objectMask, false);
			GameStateManager.DeactivateChildren(objectsClear, false);
			GameStateManager.DeactivateChildren(objectsNormal, true);
			objectMask.SetActiveRecursively(false);
			objectsClear.SetActiveRecursively(false);
			objectsNormal.SetActiveRecursively(true);

			if(level == LEVEL.YOUNG) {
				objectsNormal.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
			}

			// Resumes the award pulse, pauses the old next panel, then recomputes nextPanelNo and
			// pulses and guides the new one. SetupPanel has to run after StopTween for this.
			CompleteAwardsObOb();
			StopTween();
			SetupPanel();
			GameStateManager.DeactivateChildren(panelButtons.gameObject, true);
			panelButtons.gameObject.SetActiveRecursively(true);

			Utility.SetLayerRecursively(objectsNormal, gameObject.layer);
		}
	}

	// 破片が割れきったら.
	private void CallBackPnaelBreak(int _result)
	{

		// 作成したオブジェクト破棄.
		if(objectPanelBreak != null) {
			// Called by the break prefab when the shards have finished. Nulling the field is what
			// lets STEP2 advance.
			Destroy(objectPanelBreak.gameObject);
			objectPanelBreak = null;
		}
	}

	// ミッションクリア完了したら.
	private void CallBackMissionClear(int _result)
	{
		// Called by the mission-clear banner. action_cnt 0 makes STEP4 start a fresh blink cycle.
		actionStep = STEP.STEP4;
		action_cnt = 0;
	}

	// クリア完了報酬を表示開始.
	private void StartShowClearAwards()
	{

		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		if(level == LEVEL.ROOKIE) {
			// Clear awards for the panel from set 1 at ROOKIE and set 2 at YOUNG, using clear_no
			// in 1..9 for both.
			missionAward = ChallengeEventAwardDataManager.GetAwards(1, clear_no);
		}
		else if(level == LEVEL.YOUNG) {
			missionAward = ChallengeEventAwardDataManager.GetAwards(2, clear_no);
		}

		award_index = 0;

		ShowClearAward();

	}

	// クリア報酬を表示.
	private void ShowClearAward()
	{
		string itemName = string.Empty;
		string itemImage = string.Empty;
		// The text shows friend points as the name, a space, the count and 点. Other items show as
		// name x count, so an item with cnt 3 reads "name x3". The icon code is appended when the
		// item exists.
		ItemData itemData = ItemDataManager.Get(missionAward[award_index].item_id);
		if(itemData != null) {
			itemName = itemData.name;
			if(itemData.category_id == ItemCategoryId.FRIEND_POINT) {
				itemName = itemName + " " + missionAward[award_index].cnt + "点";
			}
			else {
				itemName = itemName + " x" + missionAward[award_index].cnt;
			}
			itemImage = string.Format("{0}{1}{2}", SystemDialog.CODE_ITEM_IMAGE_START, itemData.id, SystemDialog.CODE_ITEM_IMAGE_END);
		}

		string message;
		// The first award uses the 2A text and each later one the 2B text.
		if(award_index == 0) {
			message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_CLEAR_AWARD_2A"), itemName);
		}
		else {
			message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_CLEAR_AWARD_2B"), itemName);
		}

		message += itemImage;

		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(message, SystemDialog.AppearanceType.Present, SystemDialog.ButtonType.Ok, (_dialog, _result) => 
			{
				// Each OK opens the next award dialog. After the last one, the clear is recorded
				// and saved.
				award_index += 1;

				if(award_index >= missionAward.Length) {
					UserData userData = GameStateManager.UserData.Value;
					if(userData != null) {
						// クリアフラグ更新.
						userData.tutorial2.effect_status |= (1 << ((clear_no - 1) & (32 - 1)));
						// Marks this panel's clear effect as shown. clear_no 3 sets bit 2 (value
						// 4). Any extra panels from clearBits are added too, and clearBits is
						// cleared so they are applied once.
						if(clearBits != 0) {
							userData.tutorial2.effect_status |= clearBits;
							clearBits = 0;
						}

						new Network.MessageSaveUser(
							(Network.Message msg) => 
							{
								if(msg.IsSuccess) {
									// When the complete sequence is due, the clear banner is
									// destroyed and control passes to ProcCompleteAction with
									// isCleared set, which skips a second curtain fade. Otherwise
									// the clear action ends at END.
									if(isComplete) {
										if(objectMissionClear != null) {
											Destroy(objectMissionClear.gameObject);
											objectMissionClear = null;
										}
										actionStep = STEP.START;
										isCleared = true;
										isClearAction = false;
									}
									else {
										actionStep = STEP.END;
									}
									action_cnt = 0;
									return true;
								}
								return false;
							}, userData, CallBackError).Send();
					}
				}
				else {
					ShowClearAward();
				}
			});


	}

	//===============================================
	// 完了処理処理.
	//===============================================
	private void ProcCompleteAction()
	{
		float dt = Time.deltaTime;

		switch(actionStep) {
		case STEP.START:
			if(action_cnt == 0) {
				Utility.SetLayerRecursively(objectsBase, gameObject.layer);
				wait = 0.0f;
				DebugTool.Log(objectMask.active);
				// After a clear action the mask is hidden at once and STEP1 begins next frame. The
				// break skips the frame increment, so STEP1 starts at action_cnt 0.
				if(isCleared) {
					GameStateManager.DeactivateChildren(objectMask, false);
					objectMask.SetActiveRecursively(false);
					actionStep = STEP.STEP1;
					action_cnt = 0;
					break;
				}
			}
			else {
				wait += dt;
				// Without a preceding clear action, the curtain fades over START_WAIT as in the
				// other modes.
				if(wait >= START_WAIT) {

					GameStateManager.DeactivateChildren(objectMask, false);
					objectMask.SetActiveRecursively(false);

					actionStep = STEP.STEP1;
					action_cnt = 0;

					break;
				}
				else {

					Color col = objectMask.renderer.material.color;
					col.a = (START_WAIT - wait) / START_WAIT;
					objectMask.renderer.material.color = col;
				}
			}
			++action_cnt;
			break;

		case STEP.STEP1:

			if(action_cnt == 0) {

				wait = 0.0f;

				// クリア図表示.
				objectMissionComplete = Instantiate(prefabMissionComplete) as T2_MissionComplete;
				// The completion banner is parented here, 2 units in front in z. Its callback
				// moves to STEP2.
				if(objectMissionComplete != null) {
					objectMissionComplete.gameObject.transform.parent = this.transform;
					objectMissionComplete.gameObject.transform.position = this.transform.position + new Vector3(0.0f, 0.0f, -2.0f);
					objectMissionComplete.StartAction(CallBackMissionComplete);
				}

			}
			++action_cnt;
			break;

		case STEP.STEP2:
			if(action_cnt == 0) {
				wait = 0.0f;

				// Blinking prompt over STEP6_WAIT, visible in the second half of each cycle. A tap
				// moves to STEP3.
				Utility.SetLayerRecursively(objctTouchScreen, gameObject.layer);
				GameStateManager.DeactivateChildren(objctTouchScreen, false);
				objctTouchScreen.SetActiveRecursively(false);
			}
			else {

				wait += dt;
				if(wait >= STEP6_WAIT) {
					action_cnt = 0;
					break;
				}
				else {
					GameStateManager.DeactivateChildren(objctTouchScreen, (wait > STEP6_WAIT / 2.0f));
					objctTouchScreen.SetActiveRecursively((wait > STEP6_WAIT / 2.0f));
				}
			}
			++action_cnt;
			break;

		case STEP.STEP3:
			if(action_cnt == 0) {
				wait = 0.0f;

				// タッチスクリーン非表示.
				GameStateManager.DeactivateChildren(objctTouchScreen, false);
				objctTouchScreen.SetActiveRecursively(false);

				// Starts the completion award dialogs. The last OK moves to STEP4, at YOUNG level
				// only after the user data is saved.
				StartShowCompleteAwards();
			}
			else {
				wait += dt;
			}
			++action_cnt;
			break;

		case STEP.STEP4:
			if(action_cnt == 0) {

				wait = 0.0f;
				// Shows the briefing dialogs. The last OK moves to END.
				StartShowCompleteBriefingMessage();
			}
			else {
				wait += dt;
			}
			++action_cnt;
			break;

		case STEP.END:
			if(action_cnt == 0) {

				StopTween();

				DebugTool.Log("END" + !(callback == null));

				// The ROOKIE finish clears every mode flag, so Update stops calling the
				// procedures, and sets isLevelUp so the next StartScene shows the YOUNG start
				// window.
				if(level == LEVEL.ROOKIE) {
				
					isComplete = false;
					isCleared = false;
					isFade = false;
					isNormal = false;
					isClearAction = false;
					isStart = false;
					isLevelUp = true;

					Destroy(objectMissionComplete.gameObject);
					objectMissionComplete = null;
					Resources.UnloadUnusedAssets();
					// Without a callback, the progress update and the jump to the daily screen are
					// not sent.
					if(callback != null) {
						new MessageUpdateTutorial2Progress(EndCallback, null).Send();
						GameStateManager.UserData.Value.tutorial2.progress = 2;
						callback(0);
					}
				}
				else if(callback != null) {
					callback(0);
				}
			}
			++action_cnt;
			break;

		}
	}

	// チュートリアル2終了後、デイリー画面のタスクタブへ遷移
	private bool EndCallback(Network.Message message)
	{
		// Runs when the progress-update reply arrives, whether or not it succeeded. It switches to
		// the daily scene's task tab and returns true.
		GameStateManager.GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);

		return true;
	}

	// ミッションクリアのお知らせ完了したら.
	private void CallBackMissionComplete(int _result)
	{
		// Called by the completion banner. action_cnt 0 starts the STEP2 blink cycle from its
		// setup frame.
		actionStep = STEP.STEP2;
		action_cnt = 0;
	}

	// 概要メッセージを表示開始.
	private void StartShowCompleteBriefingMessage()
	{

		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		if(level == LEVEL.ROOKIE) {
			// Adds one briefing text for the current level, then shows the list one dialog at a
			// time from index 0.
			briefingMessage.Add(TextDataManager.Change("C_TUTORIAL2_MESSAGE_BRIEFING_ROOKIE_1"));
		}
		else if(level == LEVEL.YOUNG) {
			briefingMessage.Add(TextDataManager.Change("C_TUTORIAL2_MESSAGE_BRIEFING_YOUNG_1"));
		}

		briefing_index = 0;

		ShowCompleteBriefingMessage();
	}


	// 概要メッセージを表示.
	private void ShowCompleteBriefingMessage()
	{
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog((string)briefingMessage[briefing_index], SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (_dialog, _result) => 
			{
				briefing_index += 1;
				
				// After the last OK the list is emptied and the sequence moves to END.
				if(briefingMessage.Count <= briefing_index) {
					briefingMessage.Clear();
					actionStep = STEP.END;
					action_cnt = 0;
				}
				else {
					ShowCompleteBriefingMessage();
				}
			});
	}

	// 達成報酬を表示開始.
	private void StartShowCompleteAwards()
	{

		if(nextPanelNo > 0) {
			objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, 0.0f);
		}

		if(level == LEVEL.ROOKIE) {
			// Completion awards for the whole level: set 1 at ROOKIE, set 2 at YOUNG.
			challengeAward = ChallengeAwardDataManager.GetAwards(1);
		}
		else if(level == LEVEL.YOUNG) {
			challengeAward = ChallengeAwardDataManager.GetAwards(2);
		}

		award_index = 0;

		ShowCompleteAward();

	}

	//選手獲得
	private void ShowCompleteAwardPlayer(ChallengeAwardData awardData)
	{
		int footballerId = awardData.item_id;
		// The award's item_id is used as a footballer id. The dialog shows the player's name with
		// no icon code.
		PcFootballerData footballerData = PcFootballerDataManager.Get(footballerId);
		if(footballerData != null) {
			string playerName = footballerData.name;
			string message;
			if(award_index == 0) {
				message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2A"), playerName);
			}
			else {
				message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2B"), playerName);
			}

			DialogManager manager = DialogManager.Instance;
			manager.CallAppliDialog(message, SystemDialog.AppearanceType.Present, SystemDialog.ButtonType.Ok, (_dialog, _result) => 
				{
					award_index += 1;
					
					// Same continuation as ShowCompleteAward: ROOKIE moves straight to STEP4,
					// while YOUNG saves the user first and moves on only when the save succeeds.
					if(award_index >= challengeAward.Length) {
						if(level == LEVEL.ROOKIE) {
							actionStep = STEP.STEP4;
							action_cnt = 0;
						}
						else if(level == LEVEL.YOUNG) {
							UserData userData = GameStateManager.UserData.Value;
							if(userData != null) {
								new Network.MessageSaveUser(
									(Network.Message msg) => 
									{
										if(msg.IsSuccess) {
											actionStep = STEP.STEP4;
											action_cnt = 0;
											// Calls FoxPlugin.sendLtv once the YOUNG completion
											// save succeeds.
											FoxPlugin.sendLtv(641);
											return true;
										}
										return false;
									}, userData, CallBackError).Send();
							}
						}
					}
					else {
						ShowCompleteAward();
					}
				});
		}
	}

	// 達成報酬を表示.
	private void ShowCompleteAward()
	{
		string itemName = string.Empty;
		string itemImage = string.Empty;
		// Awards with item_type 1 go to the footballer dialog, which continues the same chain
		// through award_index.
		ChallengeAwardData getItemData = challengeAward[award_index];
		//選手だった場合
		if(getItemData.item_type == 1) {
			ShowCompleteAwardPlayer(getItemData);
			return;
		}
		// The name and icon are built as in ShowClearAward, with friend points shown as a count
		// plus 点 and other items as x count.
		ItemData itemData = ItemDataManager.Get(challengeAward[award_index].item_id);
		if(itemData != null) {
			itemName = itemData.name;
			if(itemData.category_id == ItemCategoryId.FRIEND_POINT) {
				itemName = itemName + " " + challengeAward[award_index].cnt + "点";
			}
			else {
				itemName = itemName + " x" + challengeAward[award_index].cnt;
			}
			itemImage = string.Format("{0}{1}{2}", SystemDialog.CODE_ITEM_IMAGE_START, itemData.id, SystemDialog.CODE_ITEM_IMAGE_END);
		}

		string message;
		if(award_index == 0) {
			message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2A"), itemName);
		}
		else {
			message = string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2B"), itemName);
		}
		message += itemImage;

		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(message, SystemDialog.AppearanceType.Present, SystemDialog.ButtonType.Ok, (_dialog, _result) => 
			{
				award_index += 1;

				// When all completion awards have been shown, ROOKIE moves to the briefing step
				// directly. YOUNG saves the user data first and moves on only after a successful
				// save.
				if(award_index >= challengeAward.Length) {
					if(level == LEVEL.ROOKIE) {
						actionStep = STEP.STEP4;
						action_cnt = 0;
					}
					else if(level == LEVEL.YOUNG) {
						UserData userData = GameStateManager.UserData.Value;
						if(userData != null) {
							new Network.MessageSaveUser(
								(Network.Message msg) => 
								{
									if(msg.IsSuccess) {
										actionStep = STEP.STEP4;
										action_cnt = 0;
										FoxPlugin.sendLtv(641);
										return true;
									}
									return false;
								}, userData, CallBackError).Send();
						}
					}
				}
				else {
					ShowCompleteAward();
				}
			});
	}

	// 画面を連打した時の処理.
	private void OnClickScreenButton()
	{
		// Taps are ignored during the fade. Otherwise a tap only acts in the one waiting step of
		// each mode, and in any other step it is dropped.
		if(!isFade) {
			if(isClearAction) {
				// Clear mode: a tap while the prompt blinks moves on to the awards.
				if(actionStep == STEP.STEP4) {
					actionStep = STEP.STEP5;
					action_cnt = 0;
				}
			}
			else if(isComplete) {
				// Complete mode: a tap while the prompt blinks moves on to the completion awards.
				if(actionStep == STEP.STEP2) {
					actionStep = STEP.STEP3;
					action_cnt = 0;
				}
			}
			else if(isStart) {
				// Start window: a tap sets progress to 1 and saves. Only a successful reply hides
				// the start window and shows the board.
				if(actionStep == STEP.STEP1) {
					UserData userData = GameStateManager.UserData.Value;
					if(userData != null) {
						userData.tutorial2.progress = 1;

						new Network.MessageSaveUser(
							(Network.Message message) => 
							{
								if(message.IsSuccess) {
									// Clearing isStart lets SetMissionButtonGuidance act, so the
									// SetupPanel call below can guide the first panel.
									isStart = false;
									GameStateManager.DeactivateChildren(objectsStart, false);
									objectsStart.SetActiveRecursively(false);

									Utility.SetLayerRecursively(objectsNormal, gameObject.layer);
									actionStep = STEP.STEP2;
									action_cnt = 0;

									SetupPanel();

									return true;
								}
								return false;
							}, userData, CallBackError).Send();
					}

				}
			}
		}
	}
	//===============================================
	// ボタン反応.
	//===============================================
	// 概要Window表示.
	private void OnClick_Panel1()
	{
		// The LabelButtons call these handlers by method name. Handlers 10..18 are wired only by
		// the YOUNG branch of InitialNewChallenge.
		OpenMissionInfo(1);
	}
	private void OnClick_Panel2()
	{
		OpenMissionInfo(2);
	}
	private void OnClick_Panel3()
	{
		OpenMissionInfo(3);
	}
	private void OnClick_Panel4()
	{
		OpenMissionInfo(4);
	}
	private void OnClick_Panel5()
	{
		OpenMissionInfo(5);
	}
	private void OnClick_Panel6()
	{
		OpenMissionInfo(6);
	}
	private void OnClick_Panel7()
	{
		OpenMissionInfo(7);
	}
	private void OnClick_Panel8()
	{
		OpenMissionInfo(8);
	}
	private void OnClick_Panel9()
	{
		OpenMissionInfo(9);
	}
	private void OnClick_Panel10()
	{
		OpenMissionInfo(10);
	}
	private void OnClick_Panel11()
	{
		OpenMissionInfo(11);
	}
	private void OnClick_Panel12()
	{
		OpenMissionInfo(12);
	}
	private void OnClick_Panel13()
	{
		OpenMissionInfo(13);
	}
	private void OnClick_Panel14()
	{
		OpenMissionInfo(14);
	}
	private void OnClick_Panel15()
	{
		OpenMissionInfo(15);
	}
	private void OnClick_Panel16()
	{
		OpenMissionInfo(16);
	}
	private void OnClick_Panel17()
	{
		OpenMissionInfo(17);
	}
	private void OnClick_Panel18()
	{
		OpenMissionInfo(18);
	}

	private void OnClick_Close()
	{
		// In the level-up flow this object destroys itself. Otherwise the owner receives 0 through
		// the callback.
		if(isLevelUp) {
			Destroy(this.gameObject);
			Resources.UnloadUnusedAssets();
		}
		else if(callback != null) {
			callback(0);
		}
	}

	/// <summary>
	/// For example, mission 13 folds to 4, which gives the Team scene and MEMBER_CHANGE guidance.
	/// </summary>
	private void OnClickChallengeButton()
	{

		// Both tables are indexed by the mission number folded into 1..9, as for the board panels.
		// Entry 0 fills index 0, so missions 1..9 and 10..18 read entries 1..9.
		GameScene jumpScene = JUMP_LIST[((selectMissionNo - 1) % 9) + 1];
		GameStateManager.RequestChallengeGuidance = GUIDANCE_ID[((selectMissionNo - 1) % 9) + 1];

		// For a different scene, a ReturnButton in the scene handles the change when one is found.
		// Otherwise the change goes through the menu bar.
		if(GameStateManager.Scene != jumpScene) {

			ReturnButton button = Object.FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
			if(button != null) {
				button.RetunCheck(jumpScene);
			}
			else {
				GameStateManager.GotoSceneFromMenuBar(jumpScene, null);
			}

		}
		else {

			// When the target is already the current scene, the request goes through the
			// ChallengeBlank scene, carrying the target scene and guidance as data.
			ChallengeBlankData blankData = new ChallengeBlankData(jumpScene, GameStateManager.RequestChallengeGuidance);
			GameStateManager.GotoSceneFromMenuBar(GameScene.ChallengeBlank, blankData);
		}
	}

	private void OnClickChallengeBackButton()
	{
		// Closes the info window and brings the board back. objectMask2 is hidden before
		// SetupPanel so the guidance check does not stop early.
		GameStateManager.DeactivateChildren(objectMask2, false);
		GameStateManager.DeactivateChildren(objectsInfo, false);
		GameStateManager.DeactivateChildren(objectsNormal, true);
		objectMask2.SetActiveRecursively(false);
		objectsInfo.SetActiveRecursively(false);
		objectsNormal.SetActiveRecursively(true);

		// アシスタント非表示.
		if(level == LEVEL.YOUNG) {
			objectsNormal.transform.FindChild("Assistant").FindChild("Image_Assistant").gameObject.SetActiveRecursively(false);
		}

		// Recomputes the next panel and restarts its pulse and guidance, which OpenMissionInfo
		// removed.
		SetupPanel();
	}

	// エラーが発生.
	private bool CallBackError(Network.Message _msg, Network.ErrorType _error, Network.StatusCode _status)
	{
		// Connection errors resend the same message and report the error as handled. Any other
		// error returns false.
		if(_error == Network.ErrorType.Connect) {
			// リトライ.
			_msg.Send();
			return true;
		}
		return false;
	}

	// Tween停止.
	private void StopTween()
	{

		// パネル停止.
		if(objectPanel[nextPanelNo] != null) {
			// Pauses the pulse on the current next panel. With nextPanelNo 0 the check reads slot
			// 0.
			iTween.Pause(objectPanel[nextPanelNo]);
		}
	}


	//===============================================

	private void SetMissionButtonGuidance()
	{
		// No guidance while the start window is up.
		if(isStart) {
			return;
		}

		UserData userData = GameStateManager.UserData.Value;
		int guidance_panel_no = nextPanelNo;

		if(userData != null) {
			
			// 全クリアしていたら.
			if(userData.tutorial2.status >= 511) {
				// No guidance once status is 511 or more, with every ROOKIE panel cleared.
				return;
			}


			if(guidance_panel_no > 0 && guidance_panel_no <= 9) {
				// Guidance waits while the dim backdrop or the fade's lower bar is active.
				// OnClickChallengeBackButton and the end of the fade hide it before SetupPanel
				// runs again.
				if(objectMask2.activeSelf == true) {
					return;
				}

				string objName = "Button_Panel" + guidance_panel_no;
				// Looks the button up by global object name, so the first active object named
				// Button_Panel plus the number is used.
				GameObject obj_Panel = GameObject.Find(objName);

				tm = ShortTutorialManager.GetInstance();
				// Clears any earlier mask before masking the screen around the button and adding
				// the push icon.
				if(bGuidance) {
					tm.ResetMask();
				}

				tm.MaskScreen(obj_Panel, false);
				tm.SetPushIcon(obj_Panel, false);

				if(nextPanelNo > 0) {
					// Pulls the guided panel to z -60. Every place that ends guidance moves it
					// back to z 0.
					objectPanel[nextPanelNo].transform.localPosition = new Vector3(objectPanel[nextPanelNo].transform.localPosition.x, objectPanel[nextPanelNo].transform.localPosition.y, -60.0f);
				}

				bGuidance = true;

			}
		}
	}
}
