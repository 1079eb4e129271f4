/*
 * Handles the back action from a match screen or a team-editing screen, reached through the click
 * handler, the Escape key in Update, or the static GotoReturn. RetunCheck asks for confirmation
 * only during a match's second half, then hands off to Returning. During a match, Returning maps
 * the match type to a scene name. Outside a match it runs the deck-limit check and the tutorial
 * sub-player rule, and saves a changed team over the network before leaving. Awake must run first:
 * it caches the game, creates deckLimit and fills the static SubPlayerID and SubPlayerName lists
 * that Returning checks. EndTeam tears down the match objects before a scene change, and
 * ShowTheDialogue may start a tutorial clear sequence instead of leaving.
 */
using System;
using UnityEngine;

public class ReturnButton : MonoBehaviour
{
    /// <summary>
    /// The TheGame found in Awake, or null when this screen is not a match.
    /// </summary>
    private TheGame game;

    /// <summary>
    /// Set once in Awake, so a TheGame created later does not switch this button into match mode.
    /// </summary>
    private bool isGame;

    public UIButton startButton;

    public DeckLimit deckLimit;

    /// <summary>
    /// Display names of the sub players recorded in Awake, in the same order as SubPlayerID;
    /// Returning joins them into the message asking for players to be added to the field.
    /// </summary>
    public static System.Collections.Generic.List<string> SubPlayerName;

    /// <summary>
    /// Static, so its contents are shared by every ReturnButton. It is reassigned only when an
    /// Awake sees tutorial2 status 3; otherwise it keeps the value from an earlier Awake, or null.
    /// </summary>
    public static System.Collections.Generic.List<long> SubPlayerID = null;

    /// <summary>
    /// Tutorial2Scene created by StartT2MissionClear and destroyed again by CallbackTutorial2.
    /// </summary>
    private Tutorial2Scene objectT2scene;

    private void Awake()
    {
        this.game = (UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame);
        // Unity's Object-to-bool conversion also treats a destroyed TheGame as absent.
        if ((UnityEngine.Object)this.game)
        { this.isGame = true; }
        else
        { this.isGame = false; }

        deckLimit = new DeckLimit();

        UserData user = GameStateManager.UserData.Value;
        // Sub players are recorded only at tutorial2 status 3, the same status at which Returning
        // checks that they were moved onto the field.
        if (user != null && user.tutorial2.status == 3)
        {
            TeamData team = GameStateManager.TeamData.Value;
            SubPlayerID = new System.Collections.Generic.List<long>();
            SubPlayerName = new System.Collections.Generic.List<string>();

            // Zero entries are empty slots and are skipped, so subPlayers {12, 0, 7} gives
            // SubPlayerID {12, 7}.
            for (int i = 0; i < team.subPlayers.Length; i++)
            {
                if (team.subPlayers[i] != 0)
                {
                    SubPlayerID.Add(team.subPlayers[i]);
                    // Goes from the owned-footballer entry to its footballer_id, then to the
                    // footballer record that holds the display name.
                    int playerId = GameStateManager.OwnedFootballerData.Value[team.subPlayers[i]].footballer_id;
                    string playerName = PcFootballerDataManager.GetPcFootBaller(playerId).name;

                    SubPlayerName.Add(playerName);
                    Debug.LogError(" player name=" + playerName);
                }
            }
        }
    }

    public void OnClickReturnButton()
    {
        // Passes GameScene.Kind, which Returning treats as "no explicit destination" and so picks
        // the scene from context.
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        this.RetunCheck(GameScene.Kind);
    }

