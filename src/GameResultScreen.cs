/*
 * Builds the post-match result panel from the static GameResult fields, then runs a chain of
 * follow-up presentations once it is shown. Awake fills in the emblems, team names and scores. It
 * also sets the close-button caption from the loaded scene and enables at most one of the WIN,
 * LOSS and DRAW markers. Start fills the scroll list with scorer rows and player ratings. After an
 * optional cup warning dialog, it hides the list while GameResult.ReportLevelUp runs and shows it
 * again in that call's completion callback, where the tutorial-2 clear effect and the
 * legend-mission checks begin. HideIt restores the opening scene's state, resets every Team and
 * destroys this panel.
 */
using UnityEngine;
using System;


using DataBase;

public class GameResultScreen : MonoBehaviour
{
		public int legendScheduleId = 10;

		public GameObject playerEmblem;
		public GameObject opponentEmblem;
		public GameObject WIN;
		public GameObject LOSS;
		public GameObject DRAW;
		public Label playerTeamName;
		public Label opponentName;
		public Label playerTeamScore;
		public Label opponentScore;
		public LabelButton closeButton;

		public ScrollList listInfo;
		public GameResultScreenListItem prefabListItemFootballer;
		public GameResultScreenListItem prefabListItemPointGetter;
		public GameResultScreenListItem prefabListItemPlayerEvaluation;
		public CLegendAppearanceScene m_appearanceLegendPrefab;
		/// <summary>
		/// Created from m_appearanceLegendPrefab when the legend entry effect starts, and destroyed
		/// and set to null when the current schedule id has no schedule data.
		/// </summary>
		private CLegendAppearanceScene m_appearanceLegendObj;
		/// <summary>
		/// Set after the Tutorial2Scene prefab is instantiated in StartT2MissionClear;
		/// CallbackTutorial2 destroys its object and resets this to null.
		/// </summary>
		private Tutorial2Scene objectT2scene;

		// Use this for initialization
		void Awake()
		{
				GameResult.isGameFinished = false;

				// All three markers are hidden first, so the result switch below leaves at most
				// one of them visible.
				WIN.active = false;
				LOSS.active = false;
				DRAW.active = false;

				EmblemData emblemData;
				UserData userData = GameStateManager.UserData.Value;

				playerTeamName.text = userData.club_name;
				// The club's own name and emblem are read first; during the short tutorial both
				// are replaced by the tutorial team's values, and the texture below uses whichever
				// emblem was chosen last.
				emblemData = EmblemDataManager.Get(userData.emblem_id);
				// チュートリアル中なら変更
				if(ShortTutorialManager.IsExec()){
					TutorialTeamData tutoTeamData = GameStateManager.TutoTeamData.Value;
					playerTeamName.text = tutoTeamData.name;
					emblemData = EmblemDataManager.Get (tutoTeamData.emblem_id);
				}
				playerEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

				emblemData = EmblemDataManager.Get(GameResult.opponentEmblemID);
				opponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

				opponentName.text = GameResult.opponentName;
				playerTeamScore.text = GameResult.playerTeamScore.ToString();
				opponentScore.text = GameResult.opposingTeamScore.ToString();
			// The caption depends on the scene that opened this panel, and any other scene keeps
			// the button's existing text. HideIt switches on the same scene names.
			switch(Application.loadedLevelName)
			{
				case "League":
						closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_NEXTGAME");
				break;
				case "Training":
						closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_RETURNTRAINING");
				break;
			case "RepresentationGame":
			case "NightRepresentationGame":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "FriendMatchList":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "LegendMissionScene":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			}

				// A result value other than these three leaves all markers hidden.
				switch (GameResult.result) {
				case GameResult.Result.WIN:
						WIN.active = true;
						break;
				case GameResult.Result.Loss:
						LOSS.active = true;
						break;
				case GameResult.Result.Draw:
						DRAW.active = true;
						break;
				}

				CameraUtility.setupCamera();

		}

