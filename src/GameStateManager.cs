/*
 * Keeps one persistent manager object that holds the client's session state: cached server data in
 * GameStateParam fields, the current and previous scene, point-recovery timers, and the shared
 * status bar, menu bar and background. StartGame opens the server session and then walks a chain
 * of callbacks, each fetching the next piece of data and passing control on only on success,
 * ending in StartGameGetCallbackNextFinish, which loads the Top scene and sets execute so Update
 * starts working. While a game runs, Update reads the frame clock, regenerates training, match and
 * legend points, sends the player to login when the clock runs backwards, and sends at most one
 * queued message per frame. ExitGame undoes all this by stopping the timers and clearing cached
 * data. After login a chain of dialogs runs, in which each dialog's close handler starts the next
 * step, from login bonus through campaign, black-list, legend, night cup and cup prompts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataBase;
using Network;

public class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// Resource path that GetInstance loads when no manager exists; the prefab must carry this
    /// component so that its Awake registers the new instance.
    /// </summary>
    private static readonly string MANAGER_PREFAB = "Game/GameStateManager";
    /// <summary>
    /// Scene name that GotoLogin compares with the loaded level, so the login scene is not loaded
    /// over itself.
    /// </summary>
    private static readonly string LOGIN_SCENE = "Login";
    /// <summary> 変更遷移時のアクション </summary>
    public delegate bool CallbackChangeScene(GameScene next);
    /// <summary> 変更遷移時のアクション </summary>
    public static CallbackChangeScene OnChangeScene { get; set; }
    /// <summary> 各シーン間のデータ渡し用 </summary>
    public static System.Object SceneDeliveryData { get; set; }
    /// <summary> デフォルトで鳴らす曲のキー名 </summary>
    public static readonly string DEFAULT_BGM_PLAY = "04_tujyou";
    /// <summary> デフォルトで鳴らすSEのキー名 </summary>
    public static readonly string DEFAULT_SE_SCREEN_CHANGE = "17_gamen";

    // 描画タイプ
    public enum RepresentationType	{ TOP, FRIENDSELECT, DISPATCH, CHANGE };
    /// <summary>
    /// Has the same members as RepresentationType; the static selection below keeps its value
    /// across scene loads.
    /// </summary>
    public enum LegendMissionTabType { TOP, FRIENDSELECT, DISPATCH, CHANGE };
    /// <summary>
    /// Static, so the chosen tab survives scene changes; ExitGame does not reset it, so it also
    /// survives a return to login.
    /// </summary>
    public static RepresentationType CurrentRepresentationType = RepresentationType.TOP;
    public static LegendMissionTabType CurrentLegendMissionTabType = LegendMissionTabType.TOP;
    /// <summary>
    /// Set only in Awake by the first manager and cleared in OnDestroy by that same object; every
    /// accessor goes through GetInstance, which recreates the manager from the prefab when this is
    /// null.
    /// </summary>
    private static GameStateManager instance = null;
    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static GameStateManager Instance
    {
        get { return GetInstance(); }
    }
    /// <summary>
    /// インスタンスがnullでないか
    /// </summary>
    public static bool IsExistInstance
    {
        get { return instance != null; }
    }
    /// <summary>
    /// インスタンスの取得
    /// </summary>
    /// <returns></returns>
    public static GameStateManager GetInstance()
    {
        // Instantiate runs the new object's Awake at once, and Awake stores it in instance, so the
        // return below already sees the fresh manager.
        if (instance == null)
        {
            GameObject prefab = (GameObject)Resources.Load(MANAGER_PREFAB);
            Instantiate(prefab);
        }
        return instance;
    }
    /// <summary>
    /// Prefabs assigned on the component; Awake clones each one once and keeps the clones in the
    /// static object fields below.
    /// </summary>
    public GameStatusBar prefabStatusBar;
    public GameMenuBar prefabMenuBar;
    public GameObject prefabBackGround;
    public ImageScreenForLevelUp prefabImageScreenLevelUp;
    /// <summary>
    /// Seven slots for each uniform; UpdateUserUniform fills slots 1 to 5 and leaves slots 0 and 6
    /// null.
    /// </summary>
    private UnityEngine.Texture[] fieldBodyTextures = new UnityEngine.Texture[7];//7部位(フィールド&GK)
    private UnityEngine.Texture[] keeperBodyTextures = new UnityEngine.Texture[7];//7部位(フィールド&GK)


    /// <summary>
    /// Shared by the static helpers below (menu counts, blinking, background), so they need Awake
    /// to have run; many of those helpers call GetInstance first for that reason.
    /// </summary>
    private static GameStatusBar objectStatusBar = null;
    private static GameMenuBar objectMenuBar = null;
    private static GameObject objectBackGround = null;

    /// <summary>
    /// True from the end of the start-up chain until ExitGame; Update returns at once while it is
    /// false, and IsInGame exposes it.
    /// </summary>
    private static bool execute = false;

    /// <summary>
    /// プレイヤーID
    /// </summary>
    public static int UserId { get; private set; }
    /// <summary>
    /// scene is the current scene and prevScene the one before the last change; nextScene and
    /// nextDeliveryData hold the pending target that GotoNextScene applies.
    /// </summary>
    private static GameScene scene = GameScene.Top;
    private static GameScene prevScene = GameScene.Top;
    private static GameScene nextScene = GameScene.Top;
    private static System.Object nextDeliveryData = null;
    /// <summary>
    /// Counts login-bonus dialogs opened in the current sequence; StartLoginBonusDialog resets it
    /// to 0 and OpenLoginBonusDialog uses it to pick the next entry.
    /// </summary>
    private static int bonusDialogCnt = 0;
    public static bool bPlayerExpItem = false;
    public static bool bTeamExpItem = false;
    /// <summary>
    /// Each GameStateParam pairs a network message type with the name of the reply field it is read
    /// from; UserData and TotalLoginData share MessageGetUser, while CupTeamData, TeamData,
    /// OwnedFootballerData and FomationData all come from MessageGetUserTeam.
    /// </summary>
    public static GameStateParam<UserData> UserData = new GameStateParam<UserData>(
        typeof(Network.MessageGetUser), "UserData");
    public static GameStateParam<List<int>> TotalLoginData = new GameStateParam<List<int>>(
        typeof(Network.MessageGetUser), "TotalLoginCount");
    public static GameStateParam<TeamData> CupTeamData = new GameStateParam<TeamData>(
        typeof(Network.MessageGetUserTeam), "TeamData");
    // デッキ登録情報をクライアントで保持
    public static TeamData _CupTeamData = new TeamData();

    /// <summary>
    /// Not fetched by the start-up chain; ExitGame clears it together with the other parameters.
    /// </summary>
    public static GameStateParam<TeamData> LegendTeamData = new GameStateParam<TeamData>(
        typeof(Network.MessageGetLegendUserTeam), "TeamData");
    // デッキ登録情報をクライアントで保持
    public static TeamData _LegendTeamData = new TeamData();

    /// <summary>
    /// The team the start-up chain fetches; its AfterSetup runs again each time owned footballer
    /// data is set up.
    /// </summary>
    public static GameStateParam<TeamData> TeamData = new GameStateParam<TeamData>(
        typeof(Network.MessageGetUserTeam), "TeamData");
    public static GameStateParam<Dictionary<long, OwnedFootballerData>> OwnedFootballerData = new GameStateParam<Dictionary<long, OwnedFootballerData>>(
        typeof(Network.MessageGetUserTeam), "OwnedFootballers");
    public static GameStateParam<List<int>> FomationData = new GameStateParam<List<int>>(
        typeof(Network.MessageGetUserTeam), "Formations");
    public static GameStateParam<Dictionary<int, BarcodeFootballerData>> BarcodeFootballerData = new GameStateParam<Dictionary<int, BarcodeFootballerData>>(
        typeof(Network.MessageGetBarcodeFootballers), "BarcodeFootballers");
    /// <summary>
    /// The Tuto parameters are fetched only on the short-tutorial branch of
    /// StartGameGetCallbackNextBarcode.
    /// </summary>
    public static GameStateParam<TutorialTeamData> TutoTeamData = new GameStateParam<TutorialTeamData>(
        typeof(Network.MessageGetTutorialTeam), "TeamData");
    public static GameStateParam<Dictionary<long, TutorialFootballerData>> TutoFootballerData = new GameStateParam<Dictionary<long, TutorialFootballerData>>(
        typeof(Network.MessageGetTutorialTeam), "OwnedFootballers");
    public static GameStateParam<List<int>> TutoFomationData = new GameStateParam<List<int>>(
        typeof(Network.MessageGetTutorialTeam), "Formations");
    public static GameStateParam<UniformItemSet> TutoFieldUniformItems = new GameStateParam<UniformItemSet>(
        typeof(Network.MessageGetTutorialTeam), "field_uniform_items");
    public static GameStateParam<UniformItemSet> TutoKeeperUniformItems = new GameStateParam<UniformItemSet>(
        typeof(Network.MessageGetTutorialTeam), "keeper_uniform_items");
    public static GameStateParam<Dictionary<int, TrainingTeamState>> TrainingTeamState = new GameStateParam<Dictionary<int, TrainingTeamState>>(
        typeof(Network.MessageGetTacticalTrainingStates), "States");
    public static GameStateParam<Dictionary<int, LeagueMatchState>> LeagueMatchState = new GameStateParam<Dictionary<int, LeagueMatchState>>(
        typeof(Network.MessageGetLeagueMatchStats), "States");
    public static GameStateParam<List<LeagueMatchHistory>> LeagueMatchHistory = new GameStateParam<List<LeagueMatchHistory>>(
        typeof(Network.MessageGetLeagueMatchStats), "Histories");
    public static GameStateParam<Dictionary<int, ItemStack>> ItemStack = new GameStateParam<Dictionary<int, ItemStack>>(
        typeof(Network.MessageGetUserItemStacks), "ItemStacks");
    public static GameStateParam<CupInfo> CupInfo = new GameStateParam<CupInfo>(
        typeof(Network.MessageGetCupInfo), "InfoData");
    public static GameStateParam<NightCupInfo> NightCupInfo = new GameStateParam<NightCupInfo>(
        typeof(Network.MessageGetNightCupInfo), "InfoData");
    public static GameStateParam<LegendInfo> LegendInfo = new GameStateParam<LegendInfo>(
        typeof(Network.MessageGetLegendInfo), "InfoData");

    /// <summary>
    /// Set by StartGame from the server, or built locally in StartGameGetCallbackNextFinish for a
    /// player still in the tutorial; ClearLoginBonusDialog sets it to null once its dialogs are
    /// done.
    /// </summary>
    private static LoginBonus BonusData { get; set; }
    /// <summary>
    /// These flags are reset to false by StartGameEtc at every game start, so checks made in one
    /// session do not carry into the next.
    /// </summary>
    public static bool IsJumpInvite { get; set; }

    public static bool IsJumpItemEmblem { get; set; }

    public static bool IsFirstBonus { get; set; }

    public static bool IsCheckMemory { get; set; }
    public static bool IsCheckCampaign { get; set; }
    /// <summary>
    /// StartGameEtc resets it to GameScene.Kind at every game start.
    /// </summary>
    public static GameScene SceneJumpToShop { get; set; }
    public static bool IsCheckTopWebView { get; set; }

    public static bool IsDeckSignUp { get; set; }//Cupデッキ登録を行ったか？
    /// <summary>
    /// UpdateChallengeGuidance copies it into challengeGuidance and clears it on every scene load;
    /// GotoSceneFromMenuBar also reads it to decide whether a scene is reached directly.
    /// </summary>
    public static ChallengeGuidanceId RequestChallengeGuidance { get; set; }//次画面に引き継ぐark誘導ステージID
    public static bool IsLegendDeck { get; set; }//Legendデッキ登録を行ったか？
    public static bool IsLegendStampOk { get; set; }//レジェンドスタンプ任務達成演出を行ったか？
    public static int IsMissionOkCnt { get; set; }
    /// <summary>
    /// Replaced by GetUserVipInfoCallBack on a successful reply that carries data, after which
    /// setVipInfo subscribers receive its level.
    /// </summary>
    public static VipInfo VipInfo = new VipInfo();//vip情報
    /// <summary>
    /// When DailyInfo.sginin equals "1", several dialog chains below end by opening the Daily scene
    /// on its task tab.
    /// </summary>
    public static AwardTips DailyInfo = new AwardTips();//日常

    //デリゲート
	public delegate void SetVipInfo(string value);
    //イベント
	public static event SetVipInfo setVipInfo;

    void OnApplicationQuit()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
    }

    void OnLevelWasLoaded(int level)
    {
    }

    /// <summary>
    /// Any second manager destroys its own object before touching shared state, so the bars, timers
    /// and cached data stay owned by the first one.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        // The manager persists across scene loads; the clones below are parented under it, so they
        // persist with it.
        DontDestroyOnLoad(gameObject);

        instance = this;
        DebugTool.Log("GameStateManager#Awake");

        // Bars and background are cloned once per manager and moved under this transform below.
        objectStatusBar = Instantiate(prefabStatusBar) as GameStatusBar;
        DontDestroyOnLoad(objectStatusBar);

        objectMenuBar = Instantiate(prefabMenuBar) as GameMenuBar;
        DontDestroyOnLoad(objectMenuBar);

        objectBackGround = Instantiate(prefabBackGround) as GameObject;
        DontDestroyOnLoad(objectBackGround);

        objectStatusBar.gameObject.transform.parent = this.transform;
        objectMenuBar.gameObject.transform.parent = this.transform;
        objectBackGround.gameObject.transform.parent = this.transform;

        // Starts with bars and background hidden, and force makes ExitGame reset all session state
        // even though no game has been started yet.
        SetUseFullScreen(true);
        ExitGame(true);
    }

    void OnDestroy()
    {
        // Only the registered manager tears down the shared objects; a duplicate destroyed in
        // Awake reaches OnDestroy with instance pointing at the first manager and leaves them
        // alone.
        if (instance == this)
        {
            Destroy(objectStatusBar);
            Destroy(objectMenuBar);
            Destroy(objectBackGround);
            instance = null;
        }
    }

    void OnApplicationPause(bool bPause)
    {
    }

	public enum DownloadStatus
	{
		INITIAL,
		DOWNLOADING,
		DOWNLOADED_TO_TOP,
	}
	public static DownloadStatus UABDownloadStatusFlag = DownloadStatus.INITIAL;


    /// <summary>
    /// 経過時間カウント用
    /// </summary>
    private static System.Diagnostics.Stopwatch updateTimer = new System.Diagnostics.Stopwatch();
    /// <summary>
    /// Source of nowTime: its elapsed time is the clock for point recovery and for the
    /// backwards-time check.
    /// </summary>
    private static StopWatchTimer updateDataTimer = new StopWatchTimer();
    private static System.TimeSpan nowTime = new System.TimeSpan(0);
    /// <summary>
    /// Previous frame's reading, compared with nowTime to detect time running backwards.
    /// </summary>
    private static System.TimeSpan prevTime = new System.TimeSpan(0);
    /// <summary>
    /// Once set it stays set until StartGame clears it, so Update keeps offering the
    /// return-to-login dialog.
    /// </summary>
    private static bool timeError = false;
    /// <summary>
    /// secUpdateFlag becomes true for one Update when the seconds part of nowTime differs from
    /// lastSecCheckTime; HealCost grants recovered points only on such a frame.
    /// </summary>
    private static System.TimeSpan lastSecCheckTime = new System.TimeSpan(0);
    private static bool secUpdateFlag = false;
    /// <summary>
    /// Seconds needed per recovered point for each cost type, read from game constants in
    /// UserDataSetup.
    /// </summary>
    private static int recoveryTimeCostTraiing = 0;
    private static int recoveryTimeCostMatch = 0;
    private static int recoveryTimeCostLegend = 0;
    /// <summary>
    /// Frame time at which the current, partly recovered point began; HealCost moves it on as
    /// points are granted and AddCost restarts it when a full pool drops below its cap.
    /// </summary>
    private static System.TimeSpan startTimeCostTraining = new System.TimeSpan(0);
    private static System.TimeSpan startTimeCostMatch = new System.TimeSpan(0);
    private static System.TimeSpan startTimeCostLegend = new System.TimeSpan(0);

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Nothing below runs before the start-up chain has finished, since UpdateHealCost reads
        // UserData.Value.
        if (!execute)
        {
            return;
        }
        // Order matters: nowTime must be current before the seconds check and before
        // UpdateHealCost, and secUpdateFlag is cleared only after UpdateHealCost has used it.
        UpdateFrameTime();
        if (!secUpdateFlag)
        {
            // TimeSpan.Seconds is the 0 to 59 part, so going from 12.9 s to 13.1 s sets the flag
            // while going from 13.1 s to 13.8 s does not.
            secUpdateFlag = lastSecCheckTime.Seconds != nowTime.Seconds;
            if (secUpdateFlag)
            {
                lastSecCheckTime = nowTime;
            }
        }
        //フレーム時刻エラーでログインに戻す
        if (timeError)
        {
            DialogManager dialogManager = DialogManager.Instance;
            // The IsModal check keeps the error dialog from being opened again every frame while
            // one is showing; its button goes to login, where ExitGame clears execute.
            if (!dialogManager.IsModal)
            {
                string message
                    = string.Format(TextDataManager.Change("C_NETWORK_MESSGE_FRAME_TIME_ERROR"));
                dialogManager.CallSystemDialog(message,
                                  SystemDialog.AppearanceType.Error,
                                  SystemDialog.ButtonType.Ok,
                                  (dialog, result) =>
                                  {
                                      GotoLogin();
                                  });
            }
        }
        UpdateHealCost();
        secUpdateFlag = false;

        // Sends one queued message per frame, and only while DialogManager reports no network
        // access, so the VIP and award requests go out one at a time.
        if (!DialogManager.Instance.IsNetworkAccess && MessageQueue.Count > 0)
        {
            var msg = MessageQueue.Dequeue();
            msg.Send();
            Debug.Log("MessageQueue");
        }
    }
    /// <summary>
    /// Filled by the GetVipInfo and GetAwardTips coroutines and drained by Update.
    /// </summary>
    private static Queue<Network.Message> MessageQueue = new Queue<Message>(); 

    private static void UpdateFrameTime()
    {
        nowTime = updateDataTimer.GetElapsed();
        if (!timeError)
        {
            // Positive only when time went backwards: prev 10 s and now 4 s give a gap of 6 s,
            // which raises the error when NetworkDefine.LIMIT_PREV_FRAME_TIME_GAP is under 6 s;
            // forward movement gives a negative gap and never trips it.
            TimeSpan timeGap = prevTime - nowTime;
            if (timeGap > NetworkDefine.LIMIT_PREV_FRAME_TIME_GAP)
            {
                DebugTool.LogWarning("fatal error FrameTime back now="
                    + nowTime
                    + " prev=" + prevTime
                    + " gap=" + timeGap);
                timeError = true;
            }
        }
        // prevTime moves on even after an error, so each frame is compared only with the one
        // before it.
        prevTime = nowTime;
    }

    private static void UpdateHealCost()
    {
        // Runs every frame, but points are granted only on frames where secUpdateFlag is set; on
        // other frames HealCost returns after its checks.
        UserData userData = UserData.Value;
        // The training value goes through a local for the ref parameter and is written back after
        // the call; without the write-back the recovered points would not reach the cached user
        // data.
        int training_Point = userData.training_Point;
        HealCost(CostType.Training,
            recoveryTimeCostTraiing,
            userData.max_training_point, ref training_Point,
            ref userData.seconds_to_recover_training_point, ref startTimeCostTraining
        );
        userData.training_Point = training_Point;
        HealCost(CostType.Match,
            recoveryTimeCostMatch,
            userData.max_match_point, ref userData.match_point,
            ref userData.seconds_to_recover_match_point, ref startTimeCostMatch
        );
        HealCost(CostType.Legend,
            recoveryTimeCostLegend,
            userData.max_legend_point, ref userData.legend_point,
            ref userData.seconds_to_recover_legend_point, ref startTimeCostLegend
        );
    }

    // 代金回復
    private enum CostType
    {
        Training,
        Match,
		Legend,
        Kind
    }
    private static void HealCost(
        CostType type,
        int pntsec,
        int max,
        ref int now,
        ref int full,
        ref TimeSpan startTime)
    {
        // A pool at or above its cap recovers nothing and its startTime is left alone; AddCost
        // restarts the interval when spending later takes the pool below the cap.
        int heal = max - now;
        if (heal <= 0)
        {
            return;
        }

        TimeSpan elapsed = nowTime - startTime;
        // The cast applies before the division, so whole seconds are divided: 650 s elapsed at 300
        // s per point gives 2. pntsec comes from UserDataSetup and must be non-zero here.
        int pnt = (int)elapsed.TotalSeconds / pntsec;
        // startTime can lie in the future after CalcCostLastTime, which gives a negative elapsed
        // time and a negative or zero quotient; clamping keeps that from taking points away.
        pnt = Math.Max(pnt, 0);
        if (secUpdateFlag)
        {
            // Advancing by whole intervals keeps the remainder: 650 s elapsed at 300 s per point
            // moves startTime on by 600 s, and the leftover 50 s count toward the next point.
            startTime += new TimeSpan(0, 0, pnt * pntsec);
            // Example with max 5, now 1 and two points: now becomes 3 and full becomes 2 × 300 −
            // 50 = 550 seconds to the cap. With pnt 0 the call still refreshes full.
            AddCost(type, false,
                pnt,
                pntsec,
                max, ref now, ref full, ref startTime
            );
        }
    }

    // 代金消費
    private static bool AddCost(
        CostType type,
        bool test,
        int add,
        int pntsec,
        int max,
        ref int now,
        ref int full,
        ref TimeSpan startTime)
    {
        // A negative add spends and a positive add recovers; results above max are clamped
        // silently, while a result below zero fails and changes nothing.
        int next = now + add;
        if (next > max)
        {
            next = max;
        }
        else if (next < 0)
        {
            DebugTool.LogWarning("cost missing type=" + type + " now=" + now + " need=" + add + " test=" + test);
            return false;
        }
        // Test mode only answers whether the change would succeed and leaves now, full and
        // startTime untouched.
        if (test)
        {
            return true;
        }
        now = next;
        // full holds the seconds left until the cap, with 0 meaning the pool is full.
        if (now >= max)
        {
            full = 0;
        }
        else
        {
            // Dropping from the cap starts a new recovery interval at the current frame time;
            // otherwise the running interval's progress is kept.
            if (full == 0)
            {
                startTime = nowTime;
            }
            // Example: max 5, now 2, pntsec 300 and 100 s into the interval give (5 − 2) × 300 −
            // 100 = 800 seconds remaining.
            full = ((max - now) * pntsec) - (int)(nowTime - startTime).TotalSeconds;
        }
        return true;
    }

    private static void CalcCostLastTime(
        CostType type,
        int pntsec,
        int max,
        int now,
        int full,
        ref TimeSpan startTime)
    {
        // Rebuilds startTime from the server's seconds-to-full: max 5, now 3, pntsec 300 and full
        // 500 give left = 500 − 600 = −100, so startTime sits 100 s before now and the next point
        // arrives after 200 s more.
        int diff = max - now;
        int left = full - diff * pntsec;
        startTime = nowTime + new TimeSpan(0, 0, left);
    }

    public static bool IsInGame
    {
        get { return execute; }
    }
    public static void StartGame(string sessionId, int userId, DateTime serverTime, LoginBonus bonusData, int blackListType)
    {
        // Called first so the manager and its bars exist even when StartGame is the first call
        // into this class.
        GameStateManager instance = GetInstance();

        NGUILoadTips.Instance.targetValue = 0.8f;
        NGUILoadTips.Instance.label.text = "正在进入游戏";
        // A repeated call while a game is running only updates the loading display and changes no
        // state.
        if (execute)
        {
            return;
        }

        DebugTool.Log("GameStateManager#StartGame");
        UserId = userId;

        //ゲームサーバセッションの開始
        NetworkManager.Instance.StartSession(sessionId);
        // Difference between the local clock and the server time, handed to the network manager's
        // time check.
        var gap = DateTime.Now - serverTime;
        NetworkManager.Instance.StartServerTimeCheck(gap);
        BonusData = bonusData;
        BlackListType = blackListType;

        // フレーム内時刻なので何でも良い
        secUpdateFlag = true;
        // The timers restart and prevTime goes to zero so the backwards-time check starts fresh;
        // lastSecCheckTime is then aligned with the first reading, and secUpdateFlag set just
        // above lets the first Update grant any points already due.
        updateTimer.Reset();
        updateTimer.Start();
        updateDataTimer.Reset();
        updateDataTimer.Start();
        prevTime = new TimeSpan(0);
        timeError = false;
        UpdateFrameTime();
        lastSecCheckTime = nowTime;

		NGUILoadTips.Instance.targetValue = 0.9f;

        //データ取得が完了したらいよいよゲームスタート
        try
        {
            // ResetOnSetup before each handler is added keeps handlers from piling up across
            // repeated logins; UserDataSetup then runs when user data arrives.
            UserData.ResetOnSetup();
            UserData.OnSetup += UserDataSetup;

            OwnedFootballerData.ResetOnSetup();
            OwnedFootballerData.OnSetup += OwnedFootballerDataSetup;
            BarcodeFootballerData.ResetOnSetup();
            BarcodeFootballerData.OnSetup += BarcodeFootballerDataSetup;
            StartGameEtc();
            //インストール後1回目かどうかで使うので、最初にセーブデータ作成されたらOK

            if (!SaveDataManager.Data.makeUserData)
            {
                // Written and saved only once, the first time a game starts after the save data
                // was created.
                SaveDataManager.Data.makeUserData = true;
                SaveDataManager.Save();
            }

            // Start of the fetch chain: the first request carries only the error handler, the
            // second also carries the continuation that leads on to team data.
            TotalLoginData.GetServer(
                StartGameGetCallbackErrorDialog);
            UserData.GetServer(
                StartGameGetCallbackErrorDialog,
                StartGameGetCallbackNextTeam);
        }
        catch (Exception e)
        {
            // Exceptions during setup are only logged, and the chain may then not have been
            // started.
            Debug.LogException(e);
        }
        DebugTool.Log("************************ StartGame ******************************");
    }

    private static void StartGameEtc()
    {
        // Session flags are reset before any data arrives, so checks and jumps from a previous
        // login do not carry over.
        IsJumpInvite = false;
        IsJumpItemEmblem = false;
        IsFirstBonus = false;
        IsCheckMemory = false;
        IsCheckCampaign = false;
        IsCheckTopWebView = false;
        SceneJumpToShop = GameScene.Kind;
        RequestChallengeGuidance = ChallengeGuidanceId.NONE;
        // Every game start makes LOGIN_BONUS the active guidance until the first scene load
        // replaces it.
        InitializeChallengeGuidanceId();
        GameResult.ResetThemAll();
        //自主・連続ミニゲームクリア情報を一時保存しているのでゲーム終了時に消す
        MinigameMain.Clean();
        SelfTrainingScene.Clean();

        ShopScene.Clean();
    }
    private static void StartGameGetCallbackNextTeam(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }

        // チュートリアルの途中情報が壊れている時は最初からやり直させる
        UserData userData = UserData.Value;
        // When the main tutorial has moved past START but the short tutorial is still at START,
        // the server is asked to restart the tutorial, and the chain resumes through
        // CallbackUserDataReload with fresh user data.
        if (!userData.IsCompletedTutorial())
        {
            TutorialState t = userData.GetTutorial();
            ShortTutorialState st = userData.GetShortTutorial();
            if (t > TutorialState.START && st == ShortTutorialState.START)
            {
                new MessageRestartTutorial(CallbackMessageRestartTutorial).Send();
                return;
            }
        }

        // t2syncの不味い状態を修正
        if (userData.tutorial2.effect_status != userData.tutorial2.status)
        {
            // The cached copy is aligned before saving; on a connection error the same message is
            // sent again, and only a successful save continues to team data.
            userData.tutorial2.effect_status = userData.tutorial2.status;
            (new MessageSaveUser(message =>
            {
                if (!message.IsSuccess)
                {
                    return false;
                }
                TeamData.GetServer(StartGameGetCallbackErrorDialog,
                    StartGameGetCallbackNextOwnedFootballerData);
                return true;
            }, userData,
            (_msg, _error, _status) =>
            {
                if (_error == ErrorType.Connect)
                {
                    _msg.Send();
                    return true;
                }
                return false;
            })
               ).Send();
        }
        else
        {
            // Normal path when both tutorial checks pass: straight on to team data.
            TeamData.GetServer(StartGameGetCallbackErrorDialog,
                StartGameGetCallbackNextOwnedFootballerData);
        }
    }

    /// <summary>
    /// Returns false on failure and the chain stops here; on success the user data is fetched again
    /// before the chain continues.
    /// </summary>
    private static bool CallbackMessageRestartTutorial(Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }
        // ユーザーデータの再取得
        new MessageGetUser(CallbackUserDataReload).Send();
        return true;
    }
    private static bool CallbackUserDataReload(Message message)
    {
        MessageGetUser m = (MessageGetUser)message;
        if (!message.IsSuccess)
        {
            return false;
        }
        // Replaces the cached user data with the reply before the chain rejoins the normal path at
        // team data.
        UserData.UpdateData(m.UserData);
        TeamData.GetServer(StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextOwnedFootballerData);
        return true;
    }

    private static void StartGameGetCallbackNextOwnedFootballerData(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        // Owned footballers and formations are both requested here; only the formation request
        // carries the continuation.
        OwnedFootballerData.GetServer(
            StartGameGetCallbackErrorDialog);
        FomationData.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextBarcode);
    }

    private static void StartGameGetCallbackNextBarcode(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }

        // Ark誘導中はバーコードスキャンまでチュートリアル用チームを取得する
        ShortTutorialState ark = UserData.Value.GetShortTutorial();
        // During the short tutorial up to its last gacha (the stage before club creation), the
        // tutorial team set is loaded as well as the normal data.
        bool isArkInCode = (ShortTutorialManager.IsExec()
            && ark <= ShortTutorialState.GACHAPON_PLAY_RESULT_FW);

        // The tutorial branch fetches the Tuto parameters before rejoining at training states; the
        // other branch goes there directly.
        if (isArkInCode)
        {
            BarcodeFootballerData.GetServer(
                StartGameGetCallbackErrorDialog,
                StartGameGetCallbackNextTutorialTeam);
        }
        else
        {
            BarcodeFootballerData.GetServer(
                StartGameGetCallbackErrorDialog,
                StartGameGetCallbackNextTraining);
        }
    }

    private static void StartGameGetCallbackNextTutorialTeam(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        TutoTeamData.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextTutorialOwnedFootballerData);
    }
    private static void StartGameGetCallbackNextTutorialOwnedFootballerData(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        // Four tutorial requests are issued; the last one, for keeper uniform items, carries the
        // continuation to training states.
        TutoFootballerData.GetServer(
            StartGameGetCallbackErrorDialog);
        TutoFomationData.GetServer(
            StartGameGetCallbackErrorDialog);
        TutoFieldUniformItems.GetServer(
            StartGameGetCallbackErrorDialog);
        TutoKeeperUniformItems.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextTraining);
    }

    private static void StartGameGetCallbackNextTraining(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        TrainingTeamState.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextLeague);
    }

    private static void StartGameGetCallbackNextLeague(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        LeagueMatchState.GetServer(
            StartGameGetCallbackErrorDialog);
        LeagueMatchHistory.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextNightCupInfo);
    }

    // ナイトカップ情報の取得
    private static void StartGameGetCallbackNextNightCupInfo(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        NightCupInfo.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextCupInfo);
    }
    // カップ情報の取得
    private static void StartGameGetCallbackNextCupInfo(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        CupInfo.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextCupTeam);
    }

    private static void StartGameGetCallbackNextCupTeam(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        // Cleared first, so IsCupDeckSignUp reports false unless the team for the registration cup
        // is fetched below.
        _CupTeamData = null;

        int cup_number = getCupDeckCupNumber();
		DebugTool.LogWarning("cup_number " + cup_number);
        // getCupDeckCupNumber returns 0 when no cup is open for registration, and the team fetch
        // is then skipped.
        if (cup_number > 0)
        {
            // On success the reply's team becomes the cup deck before the chain moves to legend
            // info; a failed reply returns false and the chain does not move on.
            new MessageGetUserTeam(message =>
            {//エラー時はデッキ未登録扱い
                if (message.IsSuccess )
                {
                    MessageGetUserTeam m = (MessageGetUserTeam)message;
                    _CupTeamData = m.TeamData;
    
                    StartGameGetCallBackNextLegendInfo(true);
                    
                    return true;
                }
                else {
                    return false;
                }
            }, 0, cup_number, null).Send();
        }
        else{
            StartGameGetCallBackNextLegendInfo(true);
        }
    }
    
    // レジェンド情報の取得
    private static void StartGameGetCallBackNextLegendInfo(bool isSuccessAll)
    {
        if( !isSuccessAll)
        {
            return;
        }

        LegendInfo.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackNextItem);
    }
    
    // アイテムの取得
    private static void StartGameGetCallbackNextItem(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        ItemStack.GetServer(
            StartGameGetCallbackErrorDialog,
            StartGameGetCallbackTradeInfo);
    }

    // 交換所情報の取得
    private static void StartGameGetCallbackTradeInfo(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        // On success the menu's trade icon follows the reply and the chain moves to pending
        // receipts; a failed reply returns false.
        new MessageTradeNotify(message =>
        {//取れなくても成功
            if (message.IsSuccess)
            {
                MessageTradeNotify tradeNotifyMessage
                    = (MessageTradeNotify)message;
                if (tradeNotifyMessage.IsTradeIcon())
                {
                    SetTradeIcon(true);
                }
                else
                {
                    SetTradeIcon(false);
                }
                StartGameSendReceipt(true);
                return true;
            }
            return false;
        }).Send();
    }

    //課金処理
    private static void StartGameSendReceipt(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }

        //強制通信でDialogManager.Instance.CallAppliDialogが間に合わなくてOnEnableに入ってこれない場合があったので強制的に処理を通す
        StartGameSendReceiptCallback(null);
    }

    /// <summary>
    /// Handles both the first call, where message is null and nothing is processed, and replies to
    /// each stored receipt; after any success it sends the stored receipt if one remains, otherwise
    /// moves on.
    /// </summary>
    private static bool StartGameSendReceiptCallback(Message message)
    {
        DebugTool.Log("solmelor_DebugTool : StartGameSendReceiptCallback");
        bool ret = false;
        if (message == null)
        {
            ret = true;
        }
        else
        {
            MessagePurchaseShopSOLMELORPointState m = (MessagePurchaseShopSOLMELORPointState)message;
            if (message.IsSuccess)
            {
                ret = true;

                UserData data = UserData.Value;
                // The reply's money balance replaces the cached one, and the stored receipt is
                // cleared and saved so it is not sent again.
                data.money = m.Money;
                data.AfterSetup();

                SaveDataManager.Data.shopReceipt = null;
                SaveDataManager.Save();

                //LTV額計上用
                FoxPlugin.sendLtv(642);
            }
            else
            {
                //失敗時は何もしない(次回以降にリトライ)
            }
        }
        // A failed reply returns false and the start-up flow stops here.
        if (ret)
        {
            //次の課金を送信or次の処理を実行
            if (SaveDataManager.Data.shopReceipt != null)
            {
                //次を送信
                new MessagePurchaseShopSOLMELORPointState(StartGameSendReceiptCallback, new MessagePurchaseShopSOLMELORPointState.SendParameter()
                {
                    receipt = SaveDataManager.Data.shopReceipt,
                    paychannel = SaveDataManager.Data.paychannel
                }).Send();
            }
            else
            {
                // A use_agreement of 0 makes the login scene open its user policy window, and
                // gameStartFromUserPolicy resumes the chain later; otherwise the chain finishes at
                // once.
                DebugTool.Log("UserData.Value.use_agreement = " + UserData.Value.use_agreement); 
                //次
				if(0 == UserData.Value.use_agreement)
				{
                	LoginScene.setState(LoginScene.STATE_OPEN_USER_POLICY_WINDOW);
				}
				else
				{
					StartGameGetCallbackNextFinish(true);
				}
            }
        }
        return ret;
    }

    /// <summary>
    /// Only result 1 runs the receipt flow, which ends in the same finish step as the start-up
    /// chain.
    /// </summary>
    public static void CallbackAndroidPurchase(Dialog _dialog, int _result)
    {
        DebugTool.Log("solmelor_DebugTool : CallbackAndroidPurchase _result = " + _result);
        //StartGameからもよばれないAndroid課金処理用
        if (_result == 1)
        {
            StartGameSendReceiptCallback(null);
        }
    }

    public static void CallbackAndroidLastConfirm(Dialog _dialog, int _result)
    {
        // Results 1 and 2 both run the receipt flow; any other result does nothing.
        if (_result == 1)
        {
            StartGameSendReceiptCallback(null);
        }
        else if (_result == 2)
        {
            StartGameSendReceiptCallback(null);
        }
    }

    public static void gameStartFromUserPolicy()
    {
        StartGameGetCallbackNextFinish(true);
    }

    private static void StartGameGetCallbackNextFinish(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }
        // Completes the loading indicator.
        NGUILoadTips.Instance.targetValue = 1.0f;
        NGUILoadTips.Instance.targetSpeed = 100.0f;

        // Uniform textures are rebuilt from the freshly fetched user data.
        instance.UpdateUserUniform();

        // scene, prevScene and nextScene all become Top, so PrevScene does not point at a scene
        // from a previous login.
        GameScene scene;
        scene = GameScene.Top;
        nextScene = scene;
        prevScene = scene;
        GameStateManager.scene = scene;
        Sound.PlayBgm(DEFAULT_BGM_PLAY);
        // A player who has not finished the tutorial gets a first-login bonus built locally from
        // game constants; IsFirstBonus marks it and menu-bar scrolling is turned off.
        if (!UserData.Value.IsCompletedTutorial())
        {
            LoginBonus bonus = new LoginBonus();
            bonus.isBonus = true;
            bonus.friendPoint = ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FRIEND_POINT").intValue;
            int startLevel = ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FIRST_ID").intValue;
            LoginBonusItemData[] tmpLevelItems = LoginBonusItemDataManager.MakeItemList(startLevel);
            if (tmpLevelItems != null)
            {
                for (int i = 0; i < tmpLevelItems.Length; i++)
                {
                    // Each entry may add an item and a footballer; ids of 0 are skipped, and
                    // item_id and item_amount are added together so their indexes stay aligned.
                    if (tmpLevelItems[i].item_id != 0)
                    {
                        bonus.item_id.Add(tmpLevelItems[i].item_id);
                        bonus.item_amount.Add(tmpLevelItems[i].amount);
                    }
                    if (tmpLevelItems[i].footballer_id != 0)
                    {
                        bonus.footballer_id.Add(tmpLevelItems[i].footballer_id);
                    }
                }
            }
            BonusData = bonus;
            IsFirstBonus = true;

            SetEnableScrollMenuBar(false);
        }
        //データ取得が完了したらメモリ解放
        if (LoginBonusItemDataManager.IsExistInstance)
        {
            // The bonus item table is needed only by the step above, so it is reset and its object
            // destroyed.
            LoginBonusItemDataManager.Instance.Reset();
            Destroy(LoginBonusItemDataManager.Instance.gameObject);
        }
        // GotoScene loads Top; execute is set only after that, so Update starts once loading has
        // been requested.
        GotoScene();
        execute = true;
    }

    private static bool StartGameGetCallbackErrorDialog(Message message, ErrorType error, StatusCode status)
    {
        // Connection errors end the session and return to login, and true marks them handled; any
        // other error returns false.
        if (error == ErrorType.Connect)
        {
            GotoLogin();
            return true;
        }
        return false;
    }

    public static void ExitGame(bool force = false)
    {
        // Analysis
        TalkingDataGA.OnEnd();

        GameStateManager instance = GetInstance();

        // Without force, a call outside a running game does nothing; Awake passes force to reset
        // state when the manager is created.
        if (!execute && !force)
        {
            return;
        }
        DebugTool.Log("GameStateManager#ExitGame");
        execute = false;
        updateTimer.Stop();
        updateDataTimer.Stop();

        // Scene hooks and delivered data from the ended session are dropped.
        OnChangeScene = null;
        SceneDeliveryData = null;
        nextDeliveryData = null;

        GameStateParamManager.ClearFinish();

        // Setup handlers are removed before the data is cleared; StartGame adds them again on the
        // next login.
        UserData.ResetOnSetup();
        OwnedFootballerData.ResetOnSetup();
        BarcodeFootballerData.ResetOnSetup();
        //メモリ解放
        UserData.ClearData();
        TotalLoginData.ClearData();
        CupTeamData.ClearData();
        TeamData.ClearData();
        OwnedFootballerData.ClearData();
        FomationData.ClearData();
        BarcodeFootballerData.ClearData();
        TrainingTeamState.ClearData();
        LeagueMatchState.ClearData();
        LeagueMatchHistory.ClearData();
        ItemStack.ClearData();
        CupInfo.ClearData();
        NightCupInfo.ClearData();
        LegendInfo.ClearData();//レジェンド情報も初期化
        LegendTeamData.ClearData();//レジェンドのデッキも初期化
        ExitGameEtc();


        DialogManager.Instance.DestroyAppliDialog();

        NetworkManager.Instance.EndServerTimeCheck();
        //ゲームサーバセッションの終了
        NetworkManager.Instance.EndSession();

        // UserId goes back to 0 once the session has ended.
        UserId = 0;
    }
    private static void ExitGameEtc()
    {
        // Cleans up scene objects: the match object and finish patterns are destroyed, while teams
        // are reset in place.
        TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (theGame != null)
        {
            Destroy(theGame.gameObject);
        }
        Team[] objTeams = FindObjectsOfType(typeof(Team)) as Team[];
        foreach (Team team in objTeams)
        {
            team.ResetTeamAndPlayers();
        }
        FinishPattern[] objFinishPatterns = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
        foreach (FinishPattern fp in objFinishPatterns)
        {
            Destroy(fp.gameObject);
        }

        //自主・連続ミニゲームクリア情報を一時保存しているのでゲーム終了時に消す
        MinigameMain.Clean();
        SelfTrainingScene.Clean();

        ShopScene.Clean();
    }
    public static void GotoLogin()
    {
        DebugTool.Log("GameStateManager#GotoLogin");

        GameStateManager instance = GetInstance();
        // ExitGame without force does nothing when no game is running, yet the login scene is
        // still loaded below.
        ExitGame();

        // When already on the login scene only the loading indicator is closed.
        if ( Application.loadedLevelName != LOGIN_SCENE)
        {
            DebugTool.Log("load login scene");
            LoadLevelAndEffect(LOGIN_SCENE);
        }
        else
        {
            NGUILoadTips.Instance.Close();
        }
        
    }

    public static void SetUseFullScreen(bool use)
    {
        GameStateManager instance = GetInstance();

        // use true hides both bars and the background, false shows them.
        DeactivateChildren(objectStatusBar.gameObject, (!use));
        DeactivateChildren(objectMenuBar.gameObject, (!use));
        objectStatusBar.gameObject.SetActiveRecursively(!use);
        objectMenuBar.gameObject.SetActiveRecursively(!use);
        SetBackgroundVisible(!use);

        // Vip情報を取得
        if (UserData.Value != null && GameScene.Top == GameStateManager.scene && UserData.Value.tutorial == -1)
        {
            // VIP and award info are requested only on the Top scene with tutorial equal to -1;
            // each coroutine waits half a second and then queues its message for Update.
            instance.StartCoroutine(GetAwardTips());
            instance.StartCoroutine(GetVipInfo());
        }
    }

    public static void SetScreenForRepresentationGame(bool use)
    {
        GameStateManager instance = GetInstance();

        SetUseFullScreen(use);
        // The menu bar stays hidden in this mode whatever use is, while the status bar and
        // background follow use.
        DeactivateChildren(objectMenuBar.gameObject, false);
        objectMenuBar.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// 背景非表示
    /// </summary>
    /// <param name="visible"></param>
    public static void SetBackgroundVisible(bool visible)
    {
        GameStateManager instance = GetInstance();
        
        // Both calls are applied so the background and every descendant share the same active
        // state.
        DeactivateChildren( objectBackGround.gameObject, visible );
        objectBackGround.gameObject.SetActiveRecursively( visible );
    }

    /// <summary>
    /// 背景設定
    /// </summary>
    /// <param name="idnt"></param>
    public static void SetBackgroundImage( int idnt )
    {
        GameStateManager instance = GetInstance();
        // SetBackgroundImageUser passes the club level's background_id and SetBackgroundImageGrid
        // passes 0.
        objectBackGround.renderer.material.mainTexture = ClubLevelData.LoadBackground( idnt );
    }
    /// <summary>
    /// 背景設定（ユーザー）
    /// </summary>
    public static void SetBackgroundImageUser()
    {
        GameStateManager instance = GetInstance();
        SetBackgroundImage( UserData.Value.clubLevelData.background_id );
    }
    /// <summary>
    /// 背景設定（人型）
    /// </summary>
    public static void SetBackgroundImageGrid()
    {
        GameStateManager instance = GetInstance();
        SetBackgroundImage( 0 );
    }

    /// <summary>
    /// 現在のシーン取得
    /// </summary>
    public static GameScene Scene
    {
        get { return scene; }
    }

    /// <summary>
    /// 前回シーン取得
    /// </summary>
    public static GameScene PrevScene
    {
        get { return prevScene; }
    }

    public static void GotoSceneFromMenuBar(GameScene next, System.Object delivery = null)
    {
        // A feature is locked when its text entry reads "1"; a locked target shows its description
        // dialog and no scene change happens.
        bool aliveGuidance = true;
        // レジェンド、トレード所、ナイトカップ、バーコードが解禁でない場合解禁日を表示
        if ((next == GameScene.Legend && TextDataManager.Change("L_LEGEND_LOCK") == "1") ||
            (next == GameScene.Trade && TextDataManager.Change("L_TRADE_LOCK") == "1") ||
            (next == GameScene.NightRepresentationGame && TextDataManager.Change("L_NIGHT_CUP_LOCK") == "1") ||
            (next == GameScene.Barcode && TextDataManager.Change("L_BARCODE_LOCK") == "1")
            )
        {
            ShowDescriptionDialog(next);
            return;
        }

        // Top and Shop are reached directly; other scenes are reached directly only with delivery
        // data or a pending guidance request, so Trade with no delivery and
        // RequestChallengeGuidance NONE goes through PurchaseRecoveryScene.
        switch (next)
        {
            case GameScene.Top: //fall through
            case GameScene.Shop:
                aliveGuidance = true;
                break;
            default:
                aliveGuidance = (delivery == null)
                    ? (RequestChallengeGuidance != ChallengeGuidanceId.NONE)
                    : true;
                break;
        }

        if (aliveGuidance)
        {
            GetInstance();
            // Selecting the current scene does nothing on this path.
            if (scene != next)
            {
                nextScene = next;
                nextDeliveryData = delivery;
                if (OnChangeScene != null)
                {
                    // The current scene's hook may refuse; UpdateNowScene then moves the menu
                    // highlight back to the current scene.
                    if (!OnChangeScene(next))
                    {
                        DebugTool.Log("GotoScene cancel");
                        UpdateNowScene();
                        return;
                    }
                }
                // Applies nextScene and nextDeliveryData set just above.
                GotoNextScene();
            }
        }
        else
        {
            // The scene's hook is asked on this path too (a training result still to be saved is sent first).
            nextScene = next;
            nextDeliveryData = delivery;
            if (OnChangeScene != null && !OnChangeScene(next))
            {
                UpdateNowScene();
                return;
            }
            // The real target is stored on PurchaseRecoveryScene before that scene loads; this
            // path does not compare next with the current scene.
            PurchaseRecoveryScene.setNextScene(next);
            LoadLevelAndEffect("PurchaseRecoveryScene");
        }
    }

    // レジェンド、トレード所、ナイトカップ、バーコードが解禁でない場合解禁日を表示
    private static void ShowDescriptionDialog(GameScene next)
    {
        // Scenes other than the four lockable ones leave the text empty.
        string str = string.Empty;
        switch (next)
        {
            case GameScene.Legend:
                str = TextDataManager.Change("L_LEGEND_DESCRIPTION");
                break;
            case GameScene.Trade:
                str = TextDataManager.Change("L_TRADE_DESCRIPTION");
                break;
            case GameScene.NightRepresentationGame:
                str = TextDataManager.Change("L_NIGHT_CUP_DESCRIPTION");
                break;
            case GameScene.Barcode:
                str = TextDataManager.Change("L_BARCODE_DESCRIPTION");
                break;
        }

        var dialog = DialogManager.Instance.CallAppliDialog(
            str,
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok,
            (dlg,result)=>{ },
            0);
        // The OK button gets a fixed label.
        dialog.SetButtonLabel(SystemDialog.Result.Ok, "确定");
    }

    public static bool GotoScene(GameScene next, bool force = false)
    {
        GetInstance();
        // force reloads the current scene; prevScene then equals the same scene.
        bool changed = scene != next || force;
        if (changed)
        {
            prevScene = scene;
            scene = next;
            GotoScene();
        }
        return changed;
    }
    /// <summary>
    /// Clears the hook and delivered data before loading, so each scene must register its own;
    /// GotoNextScene saves its delivery first and publishes it afterwards.
    /// </summary>
    private static void GotoScene()
    {
        UpdateNowScene();
        OnChangeScene = null;
        SceneDeliveryData = null;
        nextDeliveryData = null;
        // レベル読み込み
        string level = scene.GetLabel();
        // A scene without a label is recorded as current but no level is loaded.
        if (!string.IsNullOrEmpty(level))
        {
            LoadLevelAndEffect(level);
        }
    }
    /// <summary>
    /// Highlights the menu item for the current scene. Scenes up to Config map by their enum value,
    /// and SelfTraining shares the Barcode entry. Other scenes leave the selection unchanged.
    /// </summary>
    private static void UpdateNowScene()
    {
        int curIdx = -1;
        if (scene <= GameScene.Config)
        {
            curIdx = (int)scene;
        }
        else if (scene == GameScene.SelfTraining)
        {
            curIdx = (int)GameScene.Barcode;//自主トレは練習に含める
        }
        if (curIdx >= 0)
        {
            var adjustIdx = objectMenuBar.GetAdjustIdx(curIdx);
            // GameMenuBarではアイテム枠の画像が間にあるのでオフセットを加える
            objectMenuBar.menuList.SetSelectedItem(curIdx + adjustIdx);
        }
    }

    public static void GotoPrevScene()
    {
        GetInstance();
        // If nothing changed since login, prevScene equals scene and nothing is loaded.
        GotoScene(prevScene);
    }
    public static void GotoNextScene()
    {
        GetInstance();
        // Saved before GotoScene because GotoScene clears nextDeliveryData; it is published only
        // when the scene really changed.
        object delivery = nextDeliveryData;
        if (GotoScene(nextScene))
        {
            SceneDeliveryData = delivery;
        }
    }

    public static void LoadLevelAndEffect(string name)
    {
        // Balanced by SubNetworkAccess at the end of LoadLevelAndEffectProcess; Update checks
        // IsNetworkAccess before sending queued messages.
        DialogManager.Instance.AddNetworkAccess();
        Resources.UnloadUnusedAssets();
		Utility.ResetPushBadge();
        // Every level load consumes the pending guidance request.
        UpdateChallengeGuidance();
        GameStateManager holder = GetInstance();//コルーチンはstaticから呼べないため
        holder.StartCoroutine(holder.LoadLevelAndEffectProcess(name));
    }
    private System.Collections.IEnumerator LoadLevelAndEffectProcess(string name)
    {
        AsyncOperation async = (Application.LoadLevelAsync(name));
		// The sound, asset unload and GC run only after the new level has finished loading.
		yield return async;
        Sound.PlaySe(DEFAULT_SE_SCREEN_CHANGE);
        // 重複したアセットの削除
        Resources.UnloadUnusedAssets();
        // GC強制実行
        MemoryUtility.SystemGC();
        DialogManager.Instance.SubNetworkAccess();
    }

    // Vip情報の取得
    private static System.Collections.IEnumerator GetVipInfo()
    {
        yield return new WaitForSeconds(0.5f);
        MessageGetUserVipInfo message = new MessageGetUserVipInfo(GetUserVipInfoCallBack, null);
        // The message is only queued here; Update sends it once no network access is reported.
        if (!MessageQueue.Contains(message))
        {
            MessageQueue.Enqueue(message);
        }
    }

    private static bool GetUserVipInfoCallBack(Message message)
    {
        MessageGetUserVipInfo m = message as MessageGetUserVipInfo;
        // A successful reply without data keeps the old VIP info and raises no event; a failed
        // reply returns false.
        if (m.IsSuccess)
        {
            if (m.data != null)
            {
                VipInfo = m.data;
                if (setVipInfo != null)
                {
                    Debug.Log("SetVipInfo");
                    setVipInfo(VipInfo.level);
                }
            }
            return true;
        }
        return false;
    }

    // 日常情報の取得
    private static System.Collections.IEnumerator GetAwardTips()
    {
        yield return new WaitForSeconds(0.5f);
        MessageGetAwardTips message = new MessageGetAwardTips(GetAwardTipsCallBack, null);
        if (!MessageQueue.Contains(message))
        {
            MessageQueue.Enqueue(message);
        }
    }

    private static bool GetAwardTipsCallBack(Message message)
    {
        MessageGetAwardTips m = message as MessageGetAwardTips;
        if (m.IsSuccess)
        {
            if (m.data != null)
            {
                DailyInfo = m.data;
            }
            return true;
        }
        return false;
    }

    private static void UserDataSetup(UserData userData)
    {
        // The seconds per point must be loaded before CalcCostLastTime and AddCost use them below.
        recoveryTimeCostTraiing = ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_TRAINING_POINT").intValue;
        recoveryTimeCostMatch = ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_MATCH_POINT").intValue;
        recoveryTimeCostLegend = ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_MATCH_POINT").intValue;
        UserId = userData.id;
        SetBackgroundImageUser();
        SetInvitedNum(userData.friend_invited_count);
        SetInboxNum(userData.user_box_cnt);
        // Each start time is rebuilt from the server's seconds-to-full, then AddCost with 0
        // recomputes full from it: max 5, now 3, pntsec 300 and startTime 100 s ago give 2 × 300 −
        // 100 = 500, the value the server sent.
        CalcCostLastTime(CostType.Training,
            recoveryTimeCostTraiing,
            userData.max_training_point, userData.training_Point,
            userData.seconds_to_recover_training_point, ref startTimeCostTraining
        );
        CalcCostLastTime(CostType.Match,
            recoveryTimeCostMatch,
            userData.max_match_point, userData.match_point,
            userData.seconds_to_recover_match_point, ref startTimeCostMatch
        );
        CalcCostLastTime(CostType.Legend,
            recoveryTimeCostLegend,
            userData.max_legend_point, userData.legend_point,
            userData.seconds_to_recover_legend_point, ref startTimeCostLegend
        );
        UserDataAddCostTraining(0);
        UserDataAddCostMatch(0);
        UserDataAddCostLegend(0);
    }

    public static void OwnedFootballerDataReSetup(Dictionary<long, OwnedFootballerData> footballerData)
    {
        // The new data is stored only once team data is present.
        if (TeamData.Value != null)
        {
            OwnedFootballerData.UpdateData(footballerData);
        }
    }

    private static void OwnedFootballerDataSetup(Dictionary<long, OwnedFootballerData> footballerData)
    {
        if (TeamData.Value != null)
        {
            // Team data is set up again whenever owned footballers arrive, and only when team data
            // is already present.
            TeamData.Value.AfterSetup();
        }
    }

    private static void BarcodeFootballerDataSetup(Dictionary<int, BarcodeFootballerData> footballerData)
    {
        // 前回取得分で今回無いものは引き継ぐ
        if (BarcodeFootballerData.PrevValue != null)
        {
            // Entries from the previous fetch that are missing from the new reply are copied in,
            // so keys from earlier fetches are never dropped.
            foreach (KeyValuePair<int, BarcodeFootballerData> pair in BarcodeFootballerData.PrevValue)
            {
                if (!footballerData.ContainsKey(pair.Key))
                {
                    footballerData.Add(pair.Key, pair.Value);
                }
            }
        }
        if (OwnedFootballerData.Value != null)
        {
            // Every owned footballer is set up again after barcode data changes.
            foreach (OwnedFootballerData owned in OwnedFootballerData.Value.Values)
            {
                owned.AfterSetup();
            }
        }
    }

    /// <summary>
    /// test true checks whether the change would succeed without applying it; a negative add spends
    /// points. Returns false when no manager exists.
    /// </summary>
    public static bool UserDataAddCostTraining(int add, bool test = false)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        UserData userData = UserData.Value;
        int training_Point = userData.training_Point;
        bool result = AddCost(CostType.Training, test,
            add,
            recoveryTimeCostTraiing,
            userData.max_training_point, ref training_Point,
            ref userData.seconds_to_recover_training_point, ref startTimeCostTraining
        );
        // Writes the result back to the cached user data.
        userData.training_Point = training_Point;
        return result;
    }

    public static bool UserDataAddCostMatch(int add, bool test = false)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        UserData userData = UserData.Value;
        return AddCost(CostType.Match, test,
            add,
            recoveryTimeCostMatch,
            userData.max_match_point, ref userData.match_point,
            ref userData.seconds_to_recover_match_point, ref startTimeCostMatch
        );
    }

    public static bool UserDataAddCostLegend(int add, bool test = false)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        UserData userData = UserData.Value;
        return AddCost(CostType.Legend, test,
            add,
            recoveryTimeCostLegend,
            userData.max_legend_point, ref userData.legend_point,
            ref userData.seconds_to_recover_legend_point, ref startTimeCostLegend
        );
    }

    public static bool UserDataAddGamePoint(long add)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        UserData userData = UserData.Value;
        // Example with max 1000: now 900 plus 200 gives 1000, while 900 minus 1000 fails and
        // leaves the value unchanged.
        long max = ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
        long now = userData.game_point;
        long next = now + add;
        if (next > max)
        {
            next = max;
        }
        else if (next < 0)
        {
            DebugTool.LogWarning("game-point missing now=" + now + " need=" + add);
            return false;
        }
        userData.game_point = next;
        return true;
    }

    public static bool UserDataAddSuppoerter(int add)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        UserData userData = UserData.Value;
        int level = userData.level;
        int levelMax = ManagerBase<ClubLevelDataManager, ClubLevelData>.Instance.LevelMax;
        int addValue = add;
        // キャンペーン中はサポーター数に倍率をかける
        if (UserData.Value.IsCompletedTutorial()
            && ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN").intValue != 0)
        {
            // The campaign ratio applies only after the tutorial and while
            // SUPPORTERS_POINT_CAMPAIGN is non-zero: 10 at a ratio of 1.5 gives 15, and the cast
            // truncates any fraction toward zero.
            float ratio = ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue;
            addValue = (int)(add * ratio);
        }
        int maxSupporter = userData.clubLevelData.supporter_cnt;
        int next = userData.level_supporter_cnt + addValue;
        bool levelUp = false;
        // Supporters stop at the current level's supporter_cnt; reaching it reports a level-up
        // unless the club is already at LevelMax. The level itself is not changed here.
        if (next >= maxSupporter)
        {
            next = maxSupporter;
            levelUp = level < levelMax;
        }
        // IsUpdate only ever becomes true here, and only when the count actually changes; an
        // earlier true value is kept.
        if (!UserData.IsUpdate)
        {
            UserData.IsUpdate = userData.level_supporter_cnt != next;
        }
        userData.level_supporter_cnt = next;
        return levelUp;
    }

    public static bool OwnedFootballerDataAddExperience(long idnt, int add)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        // idnt must be a key in the owned footballers, otherwise the Dictionary indexer throws
        // KeyNotFoundException.
        OwnedFootballerData footballer = OwnedFootballerData.Value[idnt];
        // AfterSetup runs first so level, levelData and levelMax reflect the footballer's current
        // state.
        footballer.AfterSetup();
        int level = footballer.level;
        FootballerLevelData levelData = footballer.levelData;
        int levelMax = footballer.levelMax;
        int addValue = add;
        // 経験値アップキャンペーン中は倍率をかける
        if (UserData.Value.IsCompletedTutorial() && CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now))
        {
            int campaignType = ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
            CampaginSchedulesData sceduleData = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now, campaignType);
            if (sceduleData != null)
            {
                // The schedule's target_id is the multiplier: 50 experience with target_id 2 gives
                // 100.
                addValue = add * sceduleData.target_id;
                DebugTool.LogWarning("CAMPAIGN_TYPE_EXP_UP=" + sceduleData.target_id);
            }
        }
        int maxExperience = levelData.experience;
        int next = footballer.level_experience + addValue;
        bool levelUp = false;
        // Experience stops at levelData.experience, and reaching it reports a level-up while the
        // footballer is below levelMax.
        if (next >= maxExperience)
        {
            next = maxExperience;
            levelUp = level < levelMax;
        }
        if (!OwnedFootballerData.IsUpdate)
        {
            OwnedFootballerData.IsUpdate = footballer.level_experience != next;
        }
        footballer.level_experience = next;
        return levelUp;
    }

    public static bool OwnedFootballerDataAddExperienceAll(int add)
    {
        if (!IsExistInstance)
        {
            return false;
        }
        bool levelUp = false;
        foreach (long idnt in OwnedFootballerData.Value.Keys)
        {
            // |= rather than || makes every footballer receive the experience even after one has
            // reported a level-up.
            levelUp |= OwnedFootballerDataAddExperience(idnt, add);
        }
        return levelUp;
    }

    public static OwnedFootballerData OwnedFootballerDataSearchBarcode(string code)
    {
        if (!IsExistInstance)
        {
            return null;
        }
        // Linear scan returning the first footballer whose barcode code matches; footballers
        // without barcode data are skipped, and null means no match.
        foreach (OwnedFootballerData footballer in OwnedFootballerData.Value.Values)
        {
            if (footballer.barcodeData == null)
            {
                continue;
            }
            if (footballer.barcodeData.code == code)
            {
                return footballer;
            }
        }
        DebugTool.Log("OwnedFootballerDataSearchBarcode not found code=[" + code + "]");
        return null;
    }

    public static void IncItemStack(int itemId, int count = 1)
    {
        if (!IsExistInstance)
        {
            return;
        }
        Dictionary<int, ItemStack> stacks = ItemStack.Value;
        // A missing item is added only for a positive count, so decreasing an absent item does
        // nothing; an existing stack is removed at 0 or below, so 3 minus 5 removes it.
        if (!stacks.ContainsKey(itemId))
        {
            if (count > 0)
            {
                stacks.Add(itemId, new ItemStack(itemId, count));
            }
        }
        else
        {
            ItemStack stack = stacks[itemId];
            stack.cnt += count;
            if (stack.cnt <= 0)
            {
                stacks.Remove(itemId);
            }
        }
    }

    public static void DecItemStack(int itemId, int count = 1)
    {
        if (!IsExistInstance)
        {
            return;
        }
        // Decrease is an increase by the negated count.
        IncItemStack(itemId, -count);
    }

    public static int HaveItemStack(int itemId)
    {
        if (!IsExistInstance)
        {
            return 0;
        }
        Dictionary<int, ItemStack> stacks = ItemStack.Value;
        if (!stacks.ContainsKey(itemId))
        {
            return 0;
        }
        // An absent item counts as 0.
        return stacks[itemId].cnt;
    }

    public static void StartLoginBonusDialog()
    {
        // Restarts the dialog sequence; with no bonus data nothing is shown and the follow-on
        // chain is not started from here.
        bonusDialogCnt = 0;
        if (BonusData != null)
        {
            if (BonusData.isBonus)
            {
                DialogManager.Instance.ForceOffset = Vector3.zero;
                OpenLoginBonusDialog();
            }
            else
            {
                // A login without a bonus skips to campaign info, then tutorial2, then the
                // black-list step; a step returning true has taken over the chain.
                ClearLoginBonusDialog();
                if (!StartShowCampaignInfo() && !CheckTutorial2())
                {
                    StartBlackListDialog();
                }
            }
        }
    }
    public static void OpenLoginBonusDialog()
    {
        if (BonusData == null)
        {
            return;
        }
        // Dialog order is friend points first when positive, then each item, then each footballer:
        // with 5 friend points, 2 items and 1 footballer, counts 0 to 3 show friend points, item
        // 0, item 1 and footballer 0, and count 4 ends the sequence.
        if ((bonusDialogCnt == 0) && (BonusData.friendPoint > 0))
        {
            DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"),
                (BonusData.friendPoint)
            ),
                SystemDialog.AppearanceType.Infomation,
                SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
        }
        else
        {
            int index = bonusDialogCnt;
            if (BonusData.friendPoint > 0)
            {
                // Shifts index past the friend-point dialog so it addresses the item list.
                --index;
            }
            if ((BonusData.item_id != null) || BonusData.footballer_id != null)
            {
                if (BonusData.item_id.Count > index)
                {
                    // アイテムの場合
                    ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(BonusData.item_id[index]);
                    int amount = BonusData.item_amount[index];
                    if (itemData != null)
                    {
                        string str = string.Empty;
                        // Items in the FRIEND_POINT category use the friend-point text with the
                        // item amount.
                        if (itemData.category_id == ItemCategoryId.FRIEND_POINT)
                        {
                            str = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"), amount);
                        }
                        else
                        {
                            str = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_ITEM"),
                            itemData.name,
                            amount
                            );
                        }

                        DialogManager.Instance.CallAppliDialog(str,
                        SystemDialog.AppearanceType.Infomation,
                        SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
                    }
                }
                else if ((BonusData.footballer_id.Count + BonusData.item_id.Count) > index)
                {
                    // 選手の場合
                    index -= BonusData.item_id.Count;
                    // index has been shifted past the item count so it addresses footballer_id.
                    PcFootballerData footballerData = ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(BonusData.footballer_id[index]);
                    if (footballerData != null)
                    {
                        string str = string.Empty;
                        str = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FOOTBALLER"),
                        footballerData.name,
                        footballerData.rarity_id
                        );
                        DialogManager.Instance.CallAppliDialog(str,
                        SystemDialog.AppearanceType.Infomation,
                        SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
                    }
                }
                else
                {
                    // Past the last entry the bonus is cleared and the follow-on chain starts.
                    ClearLoginBonusDialog();
                    if (!StartShowCampaignInfo() && !CheckTutorial2())
                    {
                        StartBlackListDialog();
                    }
                }
            }
            else
            {
                ClearLoginBonusDialog();
                if (!StartShowCampaignInfo() && !CheckTutorial2())
                {
                    StartBlackListDialog();
                }
            }
        }
        // Counted on every call, including the last one that ends the sequence.
        ++bonusDialogCnt;
    }
    // ログインボーナスダイアログのコールバック
    public static void CallBackDialogLoginBonus(Dialog _dialog, int _result)
    {
        // Closing any bonus dialog opens the next one, whatever button was pressed.
        OpenLoginBonusDialog();
    }
    public static void ClearLoginBonusDialog()
    {
        BonusData = null;
    }

    public static bool CheckMemory()
    {
        // Checked once per session; later calls return false.
        if (!IsCheckMemory)
        {
            IsCheckMemory = true;
            // The constant is multiplied by 1024 before comparing with free plus inactive memory
            // from MemoryUtility; true means memory is at or below the warning size.
            int WarningMemorySize = ManagerBase<GameConstantDataManager, GameConstantData>.Get("WARNING_MEMORY_SIZE").intValue * 1024;
            int RestMemorySize = MemoryUtility.GetFreeMemory() + MemoryUtility.GetInActiveMemory();
            DebugTool.Log("CheckMemory " + RestMemorySize + " <= " + WarningMemorySize);
            if (RestMemorySize <= WarningMemorySize)
            {
                return true;
            }
        }
        return false;
    }
    #region 制限解除状態アカウントチェック
    public static int BlackListType { get; private set; }

    public static void StartBlackListDialog(int in_index = -1)
    {
        bool isUnlock = false;
        // Any non-zero BlackListType shows the warning first; both paths then go to the legend
        // dialog when LEGEND_ONOFF is 1, otherwise to the night cup step.
        if (BlackListType != 0)
        {
            isUnlock = true;
        }

        if (isUnlock == true)
        {
            string message = string.Format(TextDataManager.Change("C_BLACK_LIST_LIMIT_MESSAGE"));
            DialogManager.Instance.CallAppliDialog(
                message,
                SystemDialog.AppearanceType.Warning,
                SystemDialog.ButtonType.Ok,
                (_dialog, _result) =>
                {
			if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
			{
				getCallLegendDialog();
			}
			else
			{
                        StartNightCupCommonDialog();
                    }
                }
            );
        }
        else
        {
		if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
		{
			getCallLegendDialog();
		}
		else
		{
                StartNightCupCommonDialog();
            }
        }
    }
    #endregion

    #region カップの開催時ダイアログ表示処理
    public static void StartCupOpeningDialog()
    {
        CupInfo cupInfo = CupInfo.Value;
        if (cupInfo != null)
        {
            int scheduleID = cupInfo.current_cup_schedule_id;
            if (scheduleID > 0)
            {
                UserData myData = UserData.Value;
                // Shown once per schedule: closing the dialog stores this schedule id in
                // notified_cup_schedule_id, saves the user and opens the Daily task tab when
                // sginin is "1"; every path where the dialog is not shown goes to that tab under
                // the same condition.
                if (myData != null && myData.notified_cup_schedule_id != scheduleID)
                {
                    CupScheduleData sceduleData = ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(scheduleID);
                    if (sceduleData != null && sceduleData.isOpening(DateTime.Now))
                    {
                        CupResultInfo curInfo = cupInfo.current_cup_result;
                        // Requires the player to have a group for this cup and phase.
                        if (curInfo != null && curInfo.GetGroupNumber(sceduleData.cup_number, sceduleData.phase_number) != 0)
                        {
                            string message = string.Format(TextDataManager.Change("C_CUP_MESSAGE_CUP_OPENING_DIALOG"), (sceduleData.GetCupName()));
                            DialogManager.Instance.CallAppliDialog(
                                message,
                                SystemDialog.AppearanceType.Infomation,
                                SystemDialog.ButtonType.Ok,
                                (_dialog, _result) =>
                                {
                                    myData.notified_cup_schedule_id = scheduleID;
                                    (new MessageSaveUser(null, myData, null)).Send();
                                    if (DailyInfo.sginin == "1")
                                    {
                                        GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);
                                    }
                                }
                            );
                        }
                        else if (DailyInfo.sginin == "1")
                        {
                            GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);
                        }
                    }
                    else if (DailyInfo.sginin == "1")
                    {
                        GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);
                    }
                }
                else if (DailyInfo.sginin == "1")
                {
                    GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);
                }
            }
        }
        else if (DailyInfo.sginin == "1")
        {
            GotoSceneFromMenuBar(GameScene.Daily, DailyScene.Tabs.TASK);
        }
    }
    #endregion

    #region <--- レジェンド開催時ダイアログ表示処理 --->
    public static bool getCallLegendDialog()
    {
        // Expects a TopScene in the loaded level; the callback it passes leads to
        // StartLegendMissionDialog.
        TopScene scene = FindObjectOfType(typeof(TopScene)) as TopScene;
        scene.callLegendAppearance((int in_index, LegendScheduleData in_scheduleData) =>
        {
			StartLegendMissionDialog(in_index, in_scheduleData);
        });
        return true;
    }

    public static void StartLegendMissionDialog(int in_index, LegendScheduleData in_scheduleData)
    {
        string message = string.Empty;
        eLegendDialogCallBackType type = eLegendDialogCallBackType.MAX;
        // Index 0 announces a mission start and turns the menu blink on, index 1 announces its end
        // and turns it off; any other index, missing schedule data or missing captain goes
        // straight to the night cup step.
        if (in_index == 0)
        {
            if (in_scheduleData == null)
            {
                callNightCup();
                return;
            }

			string managerName = string.Empty;
			// manager_flg 0 names the captain footballer; any other value uses manager_name.
			if(in_scheduleData.manager_flg == 0)
			{
				PcFootballerData pcFootBallerData = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
				if(pcFootBallerData == null)
				{
		            callNightCup(); 
					return;
				}
				managerName = pcFootBallerData.name;
			}
			else
			{
				managerName = in_scheduleData.manager_name;
			}

            message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), managerName);
            SetBlinkLegendMission(true);
            type = eLegendDialogCallBackType.ENTRY;
        }
        else if (in_index == 1)
        {
            if (in_scheduleData == null)
            {
                callNightCup();
                return;
            }

			string managerName = string.Empty;
			if(in_scheduleData.manager_flg == 0)
			{
				PcFootballerData pcFootBallerData = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
				if(pcFootBallerData == null)
				{
		            callNightCup(); 
					return;
				}
				managerName = pcFootBallerData.name;
			}
			else
			{
				managerName = in_scheduleData.manager_name;
			}

            message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), managerName);
            type = eLegendDialogCallBackType.RESULT;
            SetBlinkLegendMission(false);
        }
        else
        {
            callNightCup();
            return;
        }


        // The dialog's callback is callNightCup, so closing it continues the chain.
        GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
        GameObject obj = Instantiate(prefab) as GameObject;
        LegendDialog sc = obj.GetComponent<LegendDialog>();
        sc.setTextLabel(message);
        sc.setCallBack(callNightCup, null);
        sc.ELegendDialogButtonType = eLegendDialogButtonType.OK;
        sc.ELegendDialogCallBackType = type;

        prefab = null;
        obj = null;
        sc = null;
        Resources.UnloadUnusedAssets();
    }

    public static void callNightCup()
    {
        DebugTool.Log("<color=cyan>callNightCup</color>");
        StartNightCupCommonDialog();
    }
    #endregion

    #region ナイトカップ開催時ダイアログ表示処理
    public static void StartNightCupCommonDialog()	// 古いタブ切り替え時はStartCupCommonDialog
    {
        // The blink is cleared first and set again only when the opening dialog is confirmed.
        SetBlinkNightCupFlg(false);
        // ナイトカップ情報を取得できたら行う。
        NightCupInfo nightcupInfo = NightCupInfo.Value;
        if (nightcupInfo != null)
        {
            // The opening dialog needs night cups enabled, a positive current schedule that is
            // open now and a group for the player; every other case goes straight to
            // StartCupCommonDialog.
            if (ManagerBase<GameConstantDataManager, GameConstantData>.Get("NIGHT_CUP_ENABLE").intValue == 1)
            {
                int scheduleID = nightcupInfo.current_night_cup_schedule_id;
                if( scheduleID > 0 ) {
                    DebugTool.LogWarning("id=" + scheduleID);
                    NightCupScheduleData sceduleData = ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(scheduleID);
                    if( sceduleData != null && sceduleData.isOpening( DateTime.Now ) ) {
                            NightCupResultInfo curInfo = nightcupInfo.current_night_cup_result;
                            if (curInfo != null && curInfo.GetGroupNumber(sceduleData.id, 0) != 0) {
                                string message = string.Format(TextDataManager.Change("C_NIGHT_CUP_MESSAGE_CUP_OPENING_DIALOG"), ( sceduleData.GetCupName() ));
                                DialogManager.Instance.CallAppliDialog(
                                    message,
                                    SystemDialog.AppearanceType.Infomation,
                                    SystemDialog.ButtonType.Ok,
                                    ( _dialog, _result ) => {
                                        SetBlinkNightCupFlg( true );
                                        StartCupCommonDialog();
                                    }
                                );
                            } else {
                                StartCupCommonDialog();
                            }
                    } else {
                        StartCupCommonDialog();
                    }
                } else {
                    StartCupCommonDialog();
                }
            }
            else
            {
                StartCupCommonDialog();
            }
        }
        else
        {
            StartCupCommonDialog();
        }
    }
    #endregion

    #region カップの開催時ダイアログ表示処理
    // 古いタブ切替時はカップの開催時ダイアログ表示処理
    public static void StartCupCommonDialog()
    {
        // The deck sign-up prompt comes first; the opening dialog runs only when no prompt was
        // shown.
        if (StartCupDeckSignUpDialog() == false)
        {
            StartCupOpeningDialog();
        }
    }
    #endregion

    /// <summary>
    /// Cupに再登録可能な状態か
    /// ブロック処理記述時にtrueを返してください
    /// </summary>
    /// <returns>ブロック処理を利用した場合true</returns>
    public static bool StartCupDeckSignUpDialog()
    {
        bool ret = false;
        // Cupに再登録可能な状態か
        CupInfo cupInfo = CupInfo.Value;
        if (cupInfo != null)
        {
            // 現在開催中のCupの情報
            int scheduleID = cupInfo.current_cup_schedule_id;
            UserData userData = UserData.Value;
            if (userData != null)
            {
                CupScheduleData sceduleData = null;
                if (scheduleID > 0)
                {
                    sceduleData = ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(scheduleID);
                }
                // While the current cup is open no sign-up prompt is made.
                if (sceduleData != null && sceduleData.isOpening(DateTime.Now))
                {
                    //Do Nothing
                }
                else
                {
                    //次のCupの情報
                    int nextScheduleID = cupInfo.next_cup_schedule_id;
                    int registration = 0;
                    int max_level = 0;
                    int min_level = 0;
                    CupScheduleData nextCupSceduleData = null;

                    if (nextScheduleID > 0)
                    {
                        nextCupSceduleData = ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(nextScheduleID);
                    }

                    if (nextCupSceduleData != null)
                    {
                        // registration starts as the next schedule's value and is set to 0 for a
                        // non-preliminary phase, for a preliminary phase when the player holds no
                        // deck and the next registration state is non-entry, and for a player
                        // above max_level.
                        registration = nextCupSceduleData.registration;
                        max_level = nextCupSceduleData.max_level;
                        min_level = nextCupSceduleData.min_level;

                        //予選以外は無視
                        if(nextCupSceduleData.phase_number != CupPhaseId.PRELIMINARY)
                        {
                            registration = 0;
                        }

                        //予選かつ非登録者はデッキ登録できるので無視(次のCupから登録したレベルが有効になる)
                        if(nextCupSceduleData.phase_number == CupPhaseId.PRELIMINARY
                         && false == IsCupDeckSignUp()
                         && cupInfo.IsNextRagistStateNonEntry())
                        {
                            registration = 0; 
                        }
                    }

                    if (max_level > 0 && userData.level > max_level)
                    {
                        //登録が必要でも過剰レベルの人には関係ないので
                        registration = 0;
                    }

DebugTool.LogWarning("StartCupDeckSignUpDialog " + nextScheduleID);
DebugTool.LogWarning("registration " + registration);
					//現在やってるのがPRELIMINARY以外でもfalseならfalse
                    if (null != nextCupSceduleData && 1 == registration && false == IsCupDeckSignUp())
                    {
                        // The prompt appears only when registration is exactly 1 and no cup deck
                        // is held; Yes goes to RepresentationGame, No to the Daily task tab when
                        // sginin is "1", and ret true tells the caller the chain has moved on.
                        string message
                            = string.Format(TextDataManager.Change("C_CUP_DECK_SIGN_UP_INFOMATION")
                        );
                        DialogManager.Instance.CallAppliDialog(
                            message,
                            SystemDialog.AppearanceType.Confirm,
                            SystemDialog.ButtonType.YesNo,
                            (_dialog, _result) =>
                            {
                                if (_result == 1)
                                {
                                    GotoScene(GameScene.RepresentationGame, false);
                                }
                                else
                                {
							if(DailyInfo.sginin == "1")
							{
								GotoSceneFromMenuBar(GameScene.Daily,DailyScene.Tabs.TASK);
							}
                                }
                            }
                        );
                        ret = true;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// ログインキャンペーンの時
    /// </summary>
    public static bool StartShowCampaignInfo()
    {
		DebugTool.Log("StartShowCampaignInfo");
        bool ret = false;
        // Runs once per session; later calls log and return false.
        if (!IsCheckCampaign)
        {
            DebugTool.Log("check");
            IsCheckCampaign = true;

            int campaignFlg = 0;
            // 経験値アップ時は先表示
            if (CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now))
            {
				// The exp-double branch only logs; the bits set below decide what is shown.
				int campaignType = ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
				CampaginSchedulesData sceduleData = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now, campaignType);
				DebugTool.Log("LEVELUP" + sceduleData.target_id);

				DebugTool.Log("SUPPORTERS"+ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue
					+" "+ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").intValue);
            }
            if (ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIENDPOINT_POINT_CAMPAIGN").intValue != 0)
            {
				DebugTool.Log("FRIENDPOINT");
                // Each campaign sets its own bit: 1 login exp, 2 friend points, 4 exp supplement,
                // 8 silver gacha, 16 cup stamina, 32 night cup, so friend points with a night cup
                // give 34.
                campaignFlg |= 2;
            }
            if (CampaginSchedulesDataManager.IsLoginViewExp())
            {
                campaignFlg |= 1;
            }
            if (CampaginSchedulesDataManager.IsLoginViewExpSupple())
            {
                campaignFlg |= 4;
            }
            if (CampaginSchedulesDataManager.IsLoginViewSilverGacha())
            {
                campaignFlg |= 8;
            }
            if(CampaginSchedulesDataManager.IsLoginViewCupStamina())
            {
                campaignFlg |= 16;
            }
            if (CampaginSchedulesDataManager.IsLoginViewNightCup())
            {
                campaignFlg |= 32;
            }
			DebugTool.LogWarning("CampaginSchedulesDataManager=" + campaignFlg);
            if (campaignFlg != 0)
            {
                // Without a TopScene the once-per-session flag stays set and false is returned,
                // leaving the caller to continue the chain.
                TopScene scene = FindObjectOfType(typeof(TopScene)) as TopScene;
                if (scene != null)
                {
                    scene.StartCampaignInfo(campaignFlg,
                        (_result) =>
                        {
					// After the campaign view its dialog is destroyed, then the news web view
					// opens unless tutorial2 took over, and closing that view starts the
					// black-list step.
					CampaignInfoDialog campaignInfo
						     = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
					if (campaignInfo != null)
					{
						DebugTool.Log("campaign destroy");
						Destroy(campaignInfo.gameObject);
						campaignInfo = null;
					}

					if (!CheckTutorial2())
					{
						scene.StartShowWebView(new NewsView.OnClose(() =>
						{
							StartBlackListDialog();
						}));
					}
                        }
                    );
                    ret = true;
                }
            }
        }
		else
		{
			DebugTool.Log("already check");
		}
        return ret;
    }

    #region ゲーム固有
    #region GameMenuBar コール部分
    /// <summary>
    /// 各メニューバーのメニュー数のコール処理
    /// </summary>
    /// <param name="_num"></param>
    public static void SetInvitedNum(int _num)
    {
        objectMenuBar.SetInvitedNum(_num);
    }

    /// <summary>
    /// 各メニューバーのメニュー数のコール処理
    /// </summary>
    /// <param name="_num"></param>
    public static void SetInboxNum(int _num)
    {
        objectMenuBar.SetInboxNum(_num);
    }

    /// <summary>
    /// 交換情報コール処理
    /// </summary>
    /// <param name="_num"></param>
    public static void SetTradeIcon(bool _num)
    {
        objectMenuBar.SetTradeIcon(_num);
    }

    #endregion
    #endregion

    /// <summary>
    /// GameMenuBarのスクロールイベントの動作の有効・無効の制御
    /// </summary>
    /// <param name="_enable"></param>
    public static void SetEnableScrollMenuBar(bool _enable)
    {
        objectMenuBar.SetEnableTouchScroll(_enable);
    }

    /// <summary> ナイトカップ点滅処理 </summary>
    public static void SetBlinkNightCupFlg(bool _enable)
    {
        objectMenuBar.SetBlinkNightCupFlg(_enable);
    }

    /// <summary> レジェンドスタンプ点滅処理 </summary>
    public static void SetBlinkLegendMission(bool _enable)
    {
        objectMenuBar.SetBlinkLegendMissionFlg(_enable);
    }

    /// <summary>
    /// お膳立てチェック
    /// </summary>
    /// <returns></returns>
    private static bool CheckTutorial2()
    {
        bool ret = false;
        UserData userData = UserData.Value;
        // Only after the main tutorial: a tutorial2 status from 0 up to END starts the tutorial2
        // scene, otherwise progress 1 with IsComplete shows the mission-clear view; true means a
        // TopScene took over the chain.
        if (userData.IsCompletedTutorial())
        {
            if (userData.tutorial2.status >= 0 && userData.tutorial2.status < (int)ShortTutorial.Tutorial2.ID.END)
            {
                TopScene scene = FindObjectOfType(typeof(TopScene)) as TopScene;
                if (scene != null)
                {
                    ret = true;
                    scene.StartT2Scene();
                }
            }
            else if (userData.tutorial2.progress == 1 && userData.tutorial2.IsComplete())
            {
                TopScene scene = FindObjectOfType(typeof(TopScene)) as TopScene;
                if (scene != null)
                {
                    ret = true;
                    scene.StartT2MissionClear(true);
                }
            }
        }
        return ret;
    }

    // デッキ登録情報をクライアントで保持
    #region CupTeamData Get/Set
    public static TeamData GetCupTeamData()
    {
        return _CupTeamData;
    }
    public static void SaveCupTeamData(TeamData _data)
    {
        _CupTeamData = _data;
    }
    /// <summary>
    /// _CupTeamData starts as a new TeamData, so this is true until the start-up chain sets it to
    /// null for a player without a registered deck.
    /// </summary>
    public static bool IsCupDeckSignUp()
    {
        return (_CupTeamData != null);
    }
    #endregion

    /// <summary>
    /// Cupのデッキ登録時なカップナンバーの取得
    /// </summary>
    /// <returns></returns>
    public static int getCupDeckCupNumber()
    {
        int return_val = 0;
        CupScheduleData sceduleData = null;
        if( CupInfo.Value!=null) {
             sceduleData = CupInfo.Value.getRagistationCup();
            if (sceduleData != null)
            {
				DebugTool.LogWarning("sceduleData.registration "+sceduleData.registration);
                // Only a registration value of exactly 1 yields the cup number; any other value,
                // or no cup info, gives 0.
                if( sceduleData.registration == 1 ) {
                    return_val = sceduleData.cup_number;
                }
            }
        }
        return return_val;
    }
    // デッキ登録情報をクライアントで保持
    #region LegendTeamData Get/Set
    public static TeamData GetLegendTeamData()
    {
        return _LegendTeamData;
    }
    public static void SaveLegendTeamData(TeamData _data)
    {
        _LegendTeamData = _data;
    }
    public static bool IsLegendDeckSignUp()
    {
        // Same rule for the legend deck; _LegendTeamData starts non-null and only
        // SaveLegendTeamData changes it here.
        return (_LegendTeamData != null);
    }
    #endregion

    /// <summary>
    /// GameObjectと子の有効・無効切替
    /// </summary>
    public static void DeactivateChildren(GameObject g, bool a = true)
    {
        // Recursion covers the whole subtree, parent before children.
        g.SetActive(a);
        foreach (Transform child in g.transform)
        {
            DeactivateChildren(child.gameObject, a);
        }
    }

    /// <summary>
    /// Collects device details and logs each one as key=value.
    /// </summary>
    public static void DumpSysInfo()
    {
        Dictionary<string, string> DumpData = new Dictionary<string, string>();
        DumpData.Add("operatingSystem", SystemInfo.operatingSystem);
        DumpData.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
        DumpData.Add("deviceModel", SystemInfo.deviceModel);
        DumpData.Add("deviceName", SystemInfo.deviceName);
        DumpData.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
        DumpData.Add("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
        DumpData.Add("processorType", SystemInfo.processorType);
        DumpData.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
        DumpData.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
        foreach (string key in DumpData.Keys)
        {
            DebugTool.Log(key + "=" + DumpData[key]);
        }
    }

    /// <summary>
    /// デバイス名取得
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    /// <summary>
    /// マスターデータの再取得をする
    /// </summary>
    public void ResetMasterData()
    {
        //ショップアイテムコンテンツデータベース
        ShopItemContentDataManager.Instance.Reset();
        //ショップアイテムデータベース
        ShopItemDataManager.Instance.Reset();
        //IAPショップアイテムデータベース
        IapShopItemDataManager.Instance.Reset();
        //Tipsデータベース
        TipsDataManager.Instance.Reset();
        //NPC選手データベース
        NpcFootballerDataManager.Instance.Reset();
        //フレンド対戦データベース
        FriendMatchDataManager.Instance.Reset();
        //ガシャ
        GachaDataManager.Instance.Reset();
        GachaGroupDataManager.Instance.Reset();
        //トレーニング対戦
        TrainingNpcMatchDataManager.Instance.Reset();
        //戦術トレーニングランクデータベース
        TacticalTrainingRankDataManager.Instance.Reset();
        //自主トレーニング
        IndividualTrainingDataManager.Instance.Reset();
        //招待報酬
        InviteAwardDataManager.Instance.Reset();
        //リーグ戦NPC対戦
        LeagueNpcMatchDataManager.Instance.Reset();
        //リーグ戦報酬
        LeagueAwardDataManager.Instance.Reset();
        //ヘルプメニューデータベース
        HelpMenuDataManager.Instance.Reset();
        //ヘルプ本文データベース
        HelpTextDataManager.Instance.Reset();
        //キャンペーン
        CampaignDataManager.Instance.Reset();
        //CupPraiseText
        CupPraiseTextsDataManager.Instance.Reset();
        //CupNews
        CupNewsDataManager.Instance.Reset();
        //CupAward
        CupAwardDataManager.Instance.Reset();
        //バーコードパーツ
        BarcodePartsDataManager.Instance.Reset();
        //CupNewsSchedules
        CupNewsSchedulesDataManager.Instance.Reset();
        //CupNewsAwards
        CupNewsAwardsDataManager.Instance.Reset();
        //NightCupNews
        NightCupNewsScheduleDataManager.Instance.Reset();
        //NightCupAward
        NightCupAwardDataManager.Instance.Reset();
        //NightCupPraiseText
        NightCupPraiseTextsDataManager.Instance.Reset();
		//UseAgreement
        UseAgreementDataManager.Instance.Reset();
    }

    public static bool IsChallengeGuidanceId(ChallengeGuidanceId id)
    {
        // Compares with the active guidance set by UpdateChallengeGuidance, not with the pending
        // request.
        return (challengeGuidance == id);
    }
    public static void InitializeChallengeGuidanceId()
    {
        // Called at game start so LOGIN_BONUS is active until the first scene load replaces it.
        challengeGuidance = ChallengeGuidanceId.LOGIN_BONUS;
    }
    private static ChallengeGuidanceId challengeGuidance = ChallengeGuidanceId.NONE;
    private static void UpdateChallengeGuidance()
    {
        ChallengeGuidanceId requestId = RequestChallengeGuidance;
        GuidanceManager guidanceManager = GuidanceManager.GetInstance();
        // The guidance manager is told whether no new guidance follows; the request then becomes
        // active and is cleared, so it applies to one load only.
        guidanceManager.FinalizeChallengeGuidance(requestId == ChallengeGuidanceId.NONE);
        challengeGuidance = requestId;
        RequestChallengeGuidance = ChallengeGuidanceId.NONE;
    }


    /// <summary>
    /// tutorial2のデータを保持したままユーザーデータを更新する
    /// </summary>
    /// <param name="newData"></param>
    public static void UpdateUserAndTutorial2Data(UserData newData)
    {
        UserData oldData = UserData.Value;

        // The old tutorial2 object receives the new values and is put back after UpdateData, so
        // the same instance stays on the cached user data.
        oldData.tutorial2.CopyFrom(newData.tutorial2);
        
        UserData.UpdateData(newData);

        UserData.Value.tutorial2 = oldData.tutorial2;
    }

    //TalkingData イベント送信メソッド
    public static void TalkingDataEvent(string EventID, string Key, object val = null)
    {
        Dictionary<string, object> talkingDataDic = new Dictionary<string, object>();
        // The single key and value become the event's parameter dictionary, which is cleared after
        // the event is sent.
        talkingDataDic.Add(Key, val);

        TalkingDataGA.OnEvent(EventID, talkingDataDic);

        talkingDataDic.Clear();
        talkingDataDic = null;
    }
    #region プレイヤーユニフォーム画像
    public void UpdateUserUniform()
    {
        UserData pUserData = UserData.Value;

        // All slots are cleared first, so an item that is no longer found leaves null instead of
        // an older texture.
        for (int i = 0; i <= 6; i++) {
            fieldBodyTextures[i] = null;
            keeperBodyTextures[i] = null;
        }

        ItemData tempItemData = null;
        for (int i = 0; i <= 6; i++)
        {
            // Slot 1 is the shirt, 2 pants, 3 socks, 4 shoes and 5 gloves for the keeper only;
            // slots 0 and 6 stay null.
            if (i == 1) { 
                //フィールド用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.field_uniform_items.shirt_item_id);
                if (tempItemData != null){
                    fieldBodyTextures[i] = tempItemData.LoadTexture();
                }
                //キーパー用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.keeper_uniform_items.shirt_item_id);
                if (tempItemData != null){
                    keeperBodyTextures[i] = tempItemData.LoadTexture();	
                }
            } else if (i == 2) {
                //フィールド用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.field_uniform_items.pants_item_id);
                if (tempItemData != null){
                    fieldBodyTextures[i] = tempItemData.LoadTexture();
                }
                //キーパー用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.keeper_uniform_items.pants_item_id);
                if (tempItemData != null){
                    keeperBodyTextures[i] =  tempItemData.LoadTexture();
                }
            } else if (i == 3) {
                //フィールド用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.field_uniform_items.socks_item_id);
                if (tempItemData != null){
                    fieldBodyTextures[i] = tempItemData.LoadTexture();
                }
                //キーパー用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.keeper_uniform_items.socks_item_id);
                if (tempItemData != null){
                    keeperBodyTextures[i] = tempItemData.LoadTexture();
                }
            } else if (i == 4) {
                //フィールド用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.field_uniform_items.shoes_item_id);
                if (tempItemData != null){
                    fieldBodyTextures[i] = tempItemData.LoadTexture();
                }
                //キーパー用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.keeper_uniform_items.shoes_item_id);
                if (tempItemData != null){
                    keeperBodyTextures[i] = tempItemData.LoadTexture();
                }
            } else if (i == 5) {
                //フィールド用 グローブなし
                //キーパー用
                tempItemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get(pUserData.keeper_uniform_items.gloves_item_id);
                if (tempItemData != null) {
                    keeperBodyTextures[i] = tempItemData.LoadTexture();
                }
            }
        }

        // The current asset bundle is unloaded once all textures are loaded.
        AssetBundleLoader.UnLoadCurrentAssetBundle();
    }
        // フィールドプレイヤーの画像を返す
    public UnityEngine.Texture[] GetFeildPlayerBodyTexture() {
        // Returns the array itself, so a later UpdateUserUniform changes what callers already
        // hold.
        return fieldBodyTextures;
    }

    // キーパーの画像を返す
    public UnityEngine.Texture[] GetGoalKeeperBodyTexture() {
        return keeperBodyTextures;
    }
    #endregion
}
