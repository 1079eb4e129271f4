/*
 * One button serves four modes, chosen by teamManager flags and by whether a TheGame exists: cup
 * deck sign-up, legend mission deck sign-up, opponent scouting during a match, and player selling
 * from team editing. Start sets the label for the mode and, for cup sign-up, chooses the cup
 * schedule and initializes deckLimit. Update forwards every frame to deckLimit. ScoutOpponent
 * branches the same way. The sign-up modes send a team to the server and show a result dialog, and
 * the error dialog hands off to ReturnButton.RetunCheck. The match mode toggles which team is
 * displayed, and the editing mode saves a changed team before opening the player list.
 */
using System;
using UnityEngine;

public class ScoutButton : MonoBehaviour
{
    /// <summary>
    /// Start and ScoutOpponent read its flags without a null check, so it must be assigned before
    /// Start runs.
    /// </summary>
    public TeamManager teamManager;

    /// <summary>
    /// The TheGame found in Start, or null outside a match; it selects the scouting mode.
    /// </summary>
    private TheGame game;

    public Label ScountButtonLabel;

    /// <summary>
    /// Created in Start; Update and ScoutOpponent use it afterwards.
    /// </summary>
    public DeckLimit deckLimit;

    private Tutorial2Scene objectT2scene;

    private void Start()
    {
        this.game = (UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame);
        deckLimit = new DeckLimit();

        //選出モードでは代表戦チーム選択時のみボタンのフレーバテキストを変更する
        DebugTool.LogWarning("ScoutButton teamSignUp " + teamManager.teamSignUp);
        // Mode order is teamSignUp, then teamLegend, then match, then team editing; ScoutOpponent
        // tests the same order.
        if (teamManager.teamSignUp)
        {
            //代表戦ボタン
            ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");

            CupInfo info = GameStateManager.CupInfo.Value;
            int cup_schedule_id = 0;
            if (info != null)
            {
                CupScheduleData current_cup_schedule = null;
                CupScheduleData next_cup_schedule = null;

                // Ids of zero or less mean there is no such schedule, so no lookup is made.
                if (info.current_cup_schedule_id > 0)
                {
                    current_cup_schedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(info.current_cup_schedule_id); 
                }
                if (info.next_cup_schedule_id > 0)
                {
                     next_cup_schedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(info.next_cup_schedule_id);
                }

                // The current schedule is used only while it is open at the local time; otherwise
                // the next one is used. For example, a closed current schedule and next id 9 give
                // 9, and no usable schedule leaves 0.
                if (current_cup_schedule != null && current_cup_schedule.isOpening(DateTime.Now))
                {
                    cup_schedule_id = info.current_cup_schedule_id;
                }
                else if (next_cup_schedule != null)
                {
                    cup_schedule_id = info.next_cup_schedule_id;
                }
                DebugTool.LogWarning("cup_schedule_id " + cup_schedule_id);
                // The schedule id must be set before Init. Both happen only when CupInfo is
                // present.
                deckLimit.cup_schedule_id = cup_schedule_id;
                deckLimit.Init(teamManager);
            }

        }
        else if(teamManager.teamLegend){
            //レジェンドミッションボタン
            ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");

        }
        else if ((UnityEngine.Object)this.game)
        {
            ScountButtonLabel.Text = TextDataManager.Change("C_GAME_UI_SCOUT");
        }
        else
        {
            // Team-editing mode, where the button leads to the player list.
            ScountButtonLabel.Text = TextDataManager.Change("C_TEAM_SELL_PLAYERS");
        }
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
        deckLimit.Update();
    }