		// Use this for initialization
		void Start()
		{
				// PK戦終了時は何も表示しない
				if (GameResult.playerTeamScore != 0 || GameResult.opposingTeamScore != 0) {
						// スコアラーの名前とゴールタイムを表示
						listInfo.CreateItem(prefabListItemPointGetter.gameObject);
						// This section is only reached when at least one side scored, so a 0-0
						// result shows no scorer rows. The two scorer arrays are walked in step by
						// index, and the opposing and time arrays must be at least as long as
						// playerTeamsScoreres. Example: {A, B, null} against {C, null, null} gives
						// rows A|C and B|(empty), then stops at index 2.
						for (int i = 0; i < GameResult.playerTeamsScoreres.Length; i++) {
								string playerName = GameResult.playerTeamsScoreres [i];
								string opponentName = GameResult.opposingTeamsScoreres [i];
								if (playerName == null && opponentName == null) {
										break;
								}
								GameResultScreenListItem item = (GameResultScreenListItem)listInfo.CreateItem (prefabListItemFootballer.gameObject);
								if (playerName != null) {
										item.viewName [GameResultScreenListItem.LEFT].Text = playerName;
										// The minute is shown with an apostrophe, so 23 becomes
										// 23'.
										item.viewValue [GameResultScreenListItem.LEFT].Text = GameResult.playerTeamScoredTime [i] + "'";
								}
								if (opponentName != null) {
										item.viewName [GameResultScreenListItem.RIGHT].Text = opponentName;
										item.viewValue [GameResultScreenListItem.RIGHT].Text = GameResult.opposingTeamScoredTime [i] + "'";
								}
						}

						// A row with no text set ends the scorer section before the rating rows.
						listInfo.CreateItem(prefabListItemFootballer.gameObject);
				}

				// チュートリアル中は選手の評価を表示しない
				if (ShortTutorialManager.IsExec ()) {
				} else {
						CreateEvaluationList ();
				}

				// Runs after the warning dialog closes, or at once when there is none; its
				// arguments are ignored. The list is hidden while ReportLevelUp presents its
				// notices and is shown again in ReportLevelUp's completion callback. That callback
				// also starts the tutorial-2 clear check and, through it, the legend checks.
				Dialog.Callback cb = delegate(Dialog _dialog, int _result) {
						GameStateManager.DeactivateChildren(listInfo.gameObject, false);
						listInfo.gameObject.SetActiveRecursively(false);

						GameResult.ReportLevelUp(delegate() {
								StartT2MissionClear();

								GameStateManager.DeactivateChildren(listInfo.gameObject, true);
								listInfo.gameObject.SetActiveRecursively(true);
						});
				};

				// When the cup's second half isn't open, a warning must be dismissed before cb
				// runs. In the NightRepresentationGame scene the night variant of the message is
				// used.
				if (GameResult.isCupNotOpen) {
						string titleKey = "C_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
						if (Application.loadedLevelName == "NightRepresentationGame") {
							titleKey = "C_NIGHT_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
						}
			DialogManager dialogInstance = DialogManager.Instance;
						dialogInstance.CallAppliDialog (TextDataManager.Change (titleKey), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, cb, 0.0f);
				} else {
						// Without a dialog the callback is invoked directly with a null dialog and
						// result 0.
						cb (null, 0);
				}
		}

		// 選手の評価を表示
		private void CreateEvaluationList()
		{
				// A header row comes first, then one row per name until the first null.
				// playerTeamRatings must be indexed in step with playerTeamMembers.
				listInfo.CreateItem (prefabListItemPlayerEvaluation.gameObject);
				for (int i = 0; i < GameResult.playerTeamMembers.Length; i++) {
						string name = GameResult.playerTeamMembers [i];
						if (name == null) {
								break;
						}

						GameResultScreenListItem item = (GameResultScreenListItem)listInfo.CreateItem (prefabListItemFootballer.gameObject);
						item.viewName [GameResultScreenListItem.LEFT].Text = name;
						float rating = GameResult.playerTeamRatings [i];
						string textValue;
						// Ratings under 1.0 show the not-played text; others print with one
						// decimal, so 7f becomes 7.0, with the decimal separator following the
						// current culture.
						if (rating < 1.0f) {
								textValue = TextDataManager.Change ("C_LEAGUE_LABEL_EVALUATION_NOT_PLAY");
						} else {
								textValue = rating.ToString ("F1");
						}
						item.viewValue [GameResultScreenListItem.LEFT].Text = textValue;
				}
		}


