using UnityEngine;
using System;
#if PLATFORM_ANDROID
using Zalrarel;
#endif

public class GameMenuBar : MonoBehaviour
{
	public ScrollList menuList;
	public MenuNum labelInvited;
	public MenuNum labelInbox;
	public MenuIcon labelTrade;

	private bool scrollFlag = false;

	private  static readonly float ICON_BLINK_SPEED = 12.0f;
	private static readonly float[] afBlinkIconAlpha = {
				0.4f,0.36f,0.32f,0.28f,0.24f,0.2f,0.16f,0.12f,0.08f,0.04f,0,
				0.04f,0.08f,0.12f,0.16f,0.2f,0.24f,0.28f,0.32f,0.36f
		};

	private IUIListObject listObjNightCup = null;
	private IUIListObject listObjTutorial2 = null;
	private IUIListObject listObjLegend = null;
	private Transform maskTrnNightCup = null;
	private Transform maskTrnTutorial2 = null;
	private Transform maskTrnLegend = null;
	private Transform maskTrnCampaign = null;
	private Transform maskTrnDaily = null;
	private MeshRenderer DailyRander = null;

	private bool blActiveNightCup = true;
	private bool blActiveTutorial2 = true;
	private bool blActiveLegend = true;
	private bool blActiveBlinkNightCup = false;
	private bool blActiveBlinkLegendMission = false;

	private Tutorial2Scene objectT2scene = null;

	private bool m_bInitializeFlag = false;

	private float timer;
	private float wait = 0.5f;

	
	void Awake(){
	}
		
	void Start(){
		UnionSDK.doReportRoleInfo(UnionSDKPlugin.setRoleInfo().getJavaRoleInfo());
	}
	
	void initialize(){
		if(m_bInitializeFlag){
			return;
		}
		if(menuList.Count <= 0){
			return;
		}

		//リストのID取り出し&キャッシュ
		listObjNightCup = menuList.GetItem(10);
		listObjTutorial2 = menuList.GetItem(1);
		listObjLegend = menuList.GetItem(11);

		menuList.RemoveItem(listObjTutorial2, false, false);
			GameObject obj = (GameObject)Instantiate( Resources.Load("GUI/TopMenuListItemChallenge") );
			listObjTutorial2 = obj.GetComponent(typeof(IUIListObject)) as IUIListObject;
			obj = null;
		menuList.InsertItem(listObjTutorial2, 1);
		maskTrnNightCup = listObjNightCup.transform.FindChild("Mask");
		maskTrnTutorial2 = listObjTutorial2.transform.FindChild("Mask");
		maskTrnLegend = listObjLegend.transform.FindChild("Mask");
		maskTrnCampaign = menuList.GetItem(2).transform.FindChild("Mask");
		maskTrnDaily = menuList.GetItem(3).transform.FindChild("Mask");

		DailyRander = menuList.GetItem(3).transform.FindChild("Cube").GetComponent<MeshRenderer>();


		IUIListObject iGetIUiListObject = menuList.GetItem(12);
		IUIListObject iGetLegend = menuList.GetItem(11);
		IUIListObject iGetNightCup = menuList.GetItem(10);
		IUIListObject iGetBarcode = menuList.GetItem(18);
		IUIListObject iGetIUiListObject2 = menuList.GetItem(2);

		//キャンペーン2がロックなものを指してたらいくつかのものを隠す
		if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			menuList.RemoveItem( iGetIUiListObject2, false , false);
			iGetIUiListObject2.transform.parent = this.transform;
			iGetIUiListObject2.transform.position = new Vector3( 4096, 4096, -1 );
		}
		
		if("1" == TextDataManager.Change("L_TRADE_LOCK")){
			menuList.RemoveItem( iGetIUiListObject, false , false);
			iGetIUiListObject.transform.parent = this.transform;
			iGetIUiListObject.transform.position = new Vector3( 4096, 4096, -1 );
		}