    public void ScoutOpponent()
    {
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

        //選手選択モード（代表戦メンバー選択と、レジェンドミッションメンバー選択の判定を行う）

        if (teamManager.teamSignUp)
        {
            // A failed limit check stops the sign-up before isUpdated is touched or anything is
            // sent.
            if (!deckLimit.IsLimitCheck())
            {
                return;
            }

            bool mainteUpdate = teamManager.isUpdated;
            // isUpdated is cleared before sending, whatever the server replies, so ReturnButton's
            // unsaved-change confirm no longer appears for this edit.
            teamManager.isUpdated = false;

            CupInfo info = GameStateManager.CupInfo.Value;
            if (info != null)
            {
                if (!GameStateManager.IsCupDeckSignUp())
                {
                    mainteUpdate = true;
                }
            }

            // Only when deckLimit holds cup data is anything sent.
            if (deckLimit._cupData != null)
            {
                TeamData tData = teamManager.cupSaveTeamData;
                int cup_number = deckLimit._cupData.cup_number;
                // The cup number is written into the team data and also passed as its own argument
                // to the message.
                tData.SetCupNumber(cup_number);
                new Network.MessageSaveUserTeam
                    (
                    new Network.Message.Callback(delegate(Network.Message message)
                    {
                        Network.MessageSaveUserTeam messageSaveTeam = (Network.MessageSaveUserTeam)message;
                        // The registration-refused status is checked before IsSuccess and shows
                        // the error dialog instead.
                        if (messageSaveTeam.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                        {
                            ShowTheDialogueSignUpError();
                            return true;
                        }

                        if (message.IsSuccess)
                        {
                            DebugTool.Log("Team Data was sent.");
                            //ショートカット
                            GameStateManager.SaveCupTeamData(tData);
                            ShowTheDialogueSignUp();
                            return true;
                        }
                        return false;
                    }
                    ), tData, cup_number
                    ).Send();

            }
        }
        else if (teamManager.teamLegend){

            bool mainteUpdate = teamManager.isUpdated;
            // Legend sign-up clears isUpdated and sends without any deck-limit check.
            teamManager.isUpdated = false;

            if (!GameStateManager.IsLegendDeckSignUp())
            {
                mainteUpdate = true;
            }

            TeamData tData = teamManager.LegendSaveTeamData;

            new Network.MessageSaveLegendUserTeam
                (
                new Network.Message.Callback(delegate (Network.Message message)
                {
                    Network.MessageSaveLegendUserTeam messageSaveTeam = (Network.MessageSaveLegendUserTeam)message;
                    // The same registration-refused status code is checked here for legend teams.
                    if (messageSaveTeam.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                    {
                        DebugTool.Log("<color=led>レジェンドミッション用チーム登録エラー</color>");
                        ShowTheDialogueLegendSignUpError();
                        return true;
                    }

                    if (message.IsSuccess)
                    {
                        DebugTool.Log("<color=lime>レジェンドミッション用チーム登録成功!</color>");
                        //ショートカット
                        GameStateManager.SaveLegendTeamData(tData);
                        ShowTheDialogueLegendSignUp();
                        return true;
                    }
                    return false;
                }
                ), tData
                ).Send();
        }
        else if ((UnityEngine.Object)this.game)
        {
            // Scouting is ignored while the match is starting.
            if (game.isStarting)
            {
                return;
            }

            // Toggles the display. When the player team is shown, it switches to the opponent and
            // the label offers going back; otherwise scouting ends and the label reads scout
            // again.
            if (this.teamManager.nowShowing == this.teamManager.playerTeam)
            {
                this.teamManager.ScoutingOpposingTeam();

                // 自チーム表示
                this.ScountButtonLabel.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
            }
            else
            {
                this.teamManager.QuitScouting();

                // 相手チーム表示
                this.ScountButtonLabel.Text = TextDataManager.Change("C_GAME_UI_SCOUT");
            }
        }
        else
        {
            TeamManager tManager = (UnityEngine.Object.FindObjectOfType(typeof(TeamManager)) as TeamManager);
            TeamData team = null;
            if (tManager != null)
            {
                // Gives deckLimit the TeamManager directly rather than through Init, then applies
                // the same legend-max check as ReturnButton.
                deckLimit.teamManager = tManager;
                if (!deckLimit.IsLegendMaxCheck())
                {
                    return ;
                }
            }

            
            // A changed team is saved first; the player list opens from the saved dialog.
            if (tManager != null && tManager.isUpdated)
            {
                                   // アップデートデータ送信//

                                   team = GameStateManager.TeamData.Value;
                                   new Network.MessageSaveUserTeam
                                       (
                                        new Network.Message.Callback(delegate(Network.Message message)
                                            {
                                                if (message.IsSuccess)
                                                {
                                                    DebugTool.Log("Team Data was sent.");

                                                    Network.MessageSaveUserTeam messageSaveTeam = (Network.MessageSaveUserTeam)message;
                                                    // Stores the user and tutorial2 data from the reply
                                                    // before the saved dialog opens.
                                                    GameStateManager.UpdateUserAndTutorial2Data(messageSaveTeam.UserData);

                                                    ShowTheDialogue();
                                                    return true;
                                                }
                                                return false;
                                            }
                                        ), team
                                       ).Send();
            }
            else
            {
                // Unchanged team: tear down and open the player list through the menu bar.
                this.EndTeam();
                GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
            }
        }
    }

    /// <summary>
    /// Destroys the team roots, every Player and the TheGame component, then turns full-screen use
    /// back on.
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
    /// On OK, a started tutorial2 clear sequence keeps the user on this screen; otherwise it tears
    /// down and opens the player list.
    /// </summary>
    private void ShowTheDialogue()
    {
        //保存しました、選手一覧に移動(OKで操作)
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate(Dialog _dialog, int _result)
               {
                   if (StartT2MissionClear())
                   {
                       // チュートリアル 成功の演出
                       return;
                   }

                   this.EndTeam();
                   GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
               }, 0.0f
       );
    }
    
    /// <summary>
    /// Information-only notice; its OK handler does nothing, so the user stays on the sign-up
    /// screen.
    /// </summary>
    private void ShowTheDialogueSignUp()
    {
        //保存しました、
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(TextDataManager.Change("C_CUP_DECK_SIGN_UP_COMPLETE"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate(Dialog _dialog, int _result)
               {
               }, 0.0f
       );
    }
    
    /// <summary>
    /// After OK, runs the back check of any ReturnButton in the scene; with none, the user stays.
    /// </summary>
    private void ShowTheDialogueSignUpError()
    {
        //保存失敗しました
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(TextDataManager.Change("C_CUP DECK_SIGN_UP_ERROR"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate(Dialog _dialog, int _result)
               {
                   ReturnButton card = (UnityEngine.Object.FindObjectOfType(typeof(ReturnButton))) as ReturnButton;
                   if(card){
                   card.RetunCheck(GameScene.Kind);
                   }
               }, 0.0f
       );
    }

    /// <summary>
    /// Starts the tutorial2 clear sequence under the same conditions as ReturnButton's copy, and
    /// resets the clear bits once it starts.
    /// </summary>
    private bool StartT2MissionClear()
    {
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
                objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, new Tutorial2Scene.Callback(this.CallbackTutorial2),false);

                // 再び呼ばれない位、クリアビットを初期化しておく。
                user.tutorial2.InitializeClearStatus();
                isStart = true;
            }
        }

        return isStart;
    }

    /// <summary>
    /// Destroys the tutorial object when its sequence finishes and unloads assets nothing
    /// references any more.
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


    
    /// <summary>
    /// Legend counterpart of the sign-up notice, using the legend text table; OK does nothing.
    /// </summary>
    private void ShowTheDialogueLegendSignUp()
    {
        //保存しました、
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(LegendTextDataManager.Change("C_LEGEND_DECK_SIGN_UP_COMPLETE"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate (Dialog _dialog, int _result)
               {
               }, 0.0f
       );
    }
    /// <summary>
    /// After OK, hands off to a ReturnButton's back check when one exists, like the cup error
    /// dialog.
    /// </summary>
    private void ShowTheDialogueLegendSignUpError()
    {
        //保存失敗しました
        DialogManager dialog = DialogManager.Instance;
        dialog.CallAppliDialog(LegendTextDataManager.Change("LEGEND DECK_SIGN_UP_ERROR"),
           SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
               delegate (Dialog _dialog, int _result)
               {
                   ReturnButton card = (UnityEngine.Object.FindObjectOfType(typeof(ReturnButton))) as ReturnButton;
                   if (card)
                   {
                       card.RetunCheck(GameScene.Kind);
                   }
               }, 0.0f
       );
    }

}