		// 呼出元はGameResultScreenListItem
		public void HideIt()
		{
				// Hands control back to the scene that opened the result. League brings in panel 0
				// immediately and clears resultScreenIsOpen, and Training restarts its training
				// screen. The representation, friend-match and legend scenes clear isOpenResult
				// when their scene object is found.
				switch (Application.loadedLevelName) {
						case "League":
								DebugTool.Log("<color=lime>HideIt League</color>");
								UIPanelManager uiManager = (UIPanelManager)FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
								uiManager.BringInImmediate(0);
								LeagueManager leagueScene = (LeagueManager)FindObjectOfType(typeof(LeagueManager)) as LeagueManager;
								leagueScene.resultScreenIsOpen = false;
						break;
						case "Training":
						TrainingScene.Instance.StartTrainingScreen();
						break;
			case "RepresentationGame":
				RepresentationGameScene rsScene = (RepresentationGameScene)FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
				if (rsScene != null)
				{
					rsScene.isOpenResult = false;
				}
				break;

				case "NightRepresentationGame":
				NightRepresentationGameScene nrsScene = (NightRepresentationGameScene)FindObjectOfType(typeof(NightRepresentationGameScene)) as NightRepresentationGameScene;
				if (nrsScene != null)
				{
					nrsScene.isOpenResult = false;
				}
				break;

				case "FriendMatchList":
				FriendMatchScene friendMatchScene = (FriendMatchScene)FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
				if (friendMatchScene != null)
				{
					friendMatchScene.isOpenResult = false;
				}
				break;
			
				case "LegendMissionScene":
				DebugTool.Log("<color=lime>HideIt LegendMissionScene</color>");

				LegendMissionScene legendMissionScene = (LegendMissionScene)FindObjectOfType(typeof(LegendMissionScene)) as LegendMissionScene;
				if (legendMissionScene != null)
				{
					legendMissionScene.isOpenResult = false;
				}
				break;
				}

				// Every Team in the scene is reset before the panel destroys itself, whatever
				// scene is loaded.
				Team[] teams = FindObjectsOfType(typeof(Team)) as Team[];

				foreach (Team team in teams) {
						team.ResetTeamAndPlayers();
				}
	
				GameObject.Destroy (gameObject);
		}

