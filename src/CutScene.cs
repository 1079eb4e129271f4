/*
 * Sets up and sequences a match's cut scenes in Unity. On Awake it finds the TheGame object, takes
 * the current FinishPattern from GameResult's first- or second-half arrays (or from in-scene debug
 * objects when no TheGame exists), loads and turns the stadium, and mirrors paths and positions
 * when the result's reverseFlag is set. The public fields expose the chosen players, Positioning
 * places them, and the Select methods pick extra attackers or defenders not yet used. Moving on is
 * a state machine over gameMaster.CutSceneIndex and is2ndHalf: the transition coroutines hide
 * every player, then load the next cut scene, the Team level at half time, a result, promotion,
 * goal or penalty level, or a menu through EndGame.
 */
using System;
using DataBase;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Component of a cut-scene level; its instance fields are rebuilt in each level's Awake, while the
/// static stadium and isGoalScene keep their values across Application.LoadLevel.
/// </summary>
public class CutScene : MonoBehaviour
{
  public static readonly string BGM_WIN			= "05_syouri";
  public static readonly string BGM_LOSS			= "06_haiboku";
  public static readonly string BGM_DRAW			= "07_draw";
  public static readonly string SE_BALL_TOUCH		= "21_boal_touch";
  public static readonly string SE_BALL_KICK		= "32_ball_kick_L";

  private CutSceneManager	manager;
  /// <summary>
  /// Copied from theResult.reverseFlag in Awake; when true the iTween paths, triggers and start
  /// positions are mirrored on z so the side with the attack ends up on the right.
  /// </summary>
  [HideInInspector]
  public bool               reverseFlag;
	
  public GameObject SceneCamera;
  public GameObject GUICamera;

  public ScreenFadeInOut blackScreen;

  /// <summary>
  /// Result being shown; set by GetTheResult, by the index 5 and 6 branches of Awake, or by
  /// UseDummy. Awake returns early while it is still null.
  /// </summary>
  public FinishPattern theResult;
  /// <summary>
  /// stadium is static and, once loaded by SetStadium, marked DontDestroyOnLoad, so one instance is
  /// shared by every cut scene until DestroyStadium; team is the side the current result belongs
  /// to.
  /// </summary>
  [HideInInspector]
  public static GameObject stadium;		public Team				team;
  [HideInInspector]
  public Player				player;
  //現在のCS番号
  public int  Index;


  public int    Minute;
  public bool faul;

  public bool isDebug;
  public int  debugStadium;


    //シーン数：
  public enum Progress
  {
    Level1,	Level2,	Level3,	Level4,	Level5,	Level6,	Level7,	Level8,	Level9,	Level10
  }

	
  public enum SE
  {
    BALL_TOUCH,				// ボールタッチの音
    BALL_KICK,				// ボールキックの音
    BOOING_OR_CHEERING_FOR_GOAL,		// ゴールした際のブーイングまたはチアの音
    BOOING_OR_CHEERING_FOR_SAVING,		// シュートが防がれた際のブーイングまたはチアの音
    CHEERING_FOR_PROMOTION					// 昇格した際のチアの音

  }

  /// <summary>
  /// Has 13 slots, the same count as the members of the Commentary enum.
  /// </summary>
  [HideInInspector]
  public string[] commentaryTexts = new string[13];
  /// <summary>
  /// Ten slots, filled in index order by GetParameterName during Awake.
  /// </summary>
  [HideInInspector]
  public string[] paramTypeLabels = new string[10];
  /// <summary>
  /// Players already placed in the scene; SelectAttacker and SelectRandomAttacker skip anyone
  /// listed here, and null slots are ignored.
  /// </summary>
  [HideInInspector]
  public GameObject[] existingAttackers = new GameObject[5];
  /// <summary>
  /// Defending counterpart of existingAttackers, checked by SelectDefender and
  /// SelectRandomDefender.
  /// </summary>
  [HideInInspector]
  public GameObject[] existingDefenders = new GameObject[5];
  [HideInInspector]
  public Team					playerTeam;				// プレイヤーチーム
  [HideInInspector]
  public Team					opposingTeam;			// 対戦相手チーム
  /// <summary>
  /// Each actor GameObject below is paired with a start Transform; Positioning moves an actor only
  /// when both of the pair are set.
  /// </summary>
  public GameObject				theBall;
  public Transform				startPosBall;
  public GameObject				initiator;				// 攻撃開始者
  public Transform				startPosInitiator;
  public GameObject				initiatorOpponent;		// 守備開始者
  public Transform				startPosInitiatorOpponent;
  public GameObject				lastPasser;				// 最後にパスを出したプレイヤー
  public Transform				startPosLastPasser;
  public GameObject				lastPasserOpponent;		// パスを出したプレイヤー
  public Transform				startPosLastPasserOpponent;
  public GameObject				shooter;				// シューター
  /// <summary>
  /// Penalty taker; set by UseDummy and by GetTheResult's foul branch, and swapped into shooter by
  /// RunningAfterGoal before the Goal level loads.
  /// </summary>
  public GameObject				shooter_PK;				// シューター
  public Transform				startPosShooter;
  public GameObject				shooterOpponent;		// シューター対戦相手
  public Transform				startPosShooterOpponent;
  public GameObject				theKeeper;				// キーパー
  public Transform				startPosKeeper;
  public GameObject				otherAttackerA;				// A
  public Transform				startPosAttackerA;
  public GameObject				otherAttackerB;				// B
  public Transform				startPosAttackerB;
  public GameObject				otherAttackerC;				// C
  public Transform				startPosAttackerC;
  public GameObject				otherDefenderA;				// A
  public Transform				startPosDefenderA;
  public GameObject				otherDefenderB;				// B
  public Transform				startPosDefenderB;
  public GameObject				otherDefenderC;				// C
  public Transform				startPosDefenderC;
  public FinishPattern.Result					levelOfSuccess;			// 成功度合い
  public FinishPattern.ShotType					shotType;				// シュートの種類
  public Progress				progress;				// 現在進行中のシーン
  public Label   commentary;
  public Label      whenItHappend;
  public Label                    teamName;
  public Label                    playerTeamName;
  public Label                    opposingTeamName;
  public Label                    score;

