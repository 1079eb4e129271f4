/*
 * Shows a campaign mission menu of up to nine panels, one per Campaign2Data entry from
 * Campaign2DataManager. Clicking a panel opens a copy of the Mission detail view. From there the
 * challenge button jumps to the scene chosen through JUMP_LIST, and the back button returns to the
 * panel list. The static instance is set at the end of Start, and the Instance getter instantiates
 * the manager prefab from Resources when none is set. While the object is enabled, DialogManager's
 * UI limit is active on maskTarget.
 */
using UnityEngine;

/// <summary>
/// NCampaignScene
/// </summary>
public class NCampaignScene : MonoBehaviour
{
    /// <summary>
    /// Same Resources path as the private path field that the Instance getter loads.
    /// </summary>
    public static readonly string PREFAB_PATH = "Campaign/NCampaignManager";

	public Camera cam;

	public GameObject normalPanel;
	public GameObject normalBackButton;


	public NGUISprite[] panelList;

	public Mission mission;
	private Mission tempMission;

	public GameObject maskTarget;

	private Campaign2Data[] missionDatas;
	/// <summary>
	/// Index into missionDatas of the mission whose detail view is open; ShowMission sets it and
	/// OnClickChallengeButton reads it.
	/// </summary>
	private int selectMissionNo;

	private static string path = "Campaign/NCampaignManager";

	private static NCampaignScene instance;

	public static NCampaignScene Instance {
		get {
			if (instance == null) {
				Object prefab = Resources.Load(path);	
				Object.Instantiate(prefab);
			}

			return instance;
		}
	}
   
    // 移動先１：その他<
    GameScene[] JUMP_LIST = new GameScene[] {
            GameScene.Top,                      // top page
            GameScene.Blank,                    // nothing
            GameScene.Training,                 // training
            GameScene.League,                   // league
            GameScene.RepresentationGame,
            GameScene.Legend,                   // Legend
            GameScene.Barcode,                  // Barcode
            GameScene.Gachapon,                 // Gachapon
            GameScene.Friends,                  // Friends 
            GameScene.Shop,                     // Shop
            GameScene.Inbox,                    // Inbox
            GameScene.Trade,                    // Trade
            GameScene.Inventory,                // Inventory
            GameScene.NightRepresentationGame,  // NightChallange
            GameScene.FriendMatchList,          // FriendMatchList
            GameScene.Stats,                    // Stats
            GameScene.PlayerList,               // PlayerList
    };
    // 移動先１：その他>


	void Start ()
	{
		// Derived from the UI camera; for example, a UI orthographic size of 640 gives this camera
		// a size of 2.
		cam.orthographicSize = Utility.GetUiCamera().orthographicSize / 320;
		
        missionDatas = Campaign2DataManager.MakeList();

        AssetBundle ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal("campaigns2");
        NGUIAtlas atlas = AssetBundleDownloader.Load (ab, "Panel Atlas", typeof(NGUIAtlas)) as NGUIAtlas;

		if (atlas == null) {
			Destroy (gameObject);
		}


        // 開く閉じる
		NGUIEventListener eventListener = NGUIEventListener.Get (normalBackButton);
		eventListener.onClick += OnClickNormalBackButton;


        // パネル
        int panelCount = missionDatas.Length;

        // Always walks nine slots, so panelList needs at least nine entries. Slots without a
        // mission are hidden, and the others get the atlas, the mission icon, a 1-based number
        // label and a click handler.
        for (int i = 0; i < 9; ++i)
        {
            if (i >= panelCount)
            {
                panelList[i].gameObject.SetActive(false);
                continue;
            }

            panelList[i].atlas = atlas;
            panelList[i].spriteName = missionDatas[i].icon;
            panelList[i].GetComponentInChildren<NGUILabel>().text = (i + 1).ToString();

            eventListener = NGUIEventListener.Get(panelList[i].gameObject);
            eventListener.onClick += PanelClick;
        }

		// The singleton is published only after the panels are built.
		instance = this;
	}


