/*
 * Runs a Unity screen where the player reads a barcode, with the camera scanner or by typing it,
 * pays a game-point cost and receives a footballer built from that code. Start asks the server for
 * the device's barcode input type, and only its reply or error callback calls StartCommon to draw
 * the first screen. Button handlers set barcodeRequest, and Update polls it every frame to act on
 * the read code. After a server check, a new code becomes a footballer generated locally from a
 * random generator seeded by the code and named by the user; a known code is sent as the barcode
 * alone. The step field decides which windows UpdateView shows, and static fields carry scanner
 * state from the plugin callbacks to the frame loop.
 */
using System;
using PlayerAvatar;

public class BarcodeScene : UnityEngine.MonoBehaviour
{
	// ウィンドウ
	public UnityEngine.GameObject prefabEffectGetFootballer;
	public UnityEngine.GameObject windowExplanation;
	public UnityEngine.GameObject windowPlayer;
	public AvatarController viewAvatar;
	public Label labelTitleName;
	public Label labelParamName;
	public UnityEngine.GameObject imageParamNationality;
	public UnityEngine.GameObject imageParamPosition;
	/// <summary>
	/// Rarity star images in display order; UpdateParam activates the first N of them, where N is
	/// the rarity id.
	/// </summary>
	public UnityEngine.GameObject[] imageParamRarities;
	/// <summary>
	/// Hidden in Awake, but both update paths still write the last code and its type into these
	/// labels.
	/// </summary>
	public Label debugBarcodeDataView;
	public Label debugBarcodeTypeView;
	public UnityEngine.GameObject windowInfomationBig;
	public Label messageConfirmBig;
	public UnityEngine.GameObject windowInfomationMiddle;
	public Label messageConfirmMiddle;
	public UnityEngine.GameObject windowInfomationSmall;
	public Label messageConfirmSmall;
	public UnityEngine.GameObject windowRename;
	public Label labelRename;
	public TextField fieldName;
	public UnityEngine.GameObject windowParameter;

	public UnityEngine.GameObject parentParamFieldPlayer;
	public Label labelParamFieldKick;
	public Label labelParamFieldHeading;
	public Label labelParamFieldSpeed;
	public Label labelParamFieldToughness;
	public Label labelParamFieldStamina;
	public Label labelParamFieldFinish;
	public Label labelParamFieldAssist;
	public Label labelParamFieldControl;
	public Label labelParamFieldDefense;
	public Label labelParamFieldStrategy;

	public UnityEngine.GameObject parentParamGoalKeeper;
	public Label labelParamKeeperJump;
	public Label labelParamKeeperToughness;
	public Label labelParamKeeperSaving;
	public Label labelParamKeeperStamina;
	public Label labelParamKeeperDefense;

	public UnityEngine.GameObject parentSkill;
	/// <summary>
	/// Indexed in parallel with createSkill by UpdateParam, so it needs at least
	/// CommonFootballerData.SKILL_COUNT entries.
	/// </summary>
	public Label[] labelSkill;

	// 状態
	private Step step = Step.Scan;
	/// <summary>
	/// Set when a scan is launched or a manual code is accepted, and cleared by the Update pass
	/// that consumes it, so each request is handled at most once.
	/// </summary>
	private bool barcodeRequest = false;
	private bool isEnableBarcodeType = false;
	/// <summary>
	/// Both read paths fix the type to "EAN-13", so this check passes for them; CreateFootballer
	/// treats "CODE-128" differently only when building the seed.
	/// </summary>
	private string[] ENABLE_BARCODE_TYPE = { "EAN-13", "EAN-8", "CODE-128" };
	private string barcodeData = string.Empty;
	private string barcodeType = string.Empty;

	private int makeCost = 0;
	/// <summary>
	/// Comes from the server's barcode check; true sends only the barcode through
	/// SendCreate(false), false generates the footballer locally first, and later it also picks
	/// which guidance state and effect follow creation.
	/// </summary>
	private bool isExistCode = false;
	private bool isAward = false;	//おまけIDカードフラグ
	/// <summary>
	/// Zero means no bonus footballer; PlayEffectGetFootballer looks the face up only when the
	/// award flag is set and this id is nonzero.
	/// </summary>
	private int Award_footballer_id = 0; //おまけの選手ID
	/// <summary>
	/// The create* fields hold the footballer currently on screen; CreateFootballer fills them for
	/// a new code, SetFootballerToWork from an owned footballer, and UpdateParam reads each one
	/// only in the steps after it has been set.
	/// </summary>
	private string createName;
	private NationalityData createNationality;
	private RarityData createRarity;
	private FootballerPositionType createPosition;
	private DynamicFootballerData createParam;
	/// <summary>
	/// SendCreate reads entries 0, 1 and 2, so SKILL_COUNT must be at least 3.
	/// </summary>
	private int[] createSkill = new int[CommonFootballerData.SKILL_COUNT];
	private PersonAvatarInfomation createPerson;
	/// <summary>
	/// Handlers only raise this flag; the next Update shows the full-roster dialog through
	/// confirmFootballerOver and lowers it.
	/// </summary>
	public bool isFootBallerOver = false;

	/// <summary>
	/// Holds the tutorial clear effect between StartT2MissionClear and CallbackTutorial2, which
	/// destroys it and sets this back to null.
	/// </summary>
	private Tutorial2Scene	objectT2scene;

	//バーコード読み取りリクエストをキャンセルしている。再生成して回避する。
	public bool isBacodeReadrCancel = false;

	public Barcode_InputWindow m_pBarcodeInputWindow = null;
	/// <summary>
	/// Chooses the Update path: true reads the manual input window, false waits for the camera
	/// scanner result.
	/// </summary>
	private bool m_bAndroidManualInput = false;
	public LabelButton m_pBarcodeInputButton = null;
	/// <summary>
	/// Filled from the server's device info: 1 launches the scanner directly, 2 shows a read-error
	/// warning and then the manual window, and any other value, including the default 0, asks the
	/// user first.
	/// </summary>
	private int m_nBarcodeInputType = 0;

	public UnityEngine.Camera pAvaterCam = null;
	private bool m_fAvaterCam = false;

	/// <summary>
	/// These statics outlive any one scene instance; Start resets the scan flags and code on every
	/// entry, but m_bEnableInputButton is not reset anywhere in this class.
	/// </summary>
	private static bool m_bIsExecuteScanBarcode = false;
	private static bool m_bIsSuccessScanBarcode = false;
	private static bool m_bEnableInputButton = false;

	private enum Step : int
	{
		Scan,
		Input,
		Create,
		SameFootballer,
	}

	/// <summary>
	/// Prepares the screen before Start: loads the barcode parts table if it is empty, caches the
	/// creation cost and writes the name-length limit into the rename prompt.
	/// </summary>
	public void Awake()
	{
		DebugTool.Log("BarcodeScene#Awake");
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
		// The parts table is loaded only when it has no rows, and OnDestroy resets it, so each
		// visit to the screen loads it once.
		if (DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.Count == 0)
		{
			DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.Instance.Load();
		}

		makeCost = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("BAR_CODE_PLAYER_MAKE_COST").intValue;

		bool flag = false;
		debugBarcodeDataView.SetVisible(flag);
		debugBarcodeTypeView.SetVisible(flag);
		int parameter = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LENGTH_FOOTBALLER_NAME").intValue;
		labelRename.Text = string.Format(TextDataManager.Change("C_BARCODE_LABEL_PROMPT_NAME"), parameter);
	}

