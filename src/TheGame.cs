/*
 * Runs a simulated football match half by half and reports the result to the server. For the first
 * half, StartingGame runs the mode's CostProcess check and opens a server transaction. Chained
 * callbacks then locate both Team objects, create five FinishPattern chances and start
 * PlayTheGame. PlayTheGame splits the chances between the teams (DivideChances) and picks and
 * plays a weighted finish pattern for each (CalculateTheResult). It then either plays the
 * first-half scene or, in the second half, builds ratings, experience and helper data and sends
 * the mode's save message. Each save callback updates GameStateManager and leads through
 * EndGameMatch, CallEndGameMatch and CallGetUserTeam to PlayTheGame2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Holds one match's configuration and per-half state. Most integer settings, such as costs, chance
/// limits and rewards, are kept in a pair of private fields. The first holds the value XORed with a
/// random mask that is redrawn on every set; the second holds the mask itself. The getter XORs the
/// two back together, so a reader always gets the last value assigned. An unassigned pair yields
/// its initial field value, because the mask starts at 0.
/// </summary>
public class TheGame : MonoBehaviour
{
    /// <summary>
    /// Indexes dominanceInEachPhase. DivideChances sizes that array to MAX + 1 entries (9) and
    /// fills the eight phases before MAX. Every phase is judged from the player team's point of
    /// view, comparing a player group with an opponent group.
    /// </summary>
    public enum AttackVsDefensePhase
    {
        BuildUp,
        ForwardCheck,
        MiddleControl,
        MiddlePressure,
        LeftSideControl,
        RightSideControl,
        LeftSideSpeed,
        RightSideSpeed,
        MAX,
    }

    /// <summary>
    /// These values match the plain ints that DivideChances stores in dominanceInEachPhase. 0 means
    /// the player team won the phase comparison, 1 means the opponent won, and 2 means neither side
    /// cleared its threshold. The two speed phases only ever store 0 or 1.
    /// </summary>
    public enum Dominance
    {
        Player = 0,
        Opponent = 1,
        Even = 2
    };

    public enum Side
    {
        Left,
        Right
    };

    /// <summary>
    /// Passed to Sound.PlayBgm by both PlayTheGame and PlayTheGame2 when a match scene starts.
    /// </summary>
    public static readonly string BGM_INGAME = "02_shiai_tyu";
    
    /// <summary>
    /// Each value selects a CostProcess cost type and a begin, start and save message family. The
    /// night cup shares the Cup cost type with the regular cup but uses its own night cup messages
    /// throughout.
    /// </summary>
    public enum MatchType { TrainingMatch, OfficialLeague, FriendlyMatch, SelectedMatch, RepresentationGame, NightRepresentationGame, LegendMission}; //SelectedMatch未使用
    /// <summary>
    /// Must not change between StartingGame and the save callback. Every callback casts the server
    /// reply to the message type chosen by the current matchType, and a mismatched cast throws
    /// InvalidCastException.
    /// </summary>
    public MatchType matchType;

    /// <summary>
    /// Template that StartingGame and StartTheGameCallback instantiate five times into Chances, but
    /// only while inGame is false.
    /// </summary>
    public FinishPattern finishPatternPreafab;

    /// <summary>
    /// Looked up in PlayTheGame and reused by PlayTheGame2 without a new lookup, so PlayTheGame
    /// must have run in this instance first.
    /// </summary>
    private TeamManager teamManager;

    /// <summary>
    /// Reassigned from the scene objects named "Player Team" and "Opposing Team" each time a half
    /// starts. References found in the current scene therefore replace any earlier ones.
    /// </summary>
    public Team playerTeam;
    public Team opposingTeam;

    public Formation formation;
    private int ptf = 0;
    private int ptfr;
    public int playerTeamFormation {
        get { return ptf ^ ptfr; }
        set { ptf = value; ptfr = Random.Range(int.MinValue, int.MaxValue); ptf = ptf ^ ptfr; }
    }

    private int otf = 0;
    private int otfr;
    public int opposingTeamFormation {
        get { return otf ^ otfr; }
        set { otf = value; otfr = Random.Range(int.MinValue, int.MaxValue); otf = otf ^ otfr; }
    }

    /// <summary>
    /// Starts at 5 with a mask of 0, so until ChanceTimes is assigned its getter returns 5 ^ 0 = 5.
    /// </summary>
    private int ct = 5;
    private int ctr;
    /// <summary>
    /// Total number of chances in one half, shared between the two teams by DivideChances. It must
    /// not exceed 5, the length of Chances, because the slot assignment loop indexes Chances up to
    /// ChanceTimes - 1.
    /// </summary>
    public int ChanceTimes {
        get { return ct ^ ctr; }
        set { ct = value; ctr = Random.Range(int.MinValue, int.MaxValue); ct = ct ^ ctr; }
    }

    /// <summary>
    /// Always five slots. Each half-start path fills it with new FinishPattern instances, and
    /// PlayTheGame runs CalculateTheResult for indices 0 to 4 in order.
    /// </summary>
    public FinishPattern[] Chances = new FinishPattern[5];
    public int[] CutScenes = new int[5];
    public int CutSceneIndex;
    public GameObject GameLog;

    public PlayerGenerator teamData;

    private int ptd = 0;
    private int ptdr;
    /// <summary>
    /// Reset to 0 at the start of DivideChances and rebuilt there from the player parameters, like
    /// the three sibling totals below. Values from the previous half are never reused.
    /// </summary>
    public int playerTeamDefense {
        get { return ptd ^ ptdr; }
        set { ptd = value; ptdr = Random.Range(int.MinValue, int.MaxValue); ptd = ptd ^ ptdr;}
    }

    private int ptc = 0;
    private int ptcr;
    public int playerTeamControl {
        get { return ptc ^ ptcr; }
        set { ptc = value; ptcr = Random.Range(int.MinValue, int.MaxValue); ptc = ptc ^ ptcr;}
    }
    private int otd = 0;
    private int otdr;
    public int opposingTeamDefense {
        get { return otd ^ otdr; }
        set { otd = value;  otdr = Random.Range(int.MinValue, int.MaxValue); otd = otd ^ otdr;}
    }

    private int otc = 0;
    private int otcr;
    public int opposingTeamControl {
        get { return otc ^ otcr; }
        set { otc = value; otcr = Random.Range(int.MinValue, int.MaxValue); otc = otc ^ otcr;}
    }

    private int ptp = 0;
    private int ptpr;
    /// <summary>
    /// Set by DivideChances to control plus defense. Its share of the combined power of both teams
    /// is the possession rate that selects the chance level.
    /// </summary>
    public int playerTeamPower {
        get { return ptp ^ ptpr; }
        set { ptp = value; ptpr = Random.Range(int.MinValue, int.MaxValue); ptp = ptp ^ ptpr;}
    }
    private int otp = 0;
    private int otpr;
    public int opposingTeamPower {
        get { return otp ^ otpr; }
        set { otp = value; otpr = Random.Range(int.MinValue, int.MaxValue); otp = otp ^ otpr; }
    }

    private int mcitg = 0;
    private int mcitgr;
    /// <summary>
    /// Written only in the first half, or in either half while the short tutorial runs. The second
    /// half therefore caps the match total with the limit chosen by the first half's possession
    /// level.
    /// </summary>
    public int maxChancesInThisGame {
        get { return mcitg ^ mcitgr; }
        set { mcitg = value; mcitgr = Random.Range(int.MinValue, int.MaxValue); mcitg = mcitg ^ mcitgr; }
    }

    private int fhct = 0;
    private int fhctr;
    /// <summary>
    /// The player team's chance count after the first-half clamping. The second half subtracts it
    /// from maxChancesInThisGame. It survives into the second half because this object is kept
    /// across scene loads.
    /// </summary>
    public int firstHalfChanceTimes {
        get { return fhct ^ fhctr; }
        set { fhct = value; fhctr = Random.Range(int.MinValue, int.MaxValue); fhct = fhct ^ fhctr; }
    }

    public SpriteText playerTeamPowerValue;
    public SpriteText opposingTeamPowerValue;

    /// <summary>
    /// Chooses the branch taken in StartingGame, DivideChances, CalculateTheResult and PlayTheGame.
    /// False means the first half is being played.
    /// </summary>
    public bool is2ndHalf = false;
    /// <summary>
    /// Set when the five chances are instantiated and cleared at the end of PlayTheGame. It stops a
    /// second set of chances from being created while a half is still being simulated.
    /// </summary>
    private bool inGame;

    /* 報酬データ start */
    private int awsc = 0;
    private int awscr;
    public int award_win_supporter_cnt {
        get { return awsc ^ awscr; }
        set { awsc = value; awscr = Random.Range(int.MinValue, int.MaxValue); awsc = awsc ^ awscr; }
    }

    private int alsc = 0;
    private int alscr;
    public int award_lose_supporter_cnt {
        get { return alsc ^ alscr; }
        set { alsc = value; alscr = Random.Range(int.MinValue, int.MaxValue); alsc = alsc ^ alscr; }
    }

    private int adsc = 0;
    private int adscr;
    public int award_draw_supporter_cnt {
        get { return adsc ^ adscr; }
        set { adsc = value; adscr = Random.Range(int.MinValue, int.MaxValue); adsc = adsc ^ adscr; }
    }

    private int agp = 0;
    private int agpr;
    public int award_game_point {
        get { return agp ^ agpr; }
        set { agp = value; agpr = Random.Range(int.MinValue, int.MaxValue); agp = agp ^ agpr; }
    }

    private int awe = 0;
    private int awer;
    /// <summary>
    /// Together with award_lose_exp and award_draw_exp, chosen by GameResult.result in
    /// SetSendingExpData and added to each owned player's experience.
    /// </summary>
    public int award_win_exp {
        get { return awe ^ awer; }
        set { awe = value; awer = Random.Range(int.MinValue, int.MaxValue); awe = awe ^ awer; }
    }

    private int ale = 0;
    private int aler;
    public int award_lose_exp {
        get { return ale ^ aler; }
        set { ale = value; aler = Random.Range(int.MinValue, int.MaxValue); ale = ale ^ aler; }
    }

    private int ade = 0;
    private int ader;
    public int award_draw_exp {
        get { return ade ^ ader; }
        set { ade = value; ader = Random.Range(int.MinValue, int.MaxValue); ade = ade ^ ader; }
    }

    private int ge = 0;
    private int ger;
    /// <summary>
    /// Overwritten from the match result each time SetSendingExpData runs. For
    /// GameResult.Result.NULL it becomes 0, so players are sent only what they earned during play.
    /// </summary>
    public int gameEXP {
        get { return ge ^ ger; }
        set { ge = value; ger = Random.Range(int.MinValue, int.MaxValue); ge = ge ^ ger; }
    }

    private int afe = 0;
    private int afer;
    public int award_finish_exp {
        get { return afe ^ afer; }
        set { afe = value; afer = Random.Range(int.MinValue, int.MaxValue); afe = afe ^ afer; }
    }

    private int lai = 0;
    private int lair;
    public int league_award_id {
        get { return lai ^ lair; }
        set { lai = value; lair = Random.Range(int.MinValue, int.MaxValue); lai = lai ^ lair; }
    }

    private int li = 0;
    private int lir;
    public int league_id {
        get { return li ^ lir; }
        set { li = value; lir = Random.Range(int.MinValue, int.MaxValue); li = li ^ lir; }
    }

    private int gc = 0;
    private int gcr;
    /// <summary>
    /// Passed to both CostProcess.StartProcess calls of a match, the one before the begin message
    /// and the one after the start reply. For training matches it is also sent as training_point.
    /// </summary>
    public int gameCost {
        get { return gc ^ gcr; }
        set { gc = value; gcr = Random.Range(int.MinValue, int.MaxValue); gc = gc ^ gcr; }
    }

    // 練習試合
    private int tmi = 0;
    private int tmir;
    /// <summary>
    /// Sent as tactical_training_id both when starting and when saving a training match, so it must
    /// stay the same across the two halves.
    /// </summary>
    public int trainingMatch_id {
        get { return tmi ^ tmir; }
        set { tmi = value; tmir = Random.Range(int.MinValue, int.MaxValue); tmi = tmi ^ tmir; }
    }

    private int tme = 0;
    private int tmer;
    public int trainingMatch_exp {
        get { return tme ^ tmer; }
        set { tme = value; tmer = Random.Range(int.MinValue, int.MaxValue); tme = tme ^ tmer; }
    }

    private int tmgp = 0;
    private int tmgpr;
    public int trainingMatch_gamePoint {
        get { return tmgp ^ tmgpr; }
        set { tmgp = value; tmgpr = Random.Range(int.MinValue, int.MaxValue); tmgp = tmgp ^ tmgpr; }
    }

    /// <summary>
    /// Kept as a plain field rather than a masked pair, and sent as supporter_cnt in the training
    /// save.
    /// </summary>
    public int trainingMatch_supporters = 0;
    /* 報酬データ end */

    private string transaction_id;

	/// ゲージ表示用ログ (NOTE: オブジェクト指定)
	private SpriteText logText;

    /* 経験値送信用のデータ */
    private OwnedFootballerExperienceData[] sendingExpData;
    /// <summary>
    /// sendingExpData and this array are rebuilt by SetSendingExpData and SetHelperResultData just
    /// before the second-half save. The helper array is attached only to cup and night cup saves.
    /// </summary>
    private HelperFootballerResultData[] helperResultData;
	
	public int stadiumID = 0;
	public bool isHomeGame;//ホームゲーム更新
    public bool isPractice = false;     // 通常練習試合
    public int practiceID = 0;          // 通常練習試合番号
    public string leagueName;
    /// <summary>
    /// Re-entry guard for StartingGame. It is set on entry and cleared by each failure path, so a
    /// failed cost check or server error lets the start be tried again.
    /// </summary>
    public bool isStarting = false;
    public bool isYaocho = false;

    /// <summary>
    /// Set by a failed save or end-of-match callback. While it is true, a second-half StartingGame
    /// skips finding the teams and creating chances. PlayTheGame then skips the simulation and runs
    /// only the ending steps of the half.
    /// </summary>
    private bool messageErrorFlag = false;

    /// <summary>
    /// Sent as cup_schedule_id for regular cup matches and as night_cup_schedule_id for night cup
    /// matches, both at start and at save.
    /// </summary>
    public int cup_schedule_id = 0;

    public List<CupHelper> cup_helpers;
    public List<LegendHelper> legend_helpers;

    /// <summary>
    /// Rebuilt by DivideChances each half and read by ApplyBonusByDominance. Index it with
    /// AttackVsDefensePhase values.
    /// </summary>
    public int[] dominanceInEachPhase;

    /// <summary>
    /// Snapshot of GameStateManager.LegendInfo taken when a legend match is started.
    /// LegendMissionAtMatch appends finish pattern codes and skill ids to it and writes it back
    /// after every chance.
    /// </summary>
    LegendInfo ledInfo;

    
    /// <summary>
    /// Keeping this object across scene loads lets first-half state reach the second half: the
    /// transaction id, the chance limits, ledInfo and the flags. ShowResultScreen is what destroys
    /// it.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    
    // When set all params on editor.
    public void StartingGame()
    {
        // A call made while a start is already pending returns at once, so one input cannot open
        // two transactions.
        if (isStarting) {
            return;
        }
        // Set before any cost check or send, so re-entry stays blocked for the whole asynchronous
        // start.
        isStarting = true;

        // First half: charges the entry cost for the mode and, only if that succeeds, opens a
        // server transaction. The match itself starts from the transaction callbacks. A failed
        // cost check sends nothing and clears isStarting.
        if (is2ndHalf == false) {
            switch(matchType) {
            case MatchType.OfficialLeague:
                // StartProcess is called here with true and again with false in
                // StartTheGameCallback once the server has accepted the start. The cost type
                // chosen for each mode must match in both switches.
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Match, gameCost, true, null)) {
                    DebugTool.LogWarning("League：MessageBeginLeagueMatchTransaction  Sent");
                    new Network.MessageBeginLeagueMatchTransaction(GetTransactionCallback).Send();
                } else {
                    isStarting = false;
                }
                break;
            
            case MatchType.TrainingMatch:
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Training, gameCost, true, null)) {
                    DebugTool.LogWarning("Team Training : MessageBeginTrainingMatchTransaction  Sent");
                    new Network.MessageBeginTrainingMatchTransaction(GetTransactionCallback).Send();
                } else {
                    isStarting = false;
                }
                break;
            
            case MatchType.RepresentationGame:
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Cup, gameCost, true, null)) {
                    DebugTool.LogWarning("Cup：MessageBeginCupMatchTransaction  Sent");
                    new Network.MessageBeginCupMatchTransaction(GetTransactionCallback).Send();
                } else {
                    isStarting = false;
                }
                break;
            
            // The night cup uses the same Cup cost type as the regular cup but sends
            // MessageBeginNightCupMatchTransaction.
            case MatchType.NightRepresentationGame:
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Cup, gameCost, true, null)) {
                    DebugTool.LogWarning("Cup：MessageBeginCupMatchTransaction  Sent");
                    new Network.MessageBeginNightCupMatchTransaction(GetTransactionCallback).Send();
                } else {
                    isStarting = false;
                }
                break;

            case MatchType.FriendlyMatch:
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Match, gameCost, true, null)) {
                    DebugTool.LogWarning("League：MessageBeginFriendMatchTransaction  Sent");
                    new Network.MessageBeginFriendMatchTransaction(GetTransactionCallback).Send();
                } else {
                    isStarting = false;
                }
                break;

            case MatchType.LegendMission:
                if (CostProcess.StartProcess(
                        CostProcess.CostType.Legend, gameCost, true, null)) {
                    DebugTool.LogWarning("Legend：MessageBeginLegendTransaction  Sent");
                    new Network.MessageBeginLegendMatchTransaction(GetTransactionCallback).Send();

                    // Captured right after the send and before the server replies, so ledInfo
                    // holds the legend data that LegendMissionAtMatch will extend during the first
                    // half.
                    ledInfo = GameStateManager.LegendInfo.Value;
                } else {
                    isStarting = false;
                }
                break;
            }
        } else {
            // The second half skips the cost and server start steps and goes straight into the
            // simulation.
            if (messageErrorFlag == false) {
                playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
                opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();
                int i = 0;
                // inGame was cleared at the end of the first half's PlayTheGame, so here a new set
                // of five FinishPattern objects replaces the first-half ones in Chances. The copy
                // taken in PlayTheGame keeps the old objects reachable through
                // GameResult.FirstHalfResults.
                if (!inGame) {
                    inGame = true;
                    for (; i < 5; i++) {
                        Chances[i] = Instantiate(finishPatternPreafab, Vector3.zero, Quaternion.identity) as FinishPattern;
                        Chances[i].ChanceIndex = i;
                        Chances[i].playerTeam = playerTeam;
                        Chances[i].opposingTeam = opposingTeam;
                    }
                }
            }

            // Started even when messageErrorFlag is set. PlayTheGame checks the flag itself and
            // then skips only the simulation.
            StartCoroutine(PlayTheGame());
        }
    }

    /// <summary>
    /// Second step of a first-half start. It stores the transaction id from the begin reply and
    /// sends the matching start message for the mode, with StartTheGameCallback as its handler. A
    /// failed reply clears isStarting and returns false.
    /// </summary>
    private bool GetTransactionCallback(Network.Message message) {
        if (!message.IsSuccess) {
            isStarting = false;
            return false;
        }

        // The cast in each case must match the begin message sent for the same matchType in
        // StartingGame.
        switch(matchType) {
        case MatchType.OfficialLeague:
            Network.MessageBeginLeagueMatchTransaction msg1 = (Network.MessageBeginLeagueMatchTransaction)message;
            // This id is carried by every later start and save message of the match, including the
            // second-half save.
            this.transaction_id = msg1.TransactionId;
            {
                Network.MessageStartLeagueMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartLeagueMatch.SendParameter();
                sendParam.transaction_id = this.transaction_id;
                DebugTool.LogWarning("League：MessageStartLeagueMatch  Sent");
                new Network.MessageStartLeagueMatch(StartTheGameCallback, sendParam).Send();
            }
            break;
        
        case MatchType.TrainingMatch:
            Network.MessageBeginTrainingMatchTransaction msg2 = (Network.MessageBeginTrainingMatchTransaction)message;
            this.transaction_id = msg2.TransactionId;
            {
                Network.MessageStartTrainingMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartTrainingMatch.SendParameter();
                sendParam.transaction_id = this.transaction_id;
                // Training starts also send the cost as training_point and the tactic id, which
                // the training save repeats.
                sendParam.training_point = this.gameCost;
                sendParam.tactical_training_id = this.trainingMatch_id;
                DebugTool.LogWarning("Team Training：MessageStartTrainingMatch  Sent");
                new Network.MessageStartTrainingMatch(StartTheGameCallback, sendParam).Send();
            }
            break;
        
        case MatchType.RepresentationGame:
            Network.MessageBeginCupMatchTransaction msg3 = (Network.MessageBeginCupMatchTransaction)message;
            this.transaction_id = msg3.TransactionId;
            {
                Network.MessageStartCupMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartCupMatch.SendParameter();
                sendParam.transaction_id = this.transaction_id;
                sendParam.cup_schedule_id = this.cup_schedule_id;
                DebugTool.LogWarning("Cup：MessageStartCupMatch  Sent");
                new Network.MessageStartCupMatch(StartTheGameCallback, sendParam).Send();
            }
            break;

        case MatchType.NightRepresentationGame:
            Network.MessageBeginNightCupMatchTransaction msg4 = (Network.MessageBeginNightCupMatchTransaction)message;
            this.transaction_id = msg4.TransactionId;
            {
                Network.MessageStartNightCupMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartNightCupMatch.SendParameter();
                sendParam.transaction_id = transaction_id;
                // The night cup start takes the same cup_schedule_id field but sends it under
                // night_cup_schedule_id.
                sendParam.night_cup_schedule_id = cup_schedule_id;
                DebugTool.LogWarning("Cup：MessageStartCupMatch  Sent");
                new Network.MessageStartNightCupMatch(StartTheGameCallback, sendParam).Send();
            }
            break;

        case MatchType.FriendlyMatch:
            Network.MessageBeginFriendMatchTransaction msg5 = (Network.MessageBeginFriendMatchTransaction)message;
            this.transaction_id = msg5.TransactionId;
            {
                Network.MessageStartFriendMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartFriendMatch.SendParameter();
                sendParam.transaction_id = this.transaction_id;
                DebugTool.LogWarning("FriendMatch：MessageStartFriendMatch  Sent");
                new Network.MessageStartFriendMatch(StartTheGameCallback, sendParam).Send();
            }
            break;

        case MatchType.LegendMission:
            Network.MessageBeginLegendMatchTransaction msg6 = (Network.MessageBeginLegendMatchTransaction)message;
            this.transaction_id = msg6.TransactionId;
            {
                Network.MessageStartLegendMatch.SendParameter sendParam;
                sendParam = new Network.MessageStartLegendMatch.SendParameter();

                // The schedule id is read from the current GameStateManager value, not from
                // ledInfo.
                LegendInfo InfoData = GameStateManager.LegendInfo.Value;
                sendParam.legend_schedule_id = InfoData.legend_schedule_id;

                sendParam.transaction_id = this.transaction_id;
                DebugTool.LogWarning("Legend：MessageStartLegendMatch  Sent");
                new Network.MessageStartLegendMatch(StartTheGameCallback, sendParam).Send();
            }
            break;
        }

        return true;
    }

    /// <summary>
    /// Final step of a first-half start. On failure it clears isStarting. For cup, night cup and
    /// legend modes whose reply reports IsNotOpen, it shows a warning dialog whose button returns
    /// to the previous screen, and it returns true; every other failure returns false. On success
    /// it makes the second cost call, resets GameResult, binds both teams, creates the chances and
    /// starts PlayTheGame.
    /// </summary>
    private bool StartTheGameCallback(Network.Message message) {
        if (!message.IsSuccess) {
            isStarting = false;
            if (matchType == MatchType.RepresentationGame) {
                Network.MessageStartCupMatch msg = (Network.MessageStartCupMatch)message;
                if (msg.IsNotOpen) {
                    DialogManager.Instance.CallAppliDialog(
                        TextDataManager.Change("C_CUP_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok,
                        delegate(Dialog _dialog, int _result) {
                                ReturnButton.GotoReturn();
                                return;
                        });

                    return true;
                }
            }
            else if (matchType == MatchType.NightRepresentationGame) {
                Network.MessageStartNightCupMatch msg = (Network.MessageStartNightCupMatch)message;
                if (msg.IsNotOpen) {
                    DialogManager.Instance.CallAppliDialog(
                        TextDataManager.Change("C_NIGHT_CUP_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok,
                        delegate(Dialog _dialog, int _result) {
                                ReturnButton.GotoReturn();
                                return;
                        });
                    
                    return true;
                }
            }
            else if (matchType == MatchType.LegendMission) {
                Network.MessageStartLegendMatch msg = (Network.MessageStartLegendMatch)message;
                if (msg.IsNotOpen) {
                    DialogManager.Instance.CallAppliDialog(
                        TextDataManager.Change("C_LEGEND_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok,
                        delegate(Dialog _dialog, int _result) {
                                // Clearing legend_schedule_id to 0 in the stored LegendInfo before
                                // leaving drops the schedule that could not be started.
                                LegendInfo InfoData = GameStateManager.LegendInfo.Value;
                                InfoData.legend_schedule_id = 0;
                                GameStateManager.LegendInfo.UpdateData(InfoData);
                                ReturnButton.GotoReturn();
                                return;
                        });

                    return true;
                }
            }
            return false;
        }

        // Defaults to true, so a matchType without a case here passes the check without a cost
        // call.
        bool costSecondHalf = true;
        switch(matchType) {
        case MatchType.OfficialLeague:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Match, gameCost, false, null);
            break;
        case MatchType.TrainingMatch:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Training, gameCost, false, null);
            break;
        case MatchType.RepresentationGame:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Cup, gameCost, false, null);
            break;
        case MatchType.NightRepresentationGame:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Cup, gameCost, false, null);
            break;
        case MatchType.FriendlyMatch:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Match, gameCost, false, null);
            break;
        case MatchType.LegendMission:
            costSecondHalf = CostProcess.StartProcess(
                CostProcess.CostType.Legend, gameCost, false, null);
            break;
        }
        // A false result throws and ends this callback before any team lookup or chance creation,
        // even though the server transaction already exists.
        if (!costSecondHalf) {
            throw new System.Exception("wrong cost in game");
        }

        // Called only on the first-half path. The second-half path in StartingGame does not call
        // it, so data GameResult gathered in the first half is still there when the second half is
        // saved.
        GameResult.ResetThemAll();
        // Both teams are looked up by object name. GameObject.Find returns null when no object has
        // that name, and GetComponent on null then throws.
        playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
        opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();
        int i = 0;
        // Same chance creation as the second-half branch of StartingGame. Each FinishPattern
        // learns its slot index and both teams before DivideChances assigns which side attacks.
        if (!inGame) {
            inGame = true;
            for (; i < 5; i++) {
                Chances[i] = Instantiate(finishPatternPreafab, Vector3.zero, Quaternion.identity) as FinishPattern;
                Chances[i].ChanceIndex = i;
                Chances[i].playerTeam = playerTeam;
                Chances[i].opposingTeam = opposingTeam;
            }
        }
        
        // The coroutine runs the whole first half. This callback returns true without waiting for
        // it.
        StartCoroutine(PlayTheGame());
        return true;
    }

    IEnumerator SaveMatchResult()
    {
        switch(matchType) {
        case MatchType.OfficialLeague:
            Network.MessageSaveLeagueMatch.SendParameter sendParam;
            sendParam = new Network.MessageSaveLeagueMatch.SendParameter();
            sendParam.transaction_id = this.transaction_id;
            sendParam.opponent_type = this.opposingTeam.userOrNPC;
            if (this.opposingTeam.userOrNPC == OpponentType.UserTeam) {
                sendParam.opponent_id = this.opposingTeam.teamSource.user.id;
            } else {
                sendParam.opponent_id = this.opposingTeam.npcTeamSource.id;
            }
            sendParam.user_score = GameResult.playerTeamScore;
            sendParam.opponent_score = GameResult.opposingTeamScore;
            sendParam.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
            sendParam.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
            sendParam.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
            sendParam.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
            sendParam.experiences = this.sendingExpData;
            DebugTool.LogWarning("League：MessageSaveLeagueMatch  Sent");
            new Network.MessageSaveLeagueMatch(SaveLeagueMatchCallBack, sendParam).Send();
            break;
        
        case MatchType.TrainingMatch:
            Network.MessageSaveTrainingMatch.SendParameter sendParamT;
            sendParamT = new Network.MessageSaveTrainingMatch.SendParameter();
            sendParamT.transaction_id = this.transaction_id;
            sendParamT.tactical_training_id = this.trainingMatch_id;
            sendParamT.experience = this.trainingMatch_exp;
            sendParamT.game_point = this.trainingMatch_gamePoint;
            sendParamT.supporter_cnt = this.trainingMatch_supporters;
            switch(GameResult.result) {
            case GameResult.Result.WIN:
                sendParamT.result = Network.MessageSaveTrainingMatch.Result.Win;
                break;
            case GameResult.Result.Loss:
                sendParamT.result = Network.MessageSaveTrainingMatch.Result.Lose;
                break;
            case GameResult.Result.Draw:
                sendParamT.result = Network.MessageSaveTrainingMatch.Result.Draw;
                break;
            }

            DebugTool.LogWarning("Training Match：MessageSaveTrainingMatch  Sent");
            new Network.MessageSaveTrainingMatch(SaveTrainingMatchCallBack, sendParamT).Send();
            break;

        case MatchType.RepresentationGame:
            Network.MessageSaveCupMatch.SendParameter sendParamR;
            sendParamR = new Network.MessageSaveCupMatch.SendParameter();
            sendParamR.transaction_id = this.transaction_id;
            sendParamR.cup_schedule_id = cup_schedule_id;
            sendParamR.opponent_id = this.opposingTeam.teamSource.user.id;
            sendParamR.user_score = GameResult.playerTeamScore;
            sendParamR.opponent_score = GameResult.opposingTeamScore;
            sendParamR.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
            sendParamR.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
            sendParamR.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
            sendParamR.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
            sendParamR.experiences = this.sendingExpData;
            sendParamR.helpers = this.helperResultData;
            DebugTool.LogWarning("Cup：MessageSaveCupMatch  Sent");
            new Network.MessageSaveCupMatch(SaveCupMatchCallBack, sendParamR).Send();
            break;

        case MatchType.NightRepresentationGame:
            Network.MessageSaveNightCupMatch.SendParameter sendParamN;
            sendParamN = new Network.MessageSaveNightCupMatch.SendParameter();
            sendParamN.transaction_id = this.transaction_id;
            sendParamN.night_cup_schedule_id = cup_schedule_id;
            sendParamN.opponent_id = this.opposingTeam.teamSource.user.id;
            sendParamN.user_score = GameResult.playerTeamScore;
            sendParamN.opponent_score = GameResult.opposingTeamScore;
            sendParamN.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
            sendParamN.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
            sendParamN.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
            sendParamN.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
            sendParamN.experiences = this.sendingExpData;
            sendParamN.helpers = this.helperResultData;
            DebugTool.LogWarning("Cup：MessageSaveCupMatch  Sent");
            new Network.MessageSaveNightCupMatch(SaveCupMatchCallBack, sendParamN).Send();
            break;

        case MatchType.FriendlyMatch:
            Network.MessageSaveFriendMatch.SendParameter sendParamF;
            sendParamF = new Network.MessageSaveFriendMatch.SendParameter();
            sendParamF.transaction_id = this.transaction_id;
            sendParamF.opponent_type = this.opposingTeam.userOrNPC;
            if (this.opposingTeam.userOrNPC == OpponentType.UserTeam) {
                sendParamF.opponent_id = this.opposingTeam.teamSource.user.id;
            } else {
                sendParamF.opponent_id = this.opposingTeam.npcTeamSource.id;
            }
            sendParamF.user_score = GameResult.playerTeamScore;
            sendParamF.opponent_score = GameResult.opposingTeamScore;
            sendParamF.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
            sendParamF.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
            sendParamF.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
            sendParamF.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
            sendParamF.experiences = this.sendingExpData;
            DebugTool.LogWarning("League：MessageSaveLeagueMatch  Sent");
            break;

        case MatchType.LegendMission:
            Network.MessageSaveLegendMatch.SendParameter sendParamL;
            sendParamL = new Network.MessageSaveLegendMatch.SendParameter();

            LegendInfo InfoData = GameStateManager.LegendInfo.Value;
            InfoData.user_score = GameResult.playerTeamScore;
            InfoData.opponent_score = GameResult.opposingTeamScore;

            sendParamL.transaction_id = this.transaction_id;
            sendParamL.legend_schedule_id = InfoData.legend_schedule_id;
            sendParamL.legend_mission_result = InfoData.GetMissionResultHash();
            sendParamL.formation_id = InfoData.formation_id;
            sendParamL.rarity_sum = InfoData.rarity_sum;
            sendParamL.finish_pattern_ids = InfoData.finish_pattern_ids;
            sendParamL.skill_ids = InfoData.skill_ids;
            sendParamL.user_score = InfoData.user_score;
            sendParamL.opponent_score = InfoData.opponent_score;
            sendParamL.experiences = this.sendingExpData;
            DebugTool.LogWarning("League：legend_level = " + InfoData.legend_level);
            sendParamL.legend_level = InfoData.legend_level;
            DebugTool.LogWarning("LegendMission：MessageSaveLegendMatch  Sent");
            new Network.MessageSaveLegendMatch(SaveLegendMatchCallBack, sendParamL).Send();
            break;
        }
        yield return true;
    }


    /// <summary>
    /// Drives one half. Unless messageErrorFlag is set, it runs the simulation: DivideChances,
    /// ResetRatings, then CalculateTheResult for chances 0 to 4 in turn. The first half then plays
    /// the motion scene. The second half finalises GameResult, builds rating, experience and helper
    /// data and sends the mode's save message, whose callback continues the flow. inGame is cleared
    /// at the end of either half.
    /// </summary>
    IEnumerator PlayTheGame()
    {
        int i = 0;
        if (messageErrorFlag == false) {
            // DivideChances must come first. It fills dominanceInEachPhase and assigns each
            // chance's attacking team and keeper, and CalculateTheResult reads both.
            yield return StartCoroutine(DivideChances());
            // Gives unrated starters a base rating before the chances are simulated.
            yield return StartCoroutine(ResetRatings());
            while (i < 5) {
                // Each chance is awaited before the next starts, so the chances run strictly in
                // slot order.
                yield return StartCoroutine(CalculateTheResult(i));
                i++;
            }
        }

        // Looked up again in every half and kept in the field for PlayTheGame2.
        teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;

        if (is2ndHalf == false) {
            yield return StartCoroutine(teamManager.ResetAnimationState());
            yield return StartCoroutine(teamManager.ReadyForCutScene());
            // Stores a copy of the Chances array, so the second half does not overwrite it.
            GameResult.FirstHalfResults = (FinishPattern[])Chances.Clone();
            CutScene.isGoalScene = false;
            // Play bgm
            Sound.PlayBgm(BGM_INGAME);
            // Play of the first half ends with this scene. Nothing is sent to the server until the
            // second half.
            yield return StartCoroutine(LoadMotionScene.PlayTheScene());
        }
        else {
            // Stored by reference, so this entry and Chances share one array. PlayTheGame2 later
            // reads its element 0.
            GameResult.SecondHalfResults = Chances;
            GameResult.opponentName = opposingTeam.teamName;
            // The result must be decided before SaveRatings and SetSendingExpData, because both
            // branch on GameResult.result.
            GameResult.result = GameResult.GetResult();
            // The order matters: ratings, then experience data, then helper data. Helper entries
            // depend on the ratings, and all three must be ready before the save message is built
            // below.
            yield return StartCoroutine(SaveRatings());
            yield return StartCoroutine(SetSendingExpData());
            yield return StartCoroutine(SetHelperResultData());

            switch(matchType) {
            case MatchType.OfficialLeague:
                // During the short tutorial, the league result is not sent at all. The flow jumps
                // straight to PlayTheGame2, skipping the save, trade and team reload callbacks.
                if (ShortTutorialManager.IsExec()) {
                    StartCoroutine(PlayTheGame2());
                }
                else {
                    // Builds the league save from the GameResult scores and scorers, the
                    // experience list and the transaction id from the start. The opponent id comes
                    // from the user record or the NPC record, depending on userOrNPC.
                    Network.MessageSaveLeagueMatch.SendParameter sendParam;
                    sendParam = new Network.MessageSaveLeagueMatch.SendParameter();
                    sendParam.transaction_id = this.transaction_id;
                    sendParam.opponent_type = this.opposingTeam.userOrNPC;
                    if (this.opposingTeam.userOrNPC == OpponentType.UserTeam) {
                        sendParam.opponent_id = this.opposingTeam.teamSource.user.id;
                    } else {
                        sendParam.opponent_id = this.opposingTeam.npcTeamSource.id;
                    }
                    sendParam.user_score = GameResult.playerTeamScore;
                    sendParam.opponent_score = GameResult.opposingTeamScore;
                    sendParam.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                    sendParam.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                    sendParam.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                    sendParam.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                    sendParam.experiences = this.sendingExpData;
                    DebugTool.LogWarning("League：MessageSaveLeagueMatch  Sent");
                    new Network.MessageSaveLeagueMatch(SaveLeagueMatchCallBack, sendParam).Send();
                }
                break;

            // Training saves send the fixed training rewards and a result code instead of scores,
            // scorers or the experience list.
            case MatchType.TrainingMatch:
                Network.MessageSaveTrainingMatch.SendParameter sendParamT;
                sendParamT = new Network.MessageSaveTrainingMatch.SendParameter();
                sendParamT.transaction_id = this.transaction_id;
                sendParamT.tactical_training_id = this.trainingMatch_id;
                sendParamT.experience = this.trainingMatch_exp;
                sendParamT.game_point = this.trainingMatch_gamePoint;
                sendParamT.supporter_cnt = this.trainingMatch_supporters;
                switch(GameResult.result) {
                case GameResult.Result.WIN:
                    sendParamT.result = Network.MessageSaveTrainingMatch.Result.Win;
                    break;
                case GameResult.Result.Loss:
                    sendParamT.result = Network.MessageSaveTrainingMatch.Result.Lose;
                    break;
                case GameResult.Result.Draw:
                    sendParamT.result = Network.MessageSaveTrainingMatch.Result.Draw;
                    break;
                }

                DebugTool.LogWarning("Training Match：MessageSaveTrainingMatch  Sent");
                new Network.MessageSaveTrainingMatch(SaveTrainingMatchCallBack, sendParamT).Send();
                break;

            case MatchType.RepresentationGame:
                Network.MessageSaveCupMatch.SendParameter sendParamR;
                sendParamR = new Network.MessageSaveCupMatch.SendParameter();
                sendParamR.transaction_id = this.transaction_id;
                sendParamR.cup_schedule_id = cup_schedule_id;
                // Cup saves read the opponent only through teamSource.user, so
                // opposingTeam.teamSource and its user must be set for this mode.
                sendParamR.opponent_id = this.opposingTeam.teamSource.user.id;
                sendParamR.user_score = GameResult.playerTeamScore;
                sendParamR.opponent_score = GameResult.opposingTeamScore;
                sendParamR.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                sendParamR.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                sendParamR.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                sendParamR.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                sendParamR.experiences = this.sendingExpData;
                sendParamR.helpers = this.helperResultData;
                DebugTool.LogWarning("Cup：MessageSaveCupMatch  Sent");
                new Network.MessageSaveCupMatch(SaveCupMatchCallBack, sendParamR).Send();
                break;

            // The night cup save mirrors the cup save field for field, with the schedule sent as
            // night_cup_schedule_id.
            case MatchType.NightRepresentationGame:
                Network.MessageSaveNightCupMatch.SendParameter sendParamN;
                sendParamN = new Network.MessageSaveNightCupMatch.SendParameter();
                sendParamN.transaction_id = this.transaction_id;
                sendParamN.night_cup_schedule_id = cup_schedule_id;
                sendParamN.opponent_id = this.opposingTeam.teamSource.user.id;
                sendParamN.user_score = GameResult.playerTeamScore;
                sendParamN.opponent_score = GameResult.opposingTeamScore;
                sendParamN.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                sendParamN.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                sendParamN.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                sendParamN.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                sendParamN.experiences = this.sendingExpData;
                sendParamN.helpers = this.helperResultData;
                DebugTool.LogWarning("Cup：MessageSaveCupMatch  Sent");
                // Night cup replies go to SaveNightCupMatchCallBack, which casts them to
                // MessageSaveNightCupMatch.
                new Network.MessageSaveNightCupMatch(SaveNightCupMatchCallBack, sendParamN).Send();
                break;

            case MatchType.FriendlyMatch:
            {
                Network.MessageSaveFriendMatch.SendParameter sendParam;
                sendParam = new Network.MessageSaveFriendMatch.SendParameter();
                sendParam.transaction_id = this.transaction_id;
                sendParam.opponent_type = this.opposingTeam.userOrNPC;
                if (this.opposingTeam.userOrNPC == OpponentType.UserTeam) {
                    sendParam.opponent_id = this.opposingTeam.teamSource.user.id;
                } else {
                    sendParam.opponent_id = this.opposingTeam.npcTeamSource.id;
                }
                sendParam.user_score = GameResult.playerTeamScore;
                sendParam.opponent_score = GameResult.opposingTeamScore;
                sendParam.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                sendParam.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                sendParam.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                sendParam.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                sendParam.experiences = this.sendingExpData;
                DebugTool.LogWarning("League：MessageSaveFriendMatch  Sent");
                new Network.MessageSaveFriendMatch(SaveFriendMatchCallBack, sendParam).Send();
                break;
            }

            case MatchType.LegendMission:
                Network.MessageSaveLegendMatch.SendParameter sendParamL;
                sendParamL = new Network.MessageSaveLegendMatch.SendParameter();

                // The final scores are written into InfoData before GetMissionResultHash is
                // called. They are also sent directly as user_score and opponent_score.
                LegendInfo InfoData = GameStateManager.LegendInfo.Value;
                InfoData.user_score = GameResult.playerTeamScore;
                InfoData.opponent_score = GameResult.opposingTeamScore;

                sendParamL.transaction_id = this.transaction_id;
                sendParamL.legend_schedule_id = InfoData.legend_schedule_id;
                sendParamL.legend_mission_result = InfoData.GetMissionResultHash();
                sendParamL.formation_id = InfoData.formation_id;
                sendParamL.rarity_sum = InfoData.rarity_sum;
                sendParamL.finish_pattern_ids = InfoData.finish_pattern_ids;
                sendParamL.skill_ids = InfoData.skill_ids;
                sendParamL.user_score = InfoData.user_score;
                sendParamL.opponent_score = InfoData.opponent_score;
                sendParamL.experiences = this.sendingExpData;
                DebugTool.LogWarning("League：legend_level = " + InfoData.legend_level);
                sendParamL.legend_level = InfoData.legend_level;
                DebugTool.LogWarning("<color=lime>Legend：MessageSaveLegendMatch  Sent</color>");
                new Network.MessageSaveLegendMatch(SaveLegendMatchCallBack, sendParamL).Send();
                break;
            }
        }
        // Cleared before the save reply arrives, so the next half start creates a fresh set of
        // chances.
        inGame = false;

        yield return true;
    }

    /// <summary>
    /// Applies a league save reply. It stores the new league state and history entry, refreshes
    /// user and footballer data while keeping before and after snapshots in GameResult, then calls
    /// EndGameMatch. A failed reply sets messageErrorFlag, clears isStarting and stops the chain
    /// before PlayTheGame2.
    /// </summary>
    private bool SaveLeagueMatchCallBack(Network.Message message) {
        if (!message.IsSuccess) {
            isStarting = false;
            messageErrorFlag = true;
            return false;
        }

        Network.MessageSaveLeagueMatch message_ = (Network.MessageSaveLeagueMatch)message;
        
        // LeagueMatchState
        LeagueMatchState new_ms = message_.State;

        // Stores the returned state under its own league_id, leaving the entries of other leagues
        // as they were.
        GameStateManager.LeagueMatchState.Value[new_ms.league_id] = new_ms;

        DebugTool.Log("LeagueMatchState=" + new_ms);

        // LeagueMatchHistory
        LeagueMatchHistory new_hi = message_.History;
        
        // Inserted at index 0, so the newest match comes first in the history list.
        GameStateManager.LeagueMatchHistory.Value.Insert(0, new_hi);

        DebugTool.Log("LeagueMatchHistory=" + new_hi);

        // UserData

        UserData old_ud = GameStateManager.UserData.Value;
        // old_ud is read before UpdateData, so GameResult.oldUserData receives the value held
        // before this reply was applied.
        UserData new_ud = message_.UserData;

		// The old tutorial2 object is first given new_ud.tutorial2 through CopyFrom, then assigned
		// back onto the stored user data after UpdateData. GameStateManager therefore keeps the
		// old tutorial2 instance rather than the one from the reply.
		old_ud.tutorial2.CopyFrom(new_ud.tutorial2);

        GameStateManager.UserData.UpdateData(new_ud);

        GameStateManager.UserData.Value.tutorial2 = old_ud.tutorial2;
        
        GameResult.oldUserData = old_ud;
        GameResult.newUserData = new_ud;

		// メニューの通知用に、招待数と未読メッセージ数を持っておく
        GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
		GameStateManager.SetInboxNum(new_ud.user_box_cnt);

        // OwnedFootballerData

        Dictionary<long, OwnedFootballerData>
            old_off = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData>
            new_off = message_.OwnedFootballers;

        // The previous footballer dictionary is kept so GameResult can hold both the pre-match and
        // post-match footballer data.
        GameStateManager.OwnedFootballerData.UpdateData(new_off);
        
        GameResult.oldOwnedFootballerData = old_off;
        GameResult.newOwnedFootballerData = new_off;

        DebugTool.LogWarning("League Match Is Over.");

        // Go to team manage.
        EndGameMatch();

        return true;
    }

    /// <summary>
    /// Applies a friendly match save reply with the same user data, tutorial2 and footballer steps
    /// as the league callback, but without league state or history. It ends by calling
    /// EndGameMatch.
    /// </summary>
    private bool SaveFriendMatchCallBack(Network.Message message) {
        if (!message.IsSuccess) {
            isStarting = false;
            messageErrorFlag = true;
            return false;
        }

        Network.MessageSaveFriendMatch message_ = (Network.MessageSaveFriendMatch)message;

        // UserData

        UserData old_ud = GameStateManager.UserData.Value;
        UserData new_ud = message_.UserData;

		old_ud.tutorial2.CopyFrom(new_ud.tutorial2);

        GameStateManager.UserData.UpdateData(new_ud);

        GameStateManager.UserData.Value.tutorial2 = old_ud.tutorial2;
        
        GameResult.oldUserData = old_ud;
        GameResult.newUserData = new_ud;
		
		// メニューの通知用に、招待数と未読メッセージ数を持っておく
        GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
		GameStateManager.SetInboxNum(new_ud.user_box_cnt);

        // OwnedFootballerData

        Dictionary<long, OwnedFootballerData>
            old_off = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData>
            new_off = message_.OwnedFootballers;

        GameStateManager.OwnedFootballerData.UpdateData(new_off);
        
        GameResult.oldOwnedFootballerData = old_off;
        GameResult.newOwnedFootballerData = new_off;

        DebugTool.LogWarning("Friend Match Is Over.");

        // Go to team manage.
        EndGameMatch();

        return true;
    }

    /// <summary>
    /// Last stage of a match. It is reached from CallGetUserTeam, or directly in the tutorial
    /// league case. It resets the team animations, marks GameResult as finished, restarts the match
    /// music and starts the cut scene for the first second-half chance. It relies on teamManager
    /// having been found by PlayTheGame.
    /// </summary>
    IEnumerator PlayTheGame2()
    {
        yield return StartCoroutine(teamManager.ResetAnimationState());
        yield return StartCoroutine(teamManager.ReadyForCutScene());
        CutScene.isGoalScene = false;
        GameResult.isGameFinished = true;

        // Play bgm
        Sound.PlayBgm(BGM_INGAME);

        // The motion scene is played again here only during the short tutorial; otherwise only the
        // cut scene follows.
        if (ShortTutorialManager.IsExec()) {
            yield return StartCoroutine(LoadMotionScene.PlayTheScene());
        }

        // Uses the finish pattern of chance 0 from SecondHalfResults. The cut scene is not
        // awaited, so this coroutine ends as soon as it is started.
        StartCoroutine(CutScene.PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID));
    }

    /// <summary>
    /// Applies a training save reply. It stores the tactic's state, refreshes user and footballer
    /// data, marks every training listed in NextTraining as unlocked, and on a win records the
    /// formation tied to the played tactic. EndGameMatch then continues the chain.
    /// </summary>
    private bool SaveTrainingMatchCallBack(Network.Message message) {
        if (!message.IsSuccess) {
            isStarting = false;
            messageErrorFlag = true;
            return false;
        }

        Network.MessageSaveTrainingMatch message_ = (Network.MessageSaveTrainingMatch)message;

        // TrainingTeamState
        TrainingTeamState new_tts = message_.State;
        // Keyed by tactical_training_id, so only the entry for the tactic just played is replaced.
        GameStateManager.TrainingTeamState.Value[new_tts.tactical_training_id] = new_tts;

        DebugTool.Log("TrainingMatchState=" + new_tts);

        // UserData
        UserData old_ud = GameStateManager.UserData.Value;
        UserData new_ud = message_.UserData;

		old_ud.tutorial2.CopyFrom(new_ud.tutorial2);

        GameResult.oldUserData = old_ud;
        GameResult.newUserData = new_ud;

        GameStateManager.UserData.UpdateData(new_ud);

        GameStateManager.UserData.Value.tutorial2 = old_ud.tutorial2;
        
        DebugTool.Log("new tactical_training_id=" + new_ud.tactical_training_id);

		// メニューの通知用に、招待数と未読メッセージ数を持っておく
		GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
		GameStateManager.SetInboxNum(new_ud.user_box_cnt);

        // OwnedFootballerData
        Dictionary<long, OwnedFootballerData>
            old_off = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData>
            new_off = message_.OwnedFootballers;

        GameStateManager.OwnedFootballerData.UpdateData(new_off);
        
        GameResult.oldOwnedFootballerData = old_off;
        GameResult.newOwnedFootballerData = new_off;

        // NextTraining
        List<int> nextList = message_.NextTraining;

        DebugTool.Log("NextTraining count=" + nextList.Count);

        // Each listed id must already have an entry in TrainingTeamState. Only its status is
        // changed, to Unlock.
        foreach (int ttID in nextList) {
            DebugTool.Log("unlock id=" + ttID);
            GameStateManager.TrainingTeamState.Value[ttID].status
                = TrainingTeamState.Status.Unlock;
        }

        // show new formation notype
        if (GameResult.result == GameResult.Result.WIN) {
            // On a win, the formation of the tactic just played is looked up. It is added to
            // FomationData only when absent, but newFormationId and getNewFormation are set on
            // every win, whether or not the formation was new.
            TacticalTrainingData newTraining
                = DataBase.ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>.Get(new_tts.tactical_training_id);

            int new_id = newTraining.formation_id;

            // Search And Insert New
            if (GameStateManager.FomationData.Value.IndexOf(new_id) < 0) {
                GameStateManager.FomationData.Value.Add(new_id);
                DebugTool.Log("Got The New Formation !!!!");
            }
            GameResult.newFormationId = new_id; // game result show new
            GameResult.getNewFormation = true;
        }

        // Go to team manage.
        EndGameMatch();

        return true;
    }

    /// <summary>
    /// Handles the regular cup save reply. A failure that reports IsNotOpen sets
    /// GameResult.isCupNotOpen and still reaches EndGameMatch without reading any reply data. Any
    /// other failure clears isStarting, sets messageErrorFlag and stops.
    /// </summary>
    private bool SaveCupMatchCallBack(Network.Message message) {
        if (!message.IsSuccess) {
            if (matchType == MatchType.RepresentationGame) {
                Network.MessageSaveCupMatch msg = (Network.MessageSaveCupMatch)message;
                if (msg.IsNotOpen) {
                    GameResult.isCupNotOpen = true;
                    DebugTool.LogWarning("Cup start secound half: not open.");
                }
            }

            if (!GameResult.isCupNotOpen) {
                isStarting = false;
                messageErrorFlag = true;
                return false;
            }
        }

        // On the not-open path, GameResult keeps whatever user and footballer snapshots it already
        // held, since the reply carries none to read.
        if (!GameResult.isCupNotOpen) {
            Network.MessageSaveCupMatch message_ = (Network.MessageSaveCupMatch)message;

            // UserData

            UserData old_ud = GameStateManager.UserData.Value;
            UserData new_ud = message_.UserData;

			old_ud.tutorial2.CopyFrom(new_ud.tutorial2);

            GameStateManager.UserData.UpdateData(new_ud);
            
            GameResult.oldUserData = old_ud;
            GameResult.newUserData = new_ud;

            GameStateManager.UserData.Value.tutorial2 = old_ud.tutorial2;

			// メニューの通知用に、招待数と未読メッセージ数を持っておく
            GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
			GameStateManager.SetInboxNum(new_ud.user_box_cnt);

            // OwnedFootballerData

            Dictionary<long, OwnedFootballerData>
                old_off = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData>
                new_off = message_.OwnedFootballers;

            GameStateManager.OwnedFootballerData.UpdateData(new_off);
            
            GameResult.oldOwnedFootballerData = old_off;
            GameResult.newOwnedFootballerData = new_off;

            DebugTool.LogWarning("Cup Match Is Over.");
        }

        // Go to team manage.
        EndGameMatch();
        return true;
    }

    /// <summary>
    /// Night cup version of the cup callback, casting to MessageSaveNightCupMatch with the same
    /// not-open handling. It replaces the user data directly, without the tutorial2 step of the
    /// other callbacks.
    /// </summary>
    private bool SaveNightCupMatchCallBack(Network.Message message) {
        if (!message.IsSuccess) {
            if (matchType == MatchType.NightRepresentationGame) {
                Network.MessageSaveNightCupMatch msg = (Network.MessageSaveNightCupMatch)message;
                if (msg.IsNotOpen) {
                    GameResult.isCupNotOpen = true;
                    DebugTool.LogWarning("Cup start secound half: not open.");
                }
            }

            if (!GameResult.isCupNotOpen) {
                isStarting = false;
                messageErrorFlag = true;
                return false;
            }
        }

        if (!GameResult.isCupNotOpen) {
            Network.MessageSaveNightCupMatch message_ = (Network.MessageSaveNightCupMatch)message;
            
            // UserData
            
            UserData old_ud = GameStateManager.UserData.Value;
            UserData new_ud = message_.UserData;
            
            GameStateManager.UserData.UpdateData(new_ud);
            
            GameResult.oldUserData = old_ud;
            GameResult.newUserData = new_ud;
            
            // メニューの通知用に、招待数と未読メッセージ数を持っておく
            GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
            GameStateManager.SetInboxNum(new_ud.user_box_cnt);
            
            // OwnedFootballerData
            
            Dictionary<long, OwnedFootballerData>
                old_off = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData>
                new_off = message_.OwnedFootballers;
            
            GameStateManager.OwnedFootballerData.UpdateData(new_off);
            
            GameResult.oldOwnedFootballerData = old_off;
            GameResult.newOwnedFootballerData = new_off;
            
            DebugTool.LogWarning("Cup Match Is Over.");
        }
        
        // Go to team manage.
        EndGameMatch();
        return true;
    }

    /// <summary>
    /// Legend version of the save callback. The failure branch runs only while matchType is
    /// LegendMission. A not-open failure sets GameResult.isCupNotOpen and still reaches
    /// EndGameMatch; other failures set messageErrorFlag and stop. The user data update has no
    /// tutorial2 step.
    /// </summary>
    private bool SaveLegendMatchCallBack(Network.Message message) {

        if (!message.IsSuccess && matchType == MatchType.LegendMission) {
            Network.MessageSaveLegendMatch msg = (Network.MessageSaveLegendMatch)message;
            if (msg.IsNotOpen) {
                GameResult.isCupNotOpen = true;
                DebugTool.LogWarning("Cup start secound half: not open.");
            }

            if (!GameResult.isCupNotOpen) {
                isStarting = false;
                messageErrorFlag = true;
                return false;
            }
        }

        if (!GameResult.isCupNotOpen) {
            Network.MessageSaveLegendMatch message_ = (Network.MessageSaveLegendMatch)message;

            // UserData

            UserData old_ud = GameStateManager.UserData.Value;
            UserData new_ud = message_.UserData;

            GameStateManager.UserData.UpdateData(new_ud);

            GameResult.oldUserData = old_ud;
            GameResult.newUserData = new_ud;

            // メニューの通知用に、招待数と未読メッセージ数を持っておく
            GameStateManager.SetInvitedNum(new_ud.friend_invited_count);
            GameStateManager.SetInboxNum(new_ud.user_box_cnt);

            // OwnedFootballerData

            Dictionary<long, OwnedFootballerData>
                old_off = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData>
                new_off = message_.OwnedFootballers;

            GameStateManager.OwnedFootballerData.UpdateData(new_off);

            GameResult.oldOwnedFootballerData = old_off;
            GameResult.newOwnedFootballerData = new_off;

            DebugTool.Log("<color=lime>LegendMission Is Over</color>");
        }

        // Go to team manage.
        EndGameMatch();
        return true;
    }



    /// <summary>
    /// Decides how many of this half's ChanceTimes chances belong to the player team and assigns
    /// every slot. It sums player parameters into team powers and maps the possession rate onto one
    /// of seven table levels that give the half and game caps. It compares role groups phase by
    /// phase to fill dominanceInEachPhase and to grant extra chances. It then clamps the count
    /// against the caps and hands out the slots by coin flip.
    /// </summary>
    IEnumerator DivideChances()
    {
        // 攻撃力 or 防御力に影響する能力を合算
        int defenseTotal = 0;
       
        int dominance = 0;

        int controlTotal = 0;

        // MAX + 1 = 9 slots; the eight phases fill indices 0 to 7 and index MAX itself is never
        // written.
        dominanceInEachPhase = new int[((int)AttackVsDefensePhase.MAX) + 1];

        // 1試合当たりのチャンス回数
        int playerTeamChanceTimes = 1;

        // Reset through the masked setters before the sums below, so totals from the previous half
        // never carry over.
        playerTeamPower = 0;
        opposingTeamPower = 0;
        playerTeamDefense = 0;
        opposingTeamDefense = 0;
        playerTeamControl = 0;
        opposingTeamControl = 0;

        float possessionRate = 0;
        int maxChancesInThisHalf = 0;


        DebugTool.Log("<color=yellow>Divide Chances</color>");

        // Requires ten entries in fieldPlayers, each with a FieldPlayer component, for both teams.
        // Parameter 9 feeds the defense total and parameter 8 the control total.
        for(int i=0; i<10; i++)
        {
            FieldPlayer opposingPlayer = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            opposingTeamDefense += FinishPattern.GetParameter(opposingPlayer, 9);
            opposingTeamControl += FinishPattern.GetParameter(opposingPlayer, 8);
        }
        GoalKeeper theGK1 = opposingTeam.goalKeeper.GetComponent<GoalKeeper>();
        // The keeper's GKParam value is counted twice toward team defense.
        opposingTeamDefense += FinishPattern.GKParam(theGK1, theGK1.Defense)*2;


        for(int i=0; i<10; i++)
        {
            FieldPlayer playerTeamPlayer = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            playerTeamDefense += FinishPattern.GetParameter(playerTeamPlayer, 9);
            playerTeamControl += FinishPattern.GetParameter(playerTeamPlayer, 8);
        }
        GoalKeeper theGK = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
        playerTeamDefense += FinishPattern.GKParam(theGK, theGK.Defense)*2;


        playerTeamPower = playerTeamControl + playerTeamDefense;
        opposingTeamPower = opposingTeamControl + opposingTeamDefense;

        // Example: player power 600 and opponent power 400 give 600 / 1000 = 0.6. If both powers
        // are 0, the result is NaN; every comparison below is then false and level 1 is used.
        possessionRate = (float)playerTeamPower / (float)(playerTeamPower + opposingTeamPower);


        DebugTool.Log("Player Team's Power = " + playerTeamPower);
        DebugTool.Log("Opposing Team's Power = " + opposingTeamPower);
        DebugTool.Log("Player Team's Power/Total = " + possessionRate);

        // Game-wide caps are taken only in the first half, so the second half is bounded by the
        // level the first half reached. While the short tutorial runs, they are set again in
        // either half.
        bool isSetMaxChances = is2ndHalf ? false : true;
        if(ShortTutorialManager.IsExec()){
            isSetMaxChances = true;
        }

        // Levels are tested from POSSESSION_LEVEL_7 downward and the first threshold the rate
        // exceeds decides, so the table thresholds must fall from level 7 to level 2. Levels 5 to
        // 7 also give the player one extra chance, raising the count from 1 to 2.
        if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_7").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_7_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_7_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_6").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_6_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_6_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_5").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_5_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_5_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_4").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_4_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_4_MAX_CHANCES_FULL").intValue;
            }
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_3").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_3_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_3_MAX_CHANCES_FULL").intValue;
            }
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_2").floatValue) {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_2_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_2_MAX_CHANCES_FULL").intValue;
            }
        }
        else {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_1_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances) {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_1_MAX_CHANCES_FULL").intValue;
            }
        }
        // ビルドアップリスト v defフォアチェック

            // ビルドアップ:アタッキング
        foreach (int i in playerTeam.roleIndex[15])
        {
            // The player's role-15 group supplies control and the opponent's role-14 group
            // supplies defense for the build-up phase.
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Build Up : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 8);
        }
        foreach (int i in opposingTeam.roleIndex[14])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 9);
        }
        // Each side's sum is scaled by its table factor and truncated to int. Example: a control
        // sum of 200 with factor 0.8 gives 160, and a defense sum of 150 with factor 1.0 gives
        // 150. With BUILD_UP_THRESHOLD 5, 160 > 155, so the player wins build-up.
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_LASTLINE_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Build Up Power is " + controlTotal +"</color>");
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_FW_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Fore Check Power is " + defenseTotal +"</color>");

            // 比較
        if (controlTotal > 
            (defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = 0;
            DebugTool.Log("<color=yellow>Build Up From Last Line</color>");
            // Each phase the player wins adds one chance only while the count is below
            // maxChancesInThisHalf, so these phase wins can never raise it above the cap.
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            // The opponent is credited only when its scaled defense beats control by more than
            // FORE_CHECK_THRESHOLD. A gap inside either threshold is recorded as 2, meaning even.
            if(controlTotal+DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_THRESHOLD").intValue < 
                (defenseTotal))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = 2;
            }
        }


        // フォアチェック:アタッキング
        controlTotal = 0;
        defenseTotal = 0;
        // Fore-check mirrors build-up: the player's role-14 group presses the opponent's role-15
        // group, with the two thresholds swapped between the sides.
        foreach (int i in playerTeam.roleIndex[14])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Fore Check : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 9);
        }
        foreach (int i in opposingTeam.roleIndex[15])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 8);
        }
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_FW_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Fore Check Power is " + defenseTotal +"</color>");
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_LASTLINE_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Build Up Power is " + controlTotal +"</color>");

            // 比較
        if (defenseTotal > 
            (controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = 0;
            DebugTool.Log("<color=yellow>Fore Check</color>");
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            if(controlTotal > (defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_THRESHOLD").intValue))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = 2;
            }
        }

            // 中盤リスト v デフュエンス
            controlTotal = 0;
            defenseTotal = 0;

        // ミッドコントロール
        foreach (int i in playerTeam.roleIndex[16])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Middle Control : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 8);
        }
        foreach (int i in opposingTeam.roleIndex[17])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 9);
        }
        // Middle control pairs the player's role-16 group against the opponent's role-17 group.
        // Middle pressure below swaps the groups and exchanges MID_CONTROL_THRESHOLD with
        // MID_PRESSURE_THRESHOLD in the same way.
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_CONTROL_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Mid Control Power is " + controlTotal +"</color>");
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_PRESS_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Mid Press Power is " + defenseTotal +"</color>");

            // 比較
        if (controlTotal > 
            (defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = 0;
            DebugTool.Log("<color=yellow>Middle Control</color>");
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            if(controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_THRESHOLD").intValue 
                < (defenseTotal))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = 2;
            }
        }

        // ミッドプレッシャー
        controlTotal = 0;
        defenseTotal = 0;
        // In middle pressure the player side is the one pressing, so its role-17 group supplies
        // defense and the opponent's role-16 group supplies control.
        foreach (int i in playerTeam.roleIndex[17])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Middle Pressure : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 9);
        }
        foreach (int i in opposingTeam.roleIndex[16])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 8);
        }
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_PRESS_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Mid Press Power is " + defenseTotal +"</color>");
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_CONTROL_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Mid Control Power is " + controlTotal +"</color>");
        
            // 比較
        if (defenseTotal > 
            (controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = 0;
            DebugTool.Log("<color=yellow>Middle Pressure</color>");
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            if(controlTotal > 
                (defenseTotal  + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_THRESHOLD").intValue))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = 2;
            }
        }

        // サイドリスト v サイドリスト
        controlTotal = 0;
        defenseTotal = 0;
        
            // 左サイドコントロール
        foreach (int i in playerTeam.roleIndex[18])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Left Side Control : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            // Side phases add parameters 8 and 9 for every player on both sides, while the central
            // phases use one parameter per side.
            controlTotal += FinishPattern.GetParameter(playerParam, 8) + FinishPattern.GetParameter(playerParam, 9);
        }
        foreach (int i in opposingTeam.roleIndex[19])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 8) + FinishPattern.GetParameter(playerParam, 9);
        }
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_CONTROL_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Left Side Control Power is " + controlTotal +"</color>");
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_DEFENSE_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Opponent Right Side Control Power is " + defenseTotal +"</color>");

            // 比較
        if (controlTotal > 
            (defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = 0;
            DebugTool.Log("<color=yellow>Left Side Control</color>");
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            // The opponent wins the left phase only by beating the player's total by more than
            // RIGHT_CONTROL_THRESHOLD. The right phase uses LEFT_CONTROL_THRESHOLD for the same
            // test.
            if(defenseTotal > (controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_THRESHOLD").intValue))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = 2;
            }
        }

            // 右サイドコントロール
        controlTotal = 0;
        defenseTotal = 0;
        foreach (int i in playerTeam.roleIndex[19])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            DebugTool.Log("<color=magenta>Right Side Control : " + player + "</color>");
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 8) + FinishPattern.GetParameter(playerParam, 9);
        }
        foreach (int i in opposingTeam.roleIndex[18])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 8) + FinishPattern.GetParameter(playerParam, 9);
        }
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_CONTROL_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Right Side Control Power is " + controlTotal +"</color>");
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_DEFENSE_FACTOR").floatValue);
        DebugTool.Log("<color=cyan>Opponent Left Side Control Power is " + defenseTotal +"</color>");

            // 比較
        if (controlTotal > 
            (defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_THRESHOLD").intValue)) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = 0;
            DebugTool.Log("<color=yellow>Right Side Control</color>");
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else 
        {
            if(defenseTotal > (controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_THRESHOLD").intValue))
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = 1;
            }
            else
            {
                dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = 2;
            }
        }


            // 左サイド・スピード v 右サイド・スピード
            controlTotal = 0;
            defenseTotal = 0;

            // 左サイド・スピード
        foreach (int i in playerTeam.roleIndex[0])
        {
            // Speed phases use parameter 4 with no factor or threshold and never add chances. A
            // tie goes to the opponent (1), so these phases never record 2.
            FieldPlayer playerParam = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 4);
        }
        foreach (int i in opposingTeam.roleIndex[1])
        {
            FieldPlayer playerParam = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 4);
        }
            // 比較
        if (controlTotal > defenseTotal) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideSpeed] = 0;
            DebugTool.Log("<color=yellow>Left Side Speed</color>");
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideSpeed] = 1;
        }

            // 右サイド・スピード
            controlTotal = 0;
            defenseTotal = 0;
        foreach (int i in playerTeam.roleIndex[1])
        {
            FieldPlayer playerParam = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, 4);
        }
        foreach (int i in opposingTeam.roleIndex[0])
        {
            FieldPlayer playerParam = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, 4);
        }
            // 比較
        if (controlTotal > defenseTotal) 
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideSpeed] = 0;
            DebugTool.Log("<color=yellow>Right Side Speed</color>");
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideSpeed] = 1;
        }
       
        

        if(playerTeamChanceTimes == 0)
        {
            playerTeamChanceTimes = 1;
        }

        // First half: the count is capped at the half maximum. If it instead trails the maximum by
        // more than MAX_DIFF_IN_CHANCE_TIMES_HALF, CHANCE_TIMES_OFFSET is added once. Example: cap
        // 4, count 1, allowed gap 2 and offset 1 give a gap of 3 > 2, so the count becomes 2.
        if (is2ndHalf == false) 
        {
            if (playerTeamChanceTimes > maxChancesInThisHalf) 
            {
                playerTeamChanceTimes = maxChancesInThisHalf;
            }
            else if ((maxChancesInThisHalf-playerTeamChanceTimes) > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_DIFF_IN_CHANCE_TIMES_HALF").intValue)
            {
                playerTeamChanceTimes = playerTeamChanceTimes + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CHANCE_TIMES_OFFSET").intValue;
            }
        
            // Saved for the second half, which measures its own count against the game cap minus
            // this value.
            firstHalfChanceTimes = playerTeamChanceTimes;
            DebugTool.Log("<color=green>1st Half Chances are " + firstHalfChanceTimes + "</color>");
        }
        else // 2nd half
        {
            // Second half: the same rule is applied to the match total. Example: game cap 6 with 3
            // first-half chances and 4 now gives 7 > 6, so this half gets 6 - 3 = 3.
            if ((firstHalfChanceTimes + playerTeamChanceTimes) > maxChancesInThisGame) 
            {
                playerTeamChanceTimes = maxChancesInThisGame - firstHalfChanceTimes;
            }
            else if ((maxChancesInThisGame-(firstHalfChanceTimes + playerTeamChanceTimes)) > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_DIFF_IN_CHANCES_TIMES_FULL").intValue)
            {
                playerTeamChanceTimes = playerTeamChanceTimes + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CHANCE_TIMES_OFFSET").intValue;
            }
            DebugTool.Log("<color=green>2nd Half Chances are " + playerTeamChanceTimes + "</color>");
        }
        

        // The opponent gets whatever the player does not. With the default ChanceTimes of 5 and 2
        // player chances, the opponent gets 3.
        int opposingTeamChanceTimes = ChanceTimes - playerTeamChanceTimes;

        // Each slot is a fair coin flip between the teams, falling to the other team once one
        // side's count reaches 0. The final split therefore matches the two counts whenever the
        // player count lies between 0 and ChanceTimes. The attacking side always faces the other
        // team's keeper.
        for (int i = 0; i < ChanceTimes; i++)
        {
            float r = Random.value;

            if ((r < 0.5) || (opposingTeamChanceTimes == 0))
            {
                if (playerTeamChanceTimes != 0)
                {
                    Chances[i].team = playerTeam;
                    Chances[i].TheGoalKeeper = opposingTeam.goalKeeper;
                    DebugTool.Log("Chance : " + (i+1) + " is Player Team's. And The Keeper Is " + opposingTeam.goalKeeper);
                    playerTeamChanceTimes--;
                }
                else // player team times = 0
                {
                    Chances[i].team = opposingTeam;
                    Chances[i].TheGoalKeeper = playerTeam.goalKeeper;
                    DebugTool.Log("Chance : " + (i+1) + " is Opposing Team's. And The Keeper Is " + playerTeam.goalKeeper);
                    opposingTeamChanceTimes--;
                }
            }
            else
            {
                if (opposingTeamChanceTimes != 0)
                {
                    Chances[i].team = opposingTeam;
                    Chances[i].TheGoalKeeper = playerTeam.goalKeeper;
                    DebugTool.Log("Chance : " + (i+1) + " is Opposing Team's. And The Keeper Is " + playerTeam.goalKeeper);
                    opposingTeamChanceTimes--;
                }
                else // opposing times = 0
                {
                    Chances[i].team = playerTeam;
                    Chances[i].TheGoalKeeper = opposingTeam.goalKeeper;
                    DebugTool.Log("Chance : " + (i+1) + " is Player Team's. And The Keeper Is " + opposingTeam.goalKeeper);
                    playerTeamChanceTimes--;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Extra weight for the dribble finish pattern. Each player in role group 20 adds the table
    /// bonus for their Dribbling skill level from 1 to 4 (other levels add nothing), and the sum is
    /// capped at DRIBBLE_PRIORITY_THRESHOLD. Example: levels 2 and 3 with bonuses 5 and 8 and a cap
    /// of 10 sum to 13, which is returned as 10.
    /// </summary>
    int ApplyDribblerBonus(Team team)
    {
        int Priority = 0;

        foreach (int i in team.roleIndex[20]) // ドリブラー
        {
            GameObject player = team.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            int param = playerParam.GetSkillLevelByLogicID(Player.SkillID.Dribbling);

            if (param > 0) {
                DebugTool.Log(player + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Dribbling));
                switch(param) {
                case 1:
                    Priority += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_1").intValue;
                    break;
                case 2:
                    Priority += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_2").intValue;
                    break;
                case 3:
                    Priority += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_3").intValue;
                    break;
                case 4:
                    Priority += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_4").intValue;
                    break;
                }
            }
        }
        
        if (Priority > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_THRESHOLD").intValue) {
            Priority = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_THRESHOLD").intValue;
        }
        
        DebugTool.LogWarning("Dribble bonus is " + Priority);
        
        return Priority;
    }
    
    /// <summary>
    /// Returns ADDITIONAL_PRIORITY_BY_DOMINANCE when the given team won the phase, and 0 otherwise.
    /// Because phases are stored from the player's side, the player team needs the value 0 and the
    /// opponent the value 1. An even phase (2) helps neither team.
    /// </summary>
    int ApplyBonusByDominance(int phase_id, Team team)
    {
        int Priority = 0;
        
        if (team == playerTeam) {
            if (dominanceInEachPhase[phase_id] == 0 /* Dominance : Player */) {
                Priority = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ADDITIONAL_PRIORITY_BY_DOMINANCE").intValue;
            }
        }
        else {
            if (dominanceInEachPhase[phase_id] == 1 /* Dominance : Opponent */) {
                Priority = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ADDITIONAL_PRIORITY_BY_DOMINANCE").intValue;
            }
        }
        
        return Priority;
    }

    /// <summary>
    /// シーンの作成
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator CalculateTheResult(int index) {
        // Picks one finish pattern for the chance at index by a weighted random draw. The weights
        // are the attacking team's formation priorities plus the dribble and dominance bonuses. It
        // then runs that pattern's coroutine on the chance and, for legend missions, records the
        // outcome.
        int total = 0;
        int priority = 0;
        int finishPatternID = 0;

        int i = 0;
        // The attacking team was set by DivideChances, so this depends on DivideChances having run
        // for this half.
        Team team = Chances[index].team;

        // 残り時間：ランダム
        Chances[index].whenItHappend = Random.Range(9 * (index), 9 * (index + 1));
        // The minute comes from the integer Random.Range, whose upper bound is exclusive. Chance 2
        // gets 18 to 26 in the first half and, after the 45 added here, 63 to 71 in the second.
        if (is2ndHalf) {
            Chances[index].whenItHappend += 45;
        }

        // The priority row is copied so the bonuses below never change the shared Formation table.
        // The row needs at least 15 entries, since indices up to 14 are adjusted and switched on.
        int L = Formation.finishPattarnPriority[team.SelectedFormationID].Length;
        int[] theTactics = new int[L];
        
        while (i < L) {
            theTactics[i] = Formation.finishPattarnPriority[team.SelectedFormationID][i];
            i++;
        }
        i = 0;

        // 能力による配点の補正
        theTactics[11] += ApplyDribblerBonus(team);

        // Each pattern slot gets its bonus from the matching phase. The opponent branch uses the
        // mirrored phase (right for left, build-up for fore-check, middle pressure for middle
        // control), because each phase records the player's group against the opponent's opposite
        // group.
        if(team == playerTeam) {
            theTactics[7] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
            theTactics[8] += ApplyBonusByDominance((int)AttackVsDefensePhase.ForwardCheck, team);
            theTactics[9] += ApplyBonusByDominance((int)AttackVsDefensePhase.ForwardCheck, team);
            theTactics[4] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[5] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[13] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[14] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[0] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideSpeed, team);
            theTactics[1] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideSpeed, team);
        }
        else {
            theTactics[7] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
            theTactics[8] += ApplyBonusByDominance((int)AttackVsDefensePhase.BuildUp, team);
            theTactics[9] += ApplyBonusByDominance((int)AttackVsDefensePhase.BuildUp, team);
            theTactics[4] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[5] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[13] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[14] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[0] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideSpeed, team);
            theTactics[1] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideSpeed, team);
        }
   
        while (i < L) {
            total += theTactics[i];
            i++;
        }
        i = 0;

        // Draws a value from 0 to total - 1, then walks the running sum until it reaches the draw.
        // Example: weights 3 and 5 give a total of 8; draws 0 to 3 pick index 0 and draws 4 to 7
        // pick index 1. With a total of 0, the draw is 0 and index 0 is picked.
        total = Random.Range(0, total);
        DebugTool.Log("Total " + total);

        while (i < L) {
            priority += theTactics[i];
            DebugTool.Log("Finish Pattern Priority " + i + " = " + priority);
            if (priority >= total) {
                finishPatternID = i;
                Chances[index].FinishPatternID = i;
                break;
            }
            i++;
        }
        // Pattern ids 0 to 14 each start one FinishPattern coroutine and wait for it; any other id
        // runs none.
        switch(finishPatternID) {
            // 左サイドワンツー
        case 8:
            DebugTool.Log("Left Side One Two Pass");
            yield return StartCoroutine(Chances[index].CtoL_OneTwo());
            break;
            // 右サイドワンツー
        case 9:
            DebugTool.Log("Right Side One Two Pass");
            yield return StartCoroutine(Chances[index].CtoR_OneTwo());
            break;
            // 左サイドクロス
        case 0:
            DebugTool.Log("Left Side Cross Ball");
            yield return StartCoroutine(Chances[index].LtoC_Cross());
            break;
            // 右サイドクロス
        case 1:
            DebugTool.Log("Right Side Cross Ball");
            yield return StartCoroutine(Chances[index].RtoC_Cross());
            break;
            // 左サイドアーリークロス
        case 2:
            DebugTool.Log("Left Side Early Cross");
            yield return StartCoroutine(Chances[index].LtoC_EarlyCross());
            break;
            // 右サイドアーリークロス
        case 3:
            DebugTool.Log("Right Side Early Cross");
            yield return StartCoroutine(Chances[index].RtoC_EarlyCross());
            break;
            // 左サイドショートパス
        case 4:
            DebugTool.Log("Left Side Short Pass Combo");
            yield return StartCoroutine(Chances[index].LtoL_ShortPass());
            break;
            // 右サイドショートパス
        case 5:
            DebugTool.Log("Right Side Short Pass Combo");
            yield return StartCoroutine(Chances[index].RtoR_ShortPass());
            break;
            // カウンター
        case 6:
            DebugTool.Log("Long Ball Counter");
            yield return StartCoroutine(Chances[index].CtoC_Counter());
            break;
            // スルーパス
        case 7:
            DebugTool.Log("Through Pass behind the Line");
            yield return StartCoroutine(Chances[index].CtoC_Through());
            break;
            // ミドルシュート
        case 12:
            DebugTool.Log("Middle Shot");
            yield return StartCoroutine(Chances[index].CtoC_Middle());
            break;
            // ポストプレイ
        case 10:
            DebugTool.Log("Post Play");
            yield return StartCoroutine(Chances[index].CtoC_PostPlay());
            break;
            // センターからのドリブル
        case 11:
            DebugTool.Log("Dribble Shot");
            yield return StartCoroutine(Chances[index].CtoC_Dribble());
            break;
            // 左コーナーキック
        case 13:
            DebugTool.Log("Left Corner");
            yield return StartCoroutine( Chances[index].L_CornerKick());
            break;
            // 右コーナーキック
        case 14:
            DebugTool.Log("Right Corner");
            yield return StartCoroutine(	Chances[index].R_CornerKick());
            break;
        }
        DebugTool.Log("<color=yellow>Chance[" + index + "]</color>");

        // Legend bookkeeping runs after every chance, and only when the LEGEND_ONOFF game constant
        // is 1 for a legend mission.
        if ((DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LEGEND_ONOFF").intValue == 1)&&(matchType == MatchType.LegendMission))
        {
            LegendMissionAtMatch(Chances[index]);
        }
    }

    int LegendClearElement(int result_flag)
    {
        DebugTool.Log("<color=green>(in progress) ledInfo.result_flag=" + result_flag);
        return result_flag;
    }

    /// <summary>
    /// Codes written to LegendInfo.finish_pattern_ids by LegendMissionAtMatch. Several match finish
    /// patterns share one code; for example, both one-two sides map to OneTwo and both corner sides
    /// map to CornerKick.
    /// </summary>
    enum ConstLegendMissionFinishIDNo
    {
        Cross_Head    = 1,
        EarlyCross_Head = 2,
        ShortPass = 3,
        Counter = 4,
        Through = 5,
        OneTwo = 6,
        PostPlay = 7,
        Dribble = 8,
        Middleshoot = 9,
        CornerKick = 10,
        FreeKick = 11,
        PenaltyKick = 12,
        Cross_Kick = 13,
        EarlyCross_Kick = 14,
        Cross_backpass = 15,
        CutInDribble = 16,
    }

    bool LegendMissionIsEqualSkill(int mission_no, Player.SkillID skill_id)
    {
        return (mission_no - 2100 == (int)skill_id) ? true : false;
    }

    /// <summary>
    /// Records one chance into ledInfo. For a player-team chance, a scored penalty adds the
    /// PenaltyKick code; otherwise a goal adds the code for its finish pattern. Skill ids above 0
    /// are added from the player's roles when the player attacked, and from the opponent's roles
    /// and the keeper when the opponent did. The updated ledInfo is saved back to GameStateManager
    /// after each chance.
    /// </summary>
    void LegendMissionAtMatch(FinishPattern finish_pattern)
    {
        bool isPlayerTeam = (finish_pattern.team == finish_pattern.playerTeam) ? true : false;
        DebugTool.Log("<color=lime>isPK? result_PK=" + finish_pattern.result_PK + "</color>");
        DebugTool.Log("<color=lime>finish_pattern.whichTypeOfShot=" + finish_pattern.whichTypeOfShot + "</color>");

        if (isPlayerTeam) {
            // The penalty result is tested first, so a scored penalty never also adds the code of
            // its finish pattern.
            if (finish_pattern.result_PK == FinishPattern.Result.Goaled) {
                ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.PenaltyKick);// shot is only pk
            }
            else if (finish_pattern.LevelOfSuccess == FinishPattern.Result.Goaled) {
                switch(finish_pattern.FinishPatternID) {
                case 8 : // [OneTwo]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.OneTwo);
                    break;
                case 9: // [OneTwo]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.OneTwo);
                    break;
                case 0: // [L2C Cross]
                    // For the cross patterns, a direct shot maps to the kick code and any other
                    // shot type to the head code.
                    if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot) {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Kick);
                    } else {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Head);
                    }
                    break;
                case 1: // [R2C Cross]
                    if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot) {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Kick);
                    } else {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Head);
                    }
                    break;
                case 2: // [L2C EarlyCross]
                    if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot) {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Kick);
                    } else {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Head);
                    }
                    break;
                case 3: // [R2C EarlyCross]
                    if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot) {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Kick);
                    } else {
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Head);
                    }
                    break;
                case 4: // [L2L ShortPass]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.ShortPass);
                    break;
                case 5: // [R2R ShortPass]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.ShortPass);
                    break;
                case 6: // [CounterAttacks]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Counter);
                    break;
                case 7: // [Through]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Through);
                    break;
                case 12: // [CenterShot]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Middleshoot);
                    break;
                case 10: // [PostPlay]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.PostPlay);
                    break;
                case 11: // [Dribble]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Dribble);
                    break;
                case 13: // [LCornerShot]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CornerKick);
                    break;
                case 14: // [RCornerShot]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CornerKick);
                    break;
                case 15: // [L2CBp Cross]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.FreeKick);
                    break;
                case 17: // [L2CBP BackEarlyCross]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_backpass);
                    break;
                case 18: // [R2CBP BackEarlyCross]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_backpass);
                    break;
                case 19: // [L2L2C(RB)CutIn]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInDribble);
                    break;
                case 20: // [R2R2C(LB)CutIn]
                    ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInDribble);
                    break;
                }
            }
        }

        // Skill ids are collected whether or not the chance produced a goal.
        if (isPlayerTeam){
            if (finish_pattern.initiaterUsedSkill > 0) {
                DebugTool.Log("initiaterUsedSkill: " + finish_pattern.initiaterUsedSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.initiaterUsedSkill);
            }
            if (finish_pattern.lastPasserUsedSkill > 0) {
                DebugTool.LogWarning("lastPasserUsedSkill: " + finish_pattern.lastPasserUsedSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserUsedSkill);
            }
            if (finish_pattern.lastPasserSecondSkill > 0) {
                DebugTool.LogWarning("lastPasserSecondSkill: " + finish_pattern.lastPasserSecondSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserSecondSkill);
            }
            if (finish_pattern.shooterUsedSkill > 0) {
                DebugTool.LogWarning("shooterUsedSkill: " + finish_pattern.shooterUsedSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.shooterUsedSkill);
            }
            if (finish_pattern.shooterSecondSkill > 0) {
                DebugTool.LogWarning("shooterSecondSkill: " + finish_pattern.shooterSecondSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.shooterSecondSkill);
            }
        } else {
            if (finish_pattern.initiaterOpponentSkill > 0) {
                DebugTool.LogWarning("initiaterOpponentSkill: " + finish_pattern.initiaterOpponentSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.initiaterOpponentSkill);
            }
            if (finish_pattern.lastPasserOponentSkill > 0) {
                DebugTool.LogWarning("lastPasserOponentSkill: " + finish_pattern.lastPasserOponentSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserOponentSkill);
            }
            if (finish_pattern.shooterOpponentSkill > 0) {
                DebugTool.LogWarning("shooterOpponentSkill: " + finish_pattern.shooterOpponentSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.shooterOpponentSkill);
            }
            if (finish_pattern.keeperSkill > 0) {
                DebugTool.LogWarning("keeperSkill: " + finish_pattern.keeperSkill);
                ledInfo.skill_ids.Add((int)finish_pattern.keeperSkill);
            }
        }

        // 再保存
        GameStateManager.LegendInfo.UpdateData(ledInfo);

        // The loops below only log the collected codes and skill ids along with a running count.
        int i = 0;
        foreach (int id in ledInfo.finish_pattern_ids) {
            DebugTool.Log("<color=lime>ledInfo.finish_pattern_ids["+ i++ + "]=" + id + "</color>");
        }
        DebugTool.Log("<color=lime>ii=" + i + "</color>");

         i = 0;
        foreach (int id in ledInfo.skill_ids) {
            DebugTool.Log("<color=lime>ledInfo.ledInfo.skill_ids[" + i++ + "]=" + id + "</color>");
        }
        DebugTool.Log("<color=lime>ii=" + i + "</color>");

    }



    //サイド攻撃リードオフパスの方向を決める
    IEnumerator SelectCenteringPattern(Side side)//遊び
    {
        
        if (side == Side.Left) {
        }
        

        yield return true;
    }

    
    /// <summary>
    /// Resets both teams, then destroys this object's GameObject, ending the state that
    /// DontDestroyOnLoad kept alive between the halves.
    /// </summary>
    public void ShowResultScreen()
    {
        playerTeam.ResetTeamAndPlayers();
        opposingTeam.ResetTeamAndPlayers();
        Destroy(this.gameObject);
    }

    public void ShowMessage(string message)
    {
    }

    IEnumerator GiveAllMembersEXP() 
    {
        switch(GameResult.result) {
        case GameResult.Result.WIN:
            gameEXP = award_win_exp;
            break;
        case GameResult.Result.Loss:
            gameEXP = award_lose_exp;
            break;
        case GameResult.Result.Draw:
            gameEXP = award_draw_exp;
            break;
        case GameResult.Result.NULL:
            gameEXP = 0;
            break;
        }
        playerTeam.goalKeeper.GetComponent<GoalKeeper>().EXPinTheGame += gameEXP;
        foreach (GameObject player in playerTeam.fieldPlayers) {
            if (player != null) {
                player.GetComponent<FieldPlayer>().EXPinTheGame += gameEXP;
            }
        }
        foreach (GameObject player in playerTeam.subPlayers) {
            if (player != null) {
                FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer) {
                    fieldPlayer.EXPinTheGame += gameEXP;
                }
                else {
                    GoalKeeper keeper = player.GetComponent<GoalKeeper>();
                    if (keeper) {
                        keeper.EXPinTheGame += gameEXP;
                    }
                }
            }
        }
        
        yield return true;
    }

    /// <summary>
    /// Builds the experience list sent with every save except training. It holds one entry per
    /// owned player in the squad: the experience earned during play plus the result-based gameEXP.
    /// Cup and legend helpers are left out. It must run after GameResult.result is set.
    /// </summary>
    IEnumerator SetSendingExpData()
    {
        DebugTool.LogWarning("SetSendingExpData");

        switch(GameResult.result) {
        case GameResult.Result.WIN:
            gameEXP = award_win_exp;
            break;
        case GameResult.Result.Loss:
            gameEXP = award_lose_exp;
            break;
        case GameResult.Result.Draw:
            gameEXP = award_draw_exp;
            break;
        case GameResult.Result.NULL:
            gameEXP = 0;
            break;
        }
        
        List<OwnedFootballerExperienceData> expDatas 
            = new List<OwnedFootballerExperienceData>();

        GoalKeeper keeper = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
        if (keeper.IsHelper)
        {
            // ignore
        }
        else if (keeper.IsLegendHelper) {
            // ignore
        }
        else {
            OwnedFootballerExperienceData tmpData
                = new OwnedFootballerExperienceData();
            tmpData.user_footballer_id = keeper.NumberInTheClub;
            // Example: a keeper with 30 EXPinTheGame after a win with award_win_exp 20 is sent as
            // 50.
            tmpData.experience = keeper.EXPinTheGame + gameEXP;

            expDatas.Add(tmpData);
        }

        FieldPlayer fieldPlayer;
        foreach (GameObject player in playerTeam.fieldPlayers) {
            if (player != null) {
                fieldPlayer = player.GetComponent<FieldPlayer>();
                // Helpers of either kind are skipped with continue, so they produce no entry.
                if (fieldPlayer.IsHelper)
                {
                    // ignore
                    continue;
                }
                else if (fieldPlayer.IsLegendHelper) {
                    // ignore
                    continue;
                }
                OwnedFootballerExperienceData tmpData
                    = new OwnedFootballerExperienceData();
                tmpData.user_footballer_id = fieldPlayer.NumberInTheClub;
                tmpData.experience = fieldPlayer.EXPinTheGame + gameEXP;
                
                expDatas.Add(tmpData);
            }
        }
        foreach (GameObject player in playerTeam.subPlayers) {
            if (player != null) {
                OwnedFootballerExperienceData tmpData
                    = new OwnedFootballerExperienceData();
                // Substitutes are checked as field players first and as keepers otherwise.
                fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null) {
                    if (fieldPlayer.IsHelper)
                    {
                        // ignore
                        continue;
                    }
                    else if (fieldPlayer.IsLegendHelper) {
                        // ignore
                        continue;
                    }
                    tmpData.user_footballer_id = fieldPlayer.NumberInTheClub;
                    tmpData.experience = fieldPlayer.EXPinTheGame + gameEXP;
                } else {
                    keeper = player.GetComponent<GoalKeeper>();
                    if (keeper != null) {
                        if (keeper.IsHelper)
                        {
                            // ignore
                            continue;
                        }
                        else if (keeper.IsLegendHelper) {
                            // ignore
                            continue;
                        }

                        tmpData.user_footballer_id = keeper.NumberInTheClub;
                        tmpData.experience = keeper.EXPinTheGame + gameEXP;
                    }
                }
                expDatas.Add(tmpData);
            }
        }
        
        // Replaces the array built in any earlier call. The save message reads it when it is sent.
        sendingExpData = expDatas.ToArray();
        
        DebugTool.LogWarning(sendingExpData.Length);
        
        yield return true;
    }

    /// <summary>
    /// Collects one result entry for each helper or legend helper in the squad who took part,
    /// checking the keeper, the field players and then the substitutes.
    /// </summary>
    IEnumerator SetHelperResultData()
    {
        DebugTool.LogWarning("SetHelperResultData");

        List<HelperFootballerResultData> resultDatas  = new List<HelperFootballerResultData>();

        // goalKeeper
        Player player = playerTeam.goalKeeper.GetComponent<Player>();
        AddHelperResultData(ref resultDatas, player);

        foreach (GameObject p in playerTeam.fieldPlayers) {
            if (p != null) {
                player = p.GetComponent<Player>();
                AddHelperResultData(ref resultDatas, player);
            }
        }

        foreach (GameObject p in playerTeam.subPlayers) {
            if (p != null) {
                player = p.GetComponent<Player>();
                AddHelperResultData(ref resultDatas, player);
            }
        }

        helperResultData = resultDatas.ToArray();
        
        DebugTool.LogWarning(helperResultData.Length);
        
        yield return true;
    }

    /// <summary>
    /// Skips owned players, and skips helpers whose rating stayed below 1.0. ResetRatings lifts a
    /// starter's 0 rating to 3.5 or 4.5, while an unused substitute keeps 0 and is skipped. Each
    /// entry takes the helper's user id, footballer type and footballer id, plus the player's
    /// score.
    /// </summary>
    void AddHelperResultData(ref List<HelperFootballerResultData> datas, Player player)
    {
        if (player.IsHelper == false && player.IsLegendHelper == false) {
            return;
        }

        if (player.ratingOnThePlay < 1.0f) {
            DebugTool.Log("helper name=[" + player.Name + "] not play game");
            return;
        }

        if (player.IsHelper) {
            CupHelper helper = player.helperData;

            HelperFootballerResultData tmpData = new HelperFootballerResultData(helper.user.id, helper.footballer_type, helper.footballer_id, player.score);
            
            DebugTool.Log("helper name=[" + player.Name + "] result=" + tmpData);
            
            datas.Add(tmpData);
        }
        else if (player.IsLegendHelper) {
            LegendHelper helper = player.legend_helperData;

            HelperFootballerResultData tmpData = new HelperFootballerResultData(helper.user.id, helper.footballer_type, helper.footballer_id, player.score);

            DebugTool.Log("helper name=[" + player.Name + "] result=" + tmpData);

            datas.Add(tmpData);
        }
    }

    /// <summary>
    /// Copies names and final ratings into GameResult. Slot 0 is the keeper, slots 1 to 10 the
    /// field players and slots 11 to 15 the substitutes, so the GameResult arrays need at least 16
    /// entries. A win adds 0.5 to every rated player, and a clean sheet adds another 0.5 to
    /// keepers. Example: a keeper rated 6.0 in a 2-0 win is stored as 7.0.
    /// </summary>
    IEnumerator SaveRatings()
    {
        string playerName;
        float rating;

        playerName = playerTeam.goalKeeper.name;
        rating = playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay;

        if (GameResult.result == GameResult.Result.WIN) {
            rating += 0.5f;
        }		
        if (GameResult.opposingTeamScore == 0) {
            rating += 0.5f;
        }

        GameResult.playerTeamMembers[0] = playerName;
        GameResult.playerTeamRatings[0] = rating;
        
        FieldPlayer fieldPlayer;
        int i = 0;
        // A null field player leaves its slot in GameResult unchanged.
        while (i < 10) {
            GameObject player = playerTeam.fieldPlayers[i];
            if (player != null) {
                playerName = player.name;
                fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null) {
                    rating = fieldPlayer.ratingOnThePlay;
                    if (GameResult.result == GameResult.Result.WIN) {
                       	rating += 0.5f;
                    }
                    GameResult.playerTeamMembers[i+1] = playerName;
                    GameResult.playerTeamRatings[i+1] = rating;
                }
            }
            
            i++;
        }

        i = 0;
        while (i < 5) {
            GameObject player = playerTeam.subPlayers[i];
            if (player != null) {
                playerName = player.name;
                fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null) {
                    rating = fieldPlayer.ratingOnThePlay;
                    // Substitutes with a rating of 0 get no bonus, so 0 stays the mark of a
                    // substitute who did not play.
                    if (rating != 0 && GameResult.result == GameResult.Result.WIN) {
                        rating += 0.5f;
                    }
                    GameResult.playerTeamMembers[i+11] = playerName;
                    GameResult.playerTeamRatings[i+11] = rating;
                }
                else {
                    // A substitute without a FieldPlayer must carry a GoalKeeper; otherwise
                    // GetComponent returns null and this throws.
                    rating = player.GetComponent<GoalKeeper>().ratingOnThePlay;
                    if (rating != 0)
                    {
                        if (GameResult.result == GameResult.Result.WIN) {
                            rating += 0.5f;
                        }
                        if (GameResult.opposingTeamScore == 0) {
                            rating += 0.5f;
                        }
                    }
                    GameResult.playerTeamMembers[i+11] = playerName;
                    GameResult.playerTeamRatings[i+11] = rating;
                }
            }
            i++;
        }
        yield return true;
    }
	
	/// <summary>
	/// Gives the starting keeper 4.5 and each starting field player 3.5 when their rating is still
	/// 0. Ratings that are already set are kept, and substitutes are left untouched.
	/// </summary>
	IEnumerator ResetRatings()
	{
		if(playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay == 0f)
		{
			playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay = 4.5f;
		}
		foreach (GameObject player in playerTeam.fieldPlayers)
		{
			if (player != null && player.GetComponent<FieldPlayer>().ratingOnThePlay == 0f) {
				player.GetComponent<FieldPlayer>().ratingOnThePlay = 3.5f;
			}
		}
		yield return true;
	}

    /// <summary>
    /// Starts the chain run after each successful save: a trade notification, then the user team
    /// reload in CallGetUserTeam, then PlayTheGame2.
    /// </summary>
    public void EndGameMatch()
    {
        new Network.MessageTradeNotify(CallEndGameMatch, (int)0).Send();
    }

    /// <summary>
    /// Sets the trade icon from the reply and then requests the user's team. A failure sets
    /// messageErrorFlag and ends the chain before PlayTheGame2.
    /// </summary>
    private bool CallEndGameMatch(Network.Message message)
    {
        if (!message.IsSuccess) {
            isStarting = false;
            messageErrorFlag = true;
            return false;
        }

        Network.MessageTradeNotify message_ = (Network.MessageTradeNotify)message;

        if (message_.IsTradeIcon()) {
            GameStateManager.SetTradeIcon(true);
        }
        else {
            GameStateManager.SetTradeIcon(false);
        }

        new Network.MessageGetUserTeam(CallGetUserTeam).Send();

        return true;
    }

    /// <summary>
    /// Reloads the owned footballers and team data from the server and runs AfterSetup on the
    /// stored team data. It then starts PlayTheGame2, the last step of the match flow.
    /// </summary>
    private bool CallGetUserTeam(Network.Message message)
    {
        if (!message.IsSuccess) {
            isStarting = false;
            messageErrorFlag = true;
            return false;
        }

        Network.MessageGetUserTeam message_ = (Network.MessageGetUserTeam)message;

        GameStateManager.OwnedFootballerDataReSetup(message_.OwnedFootballers);
        GameStateManager.TeamData.UpdateData(message_.TeamData);
        TeamData td = GameStateManager.TeamData.Value;
        // AfterSetup runs on the value read back from GameStateManager after UpdateData.
        td.AfterSetup();

        StartCoroutine(PlayTheGame2());

        return true;
    }
}
