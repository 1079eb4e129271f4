/*
 * Runs the team-training screen. On Start it shows either the match result prefab or the training
 * panel, whose scroll list of tactical trainings is built from GameStateManager's
 * TrainingTeamState. UpdateView redraws the labels, progress meter and formation icons for the
 * selected training id. CalcTraining either applies a training locally and adds its rewards into
 * sendParameterTraining, or starts a training match through GotoLockerRoom. Pending totals are
 * sent to the server by SendTraining before the scene changes or the menu changes.
 * callbackSendAfter holds the step to run once that sync and its level-up report are done.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

using DataBase;
using Network;

public class TrainingScene : MonoBehaviour
{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null once the scene has been torn down.
		/// </summary>
		public static TrainingScene Instance { get; private set; }
	
		public GameObject prefabTheGame;
	
		public GameObject prefabResultScreen;

		/// <summary>
		/// StartTrainingScreen brings in panel 2 of this manager. OnButtonClickCommonTeamTraining
		/// moves it back.
		/// </summary>
		public UIPanelManager panelManager;

		// チーム選択画面
		public LabelButton teamButtonStartTraining;
		public LabelButton teamButtonStartGame;
		public GameObject parentUnlockSet;
		public Label teamLabelProgressValue;
		public ProgressMeter teamMeterProgress;
		public Label teamLabelMastered;
		public Label teamLabelSystemValue;
		public Label teamLabelLocked;
		public ListGenerator teamListMenu;
		public Label teamLabelFormation;
		public GameObject teamSecretFormation;
		public GameObject teamParentPositionIcon;
		public TrainingTeamPositionIcon teamPositionIconGK;
		/// <summary>
		/// UpdateView indexes Formation.formations[formationID] with the same j as this array. That
		/// formation must therefore have at least this many entries.
		/// </summary>
		public TrainingTeamPositionIcon[] teamPositionIcons;
		public Label teamLabelParamExperience;
		public Label teamLabelParamGamePoint;
		public Label teamLabelParamSuppoerter;
		/// <summary>
		/// Per-axis scale that UpdateView applies to each formation offset before adding it to the
		/// goalkeeper icon's position.
		/// </summary>
		public Vector2 teamScaleFormation = Vector2.one;

		/// <summary>選択中のチームトレーニングメニューID</summary>
		private int teamSelectTrainingMenu;

		/// <summary>チームの各トレーニングの状態</summary>
		private Dictionary<int, TrainingTeamState> teamStates;

		/// <summary>トレーニング結果の保存要求パラメータ</summary>
		private MessageSaveTacticalTrainingState.SendParameter sendParameterTraining;

		/// <summary>試合開始要求パラメータ</summary>
		private MessageStartTrainingMatch.SendParameter sendParameterMatchStart;

		/// <summary>試合結果の保存要求パラメータ</summary>
		private MessageSaveTrainingMatch.SendParameter sendParameterMatchSave;

		/// <summary>トレーニング結果の保存要求に失敗したかどうか</summary>
		private bool sendTrainingFail;
	
		// サーバー同期処理後コールバック
		private CallbackSendAfter callbackSendAfter;
	
		// リストのスナップ待ち処理にしか使っていない専用の問題
		private int tmpTeamSelectTrainingMenu;

	
		private bool teamIsStartResultScreen = false;

        /// <summary>
        /// Set by Start when a tutorial mask is shown for status 1. OnButtonClickTeamStartTraining
        /// then clears that mask through tm.
        /// </summary>
        private bool bGuidance = false;
        private ShortTutorialManager tm;


		/// <summary>
		/// The NPC match table and the tactical rank table load only when empty, so an
		/// already-filled table is reused.
		/// </summary>
		public void Awake ()
		{
				DebugTool.Log ("TrainingScene#Awake");
				
				Instance = this;
				GameStateManager.SetUseFullScreen (false);

				CameraUtility.setupCamera();

				// 試合　対戦相手
				if (TrainingNpcMatchDataManager.Count == 0) {
						TrainingNpcMatchDataManager.Instance.Load ();
				}
				// 戦術ランク
				if (TacticalTrainingRankDataManager.Count == 0) {
						TacticalTrainingRankDataManager.Instance.Load ();
				}
		}
		
		/// <summary>
		/// Resets the two tables that Awake loads, each only if IsExistInstance reports an
		/// instance, and then clears Instance.
		/// </summary>
		public void OnDestroy ()
		{
				DebugTool.Log ("OnDestroy");

				if (TrainingNpcMatchDataManager.IsExistInstance) {
					TrainingNpcMatchDataManager.Instance.Reset ();
				}
				if (TacticalTrainingRankDataManager.IsExistInstance) {
					TacticalTrainingRankDataManager.Instance.Reset ();
				}
				Instance = null;
		}
		
		public void Start ()
		{
				sendParameterTraining = new MessageSaveTacticalTrainingState.SendParameter ();
			
				// Returning false blocks the scene change while training totals are still unsent.
				// SendTraining flushes them and then calls GotoNextScene to resume the change.
				// GotoLockerRoom nulls this hook before loading the Team scene.
				GameStateManager.OnChangeScene = delegate(GameScene next) {
						// 送信中にシーンを変更しようとした時
						if (IsYetSendTraining ()) {
								SendTraining (delegate() {
									GameStateManager.GotoNextScene ();
								});
								return false;
						}
						return true;
				};	
		
				teamIsStartResultScreen = GameResult.isGameFinished;
				// When a game has just finished, only the result prefab is created here and
				// StartTrainingScreen is not called.
				if( GameResult.isGameFinished )
				{
					Instantiate( prefabResultScreen );
				}
				else
				{
					StartTrainingScreen();
				}

				//---ガイダンス：ここから-----------------------
				UserData userData = GameStateManager.UserData.Value;
				if( userData != null ){
					// Status 1 masks the screen around the training button and status 255 masks it
					// around the start-game button. Any other status leaves bGuidance false. Each
					// button is looked up by its object name.
					if( userData.tutorial2.status == 1 ){
	                    string obName = "StartTrainingButton";
						GameObject trainingBt = GameObject.Find( obName );

						tm = ShortTutorialManager.GetInstance();
						tm.MaskScreen( trainingBt, false );
						tm.SetPushIcon( trainingBt, false );

						bGuidance = true;
					}else if( userData.tutorial2.status == 255 ){
                        string obName = "StartGameButton";
						GameObject startGameBt = GameObject.Find( obName );
						tm = ShortTutorialManager.GetInstance();
						tm.MaskScreen( startGameBt, false );
						tm.SetPushIcon( startGameBt, false );

						bGuidance = true;
					}
				}
				//---ガイダンス：ここまで-----------------------
		}
		
		// チーム強化画面初期処理
		private void InitialSetup ()
		{
				// 前回起動時に選択してた戦術を初期選択状態にする
				UserData userData = GameStateManager.UserData.Value;
				if (userData != null) {
						// The id saved by the last training is used as the starting selection. If
						// there is no user data, the current value is kept.
						teamSelectTrainingMenu = userData.tactical_training_id;
				}
			
				// UpdateTeamTrainingMenuList rebuilds the list and briefly sets the field to the
				// list's own selection. It then returns the seeded id, which is written back here.
				// For example, with saved id 3 and list item 1 selected, the field ends up as 3
				// and the list is moved to 3.
				teamSelectTrainingMenu = UpdateTeamTrainingMenuList ();
				teamListMenu.SetSelectedItemWithData (teamSelectTrainingMenu);
				teamListMenu.List.SetPositionToSelectedItem (false);
			
				UpdateView ();
		}

		/// <summary>
		/// チームトレーニング画面を開始。
		/// 実行タイミングは{@link TrainingScene#Start TrainingScene#Start}時か、対戦から戻ってきた時
		/// </summary>
		public void StartTrainingScreen ()
		{       
			this.panelManager.BringInImmediate( 2 );

			// チーム初期処理
			teamStates = GameStateManager.TrainingTeamState.Value;
			teamListMenu.List.AddItemSnappedDelegate (OnListSnappedTeamMenu);
			InitialSetup ();
			
			// Only one guidance starts; tactical-training guidance takes precedence over formation
			// guidance.
			if( GameStateManager.IsChallengeGuidanceId( ChallengeGuidanceId.TACTICAL_TRAINING ) ){
				GuidanceManager.StartGuidanceStateEasy( GuidanceState.TACTICAL_TRAINING_FIRST_DIALOG, true, null );
			}else if( GameStateManager.IsChallengeGuidanceId( ChallengeGuidanceId.FORMATION ) ){
				GuidanceManager.StartGuidanceStateEasy( GuidanceState.FORMATION_FIRST_DIALOG, true, null );
			}
		}

		/// <summary>
		/// android back key
		/// </summary>
		public void Update ()
		{
            // Runs on every frame so the Android back key is handled on this screen.
            Android_Core.Android_CheckBackToTopScene();
		}

		public void UpdateView ()
		{
			int			teamId		= teamSelectTrainingMenu;
			TacticalTrainingData	data		= TacticalTrainingDataManager.Get (teamId);
			TrainingTeamState	state		= teamStates [teamId];
			TrainingTeamState.Status status	= state.status;
			int			supporterCnt	= state.supporter_cnt;
			int			maxValue		= data.target_point;
			// Progress is the ratio of supporters to the target, for example 45 / 60 = 0.75. Both
			// values are floats, so a target of 0 gives infinity or NaN instead of throwing an
			// exception.
			float		progress		= (float) supporterCnt / (float) maxValue;
		
			// Locked hides the unlock set and both buttons. Unlocked shows Start Training until
			// progress reaches 1, then swaps it for Start Game, for example at 60 / 60. Mastered
			// hides the meter and its value and always offers training.
			switch (status) {
			case TrainingTeamState.Status.Lock:
					teamLabelLocked.SetVisible (true);
					Utility.SetVisibleRecursively (parentUnlockSet, false);
					teamButtonStartTraining.SetVisible (false);
					teamButtonStartGame.SetVisible (false);
					break;
			case TrainingTeamState.Status.Unlock:
					teamLabelLocked.SetVisible (false);
					Utility.SetVisibleRecursively (parentUnlockSet, true);
					teamLabelMastered.SetVisible (false);
					if (progress < 1) {
							teamButtonStartTraining.SetVisible (true);
							teamButtonStartGame.SetVisible (false);
					} else {
							teamButtonStartTraining.SetVisible (false);
							teamButtonStartGame.SetVisible (true);
					}
					break;
			case TrainingTeamState.Status.Master:
					teamLabelLocked.SetVisible (false);
					Utility.SetVisibleRecursively (parentUnlockSet, true);
					teamMeterProgress.SetVisible (false);
					teamLabelProgressValue.SetVisible (false);
					teamButtonStartTraining.SetVisible (true);
					teamButtonStartGame.SetVisible (false);
					break;
			}
		
			// Below Master the meter is capped at 0.99, so a 60 / 60 training draws nearly full
			// while its label still reads "60/60".
			if (status != TrainingTeamState.Status.Master) {
					progress = Math.Min (0.99f, progress);
			}
			teamMeterProgress.Progress = progress;
			teamLabelProgressValue.Text = string.Format ("{0}/{1}", supporterCnt, maxValue);
		
			teamLabelSystemValue.Text = data.description;
			// A nonzero unlockCriteria names the required rank in the locked label. Zero leaves
			// that label empty.
			if (data.rankData.unlockCriteria != 0) {
					teamLabelLocked.Text = string.Format (TextDataManager.Change ("C_TRAINING_TEAM_LABEL_LOCKED"), TacticalTrainingRankDataManager.Get (data.rankData.unlockCriteria).name);
			} else {
					teamLabelLocked.Text = null;
			}
		// 経験値
			teamLabelParamExperience.Text = Utility.MakeValueRangeLabel (data.experience, data.max_experience);
		// ゲームポイント
			teamLabelParamGamePoint.Text = Utility.MakeValueRangeLabel (data.game_point, data.max_game_point);
		// サポーター
			teamLabelParamSuppoerter.Text = Utility.MakeValueRangeLabel (data.supporter_cnt, data.max_supporter_cnt);

			teamLabelFormation.Text = TacticalTrainingDataManager.Get (teamSelectTrainingMenu).name;
		
			// formation_id counts from 1, while the Formation tables count from 0, so formation_id
			// 1 reads index 0.
			int formationID = data.formation_id - 1;
			teamPositionIconGK.Position = FootballerPositionType.GK;
			Vector3 gkPosition = teamPositionIconGK.transform.localPosition;
		
			float rateX = teamScaleFormation.x;
			float rateY = teamScaleFormation.y;
			for (int j = 0; j < teamPositionIcons.Length; j++) {
					TrainingTeamPositionIcon positionIcon = teamPositionIcons [j];
					FootballerPositionType positionType = (FootballerPositionType)Formation.GetPositionType (formationID, j);
					positionIcon.Position = positionType;
				
					Vector2 pos = Formation.formations [formationID] [j];
					// Each icon is placed at the goalkeeper's local position plus the scaled
					// offset. For example, GK (0, -100), offset (20, 50) and scale (2, 1) give
					// (40, -50).
					Vector3 position = gkPosition + new Vector3 (pos.x * rateX, pos.y * rateY, 0);
				
					positionIcon.transform.localPosition = position;
			}
		
			// Secret applies only when the status equals the enum's default value and the rank is
			// flagged secret. It then shows the secret placeholder, hides the position icons and
			// replaces the name and reward labels with the secret text.
			bool isSecret = status == default(TrainingTeamState.Status) && data.rankData.isSecret;
			Utility.SetRendererAndColliderRecursively (teamSecretFormation, isSecret);
			Utility.SetRendererAndColliderRecursively (teamParentPositionIcon, !isSecret);
		
			if (isSecret) {
					string timeValue = TextDataManager.Change ("C_TRAINING_TEAM_LABEL_SECRET");
					teamLabelFormation.Text = timeValue;
					teamLabelParamExperience.Text = timeValue;
					teamLabelParamGamePoint.Text = timeValue;
					teamLabelParamSuppoerter.Text = timeValue;
			}
		}

		/// <summary>
		/// チームトレーニング画面で通常戦術トレーニン
		/// </summary>
		public void OnButtonClickCommonTeamTraining ()
		{
				panelManager.MoveBack ();
		}
		
		/// <summary>
		/// チームトレーニング画面で個人トレーニン
		/// </summary>
		public void OnButtonClickCommonSelfTraining ()
		{
				// Any unsent training totals are synced first, and switching to self-training runs
				// as the after-sync step.
				CallbackSendAfter tmpCallback = delegate() {
						GameStateManager.GotoSceneFromMenuBar (GameScene.SelfTraining, null);
				};
				if (IsYetSendTraining ()) {
						SendTraining (tmpCallback);
				} else {
						tmpCallback ();
				}
		}

		/// <summary>
		/// チーム選択中にメニューがスナップした時。
		/// スナップ時限定で選択されたメニューを選択画面に反映させると選択したメニューに瞬間移動する(0.3秒以内)不具合があった為、
		/// その不具合を解消する為この仕様になった。
		/// </summary>
		/// <param name="item">チーム選択メニュー</param>
		public void OnListSnappedTeamMenu (IUIListObject item)
		{
				// Data holds the training id that TrainingTeamMenuListGenerator.SetListItem stored
				// on the row. Snapping back onto the current id only re-selects it.
				int selectNextMenu = (int)((IEZDragDrop)item).Data;
				DebugTool.Log ("OnListSnappedTeamMenu =" + selectNextMenu);
				if (selectNextMenu == teamSelectTrainingMenu) {
						teamListMenu.SetSelectedItemWithData (teamSelectTrainingMenu);
						return;
				}
				Sound.PlaySe (ScrollList.DEFAULT_SE_SNAPPED);
			
				// The target id is parked here while the list is put back on the current selection
				// without animation. teamSelectTrainingMenu changes only inside the callback
				// below.
				tmpTeamSelectTrainingMenu = selectNextMenu;
				teamListMenu.SetSelectedItemWithData (teamSelectTrainingMenu);
				teamListMenu.List.SetPositionToSelectedItem (false);
			
				// 説明しよう!!
				// メニューのスナップ時のNative側の処理で同期処理を挟むとUnity側のメニューの移動には同期到達後さらに0.3秒掛かり、
				// 且つメニューの移動中はリストのドラッグで次のメニューへは移動できない。
				// 暫定対処としてこの場合はSendを抜けた出た処理にコールバック送ることにして、
				// 直接実施なら絶対に次のメニューに行けてしまうものに疑似的にアクションを掛けさせないようにした。
				CallbackSendAfter callbackSendAfter = delegate() {
						// 説明しよう!! リストをスナップさせて選択した直後はteamSelectTrainingMenuは
						// 移動前と同じが設定されている。移動完了後(0.3秒後)にteamSelectTrainingMenuのデータを更新する
						teamSelectTrainingMenu = tmpTeamSelectTrainingMenu;
						teamListMenu.SetSelectedItemWithData (teamSelectTrainingMenu);
						teamListMenu.List.SetPositionToSelectedItem (true);
						UpdateView ();
				};
				// The local delegate hides the callbackSendAfter field. SendTraining copies it
				// into the field, so it runs after the server reply and the level-up report.
				if (IsYetSendTraining ()) {
						SendTraining (callbackSendAfter);
				} else {
						callbackSendAfter ();
				}
		}

		/// <summary>
		/// メニュー選択をする。
		/// </summary>
		public void OnListSelectTeamMenu ()
		{
				// This local variable hides the field of the same name, so this handler only logs
				// the id and leaves the selection unchanged.
				int teamSelectTrainingMenu = (int)((IEZDragDrop)teamListMenu.SelectedItem).Data;
				DebugTool.Log ("OnListSelectTeamMenu =" + teamSelectTrainingMenu);
		}
		
		/// <summary>
		/// チーム強化メニューリストを更新する
		/// </summary>
		/// <returns>更新前の対象メニュ</returns>
		private int UpdateTeamTrainingMenuList ()
		{
				// The cast requires teamListMenu to be a TrainingTeamMenuListGenerator; any other
				// ListGenerator throws InvalidCastException.
				ListGenerator trainingTeamMenuListGenerator = teamListMenu;
				((TrainingTeamMenuListGenerator)trainingTeamMenuListGenerator).SetList (teamStates);
			
				int oldName = teamSelectTrainingMenu;
				// The field temporarily takes the list's selected id. The caller overwrites it
				// with the returned previous id.
				teamSelectTrainingMenu = (int)((IEZDragDrop)teamListMenu.SelectedItem).Data;
				return oldName;
		}
	
		/// <summary>
		/// チームトレーニング画面でチームトレーニング開始
		/// </summary>
		public void OnButtonClickTeamStartTraining ()
		{
            if (bGuidance)
            {
                tm.ResetMask();
            }

			DebugTool.Log ("OnButtonClickTeamStartTraining");
			CalcTraining (false);
		}
	
		/// <summary>
		/// チームトレーニング画面でチームトレーニング開始
		/// </summary>
		public void OnButtonClickTeamStartGame ()
		{
            DebugTool.Log("OnButtonClickTeamStartGame");

            UserData userData = GameStateManager.UserData.Value;
            // At tutorial status 255 the mask around the start-game button is removed before the
            // confirmation dialog opens.
            if (userData != null && userData.tutorial2.status == 255)
            {
                tm = ShortTutorialManager.GetInstance();
                tm.ResetMask();
            }
				
			DialogManager dialogManager = DialogManager.Instance;
			// The dialog's result is ignored; closing it with OK starts the match path of
			// CalcTraining.
			SystemDialog dialog = dialogManager.CallAppliDialog (TextDataManager.Change ("C_TRAINING_TEAM_MESSAGE_START_GAME"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dlg, int result) {
				CalcTraining (true);
			}, 0);
			dialog.SetButtonLabel (SystemDialog.Result.Ok, TextDataManager.Change ("C_TRAINING_TEAM_BUTTON_DIALOG_START_GAME"));
		}
		
		private void CalcTraining (bool match)
		{

			// The first tutorial training (status 1, progress 1) replaces the random rewards with
			// fixed ones and always forces a server sync.
			bool bFirst = false;
			UserData userData = GameStateManager.UserData.Value;
			if( userData != null &&
			   userData.tutorial2.status == 1 && 
			   userData.tutorial2.progress == 1 
			){
				bFirst = true;
			}
			// sendTrainingFail stays true from the moment a save is sent until it succeeds. While
			// it is set, pressing a button retries that save instead of starting another training.
			if (sendTrainingFail) {
					SendTraining(delegate() {});
					return;
			}
		
			int teamId = teamSelectTrainingMenu;
			TrainingTeamState state = teamStates [teamId];
			TacticalTrainingData data = TacticalTrainingDataManager.Get (teamId);
		
			// Saving the id lets InitialSetup select this training again on the next visit.
			GameStateManager.UserData.Value.tactical_training_id = teamId;
		
			int needCost = data.training_point;
		
			int addSupporter = 0;
			int addExperience = 0;
			int	addGamePoint = 0;

			// Random.Range with ints excludes its maximum, so +1 makes the upper bound reachable.
			// For example, 10 and 15 give a value from 10 to 15.
			addSupporter = UnityEngine.Random.Range (data.supporter_cnt, data.max_supporter_cnt + 1);
			addExperience = UnityEngine.Random.Range (data.experience, data.max_experience + 1);
			addGamePoint = UnityEngine.Random.Range (data.game_point, data.max_game_point + 1);
		
			// トレーニング開始処理
			if (!CostProcess.StartProcess (CostProcess.CostType.Training, needCost, match, delegate(CostProcess process) {
				// トレーニング開始を取りやめたので何もしない
			})) {
					// 書き込み中になど実行できなかったので何もしない
					return;
			}
		
			if (match == false) {
					if( bFirst ){
						// Granting target_point supporters fills the meter in one training, after
						// the clamp further down.
						addSupporter = data.target_point;
						addExperience = 8;
						addGamePoint = 70;
					}

					// 直接結果処理
					int oldSupporterCnt = state.supporter_cnt;
					int maxValue = data.target_point;
				
					bool isUpdate = false;
					// Any term that returns true requires a sync. The game-point add is not part
					// of that decision.
					isUpdate |= GameStateManager.UserData.Value.training_Point < needCost;
					isUpdate |= GameStateManager.OwnedFootballerDataAddExperienceAll(addExperience);
					isUpdate |= GameStateManager.UserDataAddSuppoerter (addSupporter);
					GameStateManager.UserDataAddGamePoint (addGamePoint);

//サポーター取得量調整
					int perableSuppoerter = addSupporter;
					// After the tutorial, while the campaign constant is nonzero, only the count
					// kept in the local state is scaled. For example, 12 supporters at ratio 1.5
					// gives 18, with the cast truncating the result. The user data and the send
					// totals still use the unscaled addSupporter.
					if (GameStateManager.UserData.Value.IsCompletedTutorial() && GameConstantDataManager.Get("SUPPORTERS_POINT_CAMPAIGN").intValue != 0) {
						float ratio = GameConstantDataManager.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue;
						perableSuppoerter = (int)((float)addSupporter * ratio);
					}
					oldSupporterCnt += perableSuppoerter;
					// The count is clamped at the target. The next line forces a sync only when
					// this training crosses it: 55 + 8 with a target of 60 becomes 60, crossing
					// the target.
					oldSupporterCnt = Math.Min (oldSupporterCnt, maxValue);
					isUpdate |= (state.supporter_cnt < maxValue) && (!(oldSupporterCnt < maxValue));
					state.supporter_cnt = oldSupporterCnt;

					Tutorial2State t2State = GameStateManager.UserData.Value.tutorial2;					

					// MILESTONE 「戦術号令」 マスター数をチェックする
					int masteredCount = GetMasteredTrainingMenuCount();
					
                    if (bFirst ){
						isUpdate = true;
					}

					// The view is redrawn from the local values before the server answers. A
					// successful save then redraws it from the returned state.
					UpdateView ();
				
					// Rewards add up over every training since the last successful save. The id is
					// overwritten with the most recent training, and a nonzero id is what
					// IsYetSendTraining treats as pending.
					sendParameterTraining.tactical_training_id = teamId;
					sendParameterTraining.experience += addExperience;
					sendParameterTraining.game_point += addGamePoint;
					sendParameterTraining.supporter_cnt += addSupporter;
			
					CallbackSendAfter tmpCallback = delegate() {
					};
					// サーバー同期が必要な場合は同期を行う
					if (isUpdate) {
							sendTrainingFail = true;
							SendTraining (tmpCallback);
					} else {
							// 同期の必要がない場合はコールバックを返して終了する
							tmpCallback ();
					}
			} else {
					// 対戦結果処理
					GotoLockerRoom (teamId, needCost, addExperience, addGamePoint, addSupporter);
			}
		}
	
		private bool IsYetSendTraining ()
		{
				return sendParameterTraining.tactical_training_id != 0;
		}

		/// <summary>
		/// Sending takes two steps. Without a transaction id, it first requests one, stores it and
		/// calls itself again to perform the save. The callback is kept in the field, so a later
		/// call replaces it.
		/// </summary>
		private void SendTraining (CallbackSendAfter callback)
		{
				callbackSendAfter = callback;
				if (sendParameterTraining.transaction_id == null) {
						new MessageBeginTacticalTrainingTransaction (delegate(Message message) {
								MessageBeginTacticalTrainingTransaction ok = (MessageBeginTacticalTrainingTransaction)message;
								if (message.IsSuccess) {
										sendParameterTraining.transaction_id = ok.TransactionId;
										SendTraining (callbackSendAfter);
										return true;
								}
								return false;
						}).Send ();
				} else {
						sendParameterTraining.seconds_to_recover_training_point = GameStateManager.UserData.Value.seconds_to_recover_training_point;
						new MessageSaveTacticalTrainingState (delegate(Message message) {
								MessageSaveTacticalTrainingState ok = (MessageSaveTacticalTrainingState)message;
								if (message.IsSuccess) {
										sendTrainingFail = false;
										// A fresh parameter drops both the totals and the
										// transaction id, so the next batch opens a new
										// transaction.
										sendParameterTraining = new MessageSaveTacticalTrainingState.SendParameter ();
										TrainingTeamState updateState = ok.State;

										GameStateManager.TrainingTeamState.Value [updateState.tactical_training_id] = updateState;

										UserData oldUserData = GameStateManager.UserData.Value;
										UserData newUserData = ok.UserData;

										{
							// T2関係の変更を受け継ぐ
											oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);
					// ユーザーIDや描かれていないオブジェクトを上書きする為、ユーザーオブジェクトの上書きはTutorial2の上書きの後で行う必要がある
											GameStateManager.UserData.UpdateData(newUserData);
							// GameStateManager.UserDataには新しく作成された方が格納されている
											GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
										}
								
										
										Dictionary<long, OwnedFootballerData> oldDatas = GameStateManager.OwnedFootballerData.Value;
										Dictionary<long, OwnedFootballerData> newDatas = ok.OwnedFootballers;
										GameStateManager.OwnedFootballerData.UpdateData (newDatas);
										
										UpdateView ();
								
										LevelUpReportList list = new LevelUpReportList ();
										// oldUserData still refers to the object from before
										// UpdateData, so the reports compare values from before
										// and after the save.
										list.AutoAddClubLevelUp (oldUserData, newUserData);
										list.AutoAddHomeTownStadiumLevelUp (oldUserData, newUserData);
										list.AutoAddFootballerLevelUp (oldDatas, newDatas);
								
										SetListVisible (false);
										list.StartReport (delegate() {
												SetListVisible (true);
										
												// When the tutorial clear effect starts, the
												// after-sync step is run later by CallbackTutorial2
												// instead of here.
												if( StartT2MissionClear() ){
													return;
												}
                                           
												if( callbackSendAfter != null ){
													callbackSendAfter();
												}
										});
										return true;
								}
								return false;
						}, sendParameterTraining).Send ();
				}
		}

		/// <summary>
		/// Sets up the match object with the training id, cost and rolled rewards, a random NPC
		/// opponent for that training and the home stadium of the club level. It loads the Team
		/// scene only if the opponent has a Team component.
		/// </summary>
		private void GotoLockerRoom (int training, int needCost, int addExperience, int addGamePoint, int addSupporter)
		{
				GameObject prefab = Instantiate (prefabTheGame, Vector3.zero, Quaternion.identity) as GameObject;
				TheGame theGame = prefab.GetComponent<TheGame> ();
				theGame.matchType = TheGame.MatchType.TrainingMatch;
				theGame.gameCost = needCost;
				theGame.trainingMatch_id = training;
				theGame.trainingMatch_exp = addExperience;
				theGame.trainingMatch_gamePoint = addGamePoint;
				theGame.trainingMatch_supporters = addSupporter;
				UserData userData = GameStateManager.UserData.Value;
			theGame.stadiumID = ClubLevelDataManager.Get (userData.level).stadium_id;
				theGame.isHomeGame = true;

		
				TrainingNpcMatchData npcMatchData = TrainingNpcMatchDataManager.Instance.GetRandom (training);
				NpcClubData npcClub = NpcClubDataManager.Get (npcMatchData.npc_club_id);
				GameResult.opponentEmblemID = npcClub.emblem_id;

				TacticalTrainingData data = TacticalTrainingDataManager.Get (training);
				int formationId = data.formation_id;
				// Converts the 1-based formation_id to the 0-based index, as UpdateView does.
				formationId--;
				Team newOpponent = OpposingTeamManager.InstantiateNPCTeam (npcClub, formationId).GetComponent<Team> ();
				if (newOpponent) {
						DebugTool.Log ("Goto Team Scene");
						GameStateManager.OnChangeScene = null;
						GameStateManager.LoadLevelAndEffect ("Team");
				}
		}

		/// <summary>
		/// 試合を開始する
		/// </summary>
		private void SendMatch ()
		{
				// Follows the same two steps as SendTraining. A single transaction id is shared by
				// the start and save parameters, and a successful start is saved as a win.
				if (sendParameterMatchStart.transaction_id == null) {
						new MessageBeginTrainingMatchTransaction (delegate(Message message) {
								MessageBeginTrainingMatchTransaction result = (MessageBeginTrainingMatchTransaction)message;
								if (message.IsSuccess) {
										sendParameterMatchStart.transaction_id = result.TransactionId;
										sendParameterMatchSave.transaction_id = result.TransactionId;
										SendMatch ();
										return true;
								}
								return false;
						}).Send ();
				} else {
						new MessageStartTrainingMatch (delegate(Message message) {
								MessageStartTrainingMatch result = (MessageStartTrainingMatch)message;
								if (message.IsSuccess) {
									SendMatchSave (Network.MessageSaveTrainingMatch.Result.Win);
									return true;
								}
								return false;
						}, sendParameterMatchStart).Send ();
				}
		}

		private void SendMatchSave (Network.MessageSaveTrainingMatch.Result result)
		{
				sendParameterMatchSave.result = result;
				new MessageSaveTrainingMatch (delegate(Message message) {
						MessageSaveTrainingMatch ok = (MessageSaveTrainingMatch)message;
						if (message.IsSuccess) {
								TrainingTeamState updateState = ok.State;
								GameStateManager.TrainingTeamState.Value [updateState.tactical_training_id] = updateState;

								UserData oldUserData = GameStateManager.UserData.Value;
								UserData userData = ok.UserData;
								// The whole user data is replaced, tutorial2 included, without the
								// carry-over that SendTraining performs.
								GameStateManager.UserData.UpdateData (userData);
								Dictionary<long, OwnedFootballerData> oldDatas = GameStateManager.OwnedFootballerData.Value;
								Dictionary<long, OwnedFootballerData> datas = ok.OwnedFootballers;
								GameStateManager.OwnedFootballerData.UpdateData (datas);
								List<int> nextTrainings = ok.NextTraining;
								// Each id the server lists as next is marked Unlock before
								// InitialSetup rebuilds the list.
								foreach (int nextTraining in nextTrainings) {
										GameStateManager.TrainingTeamState.Value [nextTraining].status = TrainingTeamState.Status.Unlock;
								}

								InitialSetup ();

								LevelUpReportList list = new LevelUpReportList ();
								if (sendParameterMatchSave.result == Network.MessageSaveTrainingMatch.Result.Win) {
										TacticalTrainingData data = TacticalTrainingDataManager.Get (sendParameterMatchSave.tactical_training_id);
										int formationId = data.formation_id;
										// A won formation is added only if it is not already
										// owned, and its report is queued ahead of the level-up
										// reports.
										if (GameStateManager.FomationData.Value.IndexOf (formationId) < 0) {
												GameStateManager.FomationData.Value.Add (formationId);
										}
										list.Add (LevelUpReportData.CreateFormationGet (formationId));
								}
								list.AutoAddClubLevelUp (oldUserData, userData);
								list.AutoAddHomeTownStadiumLevelUp (oldUserData, userData);
								list.AutoAddFootballerLevelUp (oldDatas, datas);
								
								SetListVisible (false);
								list.StartReport (delegate() {
										SetListVisible (true);

                                        if( callbackSendAfter != null ){
                                            callbackSendAfter();
                                        }
								});
								return true;
						}
						return false;
				}, sendParameterMatchSave).Send ();
		}

		/// <summary>
		/// リストの表示を切り替える
		/// </summary>
		private void SetListVisible (bool visible)
		{
				// Hidden while a level-up report plays and shown again when the report ends.
				GameStateManager.DeactivateChildren(teamListMenu.gameObject, visible);
				teamListMenu.gameObject.SetActiveRecursively (visible);
		}

		Tutorial2Scene objectT2scene;
		
		/// <summary>
		/// クリア済みステージ演出開始
		/// </summary>
		private bool StartT2MissionClear ()
		{
			// Runs only at tutorial progress 1 with a cleared stage, and returns true only when
			// the effect object is found. Clearing the status right after starting keeps the
			// effect from playing twice.
			bool result = false;
			UserData userData = GameStateManager.UserData.Value;
			if ( userData != null &&
				userData.tutorial2.progress == 1 &&
				userData.tutorial2.IsClear() 
			)
			{
				UnityEngine.Object prefabT2Scene = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				Instantiate( prefabT2Scene );
				objectT2scene	= FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
				
				if( objectT2scene != null )
				{
					objectT2scene.StartClearActionWithClearBits( userData.tutorial2.clear_status, new Tutorial2Scene.Callback(CallbackTutorial2), false );
					
					userData.tutorial2.InitializeClearStatus();
					
					result = true;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Callbacks the tutorial2.
		/// </summary>
		void CallbackTutorial2( int _result )
		{
			// Destroys the effect, releases unused assets and then runs the deferred after-sync
			// step. _result is ignored.
			if( objectT2scene != null )
			{
				Destroy( objectT2scene.gameObject );
				objectT2scene = null;
				Resources.UnloadUnusedAssets();
			}
			
			if( callbackSendAfter != null ){
                callbackSendAfter();
            }
		}

		/// <summary>
		/// マスター済みのチーム強化メニューの数を取得
		/// </summary>
		private int GetMasteredTrainingMenuCount()
		{
			// With no states loaded yet the count is 0; otherwise each Master entry is counted.
			if( teamStates == null )
			{
				return 0;
			}
			int count = 0;
			
			foreach( KeyValuePair<int, TrainingTeamState> pair in teamStates )
			{
				if( pair.Value.status == TrainingTeamState.Status.Master )
				{
					++count;
				}
			}
			return count;
		}
				
		/// <summary>
		/// 同期処理後コールバック
		/// </summary>
		private delegate void CallbackSendAfter ();
}
