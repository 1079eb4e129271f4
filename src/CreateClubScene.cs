/*
 * Runs the club-creation scene, where the user types a club name and picks an area and hometown;
 * picking a hometown also fills in a generated name. Deciding on the name panel validates the
 * input, takes the first uniform set and first emblem as presets, and sends the sign-up at once.
 * The uniform, emblem and confirm panel handlers lead to the same CallBackConfirmDialog. A
 * successful sign-up stores the returned user data and requests the user record, and when that
 * succeeds the CREATECLUB tutorial step ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class CreateClubScene : MonoBehaviour {
	
	public UIPanelManager panelManager;
	
	// PanelName
	public TextField nameInputField;
	public Choice areaChoice;
	public Choice townChoice;
	
	private string clubName = string.Empty;
	/// <summary>
	/// Last name generated from a hometown; deciding while the name still equals it asks for
	/// confirmation first.
	/// </summary>
	private string clubNameAuto = string.Empty;
	/// <summary>
	/// Suffix type of the last generated name, used to alternate when the random type roll gives 0.
	/// </summary>
	private ClubNameData.TYPE old_Type = ClubNameData.TYPE.HEAD;
	// PanelUniform
	public PlayerAvatar.AvatarController confirmViewAvatar;
	
	// 選択結果
	private static readonly int PRESET_EMBLEM_INDEX = 0;
	private int emblemId;
	
	private int hometownId;
	private int areaId;
	private int uniformId;
	
	// PanelName
	public Label confirmTeamView;
	public Label confirmAreaView;
	public Label confirmTownView;
	
	public CC_UniformViewList uniformviewList;

	public CoverFlowList emblemCoverFlowList;
	private int emblemSelectIndex;
	private bool setupEmblemFlag = false;
	
	public GameObject confirmEmblem;
	
	public GameObject pNameArrowIcon;
	public GameObject pConfirmArrowIcon;
	public GameObject pConfirmOkIcon;
	
	public void Awake() {
		DebugTool.Log("CreateClubScene#Awake");
		GameStateManager.SetUseFullScreen(true);
		// Uniform-set and club-name master data are loaded only when empty, before Start and the
		// handlers read them.
		if(DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Count == 0){
			DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Instance.Load();
		}
		
		if(ClubNameDataManager.Count == 0){
			ClubNameDataManager.Instance.Load();
		}
		
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	public void Start () {
	// PanelName
		nameInputField.Text = clubName;
		
		// hometownId is still 0 here, so the area choice opens on its prompt row with data 0.
		if(hometownId == 0) {
			areaId = 0;
		} else {
			areaId = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(hometownId).area_id;
		}
		
		areaChoice.SetupList();
		areaChoice.SetSelectedItemWithData(areaId);
		// UpdateTownList rebuilds the towns and clears hometownId but returns the old value.
		// Assigning that value back here restores it, so the town choice selects it.
		hometownId = UpdateTownList();
		townChoice.SetSelectedItemWithData(hometownId);
		
		pNameArrowIcon.SetActive(false);

	}
	
	// Update is called once per frame
	public void Update () {
	}

	public void OnButtonClickPanelNameDecide () {
	
		DialogManager dlgManager = DialogManager.Instance;
		// Checks run in order, and each failure shows a warning and stops: empty name, a name
		// NgWordDataManager rejects, then no hometown (id 0). A name left exactly as generated
		// asks Yes/No and continues only on result 1.
		if (string.IsNullOrEmpty (clubName)) {
			dlgManager.CallAppliDialog (TextDataManager.Change ("C_CREATECLUB_MESSAGE_ERROR_NOTHING_CLUBNAME"),
			                            SystemDialog.AppearanceType.Warning,
			                            SystemDialog.ButtonType.Ok,
			                            null);
			return;
		}
		
		if (!NgWordDataManager.IsValid (clubName)) {
			dlgManager.CallAppliDialog (TextDataManager.Change ("C_CREATECLUB_MESSAGE_ERROR_WRONG_CLUBNAME"),
			                            SystemDialog.AppearanceType.Warning,
			                            SystemDialog.ButtonType.Ok,
			                            null);
			return;
		}
		
		if(hometownId == 0) {
			dlgManager.CallAppliDialog (TextDataManager.Change ("C_CREATECLUB_MESSAGE_ERROR_NOTHING_HOMETOWN"),
			                            SystemDialog.AppearanceType.Warning,
			                            SystemDialog.ButtonType.Ok,
			                            null);
			return;
		}
		
		if(clubName.CompareTo(clubNameAuto)==0) {
			dlgManager.CallAppliDialog(TextDataManager.Change ("C_CREATECLUB_MESSAGE_WARNING_UNCHANGED")
				                                     ,SystemDialog.AppearanceType.Confirm,
				                                     SystemDialog.ButtonType.YesNo,
				                                     delegate(Dialog dlg, int result) {
				if(result == 1) {
					ShowUniformList();
				}
			});
			return;
		}
		ShowUniformList();
	}

	/// <summary>
	/// Takes the preset uniform and emblem, then signs up at once by passing result 1 to the
	/// confirm callback. No uniform, emblem or confirm panel is shown on this path.
	/// </summary>
	private void ShowUniformList() {
		SkipUniformAndEmblemSelect();
		CallBackConfirmDialog(null, 1);
	}
	
	private void SkipUniformAndEmblemSelect() {
		uniformId = uniformviewList.GetPresetUniformId();
		emblemId = GetPresetEmblemId();
	}
	
	/// <summary>
	/// Brings in the confirm panel, fills it, and hides its arrow and OK icons.
	/// </summary>
	private void SetupPanelConfirmAtShortTutorial() {
		panelManager.BringIn("PanelConfirm");
		SetupPanelConfirm();
		pConfirmArrowIcon.SetActive(false);
		pConfirmOkIcon.SetActive(false);
	}
	
	/// <summary>
	/// Returns the id of the first emblem offered for club creation; throws when that list is
	/// empty.
	/// </summary>
	public int GetPresetEmblemId() {
		EmblemData[] dataList = EmblemDataManager.MakeListForCreateClub();
		if(dataList.Length == 0) {
			throw new System.Exception("emblemsのマスターデータにデータがありません");
		}
		return dataList[PRESET_EMBLEM_INDEX].id;
	}
	
	
	private void CallbackUniformAndEmblemSupplement() {
		CallBackConfirmDialog(null, 1);
	}
	
	public void OnButtonClickPanelNameBack () {
	}
	
	public void OnFieldInputPanelName () {
		// Line breaks are removed and the text is trimmed before it is measured against
		// LENGTH_CLUB_NAME.
		nameInputField.Text = nameInputField.Text.Replace("\r", string.Empty).Replace ("\n", string.Empty).Trim ();
		int club_name_length = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("LENGTH_CLUB_NAME").intValue;
		if (nameInputField.Text.Length > club_name_length) {
			// Keeps the first club_name_length characters and trims again, since the cut may end
			// on a space. For example, a limit of 10 turns "Riverside FC United" into "Riverside "
			// and then "Riverside". The field is rewritten and a warning states the limit.
			clubName = nameInputField.Text.Substring (0, club_name_length).Trim ();
			nameInputField.Text = clubName;
			nameInputField.Update ();
			
			DialogManager dlgManager = DialogManager.Instance;
			dlgManager.CallAppliDialog (string.Format (TextDataManager.Change ("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), club_name_length),
			                            SystemDialog.AppearanceType.Warning,
			                            SystemDialog.ButtonType.Ok,
			                            null);
		} else {
			clubName = nameInputField.Text;
		}
	}
	
	public void OnChoicePanelNameArea () {
		// Item data is the area id, 0 for the prompt row. UpdateTownList's return value is
		// ignored, so an earlier hometown choice is cleared.
		areaId = (int)areaChoice.list.SelectedItem.Data;
		UpdateTownList();
	}
	
	public void OnChoicePanelNameTown () {
		// Data 0 is the prompt row and leaves the name untouched.
		hometownId = (int)townChoice.list.SelectedItem.Data;
		
		if (hometownId != 0) {
			string name = DataBase.ManagerBase<HometownDataManager, HometownData>.Get (hometownId).name;
			// Random.Range with ints gives 0, 1 or 2. A roll of 0 becomes CENTER after HEAD and
			// HEAD otherwise, so two 0 rolls in a row give CENTER, then HEAD.
			ClubNameData.TYPE clubName_type = (ClubNameData.TYPE)UnityEngine.Random.Range (0, 3);
			if (clubName_type == 0) { // "0" is not assigned.
				clubName_type = (old_Type == ClubNameData.TYPE.HEAD) ? ClubNameData.TYPE.CENTER : ClubNameData.TYPE.HEAD;
			}
			ClubNameData[] clubName_array = ClubNameDataManager.GetData (clubName_type);
			
			if (clubName_array != null && clubName_array.Length > 0) {
				int rnd = UnityEngine.Random.Range (0, clubName_array.Length);
				if (rnd >= clubName_array.Length) {
					rnd = 0;
				}
				// The generated name is the hometown name followed by a random suffix of that
				// type. If no suffix of that type exists, the name is unchanged, but old_Type is
				// still updated.
				name = string.Concat (name, clubName_array [rnd].name);
				
				clubName = name;
				nameInputField.Text = clubName;
				
				// Remembered so that OnButtonClickPanelNameDecide can tell whether the user edited
				// the generated name.
				clubNameAuto = clubName;
			}
			old_Type = clubName_type;
		}
	}
	
	
	/// <summary>
	/// Points the town generator at areaId and refreshes the choice, then clears hometownId and
	/// returns its previous value.
	/// </summary>
	private int UpdateTownList() {
		CreateClubTownListGenerator townList = townChoice.list.GetComponent<CreateClubTownListGenerator>();
		townList.SetArea (areaId);
		townChoice.UpdateButton();
		int temphometownId = hometownId;
		hometownId = 0;
		return temphometownId;
	}
	
	
	public void OnButtonClickPanelUniformDecide () {
		// Gets the data id of the centred uniform set, or -1 when none is centred; only a positive
		// id moves on.
		uniformId = uniformviewList.GetSlectUniformIndex();
		
		if(uniformId > 0) {
			panelManager.MoveForward();
			// The emblem cover flow is filled only on the first visit.
			SetupPanelEmblem();
		} else {
			DialogManager dlgManager = DialogManager.Instance;
			                     
			dlgManager.CallAppliDialog(TextDataManager.Change ("C_CREATECLUB_MESSAGE_WARNING_SELECT_UNIFORM")
			                         ,SystemDialog.AppearanceType.Warning,
			                         SystemDialog.ButtonType.Ok,
			                         null);
		}		
	}
	
	public void OnButtonClickPanelUniformBack () {
		panelManager.MoveBack();
		pNameArrowIcon.SetActive(false);
	}
	
	public void OnButtonClickPanelEmblemDecide () {
		// Starts at -1 and takes the selected entry's id. The cover flow was filled from the same
		// MakeListForCreateClub list, so the index maps straight to it.
		emblemId = -1;
		if( emblemCoverFlowList.SelectIndex >= 0 ){	
			EmblemData[] emblemDataList = EmblemDataManager.MakeListForCreateClub();
			emblemSelectIndex = emblemCoverFlowList.SelectIndex;
			emblemId = emblemDataList[emblemSelectIndex].id;
		}
		
		if(emblemId != 0) {
			panelManager.MoveForward();
			emblemCoverFlowList.Reset();
			SetupPanelConfirm();
		} else {
			DialogManager dlgManager = DialogManager.Instance;
			                     
			dlgManager.CallAppliDialog(TextDataManager.Change ("C_CREATECLUB_MESSAGE_WARNING_SELECT_EMBLEM"),
			                         SystemDialog.AppearanceType.Warning,
			                         SystemDialog.ButtonType.Ok,
			                         null);
		}
	}
	
	public void OnButtonClickPanelEmblemBack () {
		panelManager.MoveBack();
		// Replays the uniform avatars' animations and keeps the centred one active; the avatars
		// are not rebuilt.
		uniformviewList.SetupUniformViewList();
	}
	
	public void OnButtonClickPanelEmblemSelect() {
		
		DebugTool.Log ("OnButtonClickPanelEmblemSelect");
		EmblemData[] emblemDataList = EmblemDataManager.MakeListForCreateClub();
		emblemSelectIndex = emblemCoverFlowList.SelectIndex;
		
		emblemId = emblemDataList[emblemSelectIndex].id;
	}
	
	private void SetupPanelEmblem() {
		// Items are built once per scene and reused on later visits. Each item is a Hashtable of
		// Image (texture path plus icon), Name, Id, Type and SetItemID, and the last
		// emblemSelectIndex (0 at first) is reselected.
		if( !setupEmblemFlag ){
			emblemCoverFlowList.Clear();
			EmblemData[] emblemDataList = EmblemDataManager.MakeListForCreateClub();
			int emblemNum = emblemDataList.Length;
			Hashtable[] list = new Hashtable[emblemNum];
			for ( int i =0 ; i < emblemNum ; i++){
				EmblemData eachEmblemData = emblemDataList[i];
				list[i] = new Hashtable();
				list[i].Add("Image",EmblemData.RESOURCE_TEXTURE_PATH+eachEmblemData.icon);
				list[i].Add("Name",eachEmblemData.name);
				list[i].Add("Id",eachEmblemData.id);
				list[i].Add("Type", CoverFlowListItem.LIST_TYPE_ITEM );
				list[i].Add("SetItemID",eachEmblemData.item_id);
			}
			Type itemType = typeof(CoverFlowListItem);
			emblemCoverFlowList.SetItem(itemType, list);
			emblemCoverFlowList.SelectIndex = emblemSelectIndex;
		}
		setupEmblemFlag = true;
		
	}
	
	public void OnButtonClickPanelConfirmDecide () {
		DialogManager dlgManager = DialogManager.Instance;
		                     
		// Yes reaches CallBackConfirmDialog with result 1, which sends the sign-up.
		dlgManager.CallAppliDialog(TextDataManager.Change ("C_CREATECLUB_MESSAGE_WARNING_CONFIRM_CLUB")
		                         ,SystemDialog.AppearanceType.Confirm,
		                         SystemDialog.ButtonType.YesNo,
		                         CallBackConfirmDialog);
	}	

	private void CallBackConfirmDialog(Dialog _dialog, int _result) {
		// Result 1 means Yes. The uniform items are copied from the set whose id is uniformId.
		if(_result == 1) {
			UserData myData = new UserData ();
			myData.club_name = clubName;
			myData.emblem_id = emblemId;
			myData.hometown_id = hometownId;
			
			UniformSetData uniformData = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Get (uniformId);
			myData.field_uniform_items = uniformData.field_uniform_items;
			myData.keeper_uniform_items = uniformData.keeper_uniform_items;
			
			// 招待システム
			myData.invitation_id = null;
			// 自動フォロー x Key
			myData.facebook_id = null;
			myData.twitter_id = null;

			// Hidden while the request is out; CallbackGetUser shows them again if fetching the
			// user fails.
			pConfirmArrowIcon.SetActive(false);
			pConfirmOkIcon.SetActive(false);

			new Network.MessageSignUp (new Network.Message.Callback(CallbackMessage), myData).Send ();
		}
	}
	
	public void OnButtonClickPanelConfirmAgain () {
		panelManager.BringIn (panelManager.initialPanel);
		pNameArrowIcon.SetActive(false);
	}
	
	private void SetupPanelConfirm () {
		DebugTool.Log("SetupPanelConfirm");
		// Fills the confirm view: the avatar in the chosen field uniform playing C_Select, labels
		// from the selected area and town row texts, and the chosen emblem's icon.
		UniformSetData uniformData = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Get (uniformId);
		confirmViewAvatar.Infomation.SetInfomation (uniformData.field_uniform, null);
		confirmViewAvatar.Generate ();
		confirmViewAvatar.PlayAnimation (PlayerAvatar.AnimationId.C_Select, PlayMode.StopAll);
		
		confirmTeamView.Text = string.Format (TextDataManager.Change ("C_CREATECLUB_LABEL_CLUB_NAME"), clubName);
		confirmAreaView.Text = string.Format (TextDataManager.Change ("C_CREATECLUB_LABEL_AREA"), areaChoice.list.SelectedItem.Text);
		confirmTownView.Text = string.Format (TextDataManager.Change ("C_CREATECLUB_LABEL_HOMETOWN"), townChoice.list.SelectedItem.Text);
		
		EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get (emblemId);
		confirmEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
	}
	
	private bool CallbackMessage(Network.Message message) {
		// Only SignUp is handled; any other command returns false.
		switch (message.Command) {
		case Network.Command.SignUp:
			Network.MessageSignUp msg = message as Network.MessageSignUp;
			if (message.IsSuccess) {
				// On success, the returned user data is stored when present, and the user record
				// is requested next, with CallbackGetUser continuing the flow.
				if (msg.MyData != null) {
					GameStateManager.UserData.UpdateData (msg.MyData);
				}
				
				FoxPlugin.sendLtv(640);
				
				new Network.MessageGetUser (new Network.Message.Callback(CallbackGetUser), 0, null).Send();
				
                return true;
			} else {
				string failedMsg = null;
				Dialog.Callback callback = null;
				// Both failure flags are checked in turn. If both are set, the device-token
				// message and its go-to-login callback win, because they are assigned last.
				if (msg.IsNotSupportedCharacter) {
					//　サーバからくんの場合
					failedMsg = TextDataManager.Change ("C_NAME_ERROR_SIGNUP");
					// The name goes back to the last generated one, and OK returns to the initial
					// panel.
					nameInputField.Text = clubName = clubNameAuto;
					callback =
						delegate(Dialog dialog, int result) {
							panelManager.BringIn (panelManager.initialPanel);
					};
				}
				if (msg.IsUsedOutDeviceToken) {
					//　サーバからくんの場合
					failedMsg = TextDataManager.Change ("C_DEVICE_TOKEN_ERROR_SIGNUP");
					callback =
						delegate(Dialog dialog, int result) {
							// TITLEにいってもらう
							GameStateManager.GotoLogin();
					};
				}
				// A failure with neither flag shows no dialog and falls through to return false.
				if (failedMsg != null) {
					DialogManager dlgManager = DialogManager.Instance;
					dlgManager.CallAppliDialog (failedMsg,
					                            SystemDialog.AppearanceType.Warning,
					                            SystemDialog.ButtonType.Ok,
					                            callback);
					return true;
				}
			}
			break;
		}
		return false;
	}
	
	private bool CallbackGetUser(Network.Message message) {
		Network.MessageGetUser msg = message as Network.MessageGetUser;
		// On success the total login count is stored and the CREATECLUB short-tutorial step ends.
		if (message.IsSuccess) {
			//通算ログイン
			GameStateManager.TotalLoginData.UpdateData (msg.TotalLoginCount);
			ShortTutorialManager.EndTutorialStateEasy (ShortTutorialState.CREATECLUB);
			return true;
		}
		else{
			// On failure, the confirm icons hidden when the sign-up was sent are shown again.
			pConfirmArrowIcon.SetActive(true);
			pConfirmOkIcon.SetActive(true);
		}
		return false;
	}
}
