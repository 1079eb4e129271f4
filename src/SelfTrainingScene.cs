/*
 * Drives the individual training screen: it lists the team's players, shows the selected player's
 * avatar and stats, and launches a paid training minigame for that player. Start builds the member
 * list from the team data and picks a panel mode (select, confirm or result). The mode is result
 * when the previous scene handed back a MinigameResult. Button handlers move between the modes,
 * guarded by the shared isPushButton and checkFlag flags. GoToMiniGameScene first passes the
 * static CheckAndSetupMinigame cost check, then sends a transaction request and a start request
 * before loading the minigame scene. The static trainingVal multiplier chosen on the select panel
 * scales both the cost and the expected experience.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network;

public class SelfTrainingScene : MonoBehaviour {

	public static int TRANING_INIT_VAL = 1;
	/// <summary>
	/// Static, so the multiplier chosen before leaving for the minigame is still in effect when
	/// this scene is reloaded; a retry from the result panel reuses it.
	/// </summary>
	public static int trainingVal = TRANING_INIT_VAL;

	private delegate void CallbackSendAfter();
	private CallbackSendAfter callbackSendAfter;
	private MessageMiniGameSaveState.SendParameter sendParameterTraining;


	public UIPanelManager m_uiPanelManager;
	OwnedFootballerData m_SelectPlayer;
	/// <summary>
	/// One-based position of the selected player in the member list (1 is the keeper). Zero means
	/// nothing is selected yet, so the first SetSelectPlayer call always goes through its change
	/// check.
	/// </summary>
	int m_nSelectPlayerNumber=0;

	//パネル
	public Label m_objPlayerNameText;		//選手名
	public Label m_objPlayerExpText;		//レベル＆経験値
	public GameObject m_objProgressBar;		//プログレスバー

	//トレーニング特訓及び特訓コイン
	public Label m_objDescCostText;			//推奨
	public Label m_objDescCostExText;		//推奨
	public Label m_objCostText;				//コイン表示
	public Label m_objCostExText;	//特訓コイン

	public Label m_objEnablePtText;			//ポイント(所持数'効果上昇ポイント')
	public Label m_objExpMagnificationText;	//経験値倍率

	public ImageSelectSprite m_objPosition;	//ポジション
	public ImageSelectSprite[] m_objStars = new ImageSelectSprite[8];		//☆
	public Renderer m_objFlagRenderer;		//国旗
	public  GameObject m_objBarcodeIcon;		//PC版バーコードアイコン

	public SelfTrainingMemberList memberList;
	public GameObject selectFrame;			//選択中の選手表示用フレーム

	public GameObject[] buttons;
	public GameObject[] windows;
	public PANEL_TYPE buttonsType;

	//選手育成ポイント設定
	public PlayerInformationWindow m_PlayerInfoWndPrefub;	//育成ポイント設定ポップアップ
	public Label labelCantGrow;
	public Label labelCantGrow2;
	public LabelButton buttonSelect;
	public LabelButton buttonUsePoint;
	public LabelButton buttonRetry;
	public LabelButton buttonStartEx;

	/// <summary>
	/// Cost multipliers for the two training buttons. Normal is fixed at 1 in Start; the special
	/// one comes from a game constant and becomes trainingVal when its button is pressed.
	/// </summary>
	int traning_point_normal = 0;
	int traning_point_ex = 0;

	//選手能力値設定
	public PlayerStatusSetup m_PlayerStatusSetup;				//選手能力値設定クラス
	/// <summary>
	/// 0 while the training panels are shown, 1 while the stat allocation panel
	/// (m_PlayerStatusSetup) is open. Update only acts in mode 0.
	/// </summary>
	int m_nMode = 0;
	bool m_bInit = false;
	/// <summary>
	/// Experience multiplier shown on the panel. Start sets it from an active campaign's target_id,
	/// otherwise to 1; UpdateSelectPlayer doubles the displayed value when the experience item is
	/// active.
	/// </summary>
	private int m_magification = 1;

	//状態データ

	public enum PANEL_TYPE {
		/// <summary>
		/// The values double as indices into buttons and windows, so those arrays must hold the
		/// select, confirm and result objects in this order.
		/// </summary>
		SELECT	= 0,
		CONFIRM		,
		RESULT		
	};

	private enum PLAYER_PARAM {
		KICK	= 0,	//キック
		HEADING	    ,	//ヘディング
		SPEED		,	//運動能力
		PHSYCAL		,	//フィジカル
		STAMINA		,	//スタミナ
		DECISION	,	//判断力
		ASIST		,	//アシスト
		CONTROLL	,	//コントロール
		DEFENSE		,	//ディフェンス
		COMMAND		,	//指揮能力
		JUMP		,	//ジャンプ
		SAVING		,	//セービング
		NUM
	};
	/// <summary>
	/// Filled from the selected player's dynamic data. m_nParam is reset to all zeros each time a
	/// player is selected.
	/// </summary>
	int[] m_nCurParam = new int[(int)PLAYER_PARAM.NUM];	//現在の能力値
	int[] m_nParam = new int[(int)PLAYER_PARAM.NUM];		//変更現在値

	PlayerAvatar.AvatarController m_Player;

	/// <summary>
	/// Number of substitutes actually listed. SetSelectPlayer and UpdateMemberList use it to skip
	/// over the "sub" label row when mapping player numbers to list items.
	/// </summary>
	int bench_num = 0;


	//表示オブジェクトの消去
	public static void Clean() {
		// Re-enables the global button and cover-flow input switches that the profile window flow
		// turns off.
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
	}

	void Awake() {
		// Loads the level-indexed training table once; later visits reuse it while it still holds
		// entries.
		if (IndividualTrainingDataManager.Count == 0) {
			IndividualTrainingDataManager.Instance.Load();
		}

		// The static training data may still refer to a previous visit, so it is cleared before
		// CheckAndSetupMinigame or UpdateSelectPlayer fill it again.
		mTrainingData = null;
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	/// <summary>
	/// Static so the static CheckAndSetupMinigame can store the training row for the current level;
	/// UpdateSelectPlayer also writes it.
	/// </summary>
	static IndividualTrainingData mTrainingData = null;

	//データの初期化
	void Start() {
		// Requests the item experience rate from the server; the reply is not handled here.
		new MessageGetItemExpRate(null, null).Send();

		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;

		traning_point_normal = 1;
		// The special training multiplier is read from a game constant. Both button captions
		// format their multiplier into the same text template.
		traning_point_ex = GameConstantDataManager.Get("SELF_TRANING_COEFFICIENT_POINT").intValue;
		buttonSelect.Text = string.Format(TextDataManager.Change("C_TRAINING_LABEL_BUTTON"), traning_point_normal);
		buttonStartEx.Text = string.Format(TextDataManager.Change("C_TRAINING_LABEL_BUTTON"), traning_point_ex);

		// Expトレーニング特訓（特訓はキャンペーンなし）
		if (CampaginSchedulesDataManager.IsExpDouble(DateTime.Now)) {
			// Exp増量キャンペーン中
			int campaignIdEXP = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
			CampaginSchedulesData schduleData = CampaginSchedulesDataManager.GetSchduleData(DateTime.Now, campaignIdEXP);
			if(schduleData != null) {
				// The campaign's target_id is used directly as the experience multiplier, for
				// example 2 for a double-experience campaign. If no schedule entry is found, the
				// field keeps its initial value of 1 and the text colour is left unchanged.
				m_magification = schduleData.target_id;
				m_objExpMagnificationText.textColor = Color.yellow;
			}
		} else {
			m_magification = traning_point_normal;
			m_objExpMagnificationText.textColor = Color.white;
		}

		DebugTool.LogWarning("buttonSelect.text " + buttonSelect.Text);
		DebugTool.LogWarning("buttonStartEx.text " + buttonStartEx.Text);

		m_objBarcodeIcon.SetActive(false);
		PlayerInformationText.SetTextData();
		m_bInit = false;

		GameStateManager.SetUseFullScreen(false);

		if (GameStateManager.SceneDeliveryData != null) {
			// A non-null delivery object means the scene was reached from the minigame, so the
			// result panel is shown instead of the select panel.
			gameResult = (MinigameResult)GameStateManager.SceneDeliveryData;
		}

		// Order matters here. SetupMemberList picks the selected player (the keeper by default, or
		// the player named in the result). SetButtonsType then bases the level-max button state on
		// that selection. The delivery data is cleared before SetupResult so it is not reused on a
		// later load.
		SetupMemberList();
		SetButtonsType(gameResult != null ? PANEL_TYPE.RESULT : PANEL_TYPE.SELECT);
		GameStateManager.SceneDeliveryData = null;
		SetupResult(gameResult);
		SetupUsePointButton();

		UserData userData = GameStateManager.UserData.Value;
		if (userData != null) {
			// During the tutorial step with status 127, a guidance dialog is shown, and closing it
			// masks the screen around the start button.
			if (userData.tutorial2.status == 127) {
				// トレーニング開始ボタン
				DialogManager dialogMgr = DialogManager.Instance;
				dialogMgr.CallAppliDialog(TextDataManager.Change(
					"C_SELF_TRAINING_GUIDANCE_MESSAGE"), SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => {
					// 一言アドバイスを設定
					GameObject target = GameObject.Find("Button_Start");
					ShortTutorialManager sManager = ShortTutorialManager.GetInstance();
					sManager.MaskScreen(target, false);
					sManager.SetPushIcon(target, false);
				});
			}
		}
	}

	//更新
	void Update() {
		Android_Core.Android_CheckBackToTopScene();
		// Mode 0 brings in panel 0 only once per m_bInit reset. Start and OnPlayerStatusSetupEnd
		// reset the state that lets it run again.
		switch (m_nMode) {
		case 0:		//能力値設定を開始する前
			if(!m_bInit){
				m_bInit = true;
				//イン
				m_uiPanelManager.BringIn(0);
			}
			break;
		case 1:		//能力値設定を始めたら
			break;
		}
	}

	//廃棄
	void OnDestroy() {
		DebugTool.Log("OnDestroy");

		// Resets the training data manager only if an instance exists, so that destroying the
		// scene does not create one.
		if (IndividualTrainingDataManager.IsExistInstance) {
			IndividualTrainingDataManager.Instance.Reset();
		}

		if( m_Player != null ) {
			DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
	}
	bool isPushButton = false;

	/// <summary>
	/// チーム連帯感の育成へボタン押下時の挙動
	/// </summary>
	public void OnButtonClickCommonTeamTraining() {
		// Blocks repeated taps; the flag is not cleared here because the scene is being left.
		if(isPushButton) return;
		isPushButton = true;

		GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
	}

	/// <summary>
	/// プレイヤーオブジェクトの作成
	/// </summary>
	public void CreatePlayerObject(int nNumber,OwnedFootballerData playerData) {
		DebugTool.Log("CreatePlayerObject()");

		// Only one preview avatar exists at a time. The previous one is destroyed before a new one
		// is built, and nothing is built when playerData or the user data is null.
		if(m_Player != null) {
			DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		if (playerData != null) {
			UserData userData = GameStateManager.UserData.Value;
			if(userData != null) {
				UniformAvatarInfomation playerUniform = null;
				PlayerAvatar.AvatarController player = null;
				Texture[] Textures = null;

				//パラメータの設定
				if( playerData.commonData.position_id != FootballerPositionType.GK ) {
					playerUniform = userData.field_uniform;
					Textures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					playerUniform = userData.keeper_uniform;
					Textures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				// Keepers get the keeper uniform and body textures, and every other position gets
				// the field-player ones. The avatar is then scaled, turned and placed in front of
				// the camera.
				player = CreatePlayerAvatar(nNumber, playerData, playerUniform, Textures);

		        player.name = playerData.commonData.name;
				Player pPlayer = player.gameObject.GetComponent<Player>();
				if(pPlayer != null) {
					pPlayer.footballer_type = playerData.footballer_type;
					pPlayer.id = playerData.footballer_id;
					// The barcode icon is shown for barcode-owned players and for ids that
					// Utility.IsBarcodeAwards accepts; the check only runs when the avatar has a
					// Player component.
					if (playerData.footballer_type == OwnedFootballerType.Barcode || Utility.IsBarcodeAwards(pPlayer.id)) {
						m_objBarcodeIcon.SetActive(true);
					} else {
						m_objBarcodeIcon.SetActive(false);
					}
				}
				player.gameObject.transform.localScale = new Vector3(64,64,64);
				player.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,200,0));

				player.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
				player.gameObject.transform.localPosition = new Vector3(0,-60,450);

				m_Player = player;
			}
		}
	}

	//プロフィール表示
	public void ShowTheWindow(GameObject _player) {
		// Any existing profile window is destroyed first. The new one is then found by the clone
		// name Unity gives the instantiated prefab, so that name must match the prefab name.
		GameObject pinfo = GameObject.Find("Player Information Window(Clone)");
		if (pinfo) {
			Destroy(pinfo);
		}

		Instantiate(m_PlayerInfoWndPrefub, new Vector3(0f, 0f, 390f), Quaternion.identity);
		pinfo = GameObject.Find("Player Information Window(Clone)");
		if (pinfo != null) {
			Transform pButton = pinfo.transform.FindChild ("ButtonAllocate");
			if (pButton != null) {
			} 

			ChangeTargetLayer(pinfo.transform, "GUI-Dialog");
			PlayerInformationWindow window = pinfo.GetComponentInChildren<PlayerInformationWindow>();
			FieldPlayer p = _player.GetComponent<FieldPlayer> ();
			if (p != null) {
				DebugTool.Log (p.positionID + " -> " + (m_nSelectPlayerNumber - 1));
				// The field player's position is set from the list number minus 2, since number 1
				// is the keeper, and it is flagged as not in a match so the window shows it
				// standalone.
				p.positionID = m_nSelectPlayerNumber - 2;
				p.isNoGame = true;
				p.formationID = GameStateManager.TeamData.Value.formation_id - 1;
			}

			// Closing the window calls CallbackCloseProfileWindow, which rebuilds the avatar and
			// refreshes the point labels.
			window.UpdateTheInformation(_player, false, CallbackCloseProfileWindow);
			Transform pCamTrans = window.transform.FindChild ("Player Camera");
			pCamTrans.transform.localPosition = new Vector3(0.0f, 45.0f, 0.0f);
			Transform lightTrans = pCamTrans.transform.FindChild ("Directional light");
			Destroy (lightTrans.gameObject);
			// The avatar is moved to the "Ball" layer after the window's camera is placed and the
			// window's extra directional light is removed.
			ChangeTargetLayer (_player.gameObject.transform, "Ball");
		}
		DebugTool.Log(isPushButton);
	}

	//プロフィール画面終了
	public void CallbackCloseProfileWindow(int _result) {
		// Clears the tap guard set in OnClickPanel and rebuilds the avatar and labels, because the
		// player's bonus points may have been spent in the window.
		isPushButton = false;

		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		CreatePlayerObject(m_nSelectPlayerNumber, m_SelectPlayer);

		SetEnablePtLabel();
		UpdateMemberList();
		SetupUsePointButton();
	}
	//プロフィール子オブジェクトのレイヤー変更
	void ChangeTargetLayer(Transform target, string layerName) {
		// Recurses through the whole hierarchy, so every descendant ends up on the named layer.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target) {
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);	//子オブジェクトの子オブジェクトも更新
		}
	}

	/// <summary>
	/// 選手のパラメータを設定
	/// </summary>
	PlayerAvatar.AvatarController CreatePlayerAvatar (int no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures) {
		// Builds the avatar from the PC person data or the barcode appearance, depending on the
		// owner type, and then attaches a GoalKeeper or FieldPlayer component filled with the
		// player's stats. Returns null if the avatar controller could not be created.
		PlayerAvatarInfomation info = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation GameInfomation = new PlayerAvatar.AvatarInfomation();

		PlayerAvatar.AvatarController avaTarget = null;

		//情報をセット
		if(pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData pcData = pData.pcData;
			info.person = pcData.person;
		} else {
			BarcodeFootballerData barData = pData.barcodeData;
			info.person = barData.appearance;
		}
		info.uniform = playerUniform;
		//背番号設定
		if(no < 12) {
			// Only list numbers below 12 (the keeper and field starters) set the jersey number;
			// other players keep the info's default.
			info.number = no;
		}

		//ゲーム側に渡す情報を設定する
		GameInfomation.SetInfomation(info, _bodyTextures);

		//アバター作成
		avaTarget = PlayerAvatar.AvatarController.Create(GameInfomation);
		if(avaTarget == null) {
			return null;
		}

		if( pData.commonData.position_id == FootballerPositionType.GK )
		{
			// ゴールキーパー
			avaTarget.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(avaTarget.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avaTarget.gameObject.AddComponent<GoalKeeper>();
			// StartCoroutine runs the coroutine body until its first yield. Both parameter
			// coroutines assign every field before their single yield, so the component is filled
			// when the call returns. positionID and NumberInTheClub are then set afterwards.
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			// フィールドプレイヤー
			avaTarget.gameObject.tag = "Field Player";
			ChangeTargetLayer(avaTarget.gameObject.transform, "Field Player");
			FieldPlayer fieldPlayer = avaTarget.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
			fieldPlayer.positionID = no;
			fieldPlayer.NumberInTheClub = pData.id;
		}

		return avaTarget;
	}
	/// <summary>
	/// Copies the owned player's name, stats, level and experience onto the FieldPlayer component,
	/// then up to three skills and the rarity. Yields once at the end.
	/// </summary>
	IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData) {
		player.Name = playerData.commonData.name;                         //[名前]
		player.NumberInTheClub = playerData.id;              //[现隐例Ⅺ麏數]
		player.positionCategory = (int)playerData.commonData.position_id;                   //[шⅰ麏數]
		player.ShotPower = playerData.dynamicData.kick;                //[キック]
		player.Header = playerData.dynamicData.heading;              //[ヘディング]
		player.Agility = playerData.dynamicData.finish;             //[瑜业]
		player.Assist = playerData.dynamicData.assist;               //[アシスト]
		player.Control =  playerData.dynamicData.control;            //[よ∽茯厨钡]
		player.Defense = playerData.dynamicData.defense;              //[┦ⅱ钡]
		player.Tactics = playerData.dynamicData.strategy;                //[ぶ盾糏]
		player.Speed = playerData.dynamicData.speed;                  //[璶]
		player.Toughness = playerData.dynamicData.toughness;              //[ミ]
		player.Stamina = playerData.dynamicData.stamina;                //[セ蹦]
		player.AllocatablePt = playerData.bonus_point;                    //[浪单继]
		player.MaxLevel = playerData.levelMax;            //[程蔼]
		player.CurrentLevel = playerData.level;             //[获芭]
		player.NeededEXP = playerData.levelData.experience;             //[猭]
		player.CurrentEXP = playerData.level_experience;            //[猭]

		// A skill id of 0 or less marks an empty slot. Slots 1 to 3 map to rows 0 to 2 of
		// ownedSkill.
		int skillID = 0;

		skillID = playerData.skill_id1;
		if(skillID > 0) {
			CopySkillData(0, player, skillID);
		}
		skillID = playerData.skill_id2;
		if(skillID > 0) {
			CopySkillData(1, player, skillID);
		}
		skillID = playerData.skill_id3;
		if(skillID > 0) {
			CopySkillData(2, player, skillID);
		}

		// The rarity row's id becomes the component's rarity count.
		RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);

		player.rarityCount = rarity.id;
		player.nationalityID = playerData.commonData.nationality_id;                    //[┮问モ絪腹]

		yield return true;
	}

	/// <summary>
	/// The keeper version copies only the keeper stats (jump, defense, saving, toughness, stamina)
	/// and sets a fixed position category.
	/// </summary>
	IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData) {
		goalKeeper.Name = keeperData.commonData.name;                         //[名前]
		goalKeeper.NumberInTheClub = keeperData.id;              //[现隐例Ⅺ麏數]
		goalKeeper.positionCategory = 4;                   //[шⅰ麏數]
		goalKeeper.Jump = keeperData.dynamicData.jump;                 //[ジャンプ]
		goalKeeper.Defense = keeperData.dynamicData.defense;              //[┦ⅱ钡]
		goalKeeper.Saving = keeperData.dynamicData.saving;               //[セービング]
		goalKeeper.Toughness = keeperData.dynamicData.toughness;             //[ミ]
		goalKeeper.Stamina = keeperData.dynamicData.stamina;               //[セ蹦]
		goalKeeper.AllocatablePt = keeperData.bonus_point;                    //[浪单继]
		goalKeeper.MaxLevel =keeperData.levelMax;             //[程蔼]
		goalKeeper.CurrentLevel = keeperData.level;               //[获芭]
		goalKeeper.NeededEXP = keeperData.levelData.experience;             //[猭]
		goalKeeper.CurrentEXP = keeperData.level_experience;               //[猭]

		int skillID = 0;

		skillID = keeperData.skill_id1;
		if(skillID > 0) {
			CopySkillData(0, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id2;
		if(skillID > 0) {
			CopySkillData(1, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id3;
		if(skillID > 0) {
			CopySkillData(2, goalKeeper, skillID);
		}

		RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;                      //[┮问モ絪腹]

		yield return true;
	}

	//プレイヤーのスキルを設定
	private void CopySkillData(int i, Player player, int skillID) {
		// Each skill row holds three values: the skill id, its level and the logic skill id from
		// the skill table.
		SkillData skillData = SkillDataManager.Get(skillID);

		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
	}


	/// <summary>
	/// Returns true only when the player exists, the user can afford the training row's game_point,
	/// and CostProcess accepts the training-point cost. On success it fills MinigameMain's static
	/// fields for the minigame scene.
	/// </summary>
	public static bool CheckAndSetupMinigame(OwnedFootballerData player) {
		if(player == null) {
			return false;
		}

		// SetupMyTeam is called on the player before its level is read for the training table
		// lookup.
		player.SetupMyTeam();

		//レベルに応じたトレーニング情報の取得（mTrainingData）
		int nLevel = player.level;
		IndividualTrainingData trainingData = IndividualTrainingDataManager.Get(nLevel);
		mTrainingData = trainingData;

		// The needed cost is training_point times the current trainingVal; see GetTraningCost.
		int needCost = GetTraningCost(mTrainingData);

		long minusGamePoint = trainingData.game_point;
		UserData userParam = GameStateManager.UserData.Value;
		long userGameMoney = userParam.game_point;

		// Running short of game points shows a warning dialog and aborts before any cost is
		// processed.
		if(userGameMoney < minusGamePoint) {
			DialogManager dialogMgr = DialogManager.Instance;
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_MONEY"),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
			return false;
		}

		if(!CostProcess.StartProcess(CostProcess.CostType.Training, needCost, true)) {
			return false;
		}

		// The cast applies to exp_per_save alone, so the value is converted to int before the
		// multiply.
		int nGetExp = (int)trainingData.exp_per_save * trainingVal;
		int nBallNum = trainingData.ball_cnt;

		//トレーニング情報を更新
		MinigameMain.PlayerId = (int)player.id;		//プレイヤーID
		MinigameMain.TrainingData = trainingData;	//トレーニングデータ
		MinigameMain.PlayerLevel = player.level;	//選手のレベル（予備）
		MinigameMain.CurExp = player.level_experience;					//選手の経験値
		MinigameMain.NextExp = player.levelData.experience;				//経験値の最大値
		MinigameMain.Player = player;				//選手のデータ
		MinigameMain.GetExpMin = 0;					//処理中の経験値（処理後の経験値）
		// Expected experience for a full run. For example, exp_per_save 5, trainingVal 3 and
		// ball_cnt 10 give 15 per ball and 150 in total.
		MinigameMain.GetExpMax = nGetExp * nBallNum;	//規定量の経験値（ミニゲームコインから算出した処理データの要求値）
		MinigameMain.CoefficientExp = trainingVal;

		DebugTool.Log("needCost " + needCost);
		DebugTool.Log("trainingData.exp_per_save " + trainingData.exp_per_save);
		DebugTool.Log("nBallNum " + nBallNum);
		DebugTool.Log("nGetExp " + nGetExp);
		DebugTool.Log("MinigameMain.GetExpMax " + MinigameMain.GetExpMax);
		DebugTool.Log("trainingVal " + trainingVal);

		return true;
	}

	/// <summary>
	/// 選択した選手のパラメータを更新
	/// </summary>
	public void UpdateSelectPlayer(OwnedFootballerData player) {
		//現在のパラメータ
		m_nCurParam[(int)PLAYER_PARAM.KICK]     = player.dynamicData.kick;			//キック
		// The rows fill in enum-index order, not in the order the enum is declared.
		m_nCurParam[(int)PLAYER_PARAM.HEADING]  = player.dynamicData.heading;		//ヘディング
		m_nCurParam[(int)PLAYER_PARAM.PHSYCAL]  = player.dynamicData.toughness;		//フィジカル
		m_nCurParam[(int)PLAYER_PARAM.SPEED]    = player.dynamicData.speed;			//運動能力
		m_nCurParam[(int)PLAYER_PARAM.STAMINA]  = player.dynamicData.stamina;		//スタミナ
		m_nCurParam[(int)PLAYER_PARAM.ASIST]    = player.dynamicData.assist;		//アシスト
		m_nCurParam[(int)PLAYER_PARAM.DECISION] = player.dynamicData.finish;		//判断力
		m_nCurParam[(int)PLAYER_PARAM.CONTROLL] = player.dynamicData.control;		//コントロール
		m_nCurParam[(int)PLAYER_PARAM.DEFENSE]  = player.dynamicData.defense;		//ディフェンス
		m_nCurParam[(int)PLAYER_PARAM.COMMAND]  = player.dynamicData.strategy;		//指揮能力
		m_nCurParam[(int)PLAYER_PARAM.JUMP]     = player.dynamicData.jump;			//ジャンプ
		m_nCurParam[(int)PLAYER_PARAM.SAVING]   = player.dynamicData.saving;		//セービング

		// m_nParam is cleared for every newly selected player.
		for (int i=0;i<(int)PLAYER_PARAM.NUM;i++){
			m_nParam[i] = 0;
		}

		string str = string.Empty;
		str += " " + player.commonData.name;
		m_objPlayerNameText.Text = str;          //名前の更新

		m_objPosition.SelectImage = (int)player.commonData.position_id;        //ポジションの更新

		RarityData rarity = RarityDataManager.Get(player.commonData.rarity_id);         //☆の更新
		if (rarity != null) {
			// Lights as many of the eight star sprites as the rarity id. For example, id 3 sets
			// stars 0 to 2 to image 1 and the rest to 0.
			for (int i=0;i<m_objStars.Length;i++) {
				if (i<rarity.id) {
					m_objStars[i].SelectImage = 1;
				} else {
					m_objStars[i].SelectImage = 0;
				}
			}
		}

		// If any step of loading the flag fails, the flag texture is cleared instead of throwing.
		try {
			//国旗の更新
			NationalityData nationalData = player.commonData.nationalityData;
			Texture countryTexture = nationalData.LoadIcon();
			m_objFlagRenderer.material.mainTexture = countryTexture;
		}catch{
			m_objFlagRenderer.material.mainTexture = null;
		}

		//プログレスバー情報の設定
		ProgressMeter m_objMeter = (ProgressMeter)m_objProgressBar.GetComponent("ProgressMeter");
		float fPer = 0.0f;
		// Progress is current experience over the experience needed for the level, capped at 1.
		// For example, 30 of 120 gives 0.25. A requirement of zero leaves it at 0 and avoids a
		// division by zero.
		if (player.levelData.experience > 0)
		{
			fPer = 
				(float)player.level_experience /
					(float)player.levelData.experience;
		}
		if (fPer> 1.0f) {
			fPer = 1.0f;
		}

		string lvStr = TextDataManager.Change("C_SELFTRAINING_LABEL_LV") + " " + player.level;
		m_objPlayerExpText.Text = lvStr;
		m_objMeter.Progress = fPer;

		int nLevel = player.level;
		IndividualTrainingData trainingData = IndividualTrainingDataManager.Get(nLevel);
		// Refreshes the shared training row for the newly selected player's level.
		mTrainingData = trainingData;

		//**********************
		m_objCostText.Text = string.Format("{0}", (-trainingData.training_point).ToString());
		m_objCostExText.Text = string.Format("{0}", (-trainingData.training_point * traning_point_ex).ToString());
		m_objDescCostText.Text = string.Format("x{0}", traning_point_normal);
		m_objDescCostExText.Text = string.Format("x{0}", traning_point_ex);

		//キャンペーン値の分だけ足しこむ。キャンペーン値 * 2する。
		int magnification = m_magification;
		// The item doubles the displayed multiplier. A campaign value of 2 with the item active
		// shows 4.
		if (GameStateManager.bPlayerExpItem) {
			magnification = m_magification * 2;
		}

		m_objExpMagnificationText.Text = string.Format("{0}", magnification);
		//**********************

		//ｶﾎﾟｲﾝﾄの更新
		SetEnablePtLabel();

		// Rechecks whether the training buttons should be hidden because the player is already at
		// the level cap.
		SetupSelectButton();
	}

	//選手入手位置
	void SetupMemberList() {
	    // Fills the member list in display order: a lineup label, the keeper, up to ten field
	    // players, the substitutes under a sub label, and then the reserves, grouped by position
	    // and sorted by rarity under a reserves label. The selection is set as the list is built.
	    TeamData teamData = GameStateManager.TeamData.Value;
	    if (teamData != null) {
	        teamData.AfterSetup();
	    }

		int member_no = 0;
		// member_no counts only the players added, so each player's one-based number skips the
		// label rows. UpdateMemberList and SetSelectPlayer depend on that numbering.
		bench_num = 0;

		// 1=GK
		// 2～11=FP
		// 12～16=補欠
		// 17～=控え

		System.Collections.Generic.Dictionary<long, OwnedFootballerData> footballerData = GameStateManager.OwnedFootballerData.Value;

		memberList.AddStartingLineupsLabel();

		// Without a minigame result the keeper becomes the default selection; with one, only the
		// player who trained is selected.
		OwnedFootballerData player = footballerData[teamData.goalKeeper];
		if(player != null) {
			memberList.AddPlayer(member_no, teamData.goalKeeper, player);
			member_no++;
			// パラメーター設定時は強調表示をしない
			if (gameResult != null) {
				if (player.id == gameResult.ownedData.id) {
					SetSelectPlayer(member_no, player);
				}
			} else {
				SetSelectPlayer(member_no, player);
			}
		}

		for(int i = 0; i < 10; ++i) {
			// A zero id ends the field-player list, so slots after the first empty one are not
			// listed.
			if(teamData.fieldPlayers[i] == 0) {
				break;
			}
			player = footballerData[teamData.fieldPlayers[i]];
			if(player != null) {
				memberList.AddPlayer(member_no, teamData.fieldPlayers[i], player);
				member_no++;
				// パラメーター設定時は強調表示をしない
				if (gameResult != null && player.id == gameResult.ownedData.id) {
					SetSelectPlayer(member_no, player);
				}
			}
		}

		for(int i = 0; i < 5; ++i) {
			// Empty sub slots are skipped. When a sub id resolves to a null entry, the method
			// returns, so the reserves are not listed.
			if(teamData.subPlayers[i] == 0) {
				continue;
			}
			player = footballerData[teamData.subPlayers[i]];
			if(player != null) {
				if (bench_num == 0) {
					memberList.AddSubLabel();
				}
				memberList.AddPlayer(member_no, teamData.subPlayers[i], player);
				bench_num++; //控え選手の数をカウント
				member_no++;
				// パラメーター設定時は強調表示をしない
				if (gameResult != null && player.id == gameResult.ownedData.id) {
					SetSelectPlayer(member_no, player);
				}
			} else {
				return;
			}
		}

		// Reserves are grouped FW, MF, DF, GK, and each group is sorted by rarity before being
		// appended. Reserves with any other position, or with null data, are left out.
		if(teamData.reserves != null) {
			// 控え組の並び替え・表示（ポジション毎に集める）
			int sortCnt = 0;
			List<long> fw = new List<long>();
			List<long> mf = new List<long>();
			List<long> df = new List<long>();
			List<long> gk = new List<long>();
			List<long> sortList = new List<long>();
			OwnedFootballerData reservesPlayer = null;

			// 控え組をポジション毎に分ける
			while(sortCnt < teamData.reserves.Length) {
				// Null entries are skipped.
				reservesPlayer = footballerData[teamData.reserves[sortCnt]];
				if(reservesPlayer == null) {
					sortCnt++;
					continue;
				}

				long reservesId = teamData.reserves[sortCnt];
				if(reservesPlayer.commonData.position_id == FootballerPositionType.FW) {
					fw.Add(reservesId);
				} else if(reservesPlayer.commonData.position_id == FootballerPositionType.MF) {
					mf.Add(reservesId);
				} else if(reservesPlayer.commonData.position_id == FootballerPositionType.DF) {
					df.Add(reservesId);
				} else if(reservesPlayer.commonData.position_id == FootballerPositionType.GK) {
					gk.Add(reservesId);
				}
				sortCnt++;
			}

			// bubルソートにてレアリティ順に並び変え、リスト化
			if(fw.Count > 0) {
				// Each group is sorted in place and then appended, so the final order is by
				// position first and by rarity within each position.
				BubSort(fw);
				sortCnt = 0;
				while(sortCnt < fw.Count) {
					sortList.Add(fw[sortCnt]);
					sortCnt++;
				}
			}
			if(mf.Count > 0) {
				BubSort(mf);
				sortCnt = 0;
				while(sortCnt < mf.Count) {
					sortList.Add(mf[sortCnt]);
					sortCnt++;
				}
			}
			if(df.Count > 0) {
				BubSort(df);
				sortCnt = 0;
				while(sortCnt < df.Count) {
					sortList.Add(df[sortCnt]);
					sortCnt++;
				}
			}
			if(gk.Count > 0) {
				BubSort(gk);
				sortCnt = 0;
				while(sortCnt < gk.Count) {
					sortList.Add(gk[sortCnt]);
					sortCnt++;
				}
			}
			// Kept so UpdateMemberList can walk the reserves in the same order they were
			// displayed.
			SortReserveList = sortList; 

			// リスト化した控え組のidをcommomDataと紐づけて、表示
			sortCnt = 0;
			for(; sortCnt < sortList.Count; sortCnt++) {
				if(sortList[sortCnt] == 0) {
					continue;
				}
				player = footballerData[sortList[sortCnt]];
				if(player != null) {
					// The reserves label is only added when the first sorted entry is a player,
					// placing it just before that entry.
					if(sortCnt == 0) {
						memberList.AddReservesLabel();
					}
					memberList.AddPlayer(member_no, sortList[sortCnt], player);
					member_no++;
					// パラメーター設定時は強調表示をしない
					if (gameResult != null && player.id == gameResult.ownedData.id) {
						SetSelectPlayer(member_no, player);
					}
				} else {
					return;
				}
			}
		}
	}

	/// <summary>
	/// Sorted reserve ids from the last SetupMemberList. Empty until then.
	/// </summary>
	private List<long> SortReserveList = new List<long>();

	// リスト化した選手データを予め計算した配列でレアリティをキーにBubソート
	private void BubSort(List<long> _list) {
		// Bubble sort by rarity_id in descending order, looking each id up in the owned-player
		// dictionary. For example, rarities [2,5,3] become [5,2,3] after the first pass and
		// [5,3,2] after the second. Equal rarities are never swapped, so their relative order is
		// kept.
		int i, j;
		int _lnum = _list.Count;
		long work;
		OwnedFootballerData sortMax = null;
		OwnedFootballerData sortMin = null;
		System.Collections.Generic.Dictionary<long, OwnedFootballerData> list = GameStateManager.OwnedFootballerData.Value;
		for(i = 0; i < (_lnum - 1); ++i) {
			for(j = (_lnum - 1); j > i; --j) {
				sortMax = list[_list[(j - 1)]];
				sortMin = list[_list[j]];
				if(sortMax.commonData.rarity_id < sortMin.commonData.rarity_id) {
					work = _list[j];
					_list[j] = _list[(j - 1)];
					_list[(j - 1)] = work;
				}
			}
		}
	}

	/// <summary>
	/// パネルタップ時
	/// </summary>
	/// <param name="_index">リストインデックス</param>
	/// <param name="_id">選択されたアイテムのid</param>
	/// <param name="_info">情報ボタンフラグ</param>
	public void OnClickPanel(int _index, long _id, bool _info) {
		// Ignores negative ids, taps outside the select panel and taps while another action is
		// pending. The tap guard stays set only when the profile window is opened; ShowTheWindow's
		// close callback clears it.
		DebugTool.Log("OnClickPanel" + _index+ "___" + _id);

		if (_id < 0) return;
		if (buttonsType != PANEL_TYPE.SELECT) return;
		if(isPushButton) return;
		isPushButton = true;

		System.Collections.Generic.Dictionary<long, OwnedFootballerData> playerList = GameStateManager.OwnedFootballerData.Value;
		if( playerList != null ) {
			// Linear search of the owned players for the tapped id. If nothing matches, the guard
			// is released at the end.
			foreach( System.Collections.Generic.KeyValuePair<long, OwnedFootballerData> keyValue in playerList )
			{
				if( keyValue.Key == _id )
				{
					OwnedFootballerData userData = keyValue.Value;

					// 選択選手のNoはリストインデックス + 1
					int member_no = _index + 1;

					//選択中の選手の設定
					SetSelectPlayer(member_no, userData);

					//情報フラグ
					if(_info) {
						ShowTheWindow(m_Player.gameObject);
					} else {
						isPushButton = false;
					}

					return;
				}
			}
		}
		isPushButton = false;
	}

	/// <summary>
	/// Does nothing when the same number is already selected. Otherwise it refreshes the labels,
	/// rebuilds the avatar and moves the highlight frame onto the matching list item.
	/// </summary>
	private void SetSelectPlayer(int _no, OwnedFootballerData _data) {
		if(m_nSelectPlayerNumber != _no) {
			m_SelectPlayer = _data;
			m_nSelectPlayerNumber = _no;
			UpdateSelectPlayer(_data);
			CreatePlayerObject(_no, _data);

			int frameNum = _no;
			// Converts the player number to a list item index by adding the label rows. Numbers 1
			// to 11 map directly, because item 0 is the lineup label. Subs shift by one for the
			// sub label, and reserves shift by two for both labels, or by one when there are no
			// subs. For example, with 3 subs, player 12 is item 13 and player 15 is item 17.
			if( frameNum >= 12 ) {
				if( frameNum >= 12 + bench_num ) {
					frameNum = frameNum + 2;	//（ベンチに居る選手 + サブの文字分）
					if( bench_num == 0) {
						frameNum--;				//※ベンチが０人の時はサブの文字分を調整する
					}
				} else {
					frameNum = frameNum + 1;	//ベンチに居る選手
				}
			}

			// The frame is reparented to the item and pulled 5 units toward the camera so it draws
			// over it.
			GameObject itemObject = memberList.list.GetItem(frameNum).gameObject;
			selectFrame.transform.parent = itemObject.transform;
			selectFrame.transform.position = new Vector3(itemObject.transform.position.x, itemObject.transform.position.y, itemObject.transform.position.z - 5);
			GameStateManager.DeactivateChildren(selectFrame, true);
			selectFrame.SetActiveRecursively(true);

			SetupUsePointButton();
		}
	}

	/// <summary>
	/// 選択中の選手を選択するボタンを押した時
	/// </summary>
	public void OnClickSelectPlayer() {
		// Selects normal training: the multiplier becomes 1 and the confirm panel is shown. During
		// the tutorial step with status 127, the mask moves to the start button.
		if(isPushButton) return;

		trainingVal = traning_point_normal;
		SetButtonsType(PANEL_TYPE.CONFIRM);
		SetupUsePointButton();

		// トレーニングを選択中
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null) {
			if(userData.tutorial2.status == 127) {
				GameObject obj = GameObject.Find("Button_TrainingStart");
				ShortTutorialManager sManager = ShortTutorialManager.GetInstance();
				sManager.ResetMask();
				sManager.MaskScreen(obj, false);
				sManager.SetPushIcon(obj, false);
			}
		}
	}

	/// <summary>
	/// Same as OnClickSelectPlayer but with the special multiplier; no tutorial handling.
	/// </summary>
	public void OnClickSelectPlayerEx() {
		if(isPushButton) return;

		// トレーニングを特別にパワーアップ
		trainingVal = traning_point_ex;

		SetButtonsType(PANEL_TYPE.CONFIRM);
		SetupUsePointButton();
	}

	/// <summary>
	/// 能力値設定開始
	/// </summary>
	public void OnClickUsePoint() {
		// Opens the stat allocation panel for the selected player. This is only allowed on the
		// select panel and only when the player has bonus points; otherwise a warning is shown and
		// the guard is released.
		DebugTool.Log("OnClickUsePoint()");

		if(isPushButton) return;
		if(buttonsType != PANEL_TYPE.SELECT) return;
		if (m_SelectPlayer == null) return;
		isPushButton = true;

		if (m_SelectPlayer.bonus_point <= 0) {
			//ボーナスポイント足りない
			DialogManager dialogMgr = DialogManager.Instance;
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_POINT"),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
			isPushButton = false;
			return;
		}

		//プレイヤーの削除
		if(m_Player != null) {
			// The preview avatar is removed while the allocation panel is open;
			// OnPlayerStatusSetupEnd rebuilds it.
			DestroyObject(m_Player.gameObject);
			m_Player = null;
		}

		m_uiPanelManager.BringIn(1);

		m_nMode = 1;
		m_PlayerStatusSetup.UpdateSelectPlayer(m_SelectPlayer);
	}

	/// <summary>
	/// トレーニング開始を押した時
	/// </summary>
	public void OnClickConfirmTraining() {
		// Works only on the confirm panel. Any tutorial mask is cleared before the network
		// sequence starts, and the guard stays set until GoToMiniGameScene fails or the scene
		// changes.
		if(isPushButton) return;
		if(buttonsType != PANEL_TYPE.CONFIRM) return;
		isPushButton = true;

		UserData userData = GameStateManager.UserData.Value;
		if (userData != null) {
			if (userData.tutorial2.status == 127) {
				ShortTutorialManager sManager = ShortTutorialManager.GetInstance();
				sManager.ResetMask();
			}
		}
		GoToMiniGameScene();
	}

	/// <summary>
	/// トレーニングキャンセルを押した時
	/// </summary>
	public void OnClickCancelTraining() {
		// Goes back to the select panel without resetting trainingVal; the next select button
		// press sets it again.
		if(isPushButton) return;
		if(buttonsType != PANEL_TYPE.CONFIRM) return;
		SetButtonsType(PANEL_TYPE.SELECT);
		SetupUsePointButton();
	}

	/// <summary>
	/// もう一度するを押した時
	/// </summary>
	public void OnClickRetryTraining() {
		// Starts another run with the current static trainingVal, which is the one used for the
		// last run.
		if(isPushButton) return;
		if(buttonsType != PANEL_TYPE.RESULT) return;
		isPushButton = true;
		GoToMiniGameScene();
	}

	/// <summary>
	/// 終了を押した時
	/// </summary>
	public void OnClickEndTraining() {
		// Leaves the result panel for the select panel; the guard is not set because nothing
		// asynchronous follows.
		if(isPushButton) return;
		if(buttonsType != PANEL_TYPE.RESULT) return;
		SetButtonsType(PANEL_TYPE.SELECT);
		SetupUsePointButton();
	}

	/// <summary>
	/// ボタンの表示タイプ変更
	/// </summary>
	public void SetButtonsType(PANEL_TYPE _type) {
		// Only the button group and window that match the type stay active. The select and result
		// types then recheck the level-cap buttons.
		buttonsType = _type;

		GameStateManager.DeactivateChildren(buttons[(int)PANEL_TYPE.SELECT], (buttonsType == PANEL_TYPE.SELECT));
		GameStateManager.DeactivateChildren(buttons[(int)PANEL_TYPE.CONFIRM], (buttonsType == PANEL_TYPE.CONFIRM));
		GameStateManager.DeactivateChildren(buttons[(int)PANEL_TYPE.RESULT], (buttonsType == PANEL_TYPE.RESULT));

		GameStateManager.DeactivateChildren(windows[(int)PANEL_TYPE.SELECT], (buttonsType == PANEL_TYPE.SELECT));
		GameStateManager.DeactivateChildren(windows[(int)PANEL_TYPE.CONFIRM], (buttonsType == PANEL_TYPE.CONFIRM));
		GameStateManager.DeactivateChildren(windows[(int)PANEL_TYPE.RESULT], (buttonsType == PANEL_TYPE.RESULT));

		buttons[(int)PANEL_TYPE.SELECT].SetActiveRecursively(buttonsType == PANEL_TYPE.SELECT);
		buttons[(int)PANEL_TYPE.CONFIRM].SetActiveRecursively(buttonsType == PANEL_TYPE.CONFIRM);
		buttons[(int)PANEL_TYPE.RESULT].SetActiveRecursively(buttonsType == PANEL_TYPE.RESULT);

		windows[(int)PANEL_TYPE.SELECT].SetActiveRecursively(buttonsType == PANEL_TYPE.SELECT);
		windows[(int)PANEL_TYPE.CONFIRM].SetActiveRecursively(buttonsType == PANEL_TYPE.CONFIRM);
		windows[(int)PANEL_TYPE.RESULT].SetActiveRecursively(buttonsType == PANEL_TYPE.RESULT);

		if(_type == PANEL_TYPE.SELECT) {
			SetupSelectButton();
		} else if(_type == PANEL_TYPE.RESULT) {
			SetupResultButton();
		}
	}

	/// <summary>
	/// 選手能力設定が終わった時
	/// </summary>
	public void OnPlayerStatusSetupEnd() {
		// Called when stat allocation finishes. It returns to panel 0 and mode 0, reapplies the
		// current panel, and rebuilds the avatar and point labels that OnClickUsePoint had
		// cleared.
		m_uiPanelManager.BringIn(0);
		m_nMode = 0;
		isPushButton = false;
		SetButtonsType(buttonsType);

		CreatePlayerObject(m_nSelectPlayerNumber, m_SelectPlayer);
		SetEnablePtLabel();
		UpdateMemberList();
		SetupUsePointButton();
	}

	/// <summary>
	/// Updates each list item's info button from the player's current bonus points. It walks the
	/// list in the same order as SetupMemberList and uses item indices from 1 upward, skipping one
	/// item for the sub label and one for the reserves label.
	/// </summary>
	void UpdateMemberList() {
	    TeamData teamData = GameStateManager.TeamData.Value;
	    if (teamData != null) {
	        teamData.AfterSetup();
	    }

		System.Collections.Generic.Dictionary<long, OwnedFootballerData> footballerData = GameStateManager.OwnedFootballerData.Value;

		int controlNum;
		if(bench_num > 0) {
			controlNum = 1;
		} else {
			controlNum = 0;
		}

		// Item 0 is the lineup label, so the keeper is item 1.
		int member_no = 1;

		OwnedFootballerData player = footballerData[teamData.goalKeeper];
		
		if(player != null) {
			IUIListObject item = memberList.list.GetItem(member_no);
			MemberListItem component = item.gameObject.GetComponent<MemberListItem>();
			if(component != null) {
				component.SetInfoButton(player.bonus_point);
			}
			member_no++;
		}
		
		for(int i = 0; i < 10; ++i) {
			if(teamData.fieldPlayers[i] > 0) {
				player = footballerData[teamData.fieldPlayers[i]];
				if(player != null) {
					IUIListObject item = memberList.list.GetItem(member_no);
					MemberListItem component = item.gameObject.GetComponent<MemberListItem>();
					if(component != null) {
						component.SetInfoButton(player.bonus_point);
					}
					member_no++;
				}
			}
		}


		if(bench_num > 0) {
			// Steps over the sub label row. It only runs when subs were listed, because that label
			// is added only then.
			member_no++;
			for(int i = 0; i < bench_num; ++i) {
				if(teamData.subPlayers[i] > 0) {
					player = footballerData[teamData.subPlayers[i]];
					if(player != null) {
						IUIListObject item = memberList.list.GetItem(member_no);
						MemberListItem component = item.gameObject.GetComponent<MemberListItem>();
						if(component != null) {
							component.SetInfoButton(player.bonus_point);
						}
						member_no++;
					}
				}
			}
		}

		if(SortReserveList != null) {
			// Steps over the reserves label row before the sorted reserves.
			member_no++;
			for(int i = 0; i < SortReserveList.Count; ++i) {
				if(SortReserveList[i] > 0) {
					player = footballerData[SortReserveList[i]];
					if(player != null) {
						IUIListObject item = memberList.list.GetItem(member_no);
						MemberListItem component = item.gameObject.GetComponent<MemberListItem>();
						if(component != null) {
							component.SetInfoButton(player.bonus_point);
						}
						member_no++;
					}
				}
			}
		}
	}

	public Label labelResultExcellent;
	public Label labelResultGood;
	public Label labelResultTotal;
	public Label labelResultExp;

	//ミニゲームの結果
	MinigameResult gameResult = null;

	/// <summary>
	/// Fills the result panel and reports level-ups, then runs the tutorial mission check. That
	/// check runs after the level-up report closes when there was one, and immediately otherwise.
	/// </summary>
	void SetupResult(MinigameResult _result) {
		if(_result != null) {
			labelResultExcellent.Text = _result.excellentCnt.ToString() + "次";
			labelResultGood.Text = _result.goodCnt.ToString() + "次";
			labelResultTotal.Text = _result.score.ToString() + "点 ";

			// The displayed rate is the campaign multiplier (only after the tutorial is
			// completed), doubled by the experience item.
			int exp = _result.getExp;
			int rate = 1;
			// チュートリアル中はキャンペーンExp2倍ボーナスをスキップ
			if (GameStateManager.UserData.Value.IsCompletedTutorial()) {
				// Exp増量キャンペーン中
				if(CampaginSchedulesDataManager.IsExpDouble(DateTime.Now)) {
					int campaignIdEXP = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
					CampaginSchedulesData schduleData = CampaginSchedulesDataManager.GetSchduleData(DateTime.Now, campaignIdEXP);
					if(schduleData != null) {
						rate = schduleData.target_id;
						DebugTool.Log("EXP*=" + schduleData.target_id);
					}
				}
			}

			// getExp already includes the rate, so the base is shown as exp divided by rate. For
			// example, getExp 60 with a campaign rate 3 and the item gives rate 6 and "10×6 = 60";
			// integer division drops any remainder.
			if (GameStateManager.bPlayerExpItem) {
				rate = rate * 2;
			}
			//=================================================================

			labelResultExp.Text = string.Format("{0}×{1} = {2}", (exp / rate), rate, exp);

			if(_result.levelupCnt > 0) {
				LevelUpReportList reportlist = new LevelUpReportList();
				// The level before training is the current level minus the number of level-ups.
				LevelUpReportData reportdata = LevelUpReportData.CreateFootballerLevelUp(
					_result.ownedData.commonData.name,
					(_result.ownedData.level - _result.levelupCnt),
					(_result.ownedData.level));
				reportlist.Add(reportdata);
				reportlist.StartReport( () => {
					StartT2MissionClear();
				});
			}
			else {
				StartT2MissionClear();
			}
		}
	}

	/// <summary>
	/// Two-step server handshake. Start only after the cost check passes, request a transaction id,
	/// then send the start request with the costs. Load the minigame scene once the server returns
	/// the updated points. Each failure path clears checkFlag and isPushButton so the player can
	/// try again.
	/// </summary>
	private void GoToMiniGameScene() {
		// checkFlag blocks a second launch while the requests are in flight.
		if(checkFlag) return;
		checkFlag = true;
		
		// Also stores the training row and the expected experience in MinigameMain's static
		// fields, which the start request reads.
		if(CheckAndSetupMinigame(m_SelectPlayer))
		{
			DebugTool.Log("GoToMiniGameScene");
			
			// Cleared so a stale id from an earlier run is not used if this request fails.
			MinigameMain.TransactionId = null;
			
			MessageMiniGameTransactionState msgMiniGameTransactionState = new MessageMiniGameTransactionState(
				delegate(Network.Message message)
			{
				MessageMiniGameTransactionState castMessage = (MessageMiniGameTransactionState)message;
				if (message.IsSuccess)
				{
					// The stored send parameters are reset once each request succeeds.
					MinigameMain.SendParameterTransaction = default(MessageMiniGameTransactionState.SendParameter);
					
					MinigameMain.TransactionId = castMessage.TransactionId;
					
					if (MinigameMain.TransactionId != null)
					{
						// ミニゲームスタート前
						IndividualTrainingData tData = MinigameMain.TrainingData;
						MessageMiniGameStartState.SendParameter parameterMiniGameStart;
						parameterMiniGameStart.transaction_id = castMessage.TransactionId;
						parameterMiniGameStart.game_point = tData.game_point;
						// The training points charged scale with trainingVal, matching
						// GetTraningCost.
						parameterMiniGameStart.training_point = tData.training_point * trainingVal;
						MinigameMain.SendParameterStart = parameterMiniGameStart;
						
						MessageMiniGameStartState msgMiniGameStartState = new MessageMiniGameStartState(
							delegate(Network.Message message2)
						{
							MessageMiniGameStartState castMessage2 = (MessageMiniGameStartState)message2;
							if (message2.IsSuccess)
							{
								MinigameMain.SendParameterStart = default(MessageMiniGameStartState.SendParameter);
								UserData user = GameStateManager.UserData.Value;
								// Copies the server's point totals and recovery timer into the
								// cached user data before the scene changes.
								user.game_point = castMessage2.GamePoint;
								user.training_Point = castMessage2.TrainingPoint;
								user.max_training_point = castMessage2.MaxTrainingPoint;
								user.seconds_to_recover_training_point = castMessage2.SecondsToRecoverTrainingPoint;
								GameStateManager.UserData.UpdateData(user);
								
								GameStateManager.LoadLevelAndEffect("MiniGame");
								return true;
							}
							else
							{
								if (castMessage2.IsInvalidTransaction)
								{
								}
							}
							checkFlag = false;
							isPushButton = false;
							return false;
						} ,
							MinigameMain.SendParameterStart);
						// ミニゲームスタート前
						msgMiniGameStartState.Send();
					}
					return true;
				}
				else
				{
					if (castMessage.IsInvalidTransaction)
					{
					}
				}
				
				checkFlag = false;
				isPushButton = false;
				return false;
			} ,
				MinigameMain.SendParameterTransaction);
			msgMiniGameTransactionState.Send();
		} else {
			checkFlag = false;
			isPushButton = false;
		}
	}


	/// <summary>
	/// 選択中の選手の保有能力値オブジェクトの色を変える
	/// </summary>
	void SetEnablePtLabel() {
		// Shows the selected player's bonus points, in yellow when any are left. Nothing changes
		// when no player is selected.
		if(m_SelectPlayer != null) {
			if (m_SelectPlayer.bonus_point > 0) {
				m_objEnablePtText.textColor = new Color(1.0f, 0.94f, 0.0f);//Color.yellow;
			} else {
				m_objEnablePtText.textColor = new Color(1.0f, 1.0f, 1.0f);//Color.white;
			}
			m_objEnablePtText.Text = m_SelectPlayer.bonus_point.ToString();
		}
	}

	/// <summary>
	/// Set while the minigame launch requests are pending. It is cleared only on failure paths,
	/// because success leaves the scene.
	/// </summary>
	bool checkFlag = false;
	static Dialog.Callback abr;

	/// <summary>
	/// 選択中の選手が育てる選手の時にボタンを無効にキャプションを変更
	/// </summary>
	void SetupSelectButton() {
		// Hides both training buttons and shows the level-max caption when the player is at or
		// above levelMax. It does the same when no player is selected, since the result defaults
		// to true.
		bool result = true;
		if (m_SelectPlayer != null) {
			result = (m_SelectPlayer.level >= m_SelectPlayer.levelMax);
		}

		if(result) {
			labelCantGrow.Text = TextDataManager.Change("C_SELFTRAINING_LABEL_LEVEL_MAX");
			GameStateManager.DeactivateChildren(buttonSelect.gameObject, false);
			GameStateManager.DeactivateChildren(buttonStartEx.gameObject, false);
			buttonSelect.gameObject.SetActiveRecursively(false);
			buttonStartEx.gameObject.SetActiveRecursively(false);
		}
		else {
			labelCantGrow.Text = string.Empty;
			GameStateManager.DeactivateChildren(buttonSelect.gameObject, true);
			GameStateManager.DeactivateChildren(buttonStartEx.gameObject, true);
			buttonSelect.gameObject.SetActiveRecursively(true);
			buttonStartEx.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// 選択中の選手が育てる選手の時にボタンを無効にキャプションを変更
	/// </summary>
	void SetupResultButton() {
		// Result-panel counterpart of SetupSelectButton: the retry button follows the same
		// level-max rule.
		bool result = true;
		if (m_SelectPlayer != null) {
			result = (m_SelectPlayer.level >= m_SelectPlayer.levelMax);
		}

		if(result) {
			labelCantGrow2.Text = TextDataManager.Change("C_SELFTRAINING_LABEL_LEVEL_MAX");
			GameStateManager.DeactivateChildren(buttonRetry.gameObject, false);
			buttonRetry.gameObject.SetActiveRecursively(false);
		}
		else {
			labelCantGrow2.Text = string.Empty;
			GameStateManager.DeactivateChildren(buttonRetry.gameObject, true);
			buttonRetry.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// 能力アップボタン登場制御
	/// </summary>
	void SetupUsePointButton() {
		// 現在はボタンを常に非表示にする
		GameStateManager.DeactivateChildren(buttonUsePoint.gameObject, false);
		buttonUsePoint.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// After the tutorial-2 mission at progress 1 is cleared, this loads the prefab and plays its
	/// clear action with the stored clear bits, then resets those bits so the action is not
	/// repeated.
	/// </summary>
	private void StartT2MissionClear() {
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null
			&& userData.tutorial2.progress == 1) {
			if (userData.tutorial2.IsClear()) {
				// Awards達成の演出
				UnityEngine.Object obj = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				GameObject.Instantiate(obj);
				// The instantiated prefab is located by type, so CallbackTutorial2 can destroy it
				// later.
				objectT2scene = (Tutorial2Scene)GameObject.FindObjectOfType(typeof(Tutorial2Scene));
				if (objectT2scene != null) {
					objectT2scene.StartClearActionWithClearBits(
						userData.tutorial2.clear_status, CallbackTutorial2, false);
					userData.tutorial2.InitializeClearStatus();
				}
			}
		}
	}

	private Tutorial2Scene objectT2scene;
	/// <summary>
	/// Destroys the tutorial object once its clear action finishes and unloads assets no longer
	/// referenced.
	/// </summary>
	private void CallbackTutorial2(int _result) {
		// 終了
		if(objectT2scene != null) {
			GameObject.Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Training-point cost for the current multiplier. For example, training_point 10 with
	/// trainingVal 3 costs 30.
	/// </summary>
	public static int GetTraningCost(IndividualTrainingData trainingData)
	{
		return trainingData.training_point * trainingVal;
	}
}
