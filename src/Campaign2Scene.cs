/*
 * Drives a campaign mission menu: Start builds the mission list, StartScene stores a result
 * callback and arms an opening wipe, and Update runs that wipe frame by frame until it finishes.
 * Panel handlers pass a 1-based mission number to OpenMissionInfo, which hides the normal view and
 * fills an info window from that mission's data. The challenge button reads the mission's target
 * through JUMP_LIST to pick a scene, and the back button restores the normal view. selectMissionNo
 * is the shared state here: it is set by OpenMissionInfo and read by OnClickChallengeButton, so a
 * challenge only works after a panel has been opened.
 */
using UnityEngine;

public class Campaign2Scene : MonoBehaviour 
{
	//************************************************************************************************
	// Public executables.

	public  static readonly	string	PREFAB_PATH		= "Campaign/Campaign2Manager";

	public void Start()
	{
		// The list must exist before InitialNewChallenge or OpenMissionInfo index into it.
		missionlist = Campaign2DataManager.MakeList();
	}

	public void Update()
	{
		// isFade starts true, is set again by StartScene, and is cleared only by the END step of
		// ProcFade.
		if(isFade) ProcFade();
	}
	
	public void OnDestroy()
	{
	}


	public delegate void Callback(int _result);

	/// <summary>
	/// Always returns true. The callback is invoked only from OnClick_Close.
	/// </summary>
	public bool StartScene(Callback _callback)
	{
		// シーン開始で1回だけコールバックさせる
		callback = _callback;
		//	プロモーション表示は無いので、ここでワイプだけにしておく
		objectMask.renderer.material.color = Color.black;

		GameStateManager.DeactivateChildren( objectMask ,true);
		objectMask.SetActiveRecursively(true);

		// Resetting action_cnt to 0 makes the next ProcFade frame lay out the masks from scratch.
		action_cnt = 0;
		actionStep = STEP.START;
		isNormal = true;
		isClearAction = false;
		isFade = true;
		// If fadeStep were left at NONE, no switch case would match and isFade would never clear.
		fadeStep = FADE_STEP.START;


		return true;
	}

	//	新バージョンの行動テバリに初期化
	private void InitialNewChallenge()
	{
		//	ローカルのアセットバンドルから読み込み
		AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "campaigns2" );
		GameObject mainbundle = Instantiate(bundle.mainAsset) as GameObject;
		mainbundle.transform.parent = objectsBase.transform;
 
		int missionMax = missionlist.Length;

		// Panels are indexed from 1 to 9, so objectPanel needs at least ten slots. Panel i shows
		// mission i-1: with 4 missions, panels 1 to 4 get icons and panels 5 to 9 are hidden.
		// Missions past the ninth get no panel.
		for (int i = 1; i <= 9; i++) 
		{
			objectPanel[i]  = ((Transform)mainbundle.transform.FindChild("C2_Panel"+i)).gameObject;
			if(i <= missionMax)
			{
				objectPanel[i].renderer.material.mainTexture = (AssetBundleDownloader.Load(bundle, missionlist[i-1].icon, typeof(Texture2D)) as Texture2D);
			} else 
			{
				objectPanel[i].SetActive(false);
			}
		}
		object_Panel_localScale = objectPanel[1].transform.localScale;

		// シート位置の調整
		Transform window_Mission = objectsInfo.transform.FindChild("C2_Window_Mission");
		// These fixed local Y values place the mission sheet above the awards sheet at 118 and
		// -150.
		window_Mission.localPosition = new Vector3(window_Mission.localPosition.x, 118, window_Mission.localPosition.z);

		Transform window_Reward = objectsInfo.transform.FindChild("C2_Window_Awards");
		window_Reward.localPosition = new Vector3(window_Reward.localPosition.x, -150, window_Reward.localPosition.z);

		//	不要な情報を消す
		((Transform)objectsBase.transform.FindChild("BG")).gameObject.SetActiveRecursively(false);
		((Transform)objectsBase.transform.FindChild("Panels")).gameObject.SetActiveRecursively(false);
		((Transform)objectsNormal.transform.FindChild("C2_Bar_Challenge")).gameObject.SetActiveRecursively(false);
		((Transform)objectsInfo.transform.FindChild("C2_Window_Mission")).renderer.enabled = false;
		((Transform)objectsInfo.transform.FindChild("C2_Window_Awards")).renderer.enabled = false;