	/// <summary>
	/// Unhooks the three static scanner events so the plugin cannot call back into a destroyed
	/// scene, then frees the parts table loaded in Awake.
	/// </summary>
	public void OnDestroy()
	{
		EasyCodeScanner.OnScannerMessage -= onScannerMessage;
		EasyCodeScanner.OnScannerEvent -= onScannerEvent;
		EasyCodeScanner.OnDecoderMessage -= onDecoderMessage;
		DebugTool.Log("OnDestroy");
		if (DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.IsExistInstance)
		{
			DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.Instance.Reset();
		}
	}

	/// <summary>
	/// Returns true only if every character is an ASCII digit '0' to '9'; an empty string has no
	/// characters to reject and returns true.
	/// </summary>
	bool isBarcode(string strBarcode)
	{
		int len = strBarcode.Length;
		for( int i = 0; i < len; i ++ ){
			char c = strBarcode[i];
			if( c == '0' || 
			    c == '1' ||
			    c == '2' ||
			    c == '3' ||
			    c == '4' ||
			    c == '5' ||
			    c == '6' ||
			    c == '7' ||
			    c == '8' ||
			    c == '9' ){
				continue;
			}else{
				return false;
			}
		}
		return true;
	}

	static private string m_strScanBarcode = null;
	/// <summary>
	/// Scanner plugin callback with the read text; it stores the code, clears the in-progress flag
	/// and records whether the text is all digits, which UpdateBarcode then uses to go on or stop.
	/// </summary>
	public void onScannerMessage(string data){
		//バーコード内容をデバッグへ表示する
		UnityEngine.Debug.Log("bfbbarcodedebug : onScannerMessage data = " + data);

		m_strScanBarcode = data;

		// Passes a 200x200 scanner image to decodeImage; onDecoderMessage also writes
		// m_strScanBarcode, so the value UpdateBarcode reads is whichever of the two callbacks
		// wrote last.
		UnityEngine.Texture2D pAvator = EasyCodeScanner.getScannerImage(200, 200);
		EasyCodeScanner.decodeImage(-1, pAvator);

		// Clearing this releases UpdateBarcode, which returns early on every frame while a scan is
		// still running.
		m_bIsExecuteScanBarcode = false;

		m_bIsSuccessScanBarcode = isBarcode(data);

		UnityEngine.Debug.Log("bfbbarcodedebug : m_bIsSuccessScanBarcode = " + m_bIsSuccessScanBarcode.ToString() );
		// For a non-numeric read only a dialog is shown here; the next Update pass sees the
		// failure flag and marks the read as cancelled.
		if( !m_bIsSuccessScanBarcode ){
			DialogManager pDialogManager = DialogManager.Instance;
			pDialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_READ_ERROR_MESSAGE"),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
				null);
		}
	}

	public void onScannerEvent(string eventStr){
		DebugTool.Log("bfbbarcodedebug : onScannerEvent eventStr = " + eventStr);
	}

	/// <summary>
	/// Decoder callback; it only replaces the stored code and does not touch the success or
	/// in-progress flags.
	/// </summary>
	public void onDecoderMessage(string data){
		DebugTool.Log("bfbbarcodedebug : onDecoderMessage data = " + data);

		m_strScanBarcode = data;
	}


	/// <summary>
	/// Resets the static scan state left over from an earlier visit, initializes the scanner before
	/// subscribing to its events, then starts the device query that leads to StartCommon.
	/// </summary>
	public void Start()
	{
		UnityEngine.Debug.Log("bfbbarcodedebug : BarcodeScene::Start()");
		m_strScanBarcode = string.Empty;
		m_bIsExecuteScanBarcode = false;
		m_bIsSuccessScanBarcode = false;
		EasyCodeScanner.Initialize();
		EasyCodeScanner.OnScannerMessage += onScannerMessage;
		EasyCodeScanner.OnScannerEvent += onScannerEvent;
		EasyCodeScanner.OnDecoderMessage += onDecoderMessage;
		StartAndroid();
	}

	/// <summary>
	/// Draws the first screen, installs a scene-change guard and starts the first guidance step,
	/// whose finish callback runs the tutorial clear check.
	/// </summary>
	void StartCommon()
	{
		UpdateView();
		// Returning false vetoes the scene change; during name input the user must confirm, and a
		// Yes answer then moves on with GotoNextScene.
		GameStateManager.OnChangeScene = delegate(GameScene next)
		{
			if (step == Step.Input)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_CANCEL"),
					SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
					delegate(Dialog dialog, int result)
					{
						if (result == 1)
						{
							GameStateManager.GotoNextScene();
						}
					});
				return false;
			}
			return true;
		};
		GuidanceManager.StartGuidanceStateWithCallbackFinishEasy(GuidanceState.BARCODE_FIRST_DIALOG, this.CallbackFirstGuidance);
	}


	void StartAndroid()
	{
		Network.MessageGetDeviceModelInfo pMessageGetDeviceModelInfo = new Network.MessageGetDeviceModelInfo(callbackGetDeviceModelInfo, callbackGetDeviceModelInfoError);
		pMessageGetDeviceModelInfo.Send();
	}

	/// <summary>
	/// Network callback for the device query; on a usable first entry it stores the input type and
	/// starts the screen, returning true to mark the reply as handled.
	/// </summary>
	public bool callbackGetDeviceModelInfo(Network.Message pMessage)
	{
		if (pMessage != null)
		{
			Network.MessageGetDeviceModelInfo pMessageGetDeviceModelInfo = (Network.MessageGetDeviceModelInfo)pMessage;
			if ((pMessageGetDeviceModelInfo != null) && (pMessageGetDeviceModelInfo.m_deviceModelInfo != null) && (pMessageGetDeviceModelInfo.m_deviceModelInfo.Count > 0))
			{
				//最大3件返ってきているが、端末モデルでピンポイントで取ってくる情報なので１件目から取ってくる
				DeviceModelInfo pDeviceModelInfo = pMessageGetDeviceModelInfo.m_deviceModelInfo[0];
				if (pDeviceModelInfo != null)
				{
					m_nBarcodeInputType = pDeviceModelInfo.barcode_input_type;//バーコードする選手の読取り方法を判定
					StartCommon();
					return true;
				}
			}
		}
		// When a successful reply is empty, the screen still starts and the input type stays 0 (unknown);
		// a failed request goes on to the error dialog and callbackGetDeviceModelInfoError.
		if (pMessage != null && pMessage.IsSuccess)
		{
			StartCommon();
			return true;
		}
		return false;
	}

	/// <summary>
	/// A failed device query still starts the screen; m_nBarcodeInputType stays 0, so the Scan
	/// confirm button falls through to the unknown-device dialog.
	/// </summary>
	public bool callbackGetDeviceModelInfoError(Network.Message pMessage, Network.ErrorType error, Network.StatusCode status)
	{
		StartCommon();
		return false;
	}

	public void CallbackFirstGuidance()
	{
		StartT2MissionClear();
	}
	
	/// <summary>
	/// Each frame runs one of the two barcode paths and then the back-button check.
	/// </summary>
	public void Update()
	{
		if (m_bAndroidManualInput) {
			UpdateBarcodeAndroid();
		}else{
			UpdateBarcode();
		}
		Android_Core.Android_CheckBackToTopScene();
	}
	
	/// <summary>
	/// Handles a code typed into the manual window: takes the string from the window, asks the user
	/// to confirm the cost and then checks the code with the server.
	/// </summary>
	void UpdateBarcodeAndroid()
	{
		if (isFootBallerOver)
		{
			confirmFootballerOver();
			isFootBallerOver = false;
		}
		if (!this.barcodeRequest)
		{
			return;
		}
		this.barcodeRequest = false;
		// The type is fixed here, so the ENABLE_BARCODE_TYPE test below passes and the warning
		// branch is not taken on this path.
		string barcodeType = "EAN-13";
		string barcodeData = m_pBarcodeInputWindow.getBarcode();
		DebugTool.Log("get type=[" + barcodeType + "] data=[" + barcodeData + "] len=" + ((barcodeData != null) ? barcodeData.Length : 0));
		this.barcodeData = barcodeData;
		this.barcodeType = barcodeType;
		this.isEnableBarcodeType = (Array.IndexOf(this.ENABLE_BARCODE_TYPE, barcodeType) >= 0);
		this.debugBarcodeDataView.Text = barcodeData;
		this.debugBarcodeTypeView.Text = barcodeType;
		DialogManager dialogManager = DialogManager.Instance;
		if (!this.isEnableBarcodeType)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_WRONG_CODE"),
			                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
		}
		else
		{
			// The cost is formatted into the message; only a Yes answer (result 1) sends the
			// barcode check.
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_CREATE"), this.makeCost), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
			                              delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					new Network.MessageCheckBarcodeId(
						delegate(Network.Message message)
						{
							Network.MessageCheckBarcodeId messageCheckBarcodeId = (Network.MessageCheckBarcodeId)message;
							if (message.IsSuccess)
							{
								//バーコードは存在している？
								this.isExistCode = messageCheckBarcodeId.IsExist;
								this.isAward = messageCheckBarcodeId.IsAward;
								this.Award_footballer_id = messageCheckBarcodeId.Award_footballer_id;

								DebugTool.LogWarning("IsExist" + messageCheckBarcodeId.IsExist + " IsAward:" + messageCheckBarcodeId.IsAward);

								if (this.isExistCode)
								{
									//もし存在しているなら、そのままバーコード作成へ進める
									//注）バーコードがない場合は、チュートリアル等のガイドがある
									//isExistCodeはそのガイドかどうか判定する
									//この場合は、誰でも使えるバーコードなので入力作成へ進むのは
									//ここで分岐を入れて、誰かがバーコード作成或いは、バーコード作成済みになると出来ないように
									//している
									//ここで呼ばれる入力作成はあまり意味的に良くないので注意すること
									this.SendCreate(false);
								}
								else
								{
									// A new code: the footballer is generated from the code, the
									// screen moves to name input, and the effect is played with
									// isNewCode true, which hides its rarity.
									this.CreateFootballer(this.barcodeData, this.barcodeType);
									this.step = Step.Input;
									this.UpdateView();
									GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_PUSH_BUTTON_READ);

									this.PlayEffectGetFootballer(CallbackEffectGetFootballer, true);
								}
								return true;
							}
							else
							{
								// An invalid barcode is reported here and counted as handled; any
								// other failure returns false and is left to the network layer.
								if (messageCheckBarcodeId.IsInvalidBarcode)
								{
									dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_INPUT_INVALID_BARCODE_ERROR"),
									                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
									return true;
								}
							}
							return false;
						}, this.barcodeData, 1
						).Send();
				}
			});
		}
	}
	
	/// <summary>
	/// Handles a camera scan; it returns early while no request is pending, while the read is
	/// marked cancelled or while the scanner has not yet called back, and otherwise consumes the
	/// request once.
	/// </summary>
	void UpdateBarcode()
	{
		if (isFootBallerOver) {
			confirmFootballerOver ();
			isFootBallerOver = false;
		}
		if (!this.barcodeRequest) {
			return;
		}

		if ( isBacodeReadrCancel ) {
			return;
		}

		//実際にバーコード読取りが行われているかをチェックしスキップするためのmanual入力ウィンドウへの副作用を回避
		if (m_bIsExecuteScanBarcode == true) {
			return;
		}
		Sound.PlaySe(GameStateManager.DEFAULT_SE_SCREEN_CHANGE);
		this.barcodeRequest = false;
		//バーコード読取りに失敗していたら中断して画面タッチを有効にする
		if( m_bIsSuccessScanBarcode == false ){
			isBacodeReadrCancel = true;
			GuidanceManager.ResetMaskIfExec();
			GuidanceManager.StartGuidanceStateEasy();
			return;
		}else{
			//バーコード情報をデバッグ表示へセットする
			string barcodeType = "EAN-13";
			// Uses the code stored by the scanner callbacks, not a value from the scanner itself.
			string barcodeData = m_strScanBarcode;
			DebugTool.Log("get type=[" + barcodeType + "] data=[" + barcodeData + "] len=" + ((barcodeData != null) ? barcodeData.Length : 0));
			this.barcodeData = barcodeData;
			this.barcodeType = barcodeType;
			this.isEnableBarcodeType = (Array.IndexOf(this.ENABLE_BARCODE_TYPE, barcodeType) >= 0);
			this.debugBarcodeDataView.Text = barcodeData;
			this.debugBarcodeTypeView.Text = barcodeType;
			DialogManager dialogManager = DialogManager.Instance;
			if (!this.isEnableBarcodeType)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_WRONG_CODE"),
				                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
			}
			else
			{
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_CREATE"), this.makeCost), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
				                              delegate(Dialog dialog, int result)
				{
					if (result == 1)
					{
						// Same server check and branching as the manual path, but the scanner path
						// passes 0 as the last argument where the manual path passes 1, and it has
						// no invalid-barcode branch.
						new Network.MessageCheckBarcodeId(
							delegate(Network.Message message)
							{
								Network.MessageCheckBarcodeId messageCheckBarcodeId = (Network.MessageCheckBarcodeId)message;
								if (message.IsSuccess)
								{
									//バーコードは存在している？
									this.isExistCode = messageCheckBarcodeId.IsExist;
									this.isAward = messageCheckBarcodeId.IsAward;
									this.Award_footballer_id = messageCheckBarcodeId.Award_footballer_id;

									DebugTool.LogWarning("IsExist" + messageCheckBarcodeId.IsExist + " IsAward:" + messageCheckBarcodeId.IsAward);

									if (this.isExistCode)
									{
										//もし存在しているなら、そのままバーコード作成へ進める
										//注）バーコードがない場合は、チュートリアル等のガイドがある
										//isExistCodeはそのガイドかどうか判定する
										//この場合は、誰でも使えるバーコードなので入力作成へ進むのは
										//ここで分岐を入れて、誰かがバーコード作成或いは、バーコード作成済みになると出来ないように
										//している
										//ここで呼ばれる入力作成はあまり意味的に良くないので注意すること
										this.SendCreate(false);
									}
									else
									{
										this.CreateFootballer(this.barcodeData, this.barcodeType);
										this.step = Step.Input;
										this.UpdateView();
										GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_PUSH_BUTTON_READ);
										
										this.PlayEffectGetFootballer(CallbackEffectGetFootballer, true);
									}
									return true;
								}
								
								return false;
							}, this.barcodeData, 0
							).Send();
					}
				});
			}
		}
	}

	
	/// <summary>
	/// Maps the step to visible windows: Scan shows the explanation, the large message and the
	/// input button; Input shows the player, rename and middle windows; Create and SameFootballer
	/// show the player, small message and parameter windows.
	/// </summary>
	public void UpdateView()
	{
		// Each window has its child state set through DeactivateChildren before the window itself
		// is switched with SetActiveRecursively, always with the same condition.
		GameStateManager.DeactivateChildren(this.windowExplanation, this.step == Step.Scan);
		GameStateManager.DeactivateChildren(this.windowPlayer, this.step >= Step.Input);
		GameStateManager.DeactivateChildren(this.windowRename, this.step == Step.Input);
		GameStateManager.DeactivateChildren(this.windowInfomationBig, this.step == Step.Scan);
		GameStateManager.DeactivateChildren(this.windowInfomationMiddle, this.step == Step.Input);
		GameStateManager.DeactivateChildren(this.windowInfomationSmall, this.step >= Step.Create);
		GameStateManager.DeactivateChildren(this.windowParameter, this.step >= Step.Create);

		this.windowExplanation.SetActiveRecursively(this.step == Step.Scan);
		this.windowPlayer.SetActiveRecursively(this.step >= Step.Input);
		this.windowRename.SetActiveRecursively(this.step == Step.Input);
		this.windowInfomationBig.SetActiveRecursively(this.step == Step.Scan);
		this.windowInfomationMiddle.SetActiveRecursively(this.step == Step.Input);
		this.windowInfomationSmall.SetActiveRecursively(this.step >= Step.Create);
		this.windowParameter.SetActiveRecursively(this.step >= Step.Create);
		m_pBarcodeInputButton.gameObject.SetActive(this.step == Step.Scan);

		// Picks the message for the window that is now visible; during Input it also puts the
		// current name into the field, which is empty right after CreateFootballer.
		switch (this.step)
		{
		case Step.Scan:
			this.messageConfirmBig.Text = string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_SCAN"), this.makeCost);
			break;
		case Step.Input:
			this.fieldName.Text = this.createName;
			this.messageConfirmMiddle.Text = TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_NAME");
			break;
		case Step.Create:
			this.messageConfirmSmall.Text = TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_NEXT");
			break;
		case Step.SameFootballer:
			this.messageConfirmSmall.Text = TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_NEXT");
			break;
		}
		this.UpdateParam();
	}

	/// <summary>
	/// Fills the player panel for the current step: avatar, nationality and position icons from
	/// Input on; name, rarity, parameters and skills from Create on.
	/// </summary>
	void UpdateParam()
	{
		// Before Input createPosition may not be set yet, so the keeper check is forced to false
		// there.
		bool isKeeper = this.step >= Step.Input ? this.createPosition == FootballerPositionType.GK : false;
		if (this.step >= Step.Input)
		{
			this.viewAvatar.SetVisible(true);
			// The person data is applied first, then the keeper or field uniform and body texture,
			// and only then is the avatar generated and set to loop its select animation.
			this.viewAvatar.Infomation.SetInfomation(this.createPerson);
			UserData userData = GameStateManager.UserData.Value;
			if (isKeeper)
			{
				this.viewAvatar.Infomation.SetInfomation(userData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture());
			}
			else
			{
				this.viewAvatar.Infomation.SetInfomation(userData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture());
			}
			this.viewAvatar.Generate();
			this.viewAvatar.PlayAnimation(new AnimationId?(AnimationId.C_Select), UnityEngine.PlayMode.StopSameLayer);
			this.viewAvatar.GetAnimation().wrapMode = UnityEngine.WrapMode.Loop;
		}
		else
		{
			this.viewAvatar.SetVisible(false);
		}
		if (this.step >= Step.Create)
		{
			this.labelTitleName.SetVisible(true);
			this.labelParamName.SetVisible(true);
			this.labelParamName.Text = this.createName;
		}
		else
		{
			this.labelTitleName.SetVisible(false);
			this.labelParamName.SetVisible(false);
		}
		if (this.step >= Step.Input)
		{
			GameStateManager.DeactivateChildren(this.imageParamNationality.gameObject, true);
			this.imageParamNationality.gameObject.SetActiveRecursively(true);
			this.imageParamNationality.renderer.material.mainTexture = this.createNationality.LoadIcon();
		}
		else
		{
			GameStateManager.DeactivateChildren(this.imageParamNationality.gameObject, false);
			this.imageParamNationality.gameObject.SetActiveRecursively(false);
		}
		if (this.step >= Step.Input)
		{
			GameStateManager.DeactivateChildren(this.imageParamPosition.gameObject, true);
			this.imageParamPosition.gameObject.SetActiveRecursively(true);
			this.imageParamPosition.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(this.createPosition);
		}
		else
		{
			GameStateManager.DeactivateChildren(this.imageParamPosition.gameObject, false);
			this.imageParamPosition.gameObject.SetActiveRecursively(false);
		}
		// The rarity id is the star count; for example id 3 with five images activates images 0 to
		// 2 and hides 3 and 4, and before Create the count is 0, so every star is hidden.
		int num = (this.step >= Step.Create) ? this.createRarity.id : 0;
		// An id above the image count only logs an error; the loop still just lights every image.
		if (num > this.imageParamRarities.Length)
		{
			DebugTool.LogError("over rarity " + num + "/" + this.imageParamRarities.Length);
		}
		for (int i = 0; i < this.imageParamRarities.Length; i++)
		{
			GameStateManager.DeactivateChildren(this.imageParamRarities[i], i < num);
			this.imageParamRarities[i].SetActiveRecursively(i < num);
		}
		// Exactly one of the two parameter panels is shown from Create on, chosen by position;
		// before Create both are hidden.
		GameStateManager.DeactivateChildren(this.parentParamFieldPlayer, !isKeeper && this.step >= Step.Create);
		GameStateManager.DeactivateChildren(this.parentParamGoalKeeper, isKeeper && this.step >= Step.Create);
		this.parentParamFieldPlayer.SetActiveRecursively(!isKeeper && this.step >= Step.Create);
		this.parentParamGoalKeeper.SetActiveRecursively(isKeeper && this.step >= Step.Create);
		if (this.step >= Step.Create)
		{
			this.labelParamFieldKick.Text = this.createParam.kick.ToString();
			this.labelParamFieldHeading.Text = this.createParam.heading.ToString();
			this.labelParamFieldSpeed.Text = this.createParam.speed.ToString();
			this.labelParamFieldToughness.Text = this.createParam.toughness.ToString();
			this.labelParamFieldStamina.Text = this.createParam.stamina.ToString();
			this.labelParamFieldFinish.Text = this.createParam.finish.ToString();
			this.labelParamFieldAssist.Text = this.createParam.assist.ToString();
			this.labelParamFieldControl.Text = this.createParam.control.ToString();
			this.labelParamFieldDefense.Text = this.createParam.defense.ToString();
			this.labelParamFieldStrategy.Text = this.createParam.strategy.ToString();
			// The keeper labels reuse the shared toughness, stamina and defense values, and jump
			// and saving are set only for keepers in CreateFootballer.
			this.labelParamKeeperJump.Text = this.createParam.jump.ToString();
			this.labelParamKeeperToughness.Text = this.createParam.toughness.ToString();
			this.labelParamKeeperSaving.Text = this.createParam.saving.ToString();
			this.labelParamKeeperStamina.Text = this.createParam.stamina.ToString();
			this.labelParamKeeperDefense.Text = this.createParam.defense.ToString();
		}
		else
		{
			// Before Create every parameter label shows the same placeholder text.
			string text = TextDataManager.Change("C_COMMON_LABEL_VALUE_NON");
			this.labelParamFieldKick.Text = text;
			this.labelParamFieldHeading.Text = text;
			this.labelParamFieldSpeed.Text = text;
			this.labelParamFieldToughness.Text = text;
			this.labelParamFieldStamina.Text = text;
			this.labelParamFieldFinish.Text = text;
			this.labelParamFieldAssist.Text = text;
			this.labelParamFieldControl.Text = text;
			this.labelParamFieldDefense.Text = text;
			this.labelParamFieldStrategy.Text = text;
			this.labelParamKeeperJump.Text = text;
			this.labelParamKeeperToughness.Text = text;
			this.labelParamKeeperSaving.Text = text;
			this.labelParamKeeperStamina.Text = text;
			this.labelParamKeeperDefense.Text = text;
		}
		GameStateManager.DeactivateChildren(this.parentSkill, this.step >= Step.Create);
		this.parentSkill.SetActiveRecursively(this.step >= Step.Create);
		// A skill id of 0 or less shows an empty label; other ids are looked up in the skill
		// table. Freshly generated footballers have all ids at 0.
		for (int j = 0; j < this.createSkill.Length; j++)
		{
			string skillName;
			int skillId = this.createSkill[j];
			if (skillId > 0)
			{
				SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
				skillName = skillData.name;
			}
			else
			{
				skillName = string.Empty;
			}
			this.labelSkill[j].Text = skillName;
		}
	}

	/// <summary>
	/// True only for input type 2, the devices told to use manual entry.
	/// </summary>
	bool isBarcodeReadErrorDevice()
	{
		if( m_nBarcodeInputType == 2 ){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// True only for input type 1, the devices that launch the scanner without asking.
	/// </summary>
	bool isBarcodeReadSuccessDevice()
	{
		if( m_nBarcodeInputType == 1 ){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// The manual-input button runs the same cost and roster checks as the Scan confirm path, then
	/// opens the input window whatever the device type.
	/// </summary>
	public void OnButtonClickInput()
	{
		DebugTool.Log("OnButtonClickInput");
		DialogManager dialogManager = DialogManager.Instance;
		UserData userData = GameStateManager.UserData.Value;
		int ownedFootballerCount = GameStateManager.OwnedFootballerData.Value.Count;
		if (userData.game_point < this.makeCost)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_LACK_GAME_POINT"), 
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, 
				new Dialog.Callback( CallBackDialogLackGamePoint ));
		}
		else if (ownedFootballerCount == userData.max_footballer_cnt)
		{
			// The roster check uses equality, so only a roster exactly at the maximum leads to the
			// full-roster dialog on the next Update.
			isFootBallerOver = true;
		}else{
			m_pBarcodeInputWindow.OpendWindow( barcodeInputWindowCloseCallback );
		}
	}

	/// <summary>
	/// In the Scan step, checks points, roster space and device type before reading; in the other
	/// steps it goes straight to the shared handler.
	/// </summary>
	public void OnButtonClickConfirm()
	{
		DebugTool.Log("OnButtonClickConfirm");
		if (this.step == Step.Scan)
		{
			// Switches Update to the scanner path, so a stale manual flag cannot send the next
			// request to the input window.
			m_bAndroidManualInput = false;
			DialogManager dialogManager = DialogManager.Instance;
			UserData userData = GameStateManager.UserData.Value;
			int ownedFootballerCount = GameStateManager.OwnedFootballerData.Value.Count;
			if (userData.game_point < this.makeCost)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_LACK_GAME_POINT"), 
					SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, new Dialog.Callback( CallBackDialogLackGamePoint ));
			}
			else if (ownedFootballerCount == userData.max_footballer_cnt)
			{
				isFootBallerOver = true;
			}
			else if( isBarcodeReadErrorDevice() == true ){
				UnityEngine.Debug.Log ("Barcode read error.");
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_INPUT_BARCODE_READ_ERROR_DEVICE"),
				                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, barcodeReadErrorCallback);				
			}
			else if( isBarcodeReadSuccessDevice() == true ){
				OnButtonClickConfirm_Common();
			}
			else{
				UnityEngine.Debug.Log ("Barcode read success or unknown");
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_INPUT_BARCODE_READ_UNKNOWN_DEVICE"),
				                              SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, barcodeReadUnknownCallback);				
			}
		}else{
			OnButtonClickConfirm_Common();
		}
	}
	
	/// <summary>
	/// The dialog result is ignored; any way of closing the warning opens the manual window.
	/// </summary>
	void barcodeReadErrorCallback(Dialog _dialog, int _result)
	{
		m_pBarcodeInputWindow.OpendWindow( barcodeInputWindowCloseCallback );
	}

	/// <summary>
	/// Returns true only when every character is in the range '0' to '9'; like isBarcode, it
	/// accepts an empty string, which is why the caller checks the length first.
	/// </summary>
	bool isNumber(string strBarcode)
	{
		for( int i = 0; i < strBarcode.Length; i ++ ){
			if( '0' <= strBarcode[i] && strBarcode[i] <= '9' ){
			}else{
				return false;
			}
		}
		return true;
	}

	//manualボタンを選択した後のバーコード文字列生成Callback
	public void barcodeInputWindowCloseCallback( int _result )
	{
		// Result 1 means the window was confirmed; an empty entry or one with a non-digit gets its
		// own warning, and any other result counts as a cancel and restarts guidance.
		DebugTool.Log ("barcodeInputWindowCloseCallback resutl = " + _result.ToString());
		switch (_result) {
		case 1:
			string strBarcode = m_pBarcodeInputWindow.getBarcode();
			if( 0 < strBarcode.Length ){
				if (this.isNumber(strBarcode)) {
					//CODE-13のみ有効なのでそのままコールバックが来る前提で速度優先で生成
					m_bAndroidManualInput = true;
					// Both flags are needed: the manual flag sends Update to UpdateBarcodeAndroid,
					// and the request flag makes it read the window's code again on the next
					// frame.
					this.barcodeRequest = true;
				} else {
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog (TextDataManager.Change ("C_BARCODE_INPUT_INVALID_CODE_ERROR"),
					                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
				}
			}else{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog (TextDataManager.Change ("C_BARCODE_INPUT_INPUT_ERROR"),
				                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
			}
			break;
		default:
			GuidanceManager.ResetMaskIfExec();
			GuidanceManager.StartGuidanceStateEasy();
			break;
		}
	}

	void barcodeReadUnknownCallback(Dialog _dialog, int _result)
	{
		if( _result == 1 ){
			OnButtonClickConfirm_Common();
		}else{
			// After a No, the input button is brought forward only while guidance is running.
			if( GuidanceManager.IsExec() == true ){
				enableInputButton();
			}
		}
	}
	/// <summary>
	/// Gives the InputButton the ConfirmButton's layer and z depth so the guidance mask can
	/// highlight it; it does nothing unless both objects are found, and after the first success the
	/// static flag makes later calls return at once.
	/// </summary>
	void enableInputButton()
	{
		if (m_bEnableInputButton == true) {
			return;
		}
		UnityEngine.GameObject	confirmButton = UnityEngine.GameObject.Find("ConfirmButton");
		UnityEngine.GameObject	inputButton = UnityEngine.GameObject.Find("InputButton");
		if( confirmButton != null && inputButton != null ){
			
			inputButton.layer = confirmButton.layer;
			setLayerChild(inputButton, inputButton.layer);
			
			UnityEngine.Vector3	pos = inputButton.transform.position;
			pos.z = confirmButton.transform.position.z;
			inputButton.transform.position = pos;
			
			GuidanceManager.ResetMaskIfExec();
			GuidanceManager.MaskScreenIfExec ("InputButton", true);
			
			confirmButton.layer = inputButton.layer;
			setLayerChild(confirmButton, confirmButton.layer);
			
			UnityEngine.Vector3	pos2 = confirmButton.transform.position;
			pos2.z = inputButton.transform.position.z;
			confirmButton.transform.position = pos2;

			m_bEnableInputButton = true;
		}
	}
	/// <summary>
	/// Sets the layer on every descendant depth-first, not on objParent itself, which is why
	/// callers set the parent's layer before calling.
	/// </summary>
	void setLayerChild(UnityEngine.GameObject objParent, int nLayer)
	{
		if (objParent != null) {
			for( int i = 0 ; i < objParent.transform.childCount ; i ++ ){
				UnityEngine.Transform	trans = objParent.transform.GetChild(i);
				if( trans != null ){
					setLayerChild(trans.gameObject, nLayer);
					trans.gameObject.layer = nLayer;
				}
			}
		}
	}

	/// <summary>
	/// Shared confirm handling per step: Scan launches the camera, Input validates and submits the
	/// name, and Create or SameFootballer start the next scan.
	/// </summary>
	private void OnButtonClickConfirm_Common()
	{
		switch (this.step)
		{
		case Step.Scan:
			// A new scan clears the cancel flag left by a failed read, so UpdateBarcode can accept
			// requests again.
			isBacodeReadrCancel = false;
			UserData userData = GameStateManager.UserData.Value;
			if (userData.game_point < this.makeCost)
			{
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_LACK_GAME_POINT"),
				                                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, 
				                                       new Dialog.Callback( CallBackDialogLackGamePoint ));
				return;
			}
			int ownedFootballerCount = GameStateManager.OwnedFootballerData.Value.Count;
			UserData userData2 = GameStateManager.UserData.Value;
			if (userData2 == null)
			{
				return;
			}
			// The roster check uses equality, as in the other handlers, so only a roster exactly
			// at the maximum is refused.
			if (ownedFootballerCount == userData2.max_footballer_cnt)
			{
				this.isFootBallerOver = true;
			}
			else
			{
				Sound.PlaySe(GameStateManager.DEFAULT_SE_SCREEN_CHANGE);
				// The flags are set after launching: Update keeps the request pending until
				// onScannerMessage clears m_bIsExecuteScanBarcode, and the success flag starts
				// false so a missing result counts as a failed read.
				EasyCodeScanner.launchScanner(true,"Scanning...",-1,true);
				m_bIsExecuteScanBarcode = true;
				m_bIsSuccessScanBarcode = false;
				this.barcodeRequest = true;
			}
			break;
		case Step.Input:
		{
			// Any rejected name puts the guidance mask back on the name field.
			Dialog.Callback callbackFail = delegate(Dialog dlg, int result)
			{
				GuidanceManager.ResetMaskIfExec();
				GuidanceManager.MaskScreenIfExec("NameField", true);
			};
			// The field text is copied into createName before validation, so even a rejected name
			// replaces the stored one.
			this.createName = this.fieldName.Text;
			DialogManager dialogManager = DialogManager.Instance;
			if (string.IsNullOrEmpty(this.createName))
			{
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_NOTHING_NAME"),
				                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callbackFail);
				return;
			}
			if (!NgWordDataManager.IsValid(this.createName))
			{
				dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_WRONG_NAME"),
				                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callbackFail);
				return;
			}
			// The name is only sent after a final Yes; any other answer falls back to
			// callbackFail.
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_CONFIRM_NAME_FINAL_CHECK"), this.createName),
			                              SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
			                              delegate(Dialog dlg, int result)
			                              {
				if (result == 1)
				{
					this.SendCreate(true);
					return;
				}
				callbackFail(null, 0);
			});
			break;
		}
		case Step.Create:
		case Step.SameFootballer:
			// The screen returns to Scan first so UpdateView hides the result, then
			// OnButtonClickConfirm runs all Scan checks again and launches a new scan right away.
			this.step = Step.Scan;
			this.UpdateView();
			this.OnButtonClickConfirm();
			break;
		}
	}

	/// <summary>
	/// Cleans the typed name: it removes CR and LF, trims it and shortens it to the configured
	/// length with a warning; a name within the limit moves the guidance mask to the confirm
	/// button.
	/// </summary>
	public void OnFieldInputName()
	{
		DebugTool.Log("OnFieldInputName name=[" + this.fieldName.Text + "]");
		this.fieldName.Text = this.fieldName.Text.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();
		int parameter = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LENGTH_FOOTBALLER_NAME").intValue;
		if (this.fieldName.Text.Length > parameter)
		{
			// Example: with a limit of 8, "ABCDEFG XY" is cut to "ABCDEFG " and the Trim leaves
			// "ABCDEFG", so the result can be shorter than the limit.
			this.fieldName.Text = this.fieldName.Text.Substring(0, parameter).Trim();
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_NAME_OVER_LENGTH"), parameter),
			                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
		}
		else
		{
			GuidanceManager.ResetMaskIfExec();
			GuidanceManager.MaskScreenIfExec("ConfirmButton", true);
		}
	}
	
	/// <summary>
	/// Registers the footballer with the server; create=true sends the full generated footballer
	/// and no barcode string, create=false sends only the barcode, and the reply handler updates
	/// local data and the screen.
	/// </summary>
	void SendCreate(bool create)
	{
		string barcodeData;
		BarcodeFootballerData createBarcodeFootballer;
		if (create)
		{
			int parameter = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("BAR_CODE_PLAYER_SELL_GAME_POINT").intValue;
			// Builds the record from the create* fields; the sell price comes from a game
			// constant, and skill slots 0 to 2 are wrapped as nullable ints.
			createBarcodeFootballer = new BarcodeFootballerData(0L, this.barcodeData, 0, 1, 1, (long)parameter, 1, createPerson, this.createRarity.id, this.createPosition, this.createNationality.id, this.createName, new int?(this.createParam.kick), new int?(this.createParam.heading), new int?(this.createParam.speed), new int?(this.createParam.toughness), new int?(this.createParam.finish), new int?(this.createParam.assist), new int?(this.createParam.control), new int?(this.createParam.defense), new int?(this.createParam.strategy), new int?(this.createParam.stamina), this.createParam.jump, this.createParam.saving, new int?(this.createSkill[0]), new int?(this.createSkill[1]), new int?(this.createSkill[2]));
			barcodeData = null;
		}
		else
		{
			barcodeData = this.barcodeData;
			createBarcodeFootballer = null;
		}
		new Network.MessageCreateBarcodeFootballer(delegate(Network.Message message)
		                                           {
			DialogManager dialogManager = DialogManager.Instance;
			Network.MessageCreateBarcodeFootballer messageCreateBarcodeFootballer = (Network.MessageCreateBarcodeFootballer)message;
			if (message.IsSuccess)
			{
				BarcodeFootballerData barcodeFootballer = messageCreateBarcodeFootballer.BarcodeFootballer;
				if (barcodeFootballer != null)
				{
					// A reply may carry no barcode footballer; the owned footballer is stored in
					// every successful case and prepared with SetupMyTeam first.
					GameStateManager.BarcodeFootballerData.Value.Add(barcodeFootballer.id, barcodeFootballer);
				}
				OwnedFootballerData ownedFootballerData = messageCreateBarcodeFootballer.OwnedFootballer;
				ownedFootballerData.SetupMyTeam();
				GameStateManager.OwnedFootballerData.Value.Add(ownedFootballerData.id, ownedFootballerData);
				// The local tutorial2 object is refreshed from the reply and put back after
				// UpdateData, so the user data keeps the same instance instead of the one from the
				// reply.
				Tutorial2State tutorial = GameStateManager.UserData.Value.tutorial2;
				tutorial.CopyFrom(messageCreateBarcodeFootballer.UserData.tutorial2);
				GameStateManager.UserData.UpdateData(messageCreateBarcodeFootballer.UserData);
				GameStateManager.UserData.Value.tutorial2 = tutorial;
				// The team data is converted with ParamToWork(false) before it replaces the stored
				// team data.
				messageCreateBarcodeFootballer.TeamData.ParamToWork(false);
				GameStateManager.TeamData.UpdateData(messageCreateBarcodeFootballer.TeamData);
				bool flag = false;
				// When the server reports IsCreated false, the screen shows the owned footballer
				// it returned rather than the locally generated one; for a new code this also
				// queues the already-registered warning.
				if (!messageCreateBarcodeFootballer.IsCreated)
				{
					this.SetFootballerToWork(ownedFootballerData);
					if (!this.isExistCode)
					{
						flag = true;
					}
				}
				this.step = Step.Create;
				this.UpdateView();
				// A known code has not shown the acquisition effect yet, so it plays now with
				// isNewCode false, which includes the rarity; a new code played it before naming.
				if (this.isExistCode)
				{
					GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_PUSH_BUTTON_READ);
					this.PlayEffectGetFootballer(CallbackEffectGetFootballer, false);
				}
				else
				{
					// The shared follow-up either ends the input guidance step or, without
					// guidance, runs the tutorial clear check; it runs after the warning when
					// there is one, or at once otherwise.
					Dialog.Callback callback = delegate(Dialog dialog, int res)
					{
						if (GuidanceManager.IsExec())
						{
							GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT);
						}
						else
						{
							this.StartT2MissionClear();
						}
					};
					if (flag)
					{
						dialogManager.CallAppliDialog(TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_AFTER_REGISTERED"),
						                              SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callback);
					}
					else
					{
						callback(null, 0);
					}
				}
				return true;
			}
			// Each failure dialog below ends the guidance with BARCODE_FINISH when it is closed.
			Dialog.Callback callbackFinish = delegate(Dialog dialog, int result)
			{
				GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_FINISH);
			};
			string message2 = null;
			// For a duplicate, the existing owned footballer is shown if it is loaded. If it is
			// missing, the screen goes back to Scan.
			if (messageCreateBarcodeFootballer.IsHasSameBarcodeFootballer)
			{
				message2 = TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_SAME_FOOTBALLER");
				dialogManager.CallAppliDialog(message2, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callbackFinish);
				OwnedFootballerData footballer;
				long sameFootballerId = messageCreateBarcodeFootballer.SameFootballerId;
				if (GameStateManager.OwnedFootballerData.Value.ContainsKey(sameFootballerId))
				{
					footballer = GameStateManager.OwnedFootballerData.Value[sameFootballerId];
				}
				else
				{
					DebugTool.LogWarning("not found SameFootballerId=" + sameFootballerId);
					footballer = null;
				}
				if (footballer != null)
				{
					this.SetFootballerToWork(footballer);
					this.step = Step.SameFootballer;
				}
				else
				{
					this.step = Step.Scan;
				}
				this.UpdateView();
				return true;
			}
			// Only the first matching error is used, checked in this order: full roster, not
			// enough points, unsupported characters.
			if (messageCreateBarcodeFootballer.IsTooManyUserFootballers)
			{
				message2 = TextDataManager.Change("C_BARCODE_MESSAGE_FULL_MEMBER");
			}
			else if (messageCreateBarcodeFootballer.IsNotEnoughGamePoint)
			{
				message2 = TextDataManager.Change("C_BARCODE_MESSAGE_ERROR_LACK_GAME_POINT");
			}
			else if (messageCreateBarcodeFootballer.IsNotSupportedCharacter)
			{
				message2 = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
			}
			if (message2 != null)
			{
				dialogManager.CallAppliDialog(message2, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callbackFinish);
				// An unsupported-character error clears the name and stays in Input so the user
				// can type again; the other errors return to Scan.
				if (messageCreateBarcodeFootballer.IsNotSupportedCharacter)
				{
					BarcodeScene barcodeScene = this;
					string text = string.Empty;
					this.fieldName.Text = text;
					barcodeScene.createName = text;
				}
				else
				{
					this.step = Step.Scan;
				}
				this.UpdateView();
				return true;
			}
			// An unrecognized failure is left unhandled by returning false.
			return false;
		}, barcodeData, this.isAward, createBarcodeFootballer, null
		                                           ).Send();
	}
	
	/// <summary>
	/// Copies an owned footballer's name, nationality, rarity, position, parameters and person into
	/// the create* fields for display; createSkill is left as it is.
	/// </summary>
	void SetFootballerToWork(OwnedFootballerData owned)
	{
		CommonFootballerData commonData = owned.commonData;
		this.createName = commonData.name;
		this.createNationality = commonData.nationalityData;
		this.createRarity = commonData.rarityData;
		this.createPosition = commonData.position_id;
		this.createParam = new DynamicFootballerData(owned);
		this.createPerson = commonData.person;
	}

	public void SetAvaterCamRectForIPad(){
	}

	/// <summary>
	/// Starts the acquisition effect for the current footballer; the caller's callback must destroy
	/// the effect object when it finishes.
	/// </summary>
	void PlayEffectGetFootballer(PlayerGetScene.Callback callback, bool isNewCode)
	{
		UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(prefabEffectGetFootballer) as UnityEngine.GameObject;
		PlayerGetScene component = obj.GetComponent<PlayerGetScene>();
		// Award cards clear the face id and use the bonus footballer's face only if that
		// footballer is found, so the effect shows either that face or face id 0.
		if (this.isAward)
		{
			this.viewAvatar.Infomation.face_all_id = 0;
			if (this.Award_footballer_id != 0)
			{
				PcFootballerData footballer = PcFootballerDataManager.GetPcFootBaller(this.Award_footballer_id);
				if (footballer != null)
				{
					this.viewAvatar.Infomation.face_all_id = footballer.face_all_id;
				}
			}
		}
		// New codes pass rarity 0 to the effect; known codes pass their real rarity id.
		CommonFootballerData resultCreateFootballer = new CommonFootballerData(isNewCode ? 0 : this.createRarity.id, this.createPosition, this.createNationality.id, this.createName, this.viewAvatar.Infomation.GetPersonAvatarInfomation());
		UniformAvatarInfomation resultCreateUniform = this.viewAvatar.Infomation.GetUniformAvatarInfomation();
		UnityEngine.Texture[] texture = null;
		if (this.createPosition != FootballerPositionType.GK)
		{
			texture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
		}
		else
		{
			texture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
		}

		component.StartAction(resultCreateFootballer, resultCreateUniform, texture, callback);
	}
	
	/// <summary>
	/// Destroys the effect, then either ends the matching guidance state chosen by isExistCode or,
	/// without guidance, runs the tutorial clear check.
	/// </summary>
	void CallbackEffectGetFootballer(PlayerGetScene scene, int result)
	{
		UnityEngine.Object.Destroy(scene.gameObject);
		if (GuidanceManager.IsExec())
		{
			GuidanceState state = this.isExistCode ? GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT : GuidanceState.BARCODE_EXIST_FOOTBALLER_EFFECT;
			GuidanceManager.EndGuidanceStateEasy(state);
		}
		else
		{
			StartT2MissionClear();
		}
	}
	
	/// <summary>
	/// Builds a footballer from a barcode alone: the code becomes a seed, and one System.Random
	/// stream draws keeper chance, nationality, rarity, face parts and parameters, so the same code
	/// and tables always give the same footballer.
	/// </summary>
	void CreateFootballer(string bcdata, string bctype)
	{
		int seed;
		if (bctype == "CODE-128")
		{
			// For CODE-128 the text is read in blocks of four characters, each shifted by 0, 8, 16
			// and 24 bits; for example "AB" gives 65 + (66 << 8) = 16961. Overflow wraps in the
			// default unchecked context.
			seed = 0;
			for (int i = 0; i < bcdata.Length; i += 4)
			{
				int local = 0;
				for (int j = 0; j < 4; j++)
				{
					int index = i + j;
					if (index >= bcdata.Length)
					{
						break;
					}
					int v = (int)bcdata[index] << j * 8;
					local += v;
				}
				seed += local;
			}
		}
		else
		{
			// Other types are parsed as a decimal number and cast to int, which keeps only the low
			// 32 bits; for example "12345" gives seed 12345. Text that is not a number makes
			// long.Parse throw.
			seed = (int)long.Parse(bcdata);
		}
		// The draw order below fixes the result: adding, removing or reordering any rand call
		// changes the footballer every code produces.
		System.Random rand = new System.Random(seed);
		int createPercentKeeper = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("BAR_CODE_CREATE_PERCENT_KEEPER").intValue;
		// Next(100) gives 0 to 99, so a constant of 10 makes roughly one footballer in ten a
		// keeper.
		bool isKeeper = rand.Next(100) < createPercentKeeper;
		NationalityData createNationality = DataBase.ManagerBase<NationalityDataManager, NationalityData>.Instance.GetRandom(rand);
		RarityData createRarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Instance.GetRandom(rand);
		PersonAvatarInfomation createPerson = new PersonAvatarInfomation();
		BarcodePartsData[] list = null;
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Skin);
		createPerson.skin_id = 0;
		// An empty parts list leaves the id at 0 and draws no number, which shifts every later
		// draw.
		if (list.Length > 0)
		{
			createPerson.skin_id = list[rand.Next(0, list.Length)].parts_id;
		}
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Hair);
		createPerson.hair_shape_id = 0;
		if (list.Length > 0)
		{
			createPerson.hair_shape_id = list[rand.Next(0, list.Length)].parts_id;
		}
		createPerson.hair_color_id = 0;
		// The hair texture always follows the hair shape, and the hair color is always 0.
		createPerson.hair_texture_id = createPerson.hair_shape_id;
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Face);
		createPerson.face_shape_id = 0;
		if (list.Length > 0)
		{
			createPerson.face_shape_id = list[rand.Next(0, list.Length)].parts_id;
		}
		// The nose is drawn from 0 up to NOSE_MESH_KIND - 1 and does not use the parts table.
		createPerson.nose_shape_id = rand.Next(0, AvatarDefine.NOSE_MESH_KIND);
		list =BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Wrinkle);
		createPerson.wrinkle_id = 0;
		if (list.Length > 0)
		{
			createPerson.wrinkle_id = list[rand.Next(0, list.Length)].parts_id;
		}
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eye);
		createPerson.eye_id = 0;
		if (list.Length > 0)
		{
			createPerson.eye_id = list[rand.Next(0, list.Length)].parts_id;
		}
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eyebrow);
		createPerson.eyebrow_id = 0;
		if (list.Length > 0)
		{
			createPerson.eyebrow_id = list[rand.Next(0, list.Length)].parts_id;
		}
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Mouth);
		createPerson.mouth_id = 0;
		if (list.Length > 0)
		{
			createPerson.mouth_id = list[rand.Next(0, list.Length)].parts_id;
		}
		list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Bread);
		createPerson.beard_id = 0;
		if (list.Length > 0)
		{
			createPerson.beard_id = list[rand.Next(0, list.Length)].parts_id;
		}
		int min = createRarity.parameter_min_value;
		// Next's upper bound is exclusive, so 1 is added; for a rarity range of 40 to 60 each
		// value falls between 40 and 60 inclusive.
		int max = createRarity.parameter_max_value + 1;
		DynamicFootballerData createParam = new DynamicFootballerData();
		FootballerPositionType createPosition;
		if (!isKeeper)
		{
			createParam.kick = rand.Next(min, max);
			createParam.heading = rand.Next(min, max);
			createParam.speed = rand.Next(min, max);
			createParam.toughness = rand.Next(min, max);
			createParam.finish = rand.Next(min, max);
			createParam.assist = rand.Next(min, max);
			createParam.control = rand.Next(min, max);
			createParam.defense = rand.Next(min, max);
			createParam.strategy = rand.Next(min, max);
			createParam.stamina = rand.Next(min, max);
			// The position goes to a strict maximum among finish, control and defense; any tie for
			// the highest value falls to MF. For example finish 55, control 55, defense 30 gives
			// MF.
			if (createParam.finish > createParam.control && createParam.finish > createParam.defense)
			{
				createPosition = FootballerPositionType.FW;
			}
			else if (createParam.control > createParam.finish && createParam.control > createParam.defense)
			{
				createPosition = FootballerPositionType.MF;
			}
			else if (createParam.defense > createParam.finish && createParam.defense > createParam.control)
			{
				createPosition = FootballerPositionType.DF;
			}
			else
			{
				createPosition = FootballerPositionType.MF;
			}
		}
		else
		{
			// Keepers draw only toughness, defense, stamina, jump and saving, in that order; their
			// other parameters keep their defaults.
			createParam.toughness = rand.Next(min, max);
			createParam.defense = rand.Next(min, max);
			createParam.stamina = rand.Next(min, max);
			createParam.jump = rand.Next(min, max);
			createParam.saving = rand.Next(min, max);
			createPosition = FootballerPositionType.GK;
		}
		// Generated footballers start with every skill slot at 0, which UpdateParam shows as empty
		// labels.
		int[] createSkill = new int[CommonFootballerData.SKILL_COUNT];
		for (int k = 0; k < createSkill.Length; k++)
		{
			createSkill[k] = 0;
		}
		// The name starts empty, and UpdateView puts it into the field when the step becomes
		// Input.
		this.createName = string.Empty;
		this.createNationality = createNationality;
		this.createRarity = createRarity;
		this.createPerson = createPerson;
		this.createParam = createParam;
		this.createSkill = createSkill;
		this.createPosition = createPosition;
		DebugTool.Log("===== create footballer =====");
		DebugTool.Log("bctype=[" + bctype + "]");
		DebugTool.Log("bcdata=[" + bcdata + "]");
		DebugTool.Log("seed=" + seed);
		DebugTool.Log("isGk=" + isKeeper);
		DebugTool.Log("nationality=" + this.createNationality);
		DebugTool.Log("rarity=" + this.createRarity);
		DebugTool.Log("person=" + this.createPerson);
		DebugTool.Log("param=" + this.createParam);
		DebugTool.Log("skill=" + this.createSkill);
		DebugTool.Log("position=" + this.createPosition);
		DebugTool.Log("=============== =====");
	}

	/// <summary>
	/// Plays the tutorial clear effect when progress is 1 and the clear check passes: it loads the
	/// prefab, finds its Tutorial2Scene and starts the clear action with the current clear bits.
	/// </summary>
	void StartT2MissionClear() {
		UserData userData = GameStateManager.UserData.Value;
		// progress=1のときに1以上のビットが立っていればクリア
		if( userData != null &&
			userData.tutorial2.progress == 1 &&
			userData.tutorial2.IsClear() )
		{
			UnityEngine.Object objectPrefabT2scene = UnityEngine.Resources.Load(Tutorial2Scene.PREFAB_PATH);
			UnityEngine.Object.Instantiate(objectPrefabT2scene);

			objectT2scene = UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if(objectT2scene != null){
				objectT2scene.StartClearActionWithClearBits(
					userData.tutorial2.clear_status,
					CallbackTutorial2,
					false);
				// クリア表示が終わったらクリア状態のリセットをする
				userData.tutorial2.InitializeClearStatus();
			}
		}
	}

	/// <summary>
	/// Destroys the tutorial effect once and frees unused assets; a second call does nothing
	/// because the field is set to null.
	/// </summary>
	void CallbackTutorial2(int _result) {
		if(objectT2scene != null){
			UnityEngine.Object.Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			UnityEngine.Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Asks whether to go to the player list when the roster is full; No ends the guidance if it is
	/// running.
	/// </summary>
	void confirmFootballerOver()
	{
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_BARCODE_MESSAGE_FULL_MEMBER"), this.makeCost),
		                              SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
		                              delegate(Dialog dialog, int result)
		                              {
			if (result == 1)
			{
				GameStateManager.GotoScene(GameScene.PlayerList, false);
			}
			else if (GuidanceManager.IsExec()){
				GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_FINISH);
			}			});
	}

	/// <summary>
	/// The lack-of-points dialog only ends the guidance when it is running; the screen stays in its
	/// current step.
	/// </summary>
	void CallBackDialogLackGamePoint( Dialog _dialog, int _result )
	{
		if (GuidanceManager.IsExec())
		{
			GuidanceManager.EndGuidanceStateEasy(GuidanceState.BARCODE_FINISH);
		}
	}
}