  public Renderer   firstHalfFrame;
  public Renderer   secondHalfFrame;
  public Renderer   officialMatchLabel;
  public Renderer   trainingMatchLabel;
  public Renderer   representationMatchLabel;
  public   Label        leagueNameLabel;

  public TheGame    gameMaster;

  public DegreesOfSuccess    degreesOfSuccess;

  public GameObject   playerTeamEmblem;
  public GameObject   opposingTeamEmblem;


  /// <summary>
  /// Copied from gameMaster.is2ndHalf in GetTheResult; it selects the half frame and makes
  /// ShowWhenItHappend show minutes counted from the start of the half.
  /// </summary>
  public bool             is2ndHalf;
  /// <summary>
  /// Static so its value is still readable after the next level loads; RunningAfterGoal sets it
  /// true and every other transition sets it false.
  /// </summary>
  public static bool      isGoalScene;

	
  /// <summary>
  /// SetStadium and UseDummy set this true for stadium choices 3 to 9; nothing in this class sets
  /// it back to false.
  /// </summary>
  public bool             isBigStadium                 = false;
  /// <summary>
  /// ホームゲーム？アウェイゲーム？
  /// </summary>
  public bool             isHomeGame                   = false;                // ホームゲーム？アウェイゲーム？

	


  public bool		isResultScene;
  public bool		canNotSkip;																// スキップしても大丈夫か
  public bool   resultSceneSkipFlag;
	