		// 閉じるボタン設置
		GameObject button_Close = Instantiate(Resources.Load ("Tutorial2/Button_Close")) as GameObject;
		button_Close.transform.parent = objectsInfo.transform;
		// LabelButton finds the handler by its name string, so renaming OnClickChallengeBackButton
		// breaks this link without a compile error.
		button_Close.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		button_Close.GetComponent<LabelButton>().methodToInvoke = "OnClickChallengeBackButton";

		// チャレンジボタンと挑戦の文字
		GameObject button_Challenge = Instantiate(Resources.Load("Tutorial2/Button_Challenge")) as GameObject;
		button_Challenge.transform.parent = objectsInfo.transform;
        button_Challenge.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		buttonChallenge = button_Challenge.GetComponent<LabelButton>();

		//　文字変更
		((Transform)objectsInfo.transform.FindChild("C2_Window_Awards").FindChild("Label_MissionClear")).GetComponent<Label>().textId = "C_TUTORIAL2_LABEL_CHALLENGE_CLEAR";
		((Transform)objectsInfo.transform.FindChild("C2_Window_Awards").FindChild("Label_MissionComplete")).GetComponent<Label>().textId = "C_TUTORIAL2_LABEL_CHALLENGE_COMPLETE";
	}

	//	Fade処理
	private void ProcFade()
	{
		float _deltaTime = Time.deltaTime;
		
		switch(fadeStep)
		{
		case FADE_STEP.START:
			// On the first frame after StartScene, both strips get zero height. One sits at the
			// top edge (y = 320) and the other at the bottom edge (y = -320), and the wait timer
			// is reset.
			if(action_cnt == 0)
			{
				objectMask.transform.localScale = new Vector3(SCREEN_W , 0 , 1);
				objectMask2.transform.localScale = new Vector3(SCREEN_W , 0 , 1);
				objectMask.transform.position = new Vector3( 0 , SCREEN_H/2  , objectMask.transform.position.z);
				objectMask2.transform.position = new Vector3( 0 , -SCREEN_H/2  , objectMask2.transform.position.z);

				objectMask.layer = this.gameObject.layer;
				objectMask2.layer = this.gameObject.layer;
				wait = 0;
			}
			else
			{
				wait += _deltaTime;
				// Once FADE_START_WAIT has passed, the single top mask is stretched over the full
				// 960x640 screen and the bottom one is hidden. The break skips the action_cnt
				// increment, so the counter stays 0.
				if(wait >= FADE_START_WAIT)
				{
					objectMask.transform.position = new Vector3(0 , 0 , objectMask.transform.position.z);
					objectMask.transform.localScale = new Vector3(SCREEN_W, SCREEN_H, 1);
					GameStateManager.DeactivateChildren( objectMask2 ,false);
					objectMask2.SetActiveRecursively(false);
					
					fadeStep = FADE_STEP.END;
					action_cnt = 0;
					break;
				}
				else
				{
					// The height grows linearly with the elapsed time. For example, at wait 0.3 of
					// 0.6, yScale is 320, so each strip covers half the screen.
					float yScale = SCREEN_H * ( wait / FADE_START_WAIT);
					objectMask.transform.localScale = new Vector3(SCREEN_W , yScale , 1);
					objectMask2.transform.localScale = new Vector3(SCREEN_W , yScale , 1);
				}
			}
			action_cnt++;
			break;
			
		// Reached on the frame after the wipe completes. It stops Update from calling ProcFade.
		case FADE_STEP.END:
			isFade = false;
			break;
		}
	}
	

	/// <summary>
	/// _no is 1-based. A number above missionlist.Length throws on the array index, which is why
	/// InitialNewChallenge hides panels that have no mission.
	/// </summary>
	private void OpenMissionInfo( int _no )
	{
        GameStateManager.DeactivateChildren(objectsNormal, false);
		objectsNormal.SetActiveRecursively(false);
		
		selectMissionNo = _no;

		//	ブラックマスクで一枚
		objectMask2.transform.localScale = new Vector3(SCREEN_W , SCREEN_H , 1);
		// A black overlay at 0.3 alpha, placed 0.1 along z from the info root.
		objectMask2.renderer.material.color = new Color(0, 0, 0 , 0.3f);
		objectMask2.transform.position = objectsInfo.transform.position + new Vector3(0 ,0 ,0.1f);
		
		GameStateManager.DeactivateChildren( objectMask2 ,true);
		objectMask2.SetActiveRecursively(true);

		//	表示
		Campaign2Data currentMission = null;
		currentMission = missionlist[selectMissionNo-1];
		
		labelAwardName1.Text = currentMission.award_name;	//	現在は1個のみ
		labelAward.text = currentMission.award_description;
		
		ItemData itemData = null;

		// If no item matches award_id, the award image keeps whatever texture it last had.
		itemData =	DataBase.ManagerBase<ItemDataManager, ItemData>.Get(currentMission.award_id);
		if( null != itemData)
		{	
			imageAward1.renderer.material.mainTexture = itemData.LoadIcon();
		}
		// The bundle is released only after LoadIcon has run.
		AssetBundleLoader.UnLoadCurrentAssetBundle();
		
		labelMissionName.Text = currentMission.name;
		labelMissionInfo.Text = currentMission.description;
		
		GameStateManager.DeactivateChildren( objectsInfo , true);
		objectsInfo.SetActiveRecursively(true);
		// Forces the info tree onto this object's layer only when the root differs.
		if(objectsInfo.layer != this.gameObject.layer)  Utility.SetLayerRecursively(objectsInfo, this.gameObject.layer );
		Resources.UnloadUnusedAssets();

		return;
	}

	//	メニュー系のコールバック
	private void OnClick_Panel1()
	{
		OpenMissionInfo(1);
		return;
	}
	
	private void OnClick_Panel2()
	{
		OpenMissionInfo(2);
		return;
	}
	
	private void OnClick_Panel3()
	{
		OpenMissionInfo(3);
		return;
	}
	
	private void OnClick_Panel4()
	{
		OpenMissionInfo(4);
		return;
	}

	private void OnClick_Panel5()
	{
		OpenMissionInfo(5);
		return;
	}
	
	private void OnClick_Panel6()
	{
		OpenMissionInfo(6);
		return;
	}
	
	private void OnClick_Panel7()
	{
		OpenMissionInfo(7);
		return;
	}
	
	private void OnClick_Panel8()
	{
		OpenMissionInfo(8);
		return;
	}
	
	private void OnClick_Panel9()
	{
		OpenMissionInfo(9);
		return;
	}

	/// <summary>
	/// Reports result 0. Does nothing when no callback was given.
	/// </summary>
	private void OnClick_Close()
	{
		if(callback != null)
		{
			callback(0);
		}
	}

	private void OnClickChallengeButton()
	{
		// The mission's target is an index into JUMP_LIST: a target of 2 selects Gachapon. With
		// selectMissionNo still at its default of -1, the index becomes -2 and throws.
		GameScene nextScene = JUMP_LIST[missionlist[selectMissionNo-1].target];
		// If the player is already in the target scene, the button goes to Lottery instead.
		// Otherwise a ReturnButton in the scene gets to handle the jump when one exists.
		if(GameStateManager.Scene != nextScene)
		{
			ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
			if(returnButton != null)
			{
				returnButton.RetunCheck(nextScene);
			}
			else
			{
				GameStateManager.GotoSceneFromMenuBar(nextScene, null);
			}
		}
		else
		{
			GameStateManager.GotoSceneFromMenuBar(GameScene.Lottery, null);
		}
	}

	/// <summary>
	/// Undoes the show and hide steps of OpenMissionInfo.
	/// </summary>
	private void OnClickChallengeBackButton()
	{
		GameStateManager.DeactivateChildren(objectMask2, false);
		GameStateManager.DeactivateChildren(objectsInfo, false);
		GameStateManager.DeactivateChildren(objectsNormal, true);
		objectMask2.SetActiveRecursively(false);
		objectsInfo.SetActiveRecursively(false);
		objectsNormal.SetActiveRecursively(true);
	}

	/// <summary>
	/// Only connection errors resend the message and return true. Every other error type returns
	/// false.
	/// </summary>
	private bool CallBackError(Network.Message _msg, Network.ErrorType _error, Network.StatusCode _status)
	{
		if(_error == Network.ErrorType.Connect)
		{
			_msg.Send();
			return true;
		}
		return false;
	}

	private enum FADE_STEP
	{
		NONE = 0,
		START,
		END,
	}

	/// <summary>
	/// Duration in seconds of the growing phase of the opening wipe.
	/// </summary>
	private float	FADE_START_WAIT	= 0.6f;

	private FADE_STEP	fadeStep = FADE_STEP.NONE;
	private int clear_no = 0;

	private	enum	STEP
	{
		NONE = 0,
		START,
		STEP1,
		STEP2,
		STEP3,
		STEP4,
		STEP5,
		STEP6,
		STEP7,
		END,
	}

	/// <summary>
	/// Position in this array is the mission target value. Team appears at both 4 and 8.
	/// </summary>
	private	GameScene[] JUMP_LIST = 	{	GameScene.Kind, 
										        GameScene.Inbox, 
										        GameScene.Gachapon, 
										        GameScene.Barcode, 
										        GameScene.Team, 
										        GameScene.Inventory, 
										        GameScene.League, 
										        GameScene.Training, 
										        GameScene.Team, 
										        GameScene.SelfTraining,
                                                //	新規
                                                GameScene.Friends, 
                                                GameScene.RepresentationGame, 
										};
	
	private STEP	actionStep = STEP.NONE;
	private int	action_cnt = 0;

	
	private float	wait;
	private float	START_WAIT	= 0.5f;
	private float	STEP1_WAIT	= 0.4f;
	private float	STEP2_WAIT	= 0.3f;
	private float	STEP4_WAIT	= 2.0f;
	private float	STEP6_WAIT	= 2.0f;
	private float	BALL_DEFAULT_ALPHA = 0.3f;
	
	private float	CRASH_DEFAULT_ALPHA = 1;
	private float	CRASH_DEFAULT_SCALE = 0.6f;
	private float	CRASH_SUB_SCALE = 0.8f;
	
	/// <summary>
	/// Screen size in the mask's scale units, used for both the wipe and the overlay.
	/// </summary>
	private float	SCREEN_W = 960;
	private float	SCREEN_H = 640;

	private Callback callback;

	
	public GameObject objectMask;

	public GameObject objectMask2;

	/// <summary>
	/// Slot 0 is not filled by InitialNewChallenge; slots 1 to 9 hold the panels.
	/// </summary>
	public GameObject[] objectPanel;

	public LabelButton[] buttonPanel;

	private bool isComplete	= false;
	private bool isCleared	= false;
	private bool isFade  = true;
	private bool isNormal  = false;
	private bool isClearAction  = false;
	private bool isStart  = false;

	//	現在選択中のミッション番号。
	private int selectMissionNo = -1;

	//	マルチ対応： 行動テバリ
	public LabelButton buttonChallenge;
	
	public Label labelAwardName1;
	public Label labelAward;
	public GameObject imageAward1;

	public Label labelMissionName;
	public Label labelMissionInfo;

	//	メニュー area
	public GameObject objectsBase;
	public GameObject objectsNormal;
	public GameObject objectsInfo;

	public GameObject panelButtons;
	private GameObject barChallenge;
	private float rotZ = 0;
	
	//------------------------------------------------------------------------
	private Campaign2Data[] missionlist;

	GameObject	 object_CompleteAwards1;
	GameObject	 object_CompleteAwards2;
	GameObject	 object_Window_Start1;
	GameObject	 object_BG_Rookie;
	GameObject	 object_First_Panels;
	GameObject	 object_Bar_Challenge_Rookie;
	GameObject	 object_AssistantMessage_Rookie;
    
	private int clearBits = 0;
	private Vector3 object_CompleteAwards1_localScale = new Vector3(541, 87, 1);
	private Vector3 object_CompleteAwards2_localScale = new Vector3(541, 87, 1);
	private Vector3 object_Panel_localScale = new Vector3(1, 1, 1);
	private int nextPanelNo = 0;
}