    public void RetunCheck(GameScene _next = GameScene.Kind)
    {
        if (isGame)
        {
            // While the match is starting, the back action is ignored.
            if (this.game.isStarting)
            {
                return;
            }

            // Keeps the match from being started while the confirmation is open; only the "No"
            // branch re-enables the button.
            startButton.controlIsEnabled = false;

            if (game.is2ndHalf)
            {
                string messageText = null;
                // Picks the localized text key by match type; OfficialLeague, FriendlyMatch and
                // any other type fall through to the generic key.
                if (game.matchType == TheGame.MatchType.TrainingMatch)
                {
                    messageText = "C_TEAM_MESSAGE_CONFIRM_RETURN_TRAININGMATCH";
                }
                else if (game.matchType == TheGame.MatchType.RepresentationGame)
                {
                    messageText = "C_TEAM_MESSAGE_CONFIRM_RETURN_CUP_MATCH";
                }
                else if (game.matchType == TheGame.MatchType.NightRepresentationGame)
                {
                    messageText = "C_TEAM_MESSAGE_CONFIRM_RETURN_NIGHT_CUP_MATCH";
                }
                else if (game.matchType == TheGame.MatchType.LegendMission)
                {
                    messageText = "C_TEAM_MESSAGE_CONFIRM_RETURN_LEGEND_MATCH";
                }
                else
                {
                    messageText = "C_TEAM_MESSAGE_CONFIRM_RETURN_MATCH";
                }

                DialogManager dialog = DialogManager.Instance;
                dialog.CallAppliDialog(TextDataManager.Change(messageText),
                    SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                        delegate (Dialog _dialog, int _result)
                        {
                            // Result 1 is the Yes button; any other result is treated as No.
                            switch (_result)
                            {
                                //- はい
                                case 1:
                                    this.Returning(_next);
                                    break;

                                //- いいえ
                                default:
                                    // Cancelling also clears isStarting and gives the start button
                                    // back.
                                    this.game.isStarting = false;
                                    startButton.controlIsEnabled = true;
                                    break;
                            }
                        }, 0.0f
                );
            }
            else
            {
                // Before the second half, the match is left without asking.
                this.Returning(_next);
            }
        }
        else
        {
            this.Returning(_next);
        }
    }