  /// <summary>
  /// Builds the scene in a fixed order: choose the result and teams, load and turn the stadium,
  /// fill the labels, then mirror geometry and set up the camera. Because this is Awake, the state
  /// is ready before any Start in the level runs.
  /// </summary>
  private void Awake()
  {
    progress	               = Progress.Level1;
		
    GameStateManager.SetUseFullScreen(true);
		
    // FindObjectOfType returns null when no active TheGame exists, and that null is what selects
    // the debug path below.
    gameMaster                 = FindObjectOfType(typeof(TheGame)) as TheGame;

    if (gameMaster == null)
    {
      // デバッグ用のダミーを使用
      isDebug = true;
      UseDummy();
    }
    else
    {
      // The screen cover is hidden for the cut scene; EndCutScene and EndGame show it again before
      // leaving.
      ScreenCover.GetInstance().SetVisible(false);
      isDebug = false;
      // After a win only the team fields are set and theResult is not assigned here; GoToNextScene
      // and SkipAllScenes then go straight to EndGame.
      if (GameResult.isVictory)
      {
        team       = gameMaster.playerTeam;
        playerTeam = gameMaster.playerTeam;
      }
      else if(gameMaster.CutSceneIndex == 6)
      {
        theResult     =  GameResult.SecondHalfResults[4];
        team       = theResult.playerTeam;
        playerTeam = theResult.playerTeam;
        opposingTeam = theResult.opposingTeam;
      }
      else if(gameMaster.is2ndHalf && gameMaster.CutSceneIndex == 5)
      {
        theResult     =  GameResult.SecondHalfResults[4];
        team       = theResult.playerTeam;
        playerTeam = theResult.playerTeam;
        opposingTeam = theResult.opposingTeam;
      }
      else
      {
        // Every other index is a normal cut scene, and GetTheResult fills labels, players and
        // theResult.
        GetTheResult(gameMaster.CutSceneIndex);
      }

			
      if (!isDebug)
      {
        DestroyDummies();
      }

      // Runs after the result is chosen because SetStadium compares theResult.team with playerTeam
      // and opposingTeam to decide the stadium's rotation.
      SetStadium();
      PlaneShadow.changeLight();
      PlaneShadow.setReceiver( "field_ground0" );
      
      
    }
    GetParameterName();

    // With no result assigned the method returns here, so neither the mirroring nor
    // CameraUtility.setupCamera runs.
    if (theResult == null)
    { 
      return;
    }
    reverseFlag = theResult.reverseFlag;

    // The second-half result scene keeps its geometry as authored; every other scene is mirrored
    // when reverseFlag is true.
    if(gameMaster != null && gameMaster.is2ndHalf && gameMaster.CutSceneIndex == 5)
    {
    }
    else
    {
      // 攻撃権を持つチームが右に来るよう座標を反転する。
      if (reverseFlag)
      {
        GameObject work;
        // Negating z on every node of every iTweenPath mirrors each path across the z = 0 plane,
        // for example a node at (3, 0, 12) becomes (3, 0, -12).
        iTweenPath[] iTweenPaths = FindObjectsOfType(typeof(iTweenPath)) as iTweenPath[];
        foreach (iTweenPath path in iTweenPaths)
        {
          int s = 0;
          int e = path.nodeCount;
          Vector3 point = Vector3.zero;

          for (; s < e; s++)
          {
            point = path.nodes[s];
            point.z = -point.z;
            path.nodes[s] = point;
          }
        }

        work = GameObject.Find("Triggers");
        if (work != null)
        {
          // Scale (1, -1, 1) followed by Euler(0, 180, 180) sends a child's local (x, y, z) to (x,
          // -y, z), then to (-x, y, z) about Z and (x, y, -z) about Y: the same z mirror as the
          // path nodes, so triggers stay lined up with the paths.
          work.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 180));
          work.transform.localScale = new Vector3(1, -1, 1);
        }

        work = GameObject.Find("Starting Positions");
        if (work != null)
        {
          // Same z mirror for the start positions, which keeps the Transforms read by Positioning
          // on the mirrored side.
          work.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 180));
          work.transform.localScale = new Vector3(1, -1, 1);
        }
      }
    }

    // Called last, once the stadium and the mirrored geometry are in their final state.
    CameraUtility.setupCamera();

  }

  //General Case
  public void GetTheResult(int index)
  {
    // Fills the scene for one normal cut scene: half frame, match-type labels, score, team names,
    // emblems and then the player roles, with index choosing from FirstHalfResults or
    // SecondHalfResults depending on gameMaster.is2ndHalf.
    is2ndHalf = gameMaster.is2ndHalf;
    if (is2ndHalf)
    {
      if (secondHalfFrame)
      {
        secondHalfFrame.enabled = true;
        firstHalfFrame.enabled  = false;
      }
    }
    else
    {
      if (firstHalfFrame)
      {
        secondHalfFrame.enabled = false;
        firstHalfFrame.enabled  = true;
      }
    }
    // League and both cup types copy isHomeGame from gameMaster, while training, friendly and
    // legend matches force it to true. Each case shows at most one of the three title renderers,
    // and only when leagueNameLabel is set. Training leaves the label text unchanged, and legend
    // missions hide all three renderers.
    switch(gameMaster.matchType)
    {
      case TheGame.MatchType.OfficialLeague:
        isHomeGame = gameMaster.isHomeGame;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = true;
          trainingMatchLabel.enabled = false;
          representationMatchLabel.enabled = false;
          leagueNameLabel.text = gameMaster.leagueName;
        }
        break;
      case TheGame.MatchType.RepresentationGame:
        isHomeGame = gameMaster.isHomeGame;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = false;
          trainingMatchLabel.enabled = false;
          representationMatchLabel.enabled = true;
          leagueNameLabel.text = TextDataManager.Change("C_CUP_LABEL_LIVEBAR");
        }
        break;
      case TheGame.MatchType.NightRepresentationGame:
        isHomeGame = gameMaster.isHomeGame;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = false;
          trainingMatchLabel.enabled = false;
          representationMatchLabel.enabled = true;
          leagueNameLabel.text = TextDataManager.Change("C_NIGHT_CUP_LABEL_LIVEBAR");
        }
        break;
      case TheGame.MatchType.TrainingMatch:
        isHomeGame = true;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = false;
          trainingMatchLabel.enabled = true;
          representationMatchLabel.enabled = false;
        }
        break;
      case TheGame.MatchType.FriendlyMatch:
        isHomeGame = true;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = false;
          trainingMatchLabel.enabled = true;
          representationMatchLabel.enabled = false;
          leagueNameLabel.text = TextDataManager.Change("C_FRIEND_MATCH_TITLE");
        }
        break;
      case TheGame.MatchType.LegendMission:
        isHomeGame = true;
        if(leagueNameLabel)
        {
          officialMatchLabel.enabled = false;
          trainingMatchLabel.enabled = false;
          representationMatchLabel.enabled = false;
          leagueNameLabel.text = TextDataManager.Change("C_LEGEND_LABEL_LIVEBAR");
        }
        break;
    }
    if (!is2ndHalf)
    {
      // Precondition: index must lie inside the array; GoToNextScene advances only while the index
      // is below 4, so normal cut scenes use 0 to 4.
      theResult = GameResult.FirstHalfResults[index];
    }
    else
    {
      DebugTool.Log(index + "/" + GameResult.SecondHalfResults.Length);
      theResult = GameResult.SecondHalfResults[index];
    }

    // スコアの設定
    if (score) {
      // Shows the score counted through the cut scenes so far, for example "2 - 1"; AddScore
      // raises it after each goal, and StartResultScene overwrites it with the final score.
      score.text =
        string.Format ("{0} - {1}", GameResult.playerTeamScoreInCutScenes,
                      GameResult.opposingTeamScoreInCutScenes);
    }
		
    // team is the side this result belongs to; the Select methods, SetStadium and AddScore compare
    // it with playerTeam and opposingTeam.
    team                       = theResult.team;
    playerTeam                 = theResult.playerTeam;
    if (playerTeamName != null)
    {
      playerTeamName.text = playerTeam.teamName;
    }

    opposingTeam               = theResult.opposingTeam;
    if (opposingTeamName != null)
    {
      opposingTeamName.text = opposingTeam.teamName;
    }

    // The player's emblem comes from the user's saved emblem_id, except while
    // ShortTutorialManager.IsExec() is true, when the team's own emblermID is used.
    UserData userData = GameStateManager.UserData.Value;
    var emblemData = EmblemDataManager.Get(userData.emblem_id);
    if(ShortTutorialManager.IsExec()){
      emblemData = EmblemDataManager.Get(playerTeam.emblermID);
    }

    if(playerTeamEmblem != null)
    {
      playerTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
    }
    //Emblem setting
    emblemData = EmblemDataManager.Get(GameResult.opponentEmblemID);

    if(emblemData.LoadIcon() == null)
    {
    }
	
    // The opponent's emblem is looked up from GameResult.opponentEmblemID and applied only when
    // the emblem object is assigned.
    if(opposingTeamEmblem != null)
    {
      opposingTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
    }
    levelOfSuccess             = theResult.LevelOfSuccess;
    shotType                   = theResult.whichTypeOfShot;
    initiator                  = theResult.initiator;
    initiatorOpponent          = theResult.initiatorOpponent;
    lastPasser                 = theResult.lastPasser;
    lastPasserOpponent         = theResult.lastPasserOpponent;
    // A penalty taker named by the result replaces the normal shooter.
    shooter                    = theResult.shooter;
    if(theResult.shooter_PK != null)
      shooter                  = theResult.shooter_PK;
    // Patterns 4 and 5 (both play LtoL_ShortPass) that end in Fauled show previousShooter in this
    // scene and keep the penalty taker in shooter_PK, which RunningAfterGoal later swaps back into
    // shooter.
    if(
      (
        theResult.FinishPatternID == 4 ||
        theResult.FinishPatternID == 5
      ) &&
      theResult.LevelOfSuccess == FinishPattern.Result.Fauled
    )
    {
      shooter                  = theResult.previousShooter;
      shooter_PK               = theResult.shooter_PK;
      DebugTool.LogWarning("shooter_PK is " + shooter_PK );
    }
    shooterOpponent            = theResult.shooterOpponent;
    theKeeper                  = theResult.TheGoalKeeper;

    // Called last because it reads theResult and is2ndHalf, both set above.
    ShowWhenItHappend();
    
  }
  /// <summary>
  /// Second-half minutes are shown counted from the start of the half: whenItHappend 67 is
  /// displayed as 22, while a first-half 30 stays 30.
  /// </summary>
  public void ShowWhenItHappend()
  {
    if (whenItHappend)
    {
      if(!is2ndHalf)
      {
        whenItHappend.Text = theResult.whenItHappend.ToString();
      }
      else
      {
        whenItHappend.Text = (theResult.whenItHappend-45).ToString();
      }
    }
  }

  /// <summary>
  /// Returns the first player listed under roleID for the attacking team who is not yet in
  /// existingAttackers, or null when the list is empty or every candidate is taken. The pick is not
  /// added to existingAttackers, so two calls without recording it return the same player.
  /// </summary>
  public GameObject SelectAttacker(int roleID)
  {
    bool fieldPlayerExists;
    // roleIndex[roleID] holds indices into fieldPlayers; with {3, 7}, fieldPlayers[3] is returned
    // unless it is already in existingAttackers, and then fieldPlayers[7] is tried.
    foreach (int fieldPlayerIndex in theResult.team.roleIndex[roleID])
    {
      fieldPlayerExists = false;
      foreach (GameObject existingPlayer in existingAttackers)
      {
        if (existingPlayer != null && theResult.team.fieldPlayers[fieldPlayerIndex] == existingPlayer)
        {
          fieldPlayerExists = true;
        }
      }
      if (!fieldPlayerExists)
      {
        return theResult.team.fieldPlayers[fieldPlayerIndex];
      }
    }
    return null;
  }

  /// <summary>
  /// Same rule for the defending side, which is whichever of playerTeam and opposingTeam is not
  /// theResult.team, checked against existingDefenders.
  /// </summary>
  public GameObject SelectDefender(int roleID)
  {
    Team defendingTeam;
    if (theResult.team == playerTeam)
    {
      defendingTeam = opposingTeam;
    }
    else
    {
      defendingTeam = playerTeam;
    }
    bool fieldPlayerExists;
    foreach (int fieldPlayerIndex in defendingTeam.roleIndex[roleID])
    {
      fieldPlayerExists = false;
      foreach (GameObject existingPlayer in existingDefenders)
      {
        if (existingPlayer != null && defendingTeam.fieldPlayers[fieldPlayerIndex] == existingPlayer)
        {
          fieldPlayerExists = true;
        }
      }
      if (!fieldPlayerExists)
      {
        return defendingTeam.fieldPlayers[fieldPlayerIndex];
      }
    }
    return null;
  }

  /// <summary>
  /// Picks no random value: returns the first entry of the attacking team's fieldPlayers that is
  /// not in existingAttackers, in array order, or null when all are taken.
  /// </summary>
  public GameObject SelectRandomAttacker()
  {
    bool fieldPlayerExists;
    foreach (GameObject fieldPlayer in theResult.team.fieldPlayers)
    {
      fieldPlayerExists = false;
      foreach (GameObject existingPlayer in existingAttackers)
      {
        if (existingPlayer != null && fieldPlayer == existingPlayer)
        {
          fieldPlayerExists = true;
        }
      }
      if (!fieldPlayerExists)
      {
        return fieldPlayer;
      }
    }
    return null;
  }

  /// <summary>
  /// Defending counterpart of SelectRandomAttacker, also in array order, using the same team choice
  /// as SelectDefender.
  /// </summary>
  public GameObject SelectRandomDefender()
  {
    Team defendingTeam;
    if (theResult.team == playerTeam)
    {
      defendingTeam = opposingTeam;
    }
    else
    {
      defendingTeam = playerTeam;
    }
    bool fieldPlayerExists;
    foreach (GameObject fieldPlayer in defendingTeam.fieldPlayers)
    {
      fieldPlayerExists = false;
      foreach (GameObject existingPlayer in existingDefenders)
      {
        if (existingPlayer != null && fieldPlayer == existingPlayer)
        {
          fieldPlayerExists = true;
        }
      }
      if (!fieldPlayerExists)
      {
        return fieldPlayer;
      }
    }
    return null;
  }

  /// <summary>
  /// Goal transition: players are hidden first, the result's reverseFlag is cleared so a later
  /// Awake reading this same result does not mirror, the scorer's side gains a point, and the
  /// penalty taker, if any, becomes the shooter before the Goal level loads.
  /// </summary>
  public IEnumerator RunningAfterGoal()
  {
    yield return StartCoroutine(HideAllPlayers());
    theResult.reverseFlag = false;
    isGoalScene = true;
    AddScore();
    if(shooter_PK != null)
      shooter  = shooter_PK;
    Application.LoadLevel("Goal");
    yield return true;
  }

  /// <summary>
  /// Penalty transition: hides the players, clears the result's reverseFlag and loads the
  /// PenaltyKick level without changing the score.
  /// </summary>
  public IEnumerator StartPK()
  {
    yield return StartCoroutine(HideAllPlayers());
    theResult.reverseFlag    = false;
    isGoalScene = false;
    Application.LoadLevel("PenaltyKick");
    yield return true;
  }
  public IEnumerator GoToNextScene()
  {
    // Checks run in order: a win goes to EndGame; indices 0 to 3 play the next result of the same
    // half; 5 goes to promotion when the league rank rose, otherwise EndGame; 6 ends the game. The
    // remaining case (4, or above 6) ends the half: in the first half it switches to the second
    // half at index 0 and returns to the Team level, and in the second half it sets 5 and opens
    // the result level.
    yield return StartCoroutine(HideAllPlayers());
    isGoalScene = false;
    if(GameResult.isVictory)
    {
      yield return StartCoroutine(EndGame());
    }
    else if (gameMaster.CutSceneIndex < 4)
    {
      // Incremented before the lookup, so leaving first-half index 3 plays the pattern of
      // FirstHalfResults[4].
      gameMaster.CutSceneIndex++;
      if(!gameMaster.is2ndHalf)
      {
        yield return StartCoroutine(PlayTheScene(GameResult.FirstHalfResults[gameMaster.CutSceneIndex].FinishPatternID));
      }
      else
      {
        yield return StartCoroutine(PlayTheScene(GameResult.SecondHalfResults[gameMaster.CutSceneIndex].FinishPatternID));
      }
    }else
    if(gameMaster.CutSceneIndex == 5)
    {
      if(GameResult.IsLeagueRankUp())
      {
        gameMaster.CutSceneIndex = 6;
        theResult.reverseFlag = false;
        yield return StartCoroutine(PromotionScene());
      }
      else
      {
        yield return StartCoroutine(EndGame());
      }
    }else if(gameMaster.CutSceneIndex == 6)
    {
      yield return StartCoroutine(EndGame());
    }
    else
    {
      if(!gameMaster.is2ndHalf)
      {
        gameMaster.is2ndHalf = true;
        gameMaster.CutSceneIndex = 0;
        yield return StartCoroutine(EndCutScene());
      }
      else
      {
        gameMaster.CutSceneIndex = 5;
        // Skill effects are removed before the result level loads; SkipAllScenes opens the result
        // level without this step.
        yield return StartCoroutine(DestroyEffect());
        yield return StartCoroutine(StartResultScene());
      }
    }
    yield return true;
  }

  public IEnumerator SkipAllScenes()
  {
    // Same end states as GoToNextScene but without the 0 to 3 branch, so any normal cut scene
    // jumps to the end of its half; for example first-half index 2 goes to the Team level with the
    // second half at index 0.
    yield return StartCoroutine(HideAllPlayers());
    isGoalScene = false;
    if(GameResult.isVictory)
    {
      yield return StartCoroutine(EndGame());
    }
    else if(gameMaster.CutSceneIndex == 5)
    {
      if(GameResult.IsLeagueRankUp())
      {
        gameMaster.CutSceneIndex = 6;
        theResult.reverseFlag = false;
        yield return StartCoroutine(PromotionScene());
      }
      else
      {
        yield return StartCoroutine(EndGame());
      }
    }else if(gameMaster.CutSceneIndex == 6)
    {
      yield return StartCoroutine(EndGame());
    }
    else
    {
      if(!gameMaster.is2ndHalf)
      {
        gameMaster.is2ndHalf = true;
        gameMaster.CutSceneIndex = 0;
        yield return StartCoroutine(EndCutScene());
      }
      else
      {
        gameMaster.CutSceneIndex = 5;
        yield return StartCoroutine(StartResultScene());
      }
    }
    yield return true;
  }

  public static IEnumerator PlayTheScene(int sceneID)
  {
    // Maps a FinishPatternID to the level that plays it, with several IDs sharing a level (0 and
    // 1, 2 and 3, 4 and 5, 8 and 9, 13 and 14, 17 and 18, 19 and 20). Any ID without a case, such
    // as 16, loads CtoC_Counter.
    string sceneName = "CtoC_Counter";
    switch(sceneID)
    {
      case 6:
        sceneName = "CtoC_Counter";
        break;
      case 7:
        sceneName = "CtoC_Through";
        break;
      case 11:
        sceneName = "CtoC_Dribble";
        break;
      case 8:
        sceneName = "CtoL_OneTwo";
        break;
      case 10:
        sceneName = "CtoC_PostPlay";
        break;
      case 9:
        sceneName = "CtoL_OneTwo";
        break;
      case 0:
        sceneName = "LtoC_Cross";
        break;
      case 1:
        sceneName = "LtoC_Cross";
        break;
      case 2:
        sceneName = "LtoC_EarlyCross";
        break;
      case 3:
        sceneName = "LtoC_EarlyCross";
        break;
      case 4:
        sceneName = "LtoL_ShortPass";
        break;
      case 5:
        sceneName = "LtoL_ShortPass";
        break;
      case 13:
        sceneName = "R_CornerKick";
        break;
      case 14:
        sceneName = "R_CornerKick";
        break;
      case 12:
        sceneName = "CtoC_Middle";
        break;
      case 15:
        sceneName = "L_FreeKick";
        break;
      case 17:
        sceneName = "LtoC_Cross_backpass";
        break;
      case 18:
        sceneName = "LtoC_Cross_backpass";
        break;
      case 19:
        sceneName = "LtoC_CutInDribble";
        break;
      case 20:
        sceneName = "LtoC_CutInDribble";
        break;
    }
    DebugTool.Log("Start " + sceneName);
    // Device sleep is turned off while cut scenes play; EndCutScene and EndGame turn it back on.
    MemoryUtility.SetDeviceSleep(false);
    Application.LoadLevel(sceneName);
    yield return true;
  }

  public static IEnumerator PromotionScene()
  {
    // Loads the promotion level; GoToNextScene and SkipAllScenes set CutSceneIndex to 6 first,
    // which Awake checks on entry.
    Application.LoadLevel("LeaguePromotion");
    yield return true;
  }

  public void UseDummy()
  {
    // Used when no TheGame exists: the result comes from the DebugResult object and the extra
    // attackers and defenders from objects named Debug Attacker and Debug Defender. A missing
    // debug player leaves its field null, which Positioning skips.
    theResult          = GameObject.Find("DebugResult").GetComponent<FinishPattern>();

    Sound.PlayBgm(TheGame.BGM_INGAME);
    initiator          = theResult.initiator;
    initiatorOpponent  = theResult.initiatorOpponent;
    lastPasser         = theResult.lastPasser;
    lastPasserOpponent = theResult.lastPasserOpponent;
    shooter            = theResult.shooter;
    shooter_PK         = theResult.shooter_PK;
    shooterOpponent    = theResult.shooterOpponent;
    theKeeper          = theResult.TheGoalKeeper;
    levelOfSuccess     = theResult.LevelOfSuccess;
    shotType           = theResult.whichTypeOfShot;
    otherAttackerA     = GameObject.Find("Debug Attacker A");
    otherAttackerB     = GameObject.Find("Debug Attacker B");
    otherAttackerC     = GameObject.Find("Debug Attacker C");
    otherDefenderA     = GameObject.Find("Debug Defender A");
    otherDefenderB     = GameObject.Find("Debug Defender B");
    otherDefenderC     = GameObject.Find("Debug Defender C");

    team               = theResult.team;

    // The stadium is loaded only when the static field is empty; debugStadium 1 to 9 maps straight
    // to STADIUM1 to STADIUM9, with 3 and above marked big, and any other value loads nothing.
    // Unlike in SetStadium, this copy is not marked DontDestroyOnLoad.
    if (stadium == null)
    {
      AssetBundle ab = null;

      switch (debugStadium)
      {
      case 1:
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM1.GetLabel());
        break;
      case 2:
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM2.GetLabel());
        break;
      case 3:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM3.GetLabel());
        break;
      case 4:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM4.GetLabel());
        break;
      case 5:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM5.GetLabel());
        break;
      case 6:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM6.GetLabel());
        break;
      case 7:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM7.GetLabel());
      break;
      case 8:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM8.GetLabel());
        break;
      case 9:
        isBigStadium = true;
        ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM9.GetLabel());
        break;
      }

      if (ab != null)
      {
        // Instantiates the stadiummodel prefab from the bundle at the origin, then releases the
        // bundle and unused assets and runs garbage collection; only the new instance is kept.
        stadium = Instantiate(AssetBundleDownloader.Load(ab, "stadiummodel", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;

        AssetBundleLoader.UnLoadCurrentAssetBundle();
        ab = null;
        Resources.UnloadUnusedAssets();
        MemoryUtility.SystemGC();

      }
    }


    // Runs after team is set, because the shirt change applies only to that team's players.
    ChangeUniform();

    ShowWhenItHappend();

  }

  /// <summary>
  /// Loads the stadium for gameMaster.stadiumID once, keeps it across level loads, then turns it
  /// for the current result. Above 3 the IDs do not map to bundles of the same number: 4 to
  /// STADIUM5, 5 to STADIUM4, 6 to STADIUM8, 7 to STADIUM9, 8 to STADIUM7 and 9 to STADIUM6. Any ID
  /// outside 1 to 9 is logged and loads nothing.
  /// </summary>
  public void SetStadium()
  {
    DebugTool.Log("SetStadium:" + (stadium != null));
    DebugTool.Log("gameMaster.stadiumID :" + gameMaster.stadiumID);
    if (stadium == null)
    {
      AssetBundle ab = null;

      switch (gameMaster.stadiumID)
      {
        case 1:
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM1.GetLabel());
          break;
        case 2:
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM2.GetLabel());
          break;
        case 3:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM3.GetLabel());
          break;
        case 4:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM5.GetLabel());
          break;
        case 5:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM4.GetLabel());
          break;
        case 6:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM8.GetLabel());
          break;
        case 7:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM9.GetLabel());
          break;
        case 8:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM7.GetLabel());
          break;
        case 9:
          isBigStadium = true;
          ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM6.GetLabel());
          break;
        default:
          DebugTool.Log("Not Found Stadium ID: " + gameMaster.stadiumID);
          break;
      }

      if (ab != null)
      {
        stadium = Instantiate(AssetBundleDownloader.Load(ab, "stadiummodel", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;

        AssetBundleLoader.UnLoadCurrentAssetBundle();
        ab = null;
        Resources.UnloadUnusedAssets();
        MemoryUtility.SystemGC();

      }

      // DontDestroyOnLoad keeps the instance through later Application.LoadLevel calls, and with
      // the static field set, later cut scenes reuse it instead of loading the bundle again.
      if(stadium != null)
      {
        DontDestroyOnLoad(stadium);
      }

    }

    // Rotation is reset to identity each time, then set to 180 degrees about Y when the result's
    // team is the opponent in the first half, or the player's team in the second half, so the rule
    // flips between the halves.
    if (theResult != null)
    {
      if (stadium != null)
      {
        stadium.transform.localRotation = Quaternion.identity;
      }
      if (!gameMaster.is2ndHalf)
      {
        if (theResult.team == opposingTeam)
        {
          //attack scene reverse.
          stadium.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
      }
      else
      {
        if (theResult.team == playerTeam)
        {
          //attack scene reverse.
          stadium.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
      }
    }
  }
  /// <summary>
  /// Also clears the static reference, so the next SetStadium or UseDummy loads a fresh copy.
  /// </summary>
  public void DestroyStadium()
  {
    DebugTool.Log("DestroyStadium");
    if (stadium != null)
    {
      Destroy(stadium);
      stadium = null;
      Resources.UnloadUnusedAssets();
    }
  }

  /// <summary>
  /// Removes the debug result and debug players by name; a name that finds no object is skipped.
  /// </summary>
  public void DestroyDummies()
  {
    GameObject dummy      = GameObject.Find("DebugResult");
    if (dummy)
    {
      Destroy(dummy);
    }

    GameObject dummyPlayer = GameObject.Find("Debug Players");
    if (dummyPlayer)
    {
      Destroy(dummyPlayer);
    }
  }

  /// <summary>
  /// Run before every level change: each Player's tweens are stopped, it is parked at (0, 180, 0),
  /// put back on the Field Player layer and hidden, then PlaneShadow is ended and the coroutine
  /// waits 0.25 seconds before the caller loads a level.
  /// </summary>
  private IEnumerator HideAllPlayers()
  {
    Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
    foreach (Player player in players)
    {
      iTween.Stop(player.gameObject);

      player.gameObject.transform.position = new Vector3(0, 180, 0);
      player.ChangeLayerTo(player.transform, "Field Player");

      player.ShowOrHide(false);
    }

    PlaneShadow.terminate();

    yield return new WaitForSeconds(0.25f);

    yield return true;
  }

  private IEnumerator StopMoving()
  {
    iTween.Stop();

    yield return new WaitForSeconds(0.5f);

    yield return true;
  }

  /// <summary>
  /// Half-time exit: removes the debug objects and the stadium, so the second half's SetStadium
  /// loads it again, turns device sleep back on, loads the Team level and shows the screen cover.
  /// </summary>
  public IEnumerator EndCutScene()
  {
    DestroyDummies();
    MemoryUtility.SetDeviceSleep(true);
    DestroyStadium();
    GameStateManager.LoadLevelAndEffect("Team");
    ScreenCover.GetInstance().SetVisible(true);
    yield return true;
  }
	
  /// <summary>
  /// Copies the final scores into the cut-scene scores before loading the level for the win, loss
  /// or draw; a NULL result goes to EndGame instead.
  /// </summary>
  public IEnumerator StartResultScene()
  {
    // リザルトシーン開始時点での得点に書き換え
    GameResult.playerTeamScoreInCutScenes   = GameResult.playerTeamScore;
    GameResult.opposingTeamScoreInCutScenes = GameResult.opposingTeamScore;

    switch(GameResult.result)
    {
      case GameResult.Result.WIN:
        Application.LoadLevel ("Result_Win");
        break;
      case GameResult.Result.Loss:
        DebugTool.Log("<color=lime>GameResult.Result_Loss@CutScene</color>");
        Application.LoadLevel ("Result_Loss");
        break;
      case GameResult.Result.Draw:
        Application.LoadLevel ("Result_Draw");
        break;
      case GameResult.Result.NULL:
        DebugTool.Log("<color=lime>GameResult.Result.NULL@CutScene</color>");
        yield return StartCoroutine(EndGame());
        break;
    }

    yield return true;
  }
	
  /// <summary>
  /// Leaves the match: restores default music, shows the cover, resets both teams and chooses the
  /// menu level. After a victory it goes to the night or normal representation game level;
  /// otherwise the level follows the match type, and League is kept for any type without a case.
  /// </summary>
  public IEnumerator EndGame()
  {
    DebugTool.Log("EndGame");
    Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
    ScreenCover.GetInstance().SetVisible(true);
    string sceneName = "League";
    if (gameMaster.playerTeam != null)
    {
      gameMaster.playerTeam.ResetTeamAndPlayers();
    }
    
		
    if (gameMaster.opposingTeam != null)
    {
      gameMaster.opposingTeam.ResetTeamAndPlayers();
    }

    if (GameResult.isVictory)
    {
      if (gameMaster.matchType == TheGame.MatchType.NightRepresentationGame)
        sceneName = "NightRepresentationGame";
      else
        sceneName = "RepresentationGame";
    }
    else
    {
      if (gameMaster.matchType==TheGame.MatchType.OfficialLeague)
      {
        sceneName = "League";
      }
      else if(gameMaster.matchType==TheGame.MatchType.TrainingMatch)
      {
        sceneName = "Training";
      }
      else if (gameMaster.matchType==TheGame.MatchType.RepresentationGame)
      {
        sceneName = "RepresentationGame";
      }
      else if (gameMaster.matchType==TheGame.MatchType.NightRepresentationGame)
      {
        sceneName = "NightRepresentationGame";
      }
      else if (gameMaster.matchType==TheGame.MatchType.FriendlyMatch)
      {
        sceneName = "FriendMatchList";
      }
      else if(gameMaster.matchType==TheGame.MatchType.LegendMission)
      {
        sceneName = "LegendMissionScene";
      }
    }

    // Destroys the TheGame component; the level name above already holds everything needed from
    // it.
    Destroy(gameMaster);

    // Stadium teardown and the level load run only when DestroyFinishPatternObjects returns true;
    // otherwise the coroutine ends without loading a level.
    bool finished = GameResult.DestroyFinishPatternObjects();
    if( finished == true )
    {
      GameResult.DestroyMotion();
      DestroyStadium();
      MemoryUtility.SetDeviceSleep(true);
      GameStateManager.LoadLevelAndEffect (sceneName);
      DebugTool.Log("EndGame_end");
    }
    yield return true;
  }

  /// <summary>
  /// Places each actor that has both a GameObject and a start Transform: it is shown, moved to its
  /// own cut-scene layer and to its start position, given identity rotation and registered as a
  /// shadow caster. With _rot true the start Transform's rotation is copied as well. The ball only
  /// needs startPosBall.
  /// </summary>
  public void Positioning(bool _rot = false)
  {
    if (startPosBall)
    {
      theBall.transform.position = startPosBall.position;
      if (_rot)
        theBall.transform.rotation = startPosBall.rotation;
    }

    if (initiator && startPosInitiator)
    {
      // Each role gets its own layer, for example "(Cut Scene) Initiator"; HideAllPlayers returns
      // every player to "Field Player".
      initiator.GetComponent<FieldPlayer>().ShowOrHide(true);
      initiator.GetComponent<FieldPlayer>().ChangeLayerTo(initiator.transform, "(Cut Scene) Initiator");
      initiator.transform.position = startPosInitiator.position;
      initiator.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( initiator, "Underbody");
      if (_rot)
        initiator.transform.rotation = startPosInitiator.rotation;
    }

    if (initiatorOpponent && startPosInitiatorOpponent)
    {
      initiatorOpponent.GetComponent<FieldPlayer>().ShowOrHide(true);
      initiatorOpponent.GetComponent<FieldPlayer>().ChangeLayerTo(initiatorOpponent.transform,
                                                                "(Cut Scene) Initiator Opponent");
      initiatorOpponent.transform.position = startPosInitiatorOpponent.position;
      initiatorOpponent.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( initiatorOpponent, "Underbody");
      if (_rot)
        initiatorOpponent.transform.rotation = startPosInitiatorOpponent.rotation;
    }

    if (lastPasser && startPosLastPasser)
    {
      lastPasser.GetComponent<FieldPlayer>().ShowOrHide(true);
      lastPasser.GetComponent<FieldPlayer>().ChangeLayerTo(lastPasser.transform, "(Cut Scene) Last Passer");
      lastPasser.transform.position = startPosLastPasser.position;
      lastPasser.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( lastPasser, "Underbody");
      // The last passer takes its start Transform's localRotation, which equals the world rotation
      // only while that Transform's parents add no rotation.
      if (_rot)
        lastPasser.transform.rotation = startPosLastPasser.localRotation;
    }

    if (lastPasserOpponent && startPosLastPasserOpponent)
    {
      lastPasserOpponent.GetComponent<FieldPlayer>().ShowOrHide(true);
      lastPasserOpponent.GetComponent<FieldPlayer>().ChangeLayerTo(lastPasserOpponent.transform,
                                                                 "(Cut Scene) Last Passer Opponent");
      lastPasserOpponent.transform.position = startPosLastPasserOpponent.position;
      lastPasserOpponent.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( lastPasserOpponent, "Underbody");
      if (_rot)
        lastPasserOpponent.transform.rotation = startPosLastPasserOpponent.rotation;
    }

    if (shooter && startPosShooter)
    {
      shooter.GetComponent<FieldPlayer>().ShowOrHide(true);
      shooter.GetComponent<FieldPlayer>().ChangeLayerTo(shooter.transform, "(Cut Scene) Shooter");
      shooter.transform.position = startPosShooter.position;
      shooter.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( shooter, "Underbody");
      if (_rot)
        shooter.transform.rotation = startPosShooter.rotation;
    }

    if (shooterOpponent && startPosShooterOpponent)
    {
      shooterOpponent.GetComponent<FieldPlayer>().ShowOrHide(true);
      shooterOpponent.GetComponent<FieldPlayer>().ChangeLayerTo(shooterOpponent.transform,
                                                              "(Cut Scene) Shooter Opponent");
      shooterOpponent.transform.position = startPosShooterOpponent.position;
      shooterOpponent.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( shooterOpponent, "Underbody");
      if (_rot)
        shooterOpponent.transform.rotation = startPosShooterOpponent.rotation;
    }

    if (theKeeper && startPosKeeper)
    {
      // The keeper uses the GoalKeeper component and the shared "Goal Keeper" layer instead of a
      // cut-scene layer.
      theKeeper.GetComponent<GoalKeeper>().ShowOrHide(true);
      theKeeper.GetComponent<GoalKeeper>().ChangeLayerTo(theKeeper.transform, "Goal Keeper");
      theKeeper.transform.position = startPosKeeper.position;
      theKeeper.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( theKeeper, "Underbody");
      if (_rot)
        theKeeper.transform.rotation = startPosKeeper.rotation;
    }

    if (otherAttackerA && startPosAttackerA)
    {
      otherAttackerA.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherAttackerA.GetComponent<FieldPlayer>().ChangeLayerTo(otherAttackerA.transform, "(Cut Scene) Attacker A");
      otherAttackerA.transform.position = startPosAttackerA.position;
      otherAttackerA.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherAttackerA, "Underbody");
      if (_rot)
        otherAttackerA.transform.rotation = startPosAttackerA.rotation;
    }

    if (otherAttackerB && startPosAttackerB)
    {
      otherAttackerB.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherAttackerB.GetComponent<FieldPlayer>().ChangeLayerTo(otherAttackerB.transform, "(Cut Scene) Attacker B");
      otherAttackerB.transform.position = startPosAttackerB.position;
      otherAttackerB.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherAttackerB, "Underbody");
      if (_rot)
        otherAttackerB.transform.rotation = startPosAttackerB.rotation;
    }

    if (otherAttackerC && startPosAttackerC)
    {
      otherAttackerC.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherAttackerC.GetComponent<FieldPlayer>().ChangeLayerTo(otherAttackerC.transform, "(Cut Scene) Attacker C");
      otherAttackerC.transform.position = startPosAttackerC.position;
      otherAttackerC.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherAttackerC, "Underbody");
      if (_rot)
        otherAttackerC.transform.rotation = startPosAttackerC.rotation;
    }

    if (otherDefenderA && startPosDefenderA)
    {
      otherDefenderA.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherDefenderA.GetComponent<FieldPlayer>().ChangeLayerTo(otherDefenderA.transform, "(Cut Scene) Defender A");
      otherDefenderA.transform.position = startPosDefenderA.position;
      otherDefenderA.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherDefenderA, "Underbody");
      if (_rot)
        otherDefenderA.transform.rotation = startPosDefenderA.rotation;
    }

    if (otherDefenderB && startPosDefenderB)
    {
      otherDefenderB.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherDefenderB.GetComponent<FieldPlayer>().ChangeLayerTo(otherDefenderB.transform, "(Cut Scene) Defender B");
      otherDefenderB.transform.position = startPosDefenderB.position;
      otherDefenderB.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherDefenderB, "Underbody");
      if (_rot)
        otherDefenderB.transform.rotation = startPosDefenderB.rotation;
    }

    if (otherDefenderC && startPosDefenderC)
    {
      otherDefenderC.GetComponent<FieldPlayer>().ShowOrHide(true);
      otherDefenderC.GetComponent<FieldPlayer>().ChangeLayerTo(otherDefenderC.transform, "(Cut Scene) Defender C");
      otherDefenderC.transform.position = startPosDefenderC.position;
      otherDefenderC.transform.rotation = Quaternion.identity;
      PlaneShadow.setCaster( otherDefenderC, "Underbody");
      if (_rot)
        otherDefenderC.transform.rotation = startPosDefenderC.rotation;
    }
  }

  /// <summary>
  /// Fills the ten parameter labels with fixed text in index order; Awake calls it on both the
  /// debug and the normal path.
  /// </summary>
  public void GetParameterName()
  {
    paramTypeLabels[0] = "射门";
    paramTypeLabels[1] = "头球";
    paramTypeLabels[2] = "速度";
    paramTypeLabels[3] = "精神";
    paramTypeLabels[4] = "判断";
    paramTypeLabels[5] = "助攻";
    paramTypeLabels[6] = "控球";
    paramTypeLabels[7] = "防守";
    paramTypeLabels[8] = "弹跳";
    paramTypeLabels[9] = "扑救";
  }

  /// <summary>
  /// Thirteen commentary moments, the same count as the slots in commentaryTexts.
  /// </summary>
  public enum Commentary
  {
    Initiate,
    Intercept,
    Receive1stPass,
    LastPass,
    LastPassCut,
    ReceiveLastPass,
    Shot,
    ShotFailed,
    Fauled,
    ShotSaved,
    ShotCleared,
    Get2ndBall,
    Goaled
  }
    
  private void ChangeUniform()
  {
    // Called from UseDummy: every FieldPlayer whose hisTeam is team gets the field_shirt_01_01
    // texture on material slot 4 of the first SkinnedMeshRenderer found under it.
    FieldPlayer[] players = FindObjectsOfType(typeof(FieldPlayer)) as FieldPlayer[];
    foreach (FieldPlayer player in players) {
      if (player.hisTeam == team) {
        player.gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().materials [4].mainTexture =
          Resources.Load ("Character/Textures/FieldShirt/field_shirt_01_01") as Texture;
      }
    }
  }

  private void AddScore()
  {
    // Adds one to the cut-scene score of whichever side team is; when team matches neither, no
    // score changes.
    if (team == playerTeam)
    {
      GameResult.playerTeamScoreInCutScenes++;
    }
    if (team == opposingTeam) {
      GameResult.opposingTeamScoreInCutScenes++;
    }
  }

  public IEnumerator DestroyEffect()
  {
    // Destroy(effect) removes each SkillEffect component and leaves its GameObject in place.
    SkillEffect[] skillEffects = FindObjectsOfType( typeof( SkillEffect ) ) as SkillEffect[];

    foreach( SkillEffect effect in skillEffects )
    {
      Destroy( effect );
    }

    yield return true;
  }
	
	

}