		if("1" == TextDataManager.Change("L_LEGEND_LOCK")){
			menuList.RemoveItem( iGetLegend, false , false);
			iGetLegend.transform.parent = this.transform;
			iGetLegend.transform.position = new Vector3( 4096, 4096, -1 );
		}

		if("1" == TextDataManager.Change("L_NIGHT_CUP_LOCK")){
			menuList.RemoveItem( iGetNightCup, false , false);
			iGetNightCup.transform.parent = this.transform;
			iGetNightCup.transform.position = new Vector3( 4096, 4096, -1 );
		}
		
		if("1" == TextDataManager.Change("L_BARCODE_LOCK")){
			menuList.RemoveItem( iGetBarcode, false , false);
			iGetBarcode.transform.parent = this.transform;
			iGetBarcode.transform.position = new Vector3( 4096, 4096, -1 );
		}

		GameStateManager.DeactivateChildren(maskTrnNightCup.gameObject, false);
		GameStateManager.DeactivateChildren(maskTrnTutorial2.gameObject, false);
		GameStateManager.DeactivateChildren(maskTrnLegend.gameObject, false);
		maskTrnNightCup.gameObject.SetActiveRecursively(false);
		maskTrnTutorial2.gameObject.SetActiveRecursively(false);
		maskTrnLegend.gameObject.SetActiveRecursively(false);

		// リスト移動
		menuList.ScrollListTo(1.0f);
		
