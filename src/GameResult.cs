/*
 * Keeps a match's outcome in static fields that any scene can read. These hold both scores, the
 * scorers and goal times, the FinishPattern results for each half, and user and footballer data
 * from before and after the match. Both scores are XOR-masked with a random value, so their
 * backing fields never hold the plain number. GetResult and IsLeagueRankUp derive answers from
 * these fields, ReportLevelUp compares the old and new data to build a level-up report, and
 * ResetThemAll returns the fields to their starting values.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResult : MonoBehaviour
{
    /// <summary>
    /// Each set draws a new random mask and stores value XOR mask, and get XORs the two back. For
    /// example, setting 3 with mask 5 stores 6, and 6 ^ 5 gives 3.
    /// </summary>
    public static int playerTeamScore
    {
        get
        {
            return playerteamscore ^ playerteamscorerandom;
        }
        set
        {
            playerteamscore = value;
            playerteamscorerandom = Random.Range(int.MinValue, int.MaxValue);
            playerteamscore ^= playerteamscorerandom;
        }
    }

    public static string[] playerTeamMembers = new string[16];
    public static float[] playerTeamRatings = new float[16];

    static int playerteamscore;
    static int playerteamscorerandom;

    /// <summary>
    /// Masked the same way as playerTeamScore, with its own pair of fields.
    /// </summary>
    public static int opposingTeamScore
    {
        get
        {
            return opposingteamscore ^ opposingteamscorerandom;
        }
        set
        {
            opposingteamscore = value;
            opposingteamscorerandom = Random.Range(int.MinValue, int.MaxValue);
            opposingteamscore ^= opposingteamscorerandom;
        }
    }

    static int opposingteamscore;
    static int opposingteamscorerandom;

    public static string opponentName;
    public static int opponentEmblemID;

    public static FinishPattern[] FirstHalfResults = new FinishPattern[5];
    public static FinishPattern[] SecondHalfResults = new FinishPattern[5];

    public static string[] playerTeamsScoreres = new string[10];
    public static string[] opposingTeamsScoreres = new string[10];

    public static int[] playerTeamScoredTime = new int[10];
    public static int[] opposingTeamScoredTime = new int[10];

    public static int playerTeamScoreInCutScenes = 0;
    public static int opposingTeamScoreInCutScenes = 0;
    public static bool getNewFormation = false;
    public static bool isGameFinished = false;
    public static bool isVictory = false;

    public static long user_scorer_footballer_id=0;
    public static string user_scorer_footballer_name;
    public static long opponent_scorer_footballer_id=0;
    public static string opponent_scorer_footballer_name;

    public static UserData oldUserData;
    public static UserData newUserData;
    /// <summary>
    /// Keyed by footballer ID; ReportLevelUp compares this dictionary with newOwnedFootballerData
    /// to find footballer level-ups.
    /// </summary>
    public static Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
    public static Dictionary<long, OwnedFootballerData> newOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
    public static int newFormationId;
    public static Result result = Result.NULL;
    public static bool isCupNotOpen;

    public enum Result
    {
        NULL,
        WIN,
        Draw,
        Loss,
    }

    /// <summary>
    /// Replaces the arrays and dictionaries with new ones instead of clearing them, so code still
    /// holding the old references keeps the old contents. Setting the scores to 0 also draws new
    /// masks. opponentName, opponentEmblemID, the scorer names and newFormationId are left
    /// unchanged.
    /// </summary>
    public static void ResetThemAll()
    {
        playerTeamMembers = new string[16];
        playerTeamRatings = new float[16];
        playerTeamScore = 0;
        opposingTeamScore = 0;
        playerTeamScoreInCutScenes = 0;
        opposingTeamScoreInCutScenes = 0;
        FirstHalfResults = new FinishPattern[5];
        SecondHalfResults= new FinishPattern[5];
        playerTeamsScoreres = new string[10];
        opposingTeamsScoreres = new string[10];
        playerTeamScoredTime = new int[10];
        opposingTeamScoredTime = new int[10];
        user_scorer_footballer_id = 0;
        opponent_scorer_footballer_id = 0;
        result = Result.NULL;
        getNewFormation = false;
        oldUserData = null;
        newUserData = null;
        oldOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
        newOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
        isGameFinished = false;
        isVictory = false;
        isCupNotOpen = false;
    }

    /// <summary>
    /// Compares the decoded scores, e.g. 2 against 1 gives WIN and 1 against 1 gives Draw.
    /// </summary>
    public static Result GetResult()
    {

        if (playerTeamScore > opposingTeamScore)
        {
            return Result.WIN;
        }
        else if (playerTeamScore == opposingTeamScore)
        {
            return Result.Draw;
        }
        else if (playerTeamScore < opposingTeamScore)
        {
            return Result.Loss;
        }

        return Result.NULL;
    }

    /// <summary>
    /// Destroys the whole GameObject of each FinishPattern in the scene, not just the component,
    /// and returns true in every case.
    /// </summary>
    public static bool DestroyFinishPatternObjects()
    {
  
        FinishPattern[] FPs = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];

        foreach (FinishPattern FP in FPs)
        {
            Destroy(FP.gameObject);
        }

        return true;
    }

    public static void DestroyMotion()
    {
        PlayerAvatar.AvatarController.DestroyMotion();
    }

    #region Report Level Up

    public delegate void CallbackReportLevelUp();

    public static void ReportLevelUp(CallbackReportLevelUp callback = null)
    {
        // While the short tutorial runs, no report is shown: the callback runs first, then the
        // tutorial's MATCH_START state is ended.
        if (ShortTutorialManager.IsExec())
        {
            if (callback != null) callback();
            ShortTutorialManager.EndTutorialStateEasy(ShortTutorialState.MATCH_START);
            return;
        }

        LevelUpReportList reportList = new LevelUpReportList();
        // When isCupNotOpen is set, the list stays empty, yet StartReport is still called so the
        // callback still runs.
        if (!isCupNotOpen)
        {
            if (getNewFormation)
            {
                reportList.Add(LevelUpReportData.CreateFormationGet(newFormationId));
            }
            // Each AutoAdd call gets the before and after snapshots; a formation entry, when
            // present, is added first.
            reportList.AutoAddLeagueUp(oldUserData, newUserData);
            reportList.AutoAddClubLevelUp(oldUserData, newUserData);
            reportList.AutoAddHomeTownStadiumLevelUp(oldUserData, newUserData);
            reportList.AutoAddFootballerLevelUp(oldOwnedFootballerData, newOwnedFootballerData);
        }

        reportList.StartReport(() =>
        {
            if (callback != null) callback();
            switch (Application.loadedLevelName)
            {
                case "League":
                    break;

                case "Training":

                    break;

                case "RepresentationGame":
					break;
            }
        });
    }

    /// <summary>
    /// リーグ階級が上昇したかどうかの判定
    /// </summary>
    public static bool IsLeagueRankUp()
    {
        if(oldUserData == null || newUserData== null)
        {
            return false;
        }

        // Any change of league_id counts, in either direction; if either snapshot is null the
        // answer is false.
        return oldUserData.league_id != newUserData.league_id;
    }

    #endregion
}