		/// <summary>
		/// True only in the League scene. It gates the legend checks that follow tutorial
		/// processing.
		/// </summary>
		private bool checkLoadName()
		{
			bool result = false;
			switch (Application.loadedLevelName)
			{
				case "League":
					result = true;
					break;
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// The same League-only test, used here to choose between fetching legend info from the
		/// server and reading the cached GameStateManager.LegendInfo.
		/// </summary>
		private bool checkLegendStartLoadName()
		{
			bool result = false;
			switch (Application.loadedLevelName)
			{
				case "League":
					result = true;
					break;
				default:
					break;
			}
			return result;
		}


		/// <summary>
		/// レジェンド状態取得（リクエスト）
		/// </summary>
		private void getLegendState()
		{
			// In League it sends MessageGetLegendInfo with checkLegendState as the handler;
			// elsewhere it calls checkLegendState(null), which then works from the cached info.
			if (checkLegendStartLoadName())
			{
				new Network.MessageGetLegendInfo(checkLegendState, OnCallbackLegendErrorDialog).Send();
			}
			else
			{
				checkLegendState(null);
			}
		}

		/// <summary>
		/// レジェンド状態のレスポンス
		/// </summary>
		public bool checkLegendState(Network.Message _message)
		{
			// The message is only read in League, matching getLegendState, since elsewhere it is
			// null. A failed response returns false without touching the cached info.
			if (checkLegendStartLoadName())
			{
				if (_message.IsSuccess == false)
				{
					return false;
				}
				Network.MessageGetLegendInfo messageLegend = (Network.MessageGetLegendInfo)_message;
				GameStateManager.LegendInfo.UpdateData(messageLegend.InfoData);
			}
			DebugTool.Log("<color=lime>LegendInfo取得</color>");
			LegendInfo currentInfoData = GameStateManager.LegendInfo.Value;
			
			// A nonzero legend_schedule_id means a schedule is current; 0 goes to the
			// previous-schedule end check.
			if (currentInfoData.legend_schedule_id != 0)
			{
				LegendScheduleData scheduleData = LegendScheduleDataManager.Get(currentInfoData.legend_schedule_id);
				
				// A schedule id with no schedule data removes any appearance object and stops.
				if (scheduleData == null)
				{
					if (m_appearanceLegendObj != null)
					{
						Destroy(m_appearanceLegendObj.gameObject);
						m_appearanceLegendObj = null;
					}
					return true;
				}
				/// レジェンド募集終了していない
				if (scheduleData.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds < 0)
				{
					// 挑戦演出がまだ表示していない  == 最初に出る処理
					LegendCircleResult circleNewest = currentInfoData.legend_circle_result[1];
					// A negative time span to the end means recruitment is still running. With
					// entry_viewed 0 at index 1 of legend_circle_result, the appearance scene is
					// instantiated and lit, the legend blink is switched on, and the rotation
					// callback opens an ENTRY-type LegendDialog.
					if (circleNewest.entry_viewed == 0)
					{
						if (checkLegendStartLoadName())
						{// レジェンド挑戦ボタン演出

						DebugTool.Log("<color=lime>StartT2MissionClear Start</color>");
						m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;
						if (m_appearanceLegendObj != null)
						{
							if (scheduleData != null)
							{

								m_appearanceLegendObj.createLegendPlayerModel(scheduleData);

								m_appearanceLegendObj.changeLightActive(true);
								GameStateManager.SetBlinkLegendMission(true);
								// The dialog names the captain, or the manager when manager_flg is
								// nonzero; missing captain footballer data skips the dialog.
								m_appearanceLegendObj.starteEngineRotation(delegate(int in_index, LegendScheduleData in_scheduleData)
								{
									string name = string.Empty;
									if (in_scheduleData.manager_flg == 0)
									{
										int captain_id = in_scheduleData.captain_id;
										PcFootballerData playerData = PcFootballerDataManager.GetPcFootBaller(captain_id);
										if (playerData == null)
										{
											return;
										}
										name = playerData.name;
									}
									else
									{
										name = in_scheduleData.manager_name;
									}
									
									// The localized template receives the name as its first format
									// argument.
									string displayMsg = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), name);
									
									GameObject messageDialogPathObject = Resources.Load("LegendMission/LegendDialog") as GameObject;
									GameObject messageDialogObject = Instantiate(messageDialogPathObject) as GameObject;
									LegendDialog setNewDialog = messageDialogObject.GetComponent<LegendDialog>();
									setNewDialog.setTextLabel(displayMsg);
									setNewDialog.setCallBack(LegendCallBack, null);
									setNewDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
									setNewDialog.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;
									
									messageDialogPathObject = null;
									messageDialogObject = null;
									setNewDialog = null;
									
									Resources.UnloadUnusedAssets();

								});
							}
							else
							{
								if (m_appearanceLegendObj != null)
								{
									Destroy(m_appearanceLegendObj.gameObject);
									m_appearanceLegendObj = null;
								}
							}
						}
						Resources.UnloadUnusedAssets();

						}
					}
					else if (circleNewest.entry_viewed == 1 && circleNewest.result_viewed == 0)
					{
						// The entry has been seen but the result has not, so only the blink
						// indicator is turned on.
						GameStateManager.SetBlinkLegendMission(true);
					}
				}
				else
				{
					// 募集終了したら終了ダイアログの表示
					checkLegendMissionEndDialog(currentInfoData,true);
				}
			}
			else
			{
				// With no current schedule, this checks whether the previous schedule's result
				// still needs its end dialog.
				checkLegendMissionEndDialog(currentInfoData, false);
			}
			return true;
		}