    public void Returning(GameScene _next = GameScene.Kind)
    {

        // tManager is null on screens without a TeamManager; the non-match branch tests it before
        // each use.
        TeamManager tManager = (UnityEngine.Object.FindObjectOfType(typeof(TeamManager)) as TeamManager);
        TeamData team = null;

        string sceneName = null;

        if (isGame)
        {
            // A match type not listed here leaves sceneName null.
            switch (this.game.matchType)
            {
                case TheGame.MatchType.TrainingMatch:

                    sceneName = "Training";
                    break;

                case TheGame.MatchType.OfficialLeague:

                    sceneName = "League";
                    break;

                case TheGame.MatchType.RepresentationGame:

                    sceneName = "RepresentationGame";
                    break;

                case TheGame.MatchType.NightRepresentationGame:

                    sceneName = "NightRepresentationGame";
                    break;

                case TheGame.MatchType.FriendlyMatch:

                    sceneName = "FriendMatchList";
                    break;

                case TheGame.MatchType.LegendMission:

                    sceneName = "LegendMissionScene";
                    break;
            }


            Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
            this.EndTeam();
            // An explicit _next goes through the menu bar and takes precedence over the scene
            // chosen from the match type.
            if (_next != GameScene.Kind)
            {
                GameStateManager.GotoSceneFromMenuBar(_next);
            }
            else
            {
                GameStateManager.LoadLevelAndEffect(sceneName);
            }
        }
        else
        {
            bool isRepresentationGame = false;
            // teamSignUp is tested before teamLegend, so the representation-game path wins when
            // both flags are set.
            if (tManager != null) { isRepresentationGame = tManager.teamSignUp; }

            bool isLegendMission = false;
            if (tManager != null) { isLegendMission = tManager.teamLegend; }

            if (isRepresentationGame)
            {
                // 代表戦
                sceneName = "RepresentationGame";

                // Unsaved changes bring up a Yes/No confirm. Yes leaves without sending the team,
                // and No only closes the dialog so the user stays on the screen.
                if (tManager != null && tManager.isUpdated)
                {
                    string messageText = TextDataManager.Change("C_CUP_RETURN DECK_SIGN_UP");
                    DialogManager dialog = DialogManager.Instance;
                    dialog.CallAppliDialog(messageText,
                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                           delegate(Dialog _dialog, int _result)
                           {
                               switch (_result)
                               {
                                   //- はい
                                   case 1:
                                       this.EndTeam();
                                       GameStateManager.LoadLevelAndEffect(sceneName);
                                       break;
                               }
                           }, 0.0f
                   );
                }
                else
                {
                    this.EndTeam();
                    GameStateManager.LoadLevelAndEffect(sceneName);
                }
            }
            else if (isLegendMission)
            {
                // レジェンドミッション
                sceneName = "LegendMissionScene";

                // Same flow as the representation branch, but with the legend text table and the
                // legend mission scene.
                if (tManager != null && tManager.isUpdated)
                {
                    string messageText = LegendTextDataManager.Change("C_LEGEND_RETURN_DECK_SIGN_UP");
                    DialogManager dialog = DialogManager.Instance;
                    dialog.CallAppliDialog(messageText,
                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                           delegate (Dialog _dialog, int _result)
                           {
                               switch (_result)
                               {
                                   //- はい
                                   case 1:
                                       this.EndTeam();
                                       GameStateManager.LoadLevelAndEffect(sceneName);
                                       break;
                               }
                           }, 0.0f
                   );
                }
                else
                {
                    this.EndTeam();
                    GameStateManager.LoadLevelAndEffect(sceneName);
                }
            }
            else
            {

                // Normal team editing: if IsLegendMaxCheck fails, Returning stops before any
                // tutorial check, save or navigation.
                if (tManager != null)
                {
                    //確定前に外れない
                    deckLimit.Init(tManager);
                    if (!deckLimit.IsLegendMaxCheck())
                    {   //ストパー発動
                        return;
                    }
                }
                
                UserData user = GameStateManager.UserData.Value;
                // At tutorial2 status 3, every sub player recorded in Awake must now be among the
                // field players. For example, SubPlayerID {12, 7} with field players {7, 3} fails
                // because 12 is missing.
                if (user != null && user.tutorial2.status == 3)
                {
                    team = GameStateManager.TeamData.Value;
                    Team pTeam = tManager.playerTeam;

                    bool playerFound = true;
                    System.Collections.Generic.List<long> fieldid = new System.Collections.Generic.List<long>();

                    for (int i = 0; i < team.fieldPlayers.Length; i++)
                    {
                        if (team.fieldPlayers[i] != 0)
                        {
                            fieldid.Add(team.fieldPlayers[i]);
                        }
                    }
                    // Stops at the first recorded id that is not among the field players.
                    for (int i = 0; i < SubPlayerID.Count; i++)
                    {
                        if (!fieldid.Contains(SubPlayerID[i]))
                        {
                            playerFound = false;
                            break;
                        }
                    }

                    fieldid.Clear();
                    fieldid = null;

                    if (tManager != null && !playerFound)
                    {
                        // Lists every name recorded in SubPlayerName, separated by spaces.
                        string messageText = "请将 " + string.Join(" ", SubPlayerName.ToArray()) +" 加入队伍后， "+
                                                       "再点击返回保存阵容。";

                        DialogManager dialog = DialogManager.Instance;
                        // Information dialog with an Ok button only; closing it does nothing, so
                        // the user stays to fix the lineup.
                        dialog.CallAppliDialog(messageText,
                           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                               delegate (Dialog _dialog, int _result)
                               {
                                    return ;
                               }, 0.0f
                       );
                        // Returning here means no save and no scene change happens this time.
                        return ;
                    }
                }
                
                
                // Only a changed team is sent; an unchanged team goes straight to teardown and
                // navigation below.
                if (tManager != null && tManager.isUpdated)
                {
                                       // アップデートデータ送信//

                                       if (GuidanceManager.IsGuidanceStateEasy(GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN))
                                       {
                                           GuidanceManager.EndGuidanceStateEasy(GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN);
                                       }

                                       team = GameStateManager.TeamData.Value;
                                       // Sends the current TeamData. On success the callback opens
                                       // the saved dialog and then stores the user and tutorial2
                                       // data from the reply; on failure no dialog is shown and
                                       // nothing navigates here.
                                       new Network.MessageSaveUserTeam
                                           (
                                            new Network.Message.Callback(delegate(Network.Message message)
                                                {
                                                    if (message.IsSuccess)
                                                    {
                                                        DebugTool.Log("Team Data was sent.");
                                                        ShowTheDialogue(_next);

                                                        Network.MessageSaveUserTeam messageSaveTeam = (Network.MessageSaveUserTeam)message;

                                                        GameStateManager.UpdateUserAndTutorial2Data(messageSaveTeam.UserData);
                                            return true;
                                                    }
                                                    return false;
                                                }
                                            ), team
                                           ).Send();
                }
                else
                {
                    // No change to save: tear down, then go to the explicit _next or back to the
                    // previous scene.
                    this.EndTeam();
                    if (_next != GameScene.Kind)
                    {
                        GameStateManager.GotoSceneFromMenuBar(_next);
                    }
                    else
                    {
                        GameStateManager.GotoPrevScene();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys both team root objects and every Player in the scene, including any that sit under
    /// neither root. It then destroys the TheGame component (not its GameObject) and turns
    /// full-screen use back on.
    /// </summary>
    private void EndTeam()
    {
        GameObject obj = null;
        Player[] objs = null;

        obj = GameObject.Find("Player Team");
        if (obj != null) { GameObject.Destroy(obj); }

        objs = UnityEngine.Object.FindObjectsOfType(typeof(Player)) as Player[];
        if (objs != null)
        {
            foreach (Player o in objs)
            {
                GameObject.Destroy(o.gameObject);
            }
        }

        obj = GameObject.Find("Opposing Team");
        if (obj != null) { GameObject.Destroy(obj); }

        if (this.game != null) { GameObject.Destroy(this.game); }

        GameStateManager.SetUseFullScreen(true);
    }

    /// <summary>
    /// Shows the saved notice. On OK it either starts the tutorial2 clear sequence and stays on the
    /// screen, or tears down and navigates the same way as the unchanged-team path.
    /// </summary>
    private void ShowTheDialogue(GameScene _next = GameScene.Kind)
    {

        //保存しました、OKで戻る
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate (Dialog _dialog, int _result)
               {
                   if (StartT2MissionClear())
                   {
                       // チュートリアル 成功の演出
                       // 終了時に以下のクリア処理

                       TeamManager tManager = (UnityEngine.Object.FindObjectOfType(typeof(TeamManager)) as TeamManager);
                       if (tManager != null)
                       {
                           // Clearing isUpdated means the next back action takes the no-change
                           // path instead of sending the team again.
                           tManager.isUpdated = false;
                       }
                       return;
                   }

                  // Only reached when no tutorial clear sequence was started.
                  this.EndTeam();

                  if (_next != GameScene.Kind)
                  {
                      GameStateManager.GotoSceneFromMenuBar(_next);
                  }
                  else
                  {
                      GameStateManager.GotoPrevScene();
                  }
               }, 0.0f
       );
    }

    /// <summary>
    /// Static entry for code without a reference to this button. It needs a ReturnButton in the
    /// scene and calls Returning directly, so the second-half confirmation is skipped.
    /// </summary>
    public static void GotoReturn()
    {
        DebugTool.Log("ReturnButton.GotoReturn");
        ReturnButton returnBtn = UnityEngine.Object.FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
        returnBtn.Returning();
    }


    /// <summary>
    /// Tutorial2 関連
    /// </summary>
    private bool StartT2MissionClear()
    {
        // True only when tutorial2 progress is 1, IsClear holds and a Tutorial2Scene is found
        // after the prefab is instantiated; callers then skip their own navigation.
        bool isStart = false;

        UserData user = GameStateManager.UserData.Value;
        if (user != null && user.tutorial2.progress == 1 && user.tutorial2.IsClear())
        {
            UnityEngine.Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            Instantiate(prefab);

            // プレハブから作ったインスタンスを探す
            objectT2scene = UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
            if (objectT2scene != null)
            {
                // Passes the current clear bits before they are reset below; the last argument is
                // false.
                objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, new Tutorial2Scene.Callback(this.CallbackTutorial2),false);

                // 再び呼ばれない位、クリアビットを初期化しておく。
                user.tutorial2.InitializeClearStatus();
                // Reached only after the clear bits were reset, so a later call finds them reset
                // instead of clear and the sequence does not start twice.
                isStart = true;
            }
        }

        return isStart;
    }

    /// <summary>
    /// Called by Tutorial2Scene when its clear sequence ends; destroys that object and unloads
    /// assets no longer referenced, such as the prefab loaded from Resources.
    /// </summary>
    private void CallbackTutorial2(int _result)
    {
        if (objectT2scene != null)
        {
             Destroy(objectT2scene.gameObject);
             objectT2scene = null;
             Resources.UnloadUnusedAssets();
        }
    }


    public void Update()
    {
        // Escape triggers the back check only when no DialogManager exists or the existing one is
        // not active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!(DialogManager.IsExistInstance))
            {
                this.RetunCheck(GameScene.Kind); // Android向け back action
            }
            // ダイアログなど、他のメソッドによって入力が受け付けられていない場合は失敗
            else if (!(DialogManager.Instance.isDialogManagerActive))
            {
                this.RetunCheck(GameScene.Kind); // Android向け back action
            }
        }
    }



}