    /// <summary>
    /// Raises the enable event.
    /// </summary>
	void OnEnable ()
	{
        // Enabling starts the DialogManager UI limit on maskTarget, and OnDisable ends it, so the
        // two calls stay paired with the object's active state.
        DialogManager.Instance.StartUiLimit(maskTarget);
	}
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        DialogManager.Instance.EndUiLimit();
    }


    //-------------
	//ボタン押下処理
    //-------------

    /// <summary>
    /// 閉じるボタンが押されました
    /// </summary>
	void OnClickNormalBackButton (GameObject go)
	{
        // Closing only deactivates the object, which triggers OnDisable.
        gameObject.SetActive(false);
	}

    /// <summary>
    /// チャレンジ画面の閉じるボタンが押されました
    /// </summary>
	void OnClickChallengeBackButton (GameObject go)
	{
		normalPanel.SetActive (true);
		// Destroys the detail copy made by ShowMission, so each opening creates a fresh one.
		Destroy (tempMission.gameObject);
	}

    /// <summary>
    /// チャレンジボタンが押されました
    /// </summary>
	void OnClickChallengeButton (GameObject go)
	{
        // The mission's target is used as an index into JUMP_LIST. For example, target 9 gives
        // Shop, which is opened with the buy-points delivery flag, and any other scene is opened
        // with null. No jump happens when that scene is already current.
        GameScene nextScene = JUMP_LIST[missionDatas[selectMissionNo].target];

		if (GameStateManager.Scene != nextScene)
        {
            if (nextScene == GameScene.Shop)
            {
                GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_SOLMELOR_POINTS);
            }
            else
            {
                GameStateManager.GotoSceneFromMenuBar(nextScene, null);
            }
        }

        OnClickChallengeBackButton(null);
        gameObject.SetActive(false);
	}

    /// <summary>
    /// 詳細表示
    /// </summary>
	void PanelClick (GameObject go)
	{
		// The panel's GameObject name must parse as an integer, which is used directly as the
		// index into missionDatas.
		ShowMission(int.Parse(go.name));
	}

    /// <summary>
    /// 詳細表示
    /// </summary>
	void ShowMission(int p)
	{
        selectMissionNo = p;

		// Builds a new Mission from the template, parents it to the current NGUI camera with unit
		// scale, and hides the panel list while it is shown.
		tempMission = Object.Instantiate(mission) as Mission;
		tempMission.transform.parent = NGUICamera.currentCamera.transform;
		tempMission.transform.localScale = Vector3.one;
		tempMission.gameObject.SetActive (true);
		
		normalPanel.SetActive (false);


        //-----------------
        //各ボタン押下時のイベントハンドラ登録
        //-----------------
		NGUIEventListener eventListener = NGUIEventListener.Get(tempMission.challengeButton);
		eventListener.onClick += OnClickChallengeButton;

		eventListener = NGUIEventListener.Get(tempMission.challengeBackButton);
		eventListener.onClick += OnClickChallengeBackButton;

        //-----------------
        //ミッション画面初期化
        //-----------------
        // タイトル
		tempMission.missionInfoName.text = missionDatas[p].name;

        // 説明
		tempMission.missionInfoDescription.text =
			missionDatas[p].description;
			
			
        // アワードのタイトル
		tempMission.awardInfoName.text = missionDatas[p].award_name;

        // アワードの説明
		tempMission.awardInfoDescription.text = missionDatas[p].award_description;


        // アワードのアイテム取得
		ItemData iData = null;

		// An award icon is shown only when award_id is non-zero and the item is found; award_id 0
		// hides it.
		if (missionDatas[p].award_id != 0)
        {
			iData = ItemDataManager.Get(missionDatas[p].award_id);

			if (iData != null)
			{
				tempMission.awardInfoIcon.gameObject.SetActive (true);
				tempMission.awardInfoIcon.material.mainTexture = iData.LoadIcon();
			}

		} else
        {
			tempMission.awardInfoIcon.gameObject.SetActive(false);
		}

        // 背景タクスチャーその他をクリア
		AssetBundleLoader.UnLoadCurrentAssetBundle ();
		// Unloads the current asset bundle and unused assets once the detail view has been filled.
		Resources.UnloadUnusedAssets ();
	}

    void Update()
    {
        // Escape first closes an open detail view, if one exists, and then always closes the whole
        // menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (tempMission != null)
            {
                OnClickChallengeBackButton(null);
            }
            OnClickNormalBackButton(null);
        }
    }

}
