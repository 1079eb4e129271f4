/*
 * Drives the friendly-match screen. It loads match settings, shows friends or search results on
 * two tab panels, opens a detail view for a chosen user, and from there fetches that user's team
 * and barcode footballers before starting a game. Control moves through chained callbacks.
 * CallBackClickShortCutButton opens the detail view, either directly or after a MessageGetUser
 * reply. CallBackGotoGame pays the cost and sends MessageGetUserTeam. CallGetFriendTeam then
 * requests barcode footballers, and CallGetBarcodeFootBaller calls GotoGame. The flags
 * isPushButton, isShortCut and isOpenDetailed block further input while a window or request is
 * pending. If a game has just finished, Awake shows the result screen and Start waits for
 * isOpenResult to drop before SetUp runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;

public class FriendMatchScene : MonoBehaviour
{
    /// <summary>
    /// The numeric values double as panelManager panel indexes through BringIn((int)type): friend
    /// is 0 and search is 1.
    /// </summary>
    public enum PANEL_TYPE
    {
       PANEL_FRIEND = 0,
       PANEL_SEARCH
    }

    public UIPanelManager panelManager;

	public FM_CompetitionView friendCompetiionViewPrefab = null;
	private FM_CompetitionView friendCompetiionView = null;

	public FM_UserSearchView searchViewPrefab = null;
	private FM_UserSearchView searchView = null;

	public ScrollList friendList = null;

	public ScrollList searchList = null;

	public GameObject objectNoFriendMessage = null;
    /// <summary>
    /// Starts as PANEL_FRIEND, which matches the BringIn(0) call in SetUp.
    /// </summary>
    private PANEL_TYPE currentPanelType;

	private string clubName;

	/// <summary>
	/// Set true in SetUp. CallbackFriendMatchStats rebuilds the friend list only while this is
	/// false.
	/// </summary>
	private bool firstCheckFriend;

	public GameObject checkMarkPrefab = null;

	public LabelButton searchLevelButton = null;

	public Label messageNoSearch = null;
	public Label messageNoSearch2 = null;

	public Label labelFriendCount = null;
	public Label labelInvitingCount = null;
	public Label labelInvitedCount = null;
	public Label labelEnableCount = null;
	public Label labelFriendPoint = null;

	/// <summary>
	/// Grows by the frame time on every Update.
	/// </summary>
	public float flashTimer = 0.0f;

	/// <summary>
	/// ボタンが押された瞬間のフラグ
	/// </summary>
	private bool isPushButton = false;


	public GameResultScreen resultPrefab;
	/// <summary>
	/// 対戦結果表示中
	/// </summary>
	public bool isOpenResult = false;


    private FriendData friendData;
    private OpponentData opponent;

    public GameObject theGame;

    public int gameCost;

    private FriendMatchData friendMatchData;


	public GameObject m_pFriendListPanel = null;
	public GameObject m_pFriendSearchPanel = null;


	/// <summary>
	/// 友人一覧スクロール位置リテンション用
	/// </summary>
	private float friendScrollPos = 0.0f;
	/// <summary>
	/// ユーザー検索スクロール位置リテンション用
	/// </summary>
	public float searchScrollPos = 0.0f;


	/// <summary>
	/// 背景オブジェクト
	/// </summary>
	public GameObject[] needHide = null;

	public NGUILabel labelVIPSelf = null;

	public NGUILabel labelVIPOther = null;


    /// <summary>
    /// Assigned only at the end of SetUp, so Instance returns null during Awake and while Start is
    /// still waiting on the result screen.
    /// </summary>
    private static FriendMatchScene instance;

    /// <summary>
    /// friendListを開いていないか
    /// </summary>
    private bool isOpenDetailed = false;

    /// <summary>
    /// ショートカットページに飛んだかどうか
    /// </summary>
    private bool isShortCut = false;


    public TeamData teamData;

    public Dictionary<long, OwnedFootballerData> ownedFootballers = null;

    public BarcodeFootballerData[] barcode_footballers = null;

    public static FriendMatchScene Instance
    {
        get
        {
            return FriendMatchScene.instance;
        }
    }

    void Awake()
    {
        DebugTool.Log("FriendMatchScene#Awake");

        MemoryUtility.SystemGC();

        GameStateManager.SetUseFullScreen(false);
        CameraUtility.setupCamera();

        // Master data is loaded only when the manager is empty. OnDestroy resets the manager, so
        // the next visit loads it again.
        if (FriendMatchDataManager.Count == 0)
        {
            FriendMatchDataManager.Instance.Load();
        }

        // Every friendly match in this scene uses master record 1 for its cost and awards.
        int id = 1;
        friendMatchData = FriendMatchDataManager.Get(id);

        // シミュレーターとの差異あり
        gameCost = friendMatchData.match_point_cost;

        DebugTool.Log("FriendMatchDataManager " + FriendMatchDataManager.Get(id).id);
        DebugTool.Log("name " + FriendMatchDataManager.Get(id).name);
        DebugTool.Log("description " + FriendMatchDataManager.Get(id).description);
        DebugTool.Log("match_point_cost " + FriendMatchDataManager.Get(id).match_point_cost);
        DebugTool.Log("image_id " + FriendMatchDataManager.Get(id).image_id);
        DebugTool.Log("award_win_supporter_cnt " + FriendMatchDataManager.Get(id).award_win_supporter_cnt);
        DebugTool.Log("award_lose_supporter_cnt " + FriendMatchDataManager.Get(id).award_lose_supporter_cnt);
        DebugTool.Log("award_draw_supporter_cnt " + FriendMatchDataManager.Get(id).award_draw_supporter_cnt);
        DebugTool.Log("award_game_point " + FriendMatchDataManager.Get(id).award_game_point);
        DebugTool.Log("award_game_point " + FriendMatchDataManager.Get(id).award_game_point);
        DebugTool.Log("award_win_exp " + FriendMatchDataManager.Get(id).award_win_exp);
        DebugTool.Log("award_lose_exp " + FriendMatchDataManager.Get(id).award_lose_exp);
        DebugTool.Log("award_draw_exp " + FriendMatchDataManager.Get(id).award_draw_exp);

        // When a game has just finished, the panel for currentPanelType is brought in and the
        // whole panel hierarchy is switched off before the result screen is created. This leaves
        // the result as the only visible UI.
        if (GameResult.isGameFinished == true)
        {
            // 前の試合結果表示フラグを立てる
            isOpenResult = true;

            // 退避先でもちゃんと選択しておく
			panelManager.BringIn((int)currentPanelType);

			// 子を全Offにし
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);

			// 自身のActiveをOFF
			panelManager.gameObject.SetActiveRecursively(false);

			SetupMacthResult();
        }
    }

    public void OnDestroy()
    {
        DebugTool.Log("OnDestroy");
        if (FriendMatchDataManager.IsExistInstance == true)
        {
            FriendMatchDataManager.Instance.Reset();
        }
    }

	private IEnumerator Start()
	{
        // 対戦結果シーンが開いているならば待機する
        yield return StartCoroutine(WaitingForResultClosed());

		SetUp(); 
	}


	private IEnumerator WaitingForResultClosed()
	{
		// Polls once per frame. isOpenResult is public and must be cleared by other code, or SetUp
		// never runs.
		while(isOpenResult)
		{
			yield return null;
		}
		yield return true;
	}


	private void SetUp()
	{
		firstCheckFriend = true;

		// The friend list is requested asynchronously and filled in CallbackFriendList once the
		// reply succeeds.
		GetFriendList();

		messageNoSearch.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH");
		messageNoSearch2.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2");

		// 子を全Offにし
		GameStateManager.DeactivateChildren(panelManager.gameObject, true);

		// 自身のActiveをON
		panelManager.gameObject.SetActiveRecursively(true);

        // 初期表示画面
		panelManager.BringIn(0);

		// ユーザー検索のほうをOffにしておく
		m_pFriendSearchPanel.SetActive(false);

        // Input handlers that need the singleton can only find it after this point.
        instance = this;
	}

	private void Update()
	{
        Android_Core.Android_CheckBackToTopScene();

		flashTimer += Time.deltaTime;
	}


    /// <summary>
    /// Returns true only when the tab actually changes. Callers play the tab sound only in that
    /// case, so pressing the active tab stays silent.
    /// </summary>
    private bool ChangePanel(PANEL_TYPE _type)
    {
        if (currentPanelType != _type)
        {
            currentPanelType = _type;

            // 対象のシーンを退避先のカメラのスクリーン上に表示します
            panelManager.BringIn( (int)currentPanelType ); 

            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
            {
                SetupMyFriendCount();

				// The no-friends message here depends on the items already in the scroll list, not
				// on the manager's data.
				GameStateManager.DeactivateChildren(objectNoFriendMessage , friendList.Count == 0);
				objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
                
            }

            return true;
        }
        return false;
    }


    /// <summary>
    /// フレンド一覧を作成
    /// </summary>
    private void SetupFriendList()
    {
        FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
        if (mgr != null)
        {
            // フレンド０人メッセージ
            {
				// True when the friend array is empty. The message is toggled only while the
				// friend tab is active.
				bool isConect = (mgr.GetFriendDataArray().Length == 0);
                if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
                {
                    GameStateManager.DeactivateChildren(objectNoFriendMessage , isConect);
                    objectNoFriendMessage.SetActiveRecursively(isConect);
                }
            }

            // Each list item gets CallBackClickShortCutButton, so its shortcut reports back here
            // with its index in the friend list.
            FM_FriendListGenerator components = friendList.GetComponent<FM_FriendListGenerator>();
            components.SetFriendList(mgr.GetFriendDataArray(), CallBackClickShortCutButton);

            // スコールリテンション修正
            if (friendScrollPos < 0.0f)
            {
                // The saved scroll position is clamped into 0..1 before it is restored. For
                // example, 1.2 becomes 1.0 and -0.1 becomes 0.
                friendScrollPos = 0.0f;
            }
            if (friendScrollPos > 1.0f)
            {
                friendScrollPos = 1.0f;
            }
            friendList.ScrollListTo(friendScrollPos);
        }
    }


	public void HideFriendList()
	{
	}


	/// <summary>
	/// 検索一覧を作成
	/// </summary>
	public void SetupSearchList()
	{
		FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		if (mgr != null)
		{
            // ユーザー０人メッセージ
            {
				// True when the search result is empty. It shows both no-result messages, which
				// are blanked otherwise.
				bool isConect = (mgr.GetSearchDataArray().Length == 0);

				messageNoSearch.Text  = isConect ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH")  : string.Empty;
				messageNoSearch2.Text = isConect ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2") : string.Empty;
            }

			FM_SearchListGenerator components = searchList.GetComponent<FM_SearchListGenerator>();
			components.SetSearchList(mgr.GetSearchDataArray(), CallBackClickShortCutButton);

			// スコールリテンション修正
			if (searchScrollPos < 0.0f)
			{
				searchScrollPos = 0.0f;
			}
			if (searchScrollPos > 1.0f)
			{
				searchScrollPos = 1.0f;
			}
			searchList.ScrollListTo(searchScrollPos);
		}
	}


	/// <summary>
	/// Passing nulls empties the chosen generator's list. This runs before the detail and search
	/// windows open, so the list items are not kept while those windows are shown.
	/// </summary>
	public void ResetList(PANEL_TYPE _type)
	{
		if (_type == PANEL_TYPE.PANEL_FRIEND)
		{
			FM_FriendListGenerator components = friendList.GetComponent<FM_FriendListGenerator>();
			if (components != null)
			{
				components.SetFriendList(null , null);
			}
		}
		else if (_type == PANEL_TYPE.PANEL_SEARCH)
		{
			FM_SearchListGenerator components = searchList.GetComponent<FM_SearchListGenerator>();
			if (components != null)
			{
				components.SetSearchList(null , null);
			}
		}
	}


	/// <summary>
	/// フレンド一覧取得
	/// </summary>
	public void GetFriendList()
	{
		FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		if (mgr != null)
		{
			mgr.GetFriendships(CallbackFriendList);
		}
	}


	/// <summary>
	/// フレンド一覧取得コールバック
	/// </summary>
	private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
	{
		// On failure nothing changes, and any list already shown stays.
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			SetupFriendList();
			SetupMyFriendCount();
		}
	}


	/// <summary>
	/// トレーニング履歴取得
	/// </summary>
	private void CallbackFriendMatchStats(FD_FriendDataManager.RESULT _result)
	{
		// Rebuilds the friend list only after the first friendship load has finished.
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			if (firstCheckFriend == false)
			{
				SetupFriendList();
			}
		}
	}


	/// <summary>
    /// 検索データをセット
	/// </summary>
    public void SetSearchListData(List<FriendData> _list)
	{
        // A null list is ignored and the stored search data is kept.
        if (_list == null)
            return;
            
        FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		mgr.searchDataList = _list;
		SetupSearchList();
	}


	/// <summary>
    /// 検索リストから特定ユーザーを削除
	/// </summary>
	/// <param name="_id"></param>
	private void RemoveSearchListUser(int _id)
	{
        FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		// Only the first entry with a matching id is removed. The list is rebuilt even when no
		// entry matches.
		for (int i = 0; i < mgr.searchDataList.Count; ++i)
		{
			DebugTool.Log(_id + "_" + mgr.searchDataList[i].UserData.id);
			if (_id == mgr.searchDataList[i].UserData.id)
			{
                mgr.searchDataList.RemoveAt(i);
				break;
			}
		}
        SetSearchListData(mgr.searchDataList);
	}


	/// <summary>
	/// [フレンドボタン]クリック
	/// </summary>
	private void ClickFriendTab()
	{
		// Tab clicks are ignored while a window or request holds isPushButton.
		if (isPushButton == true)
			return;

		// 切替えに成功
        if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
		{
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		}
	}


	/// <summary>
	/// [検索ボタン]クリック
	/// </summary>
	private void ClickSearchTab()
	{
		if (isPushButton == true)
			return;

		// 切替えに成功
        if (ChangePanel(PANEL_TYPE.PANEL_SEARCH))
		{
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		}
	}


	private void ClickListPanel()
	{
	}


	/// <summary>
	/// ショートカットボタンクリック時のコールバック
	/// </summary>
	/// <param name="_index"></param>
	/// <param name="_data"></param>
	/// <param name="_stype"></param>
	public void CallBackClickShortCutButton(int _index , FriendData _data , ActivityData _adata , FM_FriendView.SHORTCUT_TYPE _stype)
	{
		// Blocks a second shortcut while a detail window is opening or open.
		if (isShortCut == true || isOpenDetailed == true)
			return;

		// フレンド情報を取得
		FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		if (mgr != null)
		{
			// The user id comes from the FriendData when given, otherwise from the activity's
			// from_user_id. With neither, the method returns before any flag is set.
			int user_id = -1;
			if (_data != null)
			{
				// フレンドデータのidを使用
				user_id = _data.UserData.id;
			}
			else if (_adata != null)
			{
				user_id = _adata.from_user_id;
			}
			else return;

			isShortCut = true;

			// アクティビティログでここにきているときは存在しない。
			FriendData data = null;
			ActivityData adata = null;

			// The FriendData is taken from the manager's list for the current tab using _index,
			// not from the _data argument.
			switch (currentPanelType)
			{
				case PANEL_TYPE.PANEL_FRIEND:	data = FD_FriendDataManager.GetInstance().friendDataList[_index];	break;
				case PANEL_TYPE.PANEL_SEARCH:	data = FD_FriendDataManager.GetInstance().searchDataList[_index];	break;
			}

            // adata stays null in this method, so the window opens only when the indexed list
            // entry is non-null. Otherwise the shortcut lock is released.
            if (data != null || adata != null)
            {
                OpenUserDetailedWindow(data, user_id);
            }
			else
            {
				isShortCut = false;
                return;
            }


			isPushButton = true;
			// These stay set until the detail view closes or the user fetch fails, which blocks
			// tabs, search buttons and further shortcuts.
			isOpenDetailed = true;

			// VIP情報保留
			(new MessageGetUserVipLevel(GetUserVipLevelCallBack, user_id.ToString(), null)).Send();
		}
	}

	private bool GetUserVipLevelCallBack(Message message)
	{
		MessageGetUserVipLevel msg = message as MessageGetUserVipLevel;

		// On failure both VIP labels keep their previous state.
		if (!msg.IsSuccess)
		{
			return false;
		}
		// 自分のVipを見る
		if (GameStateManager.VipInfo.level != "0") {
			labelVIPSelf.gameObject.SetActive(true);
			labelVIPSelf.text = "[b]V" + GameStateManager.VipInfo.level;
		}

		if (msg.data != "0") {
			labelVIPOther.gameObject.SetActive(true);
			labelVIPOther.text = "[b]V" + msg.data;
		}

		return true;
	}


	public void CloseVipLabel()
	{
		labelVIPSelf.gameObject.SetActive(false);
		labelVIPOther.gameObject.SetActive(false);
	}


	/// <summary>
	/// ユーザー詳細表示
	/// </summary>
	/// <param name="_data"></param>
	/// <param name="_user_id"></param>
    private void OpenUserDetailedWindow(FriendData _data ,int _user_id)
	{
		// スクロール位置退避
		friendScrollPos = friendList.ScrollPosition;
		// Both lists' positions are saved whichever tab is active. SetupFriendList and
		// SetupSearchList clamp and restore them later.
		searchScrollPos = searchList.ScrollPosition;

        // With FriendData the panels are hidden and a FRIEND-type view opens at once. Without it,
        // the user is fetched by id, but only for a positive id, and a NORMAL-type view opens in
        // CallbackMessageGetUserData.
        if (_data != null)
        {
            // リスト開放
            ResetList(currentPanelType);

            // 子を全Offにし
            GameStateManager.DeactivateChildren(panelManager.gameObject, false);

            // 自身のActiveをOFF
            panelManager.gameObject.SetActiveRecursively(false);

            // 表示状態を設置
            friendCompetiionView = Instantiate(friendCompetiionViewPrefab) as FM_CompetitionView;
            friendCompetiionView.SetUserData(_data);
            friendCompetiionView.OpendWindow(FM_CompetitionView.VIEW_TYPE.FRIEND, friendMatchData, CallBackDetailedWindow);

            //コールバック設置
            friendCompetiionView.SetGotoGameCallBack(CallBackGotoGame);
        }
		else
		{
			if(_user_id > 0)
			{
				var message = new MessageGetUser(CallbackMessageGetUserData, _user_id, null);
				message.Send();
			}
		}
	}

	/// <summary>
	/// ユーザー詳細取得処理
	/// </summary>
	/// <param name="_message"></param>
	/// <returns></returns>
	private bool CallbackMessageGetUserData(Message _message)
	{
		// A failed fetch clears all three input locks so the list can be used again.
		if(!_message.IsSuccess)
		{
			isOpenDetailed = false;
			isPushButton = false;
			isShortCut = false;
			
			return(false);
		}

		MessageGetUser message = (MessageGetUser)_message;

		// Builds a FriendData from the reply, casting the server's FriendStatus to
		// FriendData.STATE.
		FriendData friend_data = new FriendData(
								message.UserData,
		                        (FriendData.STATE)message.FriendStatus,
		                        null,
								false
								);

		// リスト開放
		ResetList(currentPanelType);

		// 表示状態を設置
		friendCompetiionView = Instantiate(friendCompetiionViewPrefab) as FM_CompetitionView;
		friendCompetiionView.SetUserData(friend_data);

		FM_CompetitionView.VIEW_TYPE type = FM_CompetitionView.VIEW_TYPE.NORMAL;

		friendCompetiionView.OpendWindow(type , friendMatchData, CallBackDetailedWindow);

		//コールバック設置
		friendCompetiionView.SetGotoGameCallBack(CallBackGotoGame);

		return(true);
	}


	/// <summary>
	/// 詳細画面が閉じられた時のコールバック
	/// </summary>
	private void CallBackDetailedWindow(FriendData _data , FM_CompetitionView.RESULT _result)
	{
		DebugTool.Log("CallBackDetailedWindow " + _result);

        FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
		// Without a manager, only the view is destroyed and the locks are cleared. The panels are
		// not switched back on.
		if (mgr == null)
        {
            Destroy(friendCompetiionView.gameObject);
            friendCompetiionView = null;
		    isOpenDetailed = false;
		    isPushButton = false;
		    isShortCut = false;
            return;
        }

        // 一覧に戻る
        // 子を全Offにし
        GameStateManager.DeactivateChildren(panelManager.gameObject, true);

        // 自身のActiveをON
        panelManager.gameObject.SetActiveRecursively(true);

        // Only the current tab's list is rebuilt, and the two panel objects are toggled explicitly
        // to match that tab.
        if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
        {
            SetupFriendList();
            m_pFriendListPanel.SetActive(true);
            m_pFriendSearchPanel.SetActive(false);
		}
		else if(currentPanelType == PANEL_TYPE.PANEL_SEARCH)
		{
			SetupSearchList();
			m_pFriendListPanel.SetActive(false);
            m_pFriendSearchPanel.SetActive(true);
		}

        Destroy(friendCompetiionView.gameObject);
        friendCompetiionView = null;

		// Clearing these ends the input lock started in CallBackClickShortCutButton.
		isOpenDetailed = false;
		isPushButton = false;
		isShortCut = false;
    }


	public void SetupMyFriendCount()
	{
		UserData userdata = GameStateManager.UserData.Value;
		if (userdata != null)
		{
			labelFriendCount.Text = userdata.friend_count.ToString();
			labelInvitingCount.Text = userdata.friend_inviting_count.ToString();
			labelInvitedCount.Text = userdata.friend_invited_count.ToString();

			// 残りの登録可能数
			ClubLevelData clubdata = ClubLevelDataManager.Get(userdata.level);
			// Remaining slots are the level's max_friend_cnt minus friends, outgoing and incoming
			// invites. For example, 30 - (10 + 3 + 2) = 15. The value is not clamped at zero.
			var sum = clubdata.max_friend_cnt - (userdata.friend_count + userdata.friend_inviting_count + userdata.friend_invited_count);
			labelEnableCount.Text = sum.ToString();

			// フレンドポイント
			labelFriendPoint.Text = userdata.greeting_point.ToString() + "点";
		}
	}


	/// <summary>
	/// フレンドにポイント贈呈済みならばボタンを無効に
	/// </summary>
	public void SetupGreeingButton()
	{
		// Items that are null or lack an FM_FriendPanel are skipped.
		for (int i = 0; i < friendList.Count; ++i)
		{
			UIListItem item = (UIListItem)friendList.GetItem(i);
			if (item != null)
			{
				FM_FriendPanel component = item.gameObject.GetComponent<FM_FriendPanel>();
				if (component != null)
				{
					component.SetupGreetingButton();
				}
			}
		}
	}


	/// <summary>
	/// 検索ウィンドウ表示
	/// </summary>
	private void OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE _type)
	{
        // リスト開放
        ResetList(PANEL_TYPE.PANEL_SEARCH);

		// 表示状態を設置
		searchView = Instantiate(searchViewPrefab) as FM_UserSearchView;
		// The view reports its close through CallBackCloseSearchWindow, which releases
		// isPushButton.
		searchView.OpendWindow(_type, CallBackCloseSearchWindow);
	}


	/// <summary>
	/// 検索画面が閉じられた時のコールバック
	/// </summary>
	private void CallBackCloseSearchWindow(int _result)
	{
        // 検索結果をセットしておく
		SetupSearchList();

		// 画面を閉じる
		if (searchView != null)
		{
			Destroy(searchView.gameObject);
		}
		searchView = null;

		// Releases the lock taken by the ClickSearchButton handlers.
		isPushButton = false;
	}


	/// <summary>
	/// 検索クラブ名ボタン
	/// </summary>
	void ClickSearchButtonName()
	{
		// The search buttons act only on the search tab and only when no other action holds the
		// lock.
		if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
			return;

		if (isPushButton == true)
			return;

		isPushButton = true;

		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.NAME);
	}

	/// <summary>
	/// 検索町ボタン
	/// </summary>
	void ClickSearchButtonTown()
	{
		if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
			return;

		if (isPushButton == true)
			return;

		isPushButton = true;

		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.TOWN);
	}

	/// <summary>
	/// 検索クラブレベルボタン
	/// </summary>
	void ClickSearchButtonLevel()
	{
		if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
			return;

		if (isPushButton == true)
			return;

		isPushButton = true;

		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.LEVEL);
	}

	/// <summary>
	/// 検索プレイヤー招待ボタン
	/// </summary>
	void ClickSearchButtonInvaitation()
	{
		if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
			return;

		if (isPushButton == true)
			return;

		isPushButton = true;

		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.INVAIT);
	}


	/// <summary>
	/// 対戦結果画面の表示
	/// </summary>
	public void SetupMacthResult()
	{
		Instantiate(resultPrefab);
	}


    /// <summary>
    /// ホームゲームかどうかを取得する
    /// </summary>
    /// <returns></returns>
    private bool isHomeGame()
    {
        return true;
    }

    /// <summary>
    /// 選ぶスタジアムを取得する
    /// </summary>
    /// <returns></returns>
    private int GetStadiumID()
    {
        int lv;
        // isHomeGame returns true, so the stadium comes from the player's own club level.
        if (isHomeGame() == true)
        {
            // 自分が主場
            UserData data = GameStateManager.UserData.Value;
            lv = data.level;
        }
        else
        {
            // 相手が主場
            lv = friendData.UserData.level;
        }
        // The stadium is the stadium_id of the ClubLevelData entry for that level.
        return ClubLevelDataManager.Get(lv).stadium_id;
    }

    /// <summary>
    /// オポチームと自分チームを作成して、試合会場へ行く
    /// </summary>
    private void GotoGame()
    {
        // 相手のチームを作成
        opponent = new OpponentData(friendData.UserData, teamData, ownedFootballers, barcode_footballers);
        // friendData, teamData, ownedFootballers and barcode_footballers must all be filled by the
        // preceding callbacks before this runs.
        opponent.AfterSetup();

        // The game object receives the cost and reward values from friendMatchData, which is
        // master record 1.
        GameObject gameObj = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
        TheGame gameComponent = gameObj.GetComponent<TheGame>();
        gameComponent.gameCost = gameCost;
        gameComponent.matchType = TheGame.MatchType.FriendlyMatch;
        gameComponent.isHomeGame = isHomeGame();
        gameComponent.stadiumID = GetStadiumID();
        gameComponent.isYaocho = false;
        //      ゲームビューアへ渡すパラメータ

        gameComponent.award_win_exp = friendMatchData.award_win_exp;
        gameComponent.award_lose_exp = friendMatchData.award_lose_exp;
        gameComponent.award_draw_exp = friendMatchData.award_draw_exp;

        gameComponent.award_win_supporter_cnt = friendMatchData.award_win_supporter_cnt;
        gameComponent.award_lose_supporter_cnt = friendMatchData.award_lose_supporter_cnt;
        gameComponent.award_draw_supporter_cnt = friendMatchData.award_draw_supporter_cnt;

        // A friendly match gives no finish experience and uses league id 0.
        gameComponent.award_finish_exp = 0;
        gameComponent.league_id = 0;

        gameComponent.award_game_point = friendMatchData.award_game_point;

        Team opposingTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();

        GameResult.opponentEmblemID = friendData.UserData.emblem_id;
        // The scene changes only when the opposing team was created. Otherwise the input lock is
        // released so the user can try again.
        if (opposingTeam)
        {
            GameStateManager.LoadLevelAndEffect("Blank");
        }
        else
            isPushButton = false;
    }

    /// <summary>
    /// First reply after the cost is paid. It stores the team and owned footballers, collects the
    /// ids of Barcode-type footballers, and requests their data.
    /// </summary>
    private bool CallGetFriendTeam(Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        var msg = (Network.MessageGetUserTeam)message;
        teamData = msg.TeamData;
        ownedFootballers = msg.OwnedFootballers;

        DebugTool.Log("ownedFootballers " + ownedFootballers.Count);

        Dictionary<long, OwnedFootballerData> tmp_footballers = ownedFootballers;

        // 個別バーコードリストを作成する
        List<int> list_barcode_footballer_id = new List<int>();
        foreach (var owned_footballer in tmp_footballers.Values)
        {
            if (owned_footballer.footballer_type == OwnedFootballerType.Barcode)
            {
                list_barcode_footballer_id.Add(owned_footballer.footballer_id);
            }
        }

        int[] target_footballers_id = null;
        DebugTool.Log("CallGetFriendTeam " + list_barcode_footballer_id.Count);
        // The array is sized to the collected ids. For example, three barcode footballers give a
        // three-element array. With none, the request is still sent with an empty array.
        target_footballers_id = new int[list_barcode_footballer_id.Count];
        int cnt = 0;
        foreach (var footballerId in list_barcode_footballer_id)
        {
            DebugTool.Log("TargetFootballersId " + cnt + " " + footballerId);
            target_footballers_id[cnt++] = footballerId;
        }

        var msg_get_barcode_footballers = new MessageGetBarcodeFootballers(CallGetBarcodeFootBaller, target_footballers_id, null);
        msg_get_barcode_footballers.Send();

        return true;
    }

    private bool CallGetBarcodeFootBaller(Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        var msg = (Network.MessageGetBarcodeFootballers)message;

        int cnt = 0;
        Dictionary<int, BarcodeFootballerData> barcode_footballers_temp = msg.BarcodeFootballers;

        // Dictionary values are copied into the array in enumeration order.
        barcode_footballers = new BarcodeFootballerData[barcode_footballers_temp.Count];
        foreach (var msg_barcode_footballer in barcode_footballers_temp.Values)
        {
            barcode_footballers[cnt++] = msg_barcode_footballer;
            DebugTool.Log("BarcodeFootballerData cnt = " + barcode_footballers[cnt - 1].name);
        }

        DebugTool.Log("CallGetBarcodeFootBaller " + cnt);

        // The game starts only after both the team reply and the barcode reply succeed.
        GotoGame();

        return true;
    }

    /// <summary>
    /// 闘技場へボタン
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_result"></param>
	private void CallBackGotoGame(FriendData _data, FM_CompetitionView.RESULT _result)
	{
		DebugTool.Log("CallBackGotoGame " + _result);

		// Input is locked before the cost check, and the lock is released if the cost cannot be
		// paid.
		isPushButton = true;

		// gameCost comes from match_point_cost. On success the chosen user is kept in friendData,
		// which GotoGame uses for the opponent and emblem, and the team request starts the
		// callback chain.
		if (CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true, null) == false)
		{
			isPushButton = false;
			return;
		}

        // これがオポナント
        friendData = _data;     // opponent

        (new MessageGetUserTeam(CallGetFriendTeam, friendData.UserData.id, null)).Send();
	}



}