		/// <summary>
		/// Connection errors return the player to the Top scene and report the error as handled
		/// with true; any other error returns false.
		/// </summary>
		private bool OnCallbackLegendErrorDialog (Network.Message message, Network.ErrorType error, Network.StatusCode status)
		{
				if (error == Network.ErrorType.Connect) {
						GameStateManager.GotoScene (GameScene.Top, false);
						return true;
				}
				return false;
		}

		/// <summary>
		/// Runs after level-up reporting. If tutorial2 progress is 1 and IsClear() is true, the
		/// Tutorial2Scene prefab is instantiated and its clear effect played with the current clear
		/// bits, which are reset right after. The legend check then waits for CallbackTutorial2.
		/// Otherwise, with user data present in League, the legend check runs here, but only when
		/// the main tutorial is complete and LEGEND_ONOFF is 1.
		/// </summary>
		private void StartT2MissionClear()
		{
			bool isCheck = false;
				UserData userData = GameStateManager.UserData.Value;
				if (userData != null) {
						if (userData.tutorial2.progress == 1) {
								if (userData.tutorial2.IsClear ()) {
										UnityEngine.Object obj = UnityEngine.Resources.Load (Tutorial2Scene.PREFAB_PATH);
										UnityEngine.Object.Instantiate (obj);
										obj = null;
										objectT2scene = (Tutorial2Scene)FindObjectOfType (typeof(Tutorial2Scene)) as Tutorial2Scene;
										
										if (objectT2scene != null) {
												objectT2scene.StartClearActionWithClearBits (userData.tutorial2.clear_status, CallbackTutorial2, false);
												userData.tutorial2.InitializeClearStatus ();
										}
								} else {
										if (checkLoadName())
										{
											isCheck = true;
										}
								}
						} else {
							if (checkLoadName())
							{
								isCheck = true;
							}
						}
				}
				if (isCheck && userData.IsCompletedTutorial() && GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
				{
					// The blink is cleared before the fetch; checkLegendState turns it back on
					// when an entry or result is still unseen.
					GameStateManager.SetBlinkLegendMission(false);
					getLegendState();
				}
		}

		/// <summary>
		/// Passed to every LegendDialog opened here, and only logs.
		/// </summary>
		public void LegendCallBack()
		{
			DebugTool.Log("<color=cyan>Success! LegendApperad</color>");
		}

		// レジェンド募集が終わっていたら表示を行う
		private void checkLegendMissionEndDialog(LegendInfo in_info, bool in_isCheckTime = false)
		{
			// Has two modes. When in_isCheckTime is false, meaning there is no current schedule,
			// the previous schedule's circle result at index 1 is tested. When it is true, meaning
			// the current schedule has ended, the current legend_circle_result is tested. Either
			// way, the end dialog appears only if the entry was seen and the result was not. A
			// missing schedule or missing captain data skips the dialog.
			if (in_isCheckTime == false)
			{
				if (in_info.previous_legend_schedule_id != 0 &&
					in_info.previous_legend_circle_result != null &&
					in_info.previous_legend_circle_result[1].entry_viewed == 1 &&
					in_info.previous_legend_circle_result[1].result_viewed == 0)
				{
					// The schedule id is read from the cached GameStateManager.LegendInfo; the
					// shown callers pass that same object as in_info.
					LegendInfo currentInfoData = GameStateManager.LegendInfo.Value;

					LegendScheduleData scheduleData = LegendScheduleDataManager.Get(currentInfoData.previous_legend_schedule_id);
					if (scheduleData == null)
					{
						return;
					}

					string name = string.Empty;
					if (scheduleData.manager_flg == 0)
					{
						{
							int captain_id = scheduleData.captain_id;
							DebugTool.Log("<color=lime>StartT2MissionClear Start</color>");

							PcFootballerData playerData = PcFootballerDataManager.GetPcFootBaller(captain_id);
							if (playerData == null)
							{
								return;
							}
							name = playerData.name;
						}
					}
					else
					{
						{
							name = scheduleData.manager_name;
						}
					}
					
					string displayMsg = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END");
					
					// The captain's or manager's name fills the template's first format argument,
					// as in the entry dialog, but this dialog uses the RESULT callback type.
					displayMsg = string.Format(displayMsg, name);
					
					GameObject messageDialogPathObject = Resources.Load("LegendMission/LegendDialog") as GameObject;
					GameObject messageDialogObject = Instantiate(messageDialogPathObject) as GameObject;
					LegendDialog setNewDialog = messageDialogObject.GetComponent<LegendDialog>();
					setNewDialog.setTextLabel(displayMsg);
					setNewDialog.setCallBack(LegendCallBack, null);
					setNewDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
					setNewDialog.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
					
					messageDialogPathObject = null;
					messageDialogObject = null;
					setNewDialog = null;

					Resources.UnloadUnusedAssets();
				}
			}
			else
			{
				if (in_info.legend_schedule_id != 0)
				{
					LegendCircleResult circleNewest = in_info.legend_circle_result[1];
					if (circleNewest.entry_viewed == 1 && circleNewest.result_viewed == 0)
					{
						LegendInfo currentInfoData = in_info;

						// The lookup uses the current schedule id, because recruitment for it has
						// already ended.
						LegendScheduleData scheduleData = LegendScheduleDataManager.Get(currentInfoData.legend_schedule_id);
						if (scheduleData == null)
						{
							return;
						}
						int captain_id = scheduleData.captain_id;

						DebugTool.Log("<color=lime>StartT2MissionClear Start</color>");

						string name = string.Empty;
						if (scheduleData.manager_flg == 0)
						{
							PcFootballerData playerData = PcFootballerDataManager.GetPcFootBaller(captain_id);
							if (playerData == null)
							{
								return;
							}
							name = playerData.name;

						}
						else
						{
							name = scheduleData.manager_name;
						}

						string displayMsg = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END");
						
						displayMsg = string.Format(displayMsg, name);
						
						GameObject messageDialogPathObject = Resources.Load("LegendMission/LegendDialog") as GameObject;
						GameObject messageDialogObject = Instantiate(messageDialogPathObject) as GameObject;
						LegendDialog setNewDialog = messageDialogObject.GetComponent<LegendDialog>();
						setNewDialog.setTextLabel(displayMsg);
						setNewDialog.setCallBack(LegendCallBack, null);
						setNewDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
						setNewDialog.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
						
						messageDialogPathObject = null;
						messageDialogObject = null;
						setNewDialog = null;

						Resources.UnloadUnusedAssets();
					}
				}
			}
		}

		// ミッションクリア演出終了引数 : 実行結果
		private void CallbackTutorial2(int _result)
		{
				// Called when the tutorial-2 clear effect ends. The effect object is destroyed,
				// then the legend check runs in League when LEGEND_ONOFF is 1; unlike
				// StartT2MissionClear, this path does not test IsCompletedTutorial.
				if (objectT2scene != null) {
						Destroy (objectT2scene.gameObject);
						objectT2scene = null;
						Resources.UnloadUnusedAssets ();
				}
			if (GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1 && checkLoadName())
			{
				GameStateManager.SetBlinkLegendMission(false);
				getLegendState();
			}
		}

		public void SetInfoListCam()
		{
				// スコアフレームのインフォメーションリストのカメラを取得
				GameObject autoScrollListCamera = GameObject.Find ("Result Screen(Clone)/Score Frame/InformationList/AutoScrollListCamera");
				if (autoScrollListCamera != null) {
						// カメラ取得
						ScrollListCameraController scrlCameraCtrl = (ScrollListCameraController)autoScrollListCamera.GetComponent<ScrollListCameraController> ();
						if (scrlCameraCtrl != null) {
								// カメラ移動
								scrlCameraCtrl.SetCamRect(0.05f, 0.22f, 0.9f, 0.28f);
						}
				}
		}
}