		m_bInitializeFlag = true;
	}
	
	

	Transform locker1 = null;
	Transform locker2 = null;
	Transform locker3 = null;
	Transform locker4 = null;


	void SetLocker(){
		if("1" == TextDataManager.Change("L_TRADE_LOCK")){
			locker1.gameObject.SetActive(true);
		}
		else{
			locker1.gameObject.SetActive(false);
		}
		if("1" == TextDataManager.Change("L_LEGEND_LOCK")){
			locker2.gameObject.SetActive(true);
		}
		else{
			locker2.gameObject.SetActive(false);
		}
		if("1" == TextDataManager.Change("L_NIGHT_CUP_LOCK")){
			locker3.gameObject.SetActive(true);
		}
		else{
			locker3.gameObject.SetActive(false);
		}
		if("1" == TextDataManager.Change("L_BARCODE_LOCK")){
			locker4.gameObject.SetActive(true);
		}
		else{
			locker4.gameObject.SetActive(false);
		}

	}



	void Update(){
		if(!m_bInitializeFlag){
			initialize();
			return;
		}

		CheckIconRemove();

		if( scrollFlag == false ) // NOT YET.
		{
			wait -= Time.deltaTime;
			if ( wait < 0.0f )
			{
				menuList.SetSelectedItem(0);
				menuList.ScrollToItem(0, 1.5f);
				scrollFlag = true;
			}	
		}
		
		// アイコン明滅
		BlinkIcon();


	}

	public void OnListSelectGotoScene()
	{
		int iSceneIdx = menuList.SelectedItem.Index;
		if( blActiveTutorial2 == true && iSceneIdx == 1){

		
			StartT2Scene();
		}
		else{
			
			if(blActiveTutorial2==false && iSceneIdx >= 1){
				iSceneIdx++;
			}

			if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK") && iSceneIdx >= 2){
				iSceneIdx++;
			}
			if(blActiveNightCup == false || "1" == TextDataManager.Change("L_NIGHT_CUP_LOCK")){
				if(iSceneIdx >= 10){
					iSceneIdx++;
				}
			}
			if(blActiveLegend == false || "1" == TextDataManager.Change("L_LEGEND_LOCK")){
				if(iSceneIdx >= 11){
					iSceneIdx++;
				}
			}
			
			if("1" == TextDataManager.Change("L_TRADE_LOCK") && iSceneIdx >= 12){
				iSceneIdx++;
			}
			if("1" == TextDataManager.Change("L_BARCODE_LOCK") && iSceneIdx >= 18){
				iSceneIdx++;
			}


			GameScene iSceneID = (GameScene)iSceneIdx;
		
			DebugTool.Log("OnListSelectGotoScene  [" 
			+ iSceneID + "]  iSceneIdx=" 
			+ iSceneIdx);
			
			if( ShortTutorialManager.IsExec() && iSceneID != GameScene.Gachapon ){
				return;
			}
			
			string strAnalysisID = string.Empty;
			switch( iSceneID ){
			case GameScene.Daily:
				SetAlert(false);
				break;
			case GameScene.Top:
				GameStateManager.TalkingDataEvent("OpenScene", "Top");
				break;
	
			case GameScene.Tutorial2:
				//枠でセグメント
				strAnalysisID = "20001";
				break;
	
			case GameScene.Lottery:     //キャンペーン
				GameStateManager.TalkingDataEvent("OpenScene", "Campaign2");
				break;
		
			case GameScene.Blank:
				strAnalysisID = "20002";        //枠でセグメント
				break;
	
			case GameScene.Training:					// TRN_000
				strAnalysisID = "20003";
				GameStateManager.TalkingDataEvent("OpenScene", "Training");
				break;
		
			case GameScene.League:						// LEG_001
				strAnalysisID = "20004";
				GameStateManager.TalkingDataEvent("OpenScene", "League");
			break;
		
			case GameScene.RepresentationGame:			// REP_000
				strAnalysisID = "20005";
				GameStateManager.TalkingDataEvent("OpenScene", "RepresentationGame");
				break;

			case GameScene.Legend:
				strAnalysisID = "20006";
				GameStateManager.TalkingDataEvent("OpenScene", "Legend");
				break;
			case GameScene.Barcode:
				strAnalysisID = "20007";
				GameStateManager.TalkingDataEvent("OpenScene", "Barcode");
				break;
			case GameScene.Gachapon:
				GameStateManager.TalkingDataEvent("OpenScene", "Gachapon");
				break;
				

			case GameScene.Friends:					// FRD_001
				{
					strAnalysisID = "20013";
					GameStateManager.TalkingDataEvent("OpenScene", "Friends");
				}
				break;
			case GameScene.Shop:
				{
					strAnalysisID = "20014";
					GameStateManager.TalkingDataEvent("OpenScene", "Shop");
				}
				break;
			case GameScene.Inbox:
				{
					strAnalysisID = "20015";
					GameStateManager.TalkingDataEvent("OpenScene", "Inbox");
				}
				break;
			case GameScene.Trade:
				{
					strAnalysisID = "20016";
					GameStateManager.TalkingDataEvent("OpenScene", "Trade");
				}
				break;
			case GameScene.Inventory:
				{
					strAnalysisID = "20017";
					GameStateManager.TalkingDataEvent("OpenScene", "Inventory");
				}
				break;
					
				
			case GameScene.NightRepresentationGame:
				strAnalysisID = "20018";
				GameStateManager.TalkingDataEvent("OpenScene", "NightRepresentationGame");
				break;
			case GameScene.FriendMatchList:
				strAnalysisID = "20019";
				GameStateManager.TalkingDataEvent("OpenScene", "FriendMatchList");
				break;
			case GameScene.Stats:
				Zalrarel.ZalrarelCore.Stats = true;
				break;
				
			case GameScene.PlayerList:
				strAnalysisID = "20020";
			break;
			case GameScene.Config:
				break;
			case GameScene.MenuKind:
				break;
					
			case GameScene.SelfTraining:
				GameStateManager.TalkingDataEvent("OpenScene", "Self_Training");
			break;
					case GameScene.RepresentationFriendSelect:
				break;
			case GameScene.LoadMotion:
				break;
			case GameScene.Team:
				GameStateManager.TalkingDataEvent("OpenScene", "Team");
				break;
			case GameScene.PurchaseRecoveryScene:
				break;
			case GameScene.LegendFriendSelect:
				break;
			case GameScene.LegendSkillSlot:
					break;
			case GameScene.ChallengeBlank:
					break;
			case GameScene.Kind:
					break;
			}
			
			GameStateManager.GotoSceneFromMenuBar(iSceneID);
		}
	
	}

	public void SetInvitedNum( int _num )
	{
		labelInvited.SetNumber( _num);
	}
		
	public void SetInboxNum( int _num )
	{
		labelInbox.SetNumber( _num);
	}

	public void SetAlert( bool isshow ){
		DailyRander.enabled = isshow;
	}
			
	public void SetEnableTouchScroll( bool _enable )
	{
		if ( menuList != null )
		{
			menuList.touchScroll = _enable;
		}
	}
				
	public void SetTradeIcon(bool _enable){
		labelTrade.SetIcon( _enable );
	}

	public void CheckIconRemove()
	{
		int iIdx = 1;	// Tutorial2.
		bool blShow = true;

		int progress = 0;
		if ( GameStateManager.UserData.Value != null ){
			progress = GameStateManager.UserData.Value.tutorial2.progress;
		}
		if( progress <= 0 || progress >= 2 ){
			blShow = false;
		}

		if( blShow == true && blActiveTutorial2 == false ){
			menuList.InsertItem( listObjTutorial2, iIdx );
			blActiveTutorial2 = true;
		}
		else if( blShow == false && blActiveTutorial2 == true ){
			menuList.RemoveItem( listObjTutorial2 , false , false);
			listObjTutorial2.transform.parent = this.transform;
			blActiveTutorial2 = false;
			listObjTutorial2.transform.position = new Vector3( 4096, 4096, -1 );
		}
		GameStateManager.DeactivateChildren( maskTrnTutorial2.gameObject, blActiveTutorial2);
		maskTrnTutorial2.gameObject.SetActiveRecursively( blActiveTutorial2);
		if( blActiveTutorial2== true){
			maskTrnTutorial2.transform.localPosition = new Vector3(0, 0, -1);
		}


		iIdx = 2;
		if( blActiveTutorial2 == false ){
			iIdx--;
		}

		
		// Night Cup.
		iIdx = 10;
		if( blActiveTutorial2 == false ){
			iIdx--;
		}

		if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			iIdx--;
		}

		if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("NIGHT_CUP_ENABLE").intValue == 1 && "1" != TextDataManager.Change("L_NIGHT_CUP_LOCK") )
		{
			blShow = true;
		}
		else{
			blShow = false;
		}

		if( blShow == true && blActiveNightCup == false ){
			menuList.InsertItem( listObjNightCup, iIdx );
			blActiveNightCup = true;
		}
		else if( blShow == false && blActiveNightCup == true ){
			menuList.RemoveItem( listObjNightCup , false , false);
			listObjNightCup.transform.parent = this.transform;
			blActiveNightCup = false;
			listObjNightCup.transform.position = new Vector3( 4096, 4096, -1 );
		}
		GameStateManager.DeactivateChildren( maskTrnNightCup.gameObject, blActiveBlinkNightCup);
		maskTrnNightCup.gameObject.SetActiveRecursively( blActiveBlinkNightCup);
		if( blActiveNightCup == true){
			maskTrnNightCup.transform.localPosition = new Vector3(0, 0, -1);
		}


		// Legend.
		iIdx = 11;
		if( blActiveTutorial2 == false ){
			iIdx--;
		}
		if( blActiveNightCup == false ){
			iIdx--;
		}
		if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			iIdx--;
		}

		if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LEGEND_ONOFF").intValue == 1 && "1" != TextDataManager.Change("L_LEGEND_LOCK") )
		{
			blShow = true;
		}
		else{
			blShow = false;
		}
		if( blShow == true && blActiveLegend == false ){
			menuList.InsertItem( listObjLegend, iIdx );
			blActiveLegend = true;
		}
		else if( blShow == false && blActiveLegend == true ){
			menuList.RemoveItem( listObjLegend , false , false);
			listObjLegend.transform.parent = this.transform;
			blActiveLegend = false;
			listObjLegend.transform.position = new Vector3( 4096, 4096, -1 );
		}
		GameStateManager.DeactivateChildren( maskTrnLegend.gameObject, blActiveBlinkLegendMission);
		maskTrnLegend.gameObject.SetActiveRecursively( blActiveBlinkLegendMission);
		if( blActiveLegend == true){
			maskTrnLegend.transform.localPosition = new Vector3(0, 0, -1);
		}


		iIdx = 12;
		if( blActiveTutorial2 == false ){
			iIdx--;
		}
		if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			iIdx--;
		}
		if( blActiveNightCup == false ){
			iIdx--;
		}
		if( blActiveLegend == false ){
			iIdx--;
		}
		
		iIdx = 18;
		if( blActiveTutorial2 == false ){
			iIdx--;
		}
		if("1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			iIdx--;
		}
		if( blActiveNightCup == false ){
			iIdx--;
		}
		if( blActiveLegend == false ){
			iIdx--;
		}
		if("1" == TextDataManager.Change("L_TRADE_LOCK")){
			iIdx--;
		}
	}


	private void BlinkIcon() {

		if ( blActiveTutorial2 == false && blActiveLegend == false && blActiveNightCup == false ) {
			return;
		}
		
		timer += Time.deltaTime;
		
		int idx = (int)(timer * ICON_BLINK_SPEED) % afBlinkIconAlpha.Length;
		float f = afBlinkIconAlpha[idx];
		
		Color color = new Color( 1.0f, 1.0f, 1.0f, f );
		if (blActiveNightCup && blActiveBlinkNightCup) {
			maskTrnNightCup.renderer.material.color = color;
		}
		if (blActiveTutorial2) {
			maskTrnTutorial2.renderer.material.color = color;
		}
		if (blActiveLegend && blActiveBlinkLegendMission) {
			maskTrnLegend.renderer.material.color = color;
		}
		maskTrnCampaign.renderer.material.color = color;
		maskTrnDaily.renderer.material.color = color;
	}

	public int GetAdjustIdx(int iPreIdx)
	{
		int iAdjustIdx = 0;

		if(iPreIdx >= 1 && blActiveTutorial2 == false){
			iAdjustIdx--;
		}
		if(iPreIdx >= 2 && "1" == TextDataManager.Change("L_CAMPAIGN2_LOCK")){
			iAdjustIdx--;
		}
		if(iPreIdx > 10 && blActiveNightCup == false){
			iAdjustIdx--;
		}
		if(iPreIdx > 11 && blActiveLegend == false){
			iAdjustIdx--;
		}		
		if(iPreIdx > 12 && "1" == TextDataManager.Change("L_TRADE_LOCK")){
			iAdjustIdx--;
		}


		if(iPreIdx > 18 && "1" == TextDataManager.Change("L_BARCODE_LOCK")){
			iAdjustIdx--;
		}
		
		return iAdjustIdx;
	}

	private void StartT2Scene() {
		if (objectT2scene == null) {
			UnityEngine.Object obj = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(obj);
			
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if (objectT2scene != null) {
					objectT2scene.StartScene(CallbackTutorial2);
			}
		}
	}

	void CallbackTutorial2(int _result) {
		if (objectT2scene != null) {
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			
			Resources.UnloadUnusedAssets();
			
			int preIdx = (int)GameStateManager.Scene;
			int iAdjustIdx = GetAdjustIdx (preIdx);
			
			menuList.SetSelectedItem(preIdx + iAdjustIdx);
			menuList.SetPositionToSelectedItem(false);
		}
	}

	public void SetBlinkNightCupFlg(bool _enable)
	{
		blActiveBlinkNightCup = _enable;
		maskTrnNightCup.gameObject.SetActive(_enable);
	}

	public void SetBlinkLegendMissionFlg(bool _enable)
	{
		blActiveBlinkLegendMission = _enable;
		maskTrnLegend.gameObject.SetActive(_enable);
	}

}
