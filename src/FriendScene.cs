/*
 * Runs the friend screen: tabbed panels for the friend list, user search, activity history and two
 * invitation panels, with each list rebuilt from FD_FriendDataManager's cached arrays. Data moves
 * as request, then callback, then Setup*List. Start fetches friendships, that callback fetches
 * activities, and the first history callback builds both lists and picks the opening panel; after
 * that firstCheckFriend is false, so later friend fetches rebuild only the friend list until an
 * error path raises the flag again. The flags isPushButton, isOpenDetailed and isShortCut block
 * new taps while a window or request is in progress. deleteID and clubName carry the target user
 * from a shortcut request into its result dialog and follow-up work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;

/// <summary>
/// フレンド選択シーン
/// </summary>
public class FriendScene : MonoBehaviour
{
    /// <summary>
    /// The integer value of each member is cast and passed to panelManager.BringIn, so member order
    /// is the index each panel is brought in by. PANEL_SPREAD and PANEL_SPREAD2 have no list and no
    /// Setup method; the list-related switches in this class do nothing for them.
    /// </summary>
    public enum PANEL_TYPE : int
    {
        PANEL_FRIEND = 0,   //フレンド
        PANEL_SEARCH,       //検索
        PANEL_HISTORY,      //履歴
        PANEL_SPREAD,       //友達招待 
        PANEL_SPREAD2,      //友達招待ツール 
    };

    //定数
    private readonly int INVITED_MAX = 999;

    //PREHAB
    public UIPanelManager panelManager;
    public FD_UserDetailedInfoView friendDetailedViewPrefab = null;
    /// <summary>
    /// Created from friendDetailedViewPrefab by OpenUserDetailedWindow or
    /// CallbackMessageGetUserData, and destroyed and set back to null in CallBackDetailedWindow. At
    /// most one exists at a time because isOpenDetailed blocks a second open.
    /// </summary>
    private FD_UserDetailedInfoView friendDetailedView = null;
    public FD_UserSearchView searchViewPrefab = null;
    /// <summary>
    /// Created by OpenSearchWindow and destroyed by CallBackCloseSearchWindow; isPushButton stays
    /// true for as long as it exists.
    /// </summary>
    private FD_UserSearchView searchView = null;
    public FD_GreetingView greetingViewPrefab = null;
    /// <summary>
    /// Created by OpenGreetingWindow and destroyed in CallbackGreeting, which also runs when no
    /// greeting window exists and so checks for null first.
    /// </summary>
    private FD_GreetingView greetingView = null;

    //リストスクロール
    public ScrollList friendList = null;
    public ScrollList searchList = null;
    public ScrollList historyList = null;

    /// <summary>
    /// Enabled and shown only while the friend list is empty. SetupFriendList and ChangePanel both
    /// recompute it, so it tracks the latest friend data.
    /// </summary>
    public LabelButton buttonJumpSearch = null;
    public GameObject objectNoFriendMessage = null;

    //表示中のパネルのタイプ
    private PANEL_TYPE currentPanelType = PANEL_TYPE.PANEL_FRIEND;
    /// <summary>
    /// Club name of the user targeted by the last shortcut request. The result callbacks format it
    /// into the dialog text, so it must be set before the request's reply arrives.
    /// </summary>
    private string clubName = null;

    //はじめてのフレンドチェック
    private bool firstCheckFriend = false;

    //チュートリアルのチェックマーク
    public GameObject checkMarkPrefab = null;
    private GameObject checkMarkObject = null;
    public LabelButton searchLevelButton = null;

    //検索用メッセージ
    public Label messageNoHistory = null;
    public Label messageNoSearch = null;
    public Label messageNoSearch2 = null;

    //フレンド数ラベル
    public Label labelFriendCount = null;
    public Label labelInvitingCount = null;
    public Label labelInvitedCount = null;
    /// <summary>
    /// Shows the free friend slots that SetupMyFriendCount derives from the club level limit minus
    /// friends, outgoing and incoming requests.
    /// </summary>
    public Label labelEnableCount = null;
    public Label labelFriendPoint = null;

    //点滅用タイマー
    public float flashTimer = 0f;

    //ボタンが押されているかのフラグ
    private bool isPushButton = false;

    //友達招待パネル
    public GameObject[] spreadObjects = null;
    public Label labelInviteID = null;
    public Label labelSpreadMessage = null;
    public LabelButton[] inviteButtons = null;
    public Label[] labelInvited = null;
    public Label labelInvited2 = null;
    /// <summary>
    /// Filled once from InviteAwardDataManager the first time the PANEL_SPREAD tab opens. It is
    /// skipped when SetupInvite has nulled spreadObjects because inviting is disabled.
    /// </summary>
    public FD_InvitePresentPanel[] invitePresents = null;

    public FD_InviteInputWindow inputInviteIDWindowPrefab = null;
    /// <summary>
    /// Holds the invite-ID input window until CallBackCloseInputInviteIDWindow destroys it and
    /// clears the reference.
    /// </summary>
    private FD_InviteInputWindow inputInviteIDWindowObject = null;

    //リストスクロール位置
    private float friendScrollPos = 0f;
    /// <summary>
    /// Normalised scroll position, 0 to 1, saved whenever a window replaces the search list.
    /// SetupSearchList clamps it into that range before restoring it. The same holds for the friend
    /// and history positions.
    /// </summary>
    public float searchScrollPos = 0f;
    private float historyScrollPos = 0f;

    //検索条件
    public string searchInvitation = null;
    /// <summary>
    /// GetInvitationList does nothing unless this is true and the search panel is showing.
    /// searchInvitation is passed to the manager as its filter argument.
    /// </summary>
    public bool updateInvitationList = false;

    /// <summary>
    /// Set by StartT2MissionClear after it instantiates the clear-action prefab, and destroyed and
    /// cleared in CallbackTutorial2.
    /// </summary>
    private Tutorial2Scene objectT2scene = null;

    /// <summary>
    /// Start moves these objects only when a particular PlayerPrefs key is absent.
    /// </summary>
    public GameObject[] needHide;

    /// <summary>
    /// Row index of the user last opened from a list, or -1 for none. It is set by ClickListPanel
    /// and the VISIT shortcut, and read by CallBackDetailedWindow to drop that row from the search
    /// data after an INVITING result.
    /// </summary>
    private int selectindex = -1;

    /// <summary>
    /// True from the moment a detail window is requested until CallBackDetailedWindow, or a failed
    /// user fetch, clears it. ClickListPanel and the shortcut handler both refuse input while it is
    /// set.
    /// </summary>
    private bool isOpenDetailed = false;
    /// <summary>
    /// True while a shortcut request or greeting flow is pending. Each result callback clears it,
    /// so a second shortcut cannot start before the first reply.
    /// </summary>
    private bool isShortCut = false;

    //招待報酬パネルを読み込み済みか
    private bool isLoadInvitePresents = false;

    /// <summary>
    /// User id of the last shortcut friend request, or -1 when none is pending. The completion
    /// callbacks use it to remove that user from the search or friend data locally before
    /// refetching.
    /// </summary>
    private int deleteID = -1;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        DebugTool.Log("FriendScene#Awake");

        // Frees memory and leaves full-screen mode before the scene is built. The award table is
        // loaded only when the manager reports a Count of zero, so a table that is already present
        // is not loaded a second time.
        MemoryUtility.SystemGC();
        GameStateManager.SetUseFullScreen(false);

        if (InviteAwardDataManager.Count == 0)
        {
            InviteAwardDataManager.Instance.Load();
        }

        CameraUtility.setupCamera();
    }

    /// <summary>
    /// 終了化
    /// </summary>
    public void OnDestroy()
    {
        DebugTool.Log("OnDestroy");
        // IsExistInstance is checked first so that Reset runs only on a manager that already
        // exists when the scene is torn down.
        if (InviteAwardDataManager.IsExistInstance)
        {
            InviteAwardDataManager.Instance.Reset();
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Setup order matters. The invite panel is filled from user data, then firstCheckFriend is
        // raised, then the friend fetch starts. The flag must be true before that fetch, because
        // its callback then fetches history, and the history callback builds both lists and
        // chooses the opening panel.
        if(!PlayerPrefs.HasKey("SHFWQ"))
        {
	        // When PlayerPrefs lacks the "SHFWQ" key, each needHide object is moved to local
	        // position (4096, 4096, 0). When the key is present, they keep their scene positions.
	        foreach(GameObject obj in needHide)
	        {
	            obj.transform.localPosition = new Vector3(4096, 4096, 0);
	        }
	    }	
        
        //友達招待パネル
        SetupInvite();

        //はじめてのフレンドチェック
        firstCheckFriend = true;

        //フレンドリスト取得
        GetFriendList();

        //検索用メッセージ
        messageNoSearch.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH");
        // Both no-search labels start filled. SetupSearchList blanks them once the search data has
        // at least one entry.
        messageNoSearch2.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2");
  	}
	
	// Update is called once per frame
	void Update ()
    {
        // flashTimer adds each frame's deltaTime and is never reset in this class, so it holds the
        // seconds since the scene started.
        Android_Core.Android_CheckBackToTopScene();

        //点滅用タイマー
        flashTimer += Time.deltaTime;
    }

    /// <summary>
    /// パネルを変更する
    /// </summary>
    /// <param name="_type">PANEL_TYPE</param>
    private bool ChangePanel(PANEL_TYPE _type)
    {
        // Returns false, with no refresh, when the requested panel is already showing. The tab
        // handlers use that to skip the tab sound.
        if(currentPanelType != _type)
        {
            currentPanelType = _type;

            // The enum value is the panel index, so PANEL_SEARCH brings in panel 1.
            panelManager.BringIn((int)currentPanelType);

            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
            {
                SetupMyFriendCount();
                // On returning to the friend tab the counts are refreshed. The jump-to-search
                // button and the no-friend message are then shown only when the list view holds
                // zero items, using the same three-step deactivate, activate and enable sequence
                // that SetupFriendList uses.
                GameStateManager.DeactivateChildren(buttonJumpSearch.gameObject, friendList.Count == 0);
                buttonJumpSearch.gameObject.SetActiveRecursively(friendList.Count == 0);
                buttonJumpSearch.enabled = friendList.Count == 0;

                GameStateManager.DeactivateChildren(objectNoFriendMessage, friendList.Count == 0);
                objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
            }
            else if (currentPanelType == PANEL_TYPE.PANEL_SPREAD)
            {
                //招待報酬パネルの設定
                if (spreadObjects != null && invitePresents != null && !isLoadInvitePresents)
                {
                    // The awards from MakeList(1) go into the invitePresents slots in order.
                    // Because isLoadInvitePresents is set on every visit, the fill happens at most
                    // once per scene.
                    InviteAwardData[] presents = InviteAwardDataManager.MakeList(1);

                    for (int i = 0; i < invitePresents.Length; i++)
                    {
                        // MakeList must return at least as many entries as there are
                        // invitePresents slots; slot i receives award i.
                        invitePresents[i].SetData(presents[i]);
                    }
                }

                isLoadInvitePresents = true;
            }
            

            return true;
        }

        return false;
    }

    /// <summary>
    /// 招待リスト取得
    /// </summary>
    public void GetInvitationList()
    {
        DebugTool.LogWarning("GetInvitationList = " + updateInvitationList);
        // There are two gates: the updateInvitationList flag and the search panel being current.
        // When either fails, nothing is requested and the search list keeps its current content.
        if (!updateInvitationList)
        {
            return;
        }
        
        if(currentPanelType!= PANEL_TYPE.PANEL_SEARCH)
        {
            return;
        }
        DebugTool.LogWarning("GetInvitationList true");
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            // The reply goes to CallbackSearch, which rebuilds the search list from whatever the
            // manager now holds in its search data.
            fm.GetFriendships_Invite(CallbackSearch, searchInvitation);
        }
    }

    /// <summary>
    /// 検索結果
    /// </summary>
    private void CallbackSearch(FD_FriendDataManager.RESULT _result)
    {
        DebugTool.LogWarning("Scene CallbackSearch " + _result);

        // Without a manager instance the reply is dropped and the list is left unchanged.
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            // On failure the search data is cleared and the list view is rebuilt from the empty
            // data.
            if (_result== FD_FriendDataManager.RESULT.SUCCESS)
            {
                //再取得
                SetupSearchList();
            }
            else
            {
                //再取得
                fm.searchDataList.Clear();
                SetupSearchList();
            }
        }
    }

    /// <summary>
    /// フレンドリスト設定
    /// </summary>
    private void SetupFriendList()
    {
        // f_null is true when the manager's friend array is empty. The button's enabled state is
        // always updated, but its visibility and the no-friend message change only while the
        // friend tab is current, so other tabs are not disturbed.
        FD_FriendDataManager lm = FD_FriendDataManager.GetInstance();
        if (lm != null)
        {
            //デバッグ
            bool f_null = (lm.GetFriendDataArray().Length == 0);
            DebugTool.Log("<color=cyan>FrendData = " + f_null + "</color>");
            
            //フレンド無しメッセージ
            buttonJumpSearch.enabled = f_null;
            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
            {
                GameStateManager.DeactivateChildren(buttonJumpSearch.gameObject, f_null);
                GameStateManager.DeactivateChildren(objectNoFriendMessage, f_null);
                buttonJumpSearch.gameObject.SetActiveRecursively(f_null);
                objectNoFriendMessage.SetActiveRecursively(f_null);
            }

            //スクロール一覧
            FD_FriendListGenerator fl = friendList.GetComponent<FD_FriendListGenerator>();
            // Every row receives CallBackClickShortCutButton, so each row's buttons report back
            // into this class with the row index and its data.
            fl.SetFriendList(lm.GetFriendDataArray(), CallBackClickShortCutButton);

            //スクロール位置を戻す
            if (friendScrollPos < 0f)
            {
                friendScrollPos = 0f;
            }

            if (friendScrollPos > 1f)
            {
                friendScrollPos = 1f;
            }

            // friendScrollPos has just been clamped into 0 to 1; for example, a saved 1.2 becomes
            // 1 and -0.3 becomes 0. Restoring it puts the rebuilt list back where it was when a
            // window replaced it.
            friendList.ScrollListTo(friendScrollPos);
        }
    }
    public void HideFriendList()
    {
    }

    /// <summary>
    /// 検索リスト設定
    /// </summary>
    public void SetupSearchList()
    {
        FD_FriendDataManager sr = FD_FriendDataManager.GetInstance();
        if (sr != null)
        {
            //フレンド無しメッセージ
            bool f_null = (sr.GetSearchDataArray().Length == 0);

            // The two no-search messages appear only for an empty result. Otherwise they are set
            // to empty strings instead of being hidden.
            messageNoSearch.Text = (f_null) ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH") : string.Empty;
            messageNoSearch2.Text = (f_null) ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2") : string.Empty;

            //スクロール一覧
            FD_SearchListGenerator fl = searchList.GetComponent<FD_SearchListGenerator>();
            // The search rows share the same shortcut callback as the friend rows. The callback
            // tells them apart through currentPanelType, so the panel must still be current when a
            // row button is pressed.
            fl.SetSearchList(sr.GetSearchDataArray(), CallBackClickShortCutButton);

            //スクロール位置を戻す
            if (searchScrollPos < 0f)
            {
                searchScrollPos = 0f;
            }

            if (searchScrollPos > 1f)
            {
                searchScrollPos = 1f;
            }
            // Clamped the same way as the friend position, so an out-of-range saved value never
            // reaches ScrollListTo.
            searchList.ScrollListTo(searchScrollPos);
        }
    }

    /// <summary>
    /// 履歴リスト設定
    /// </summary>
    private void SetupHistoryList()
    {
        FD_FriendDataManager hs = FD_FriendDataManager.GetInstance();
        if (hs != null)
        {
            //フレンド無しメッセージ
            bool f_null = (hs.GetHistoryDataArray().Length == 0);

            // The history message follows the same rule as the search messages: text only when the
            // history array is empty.
            messageNoHistory.Text = (f_null) ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_HISTORY") : string.Empty;

            //スクロール一覧
            FD_ActivityListGenerator fl = historyList.GetComponent<FD_ActivityListGenerator>();
            // History rows pass ActivityData rather than FriendData into the shortcut callback,
            // which then takes the user id and club name from the activity's from_ fields.
            fl.SetHistoryList(hs.GetHistoryDataArray(), CallBackClickShortCutButton);

            //スクロール位置を戻す
            if (historyScrollPos < 0f)
            {
                historyScrollPos = 0f;
            }

            if (historyScrollPos > 1f)
            {
                historyScrollPos = 1f;
            }
            historyList.ScrollListTo(historyScrollPos);
        }
    }

    /// <summary>
    /// リストをリセットする
    /// </summary>
    /// <param name="_type"></param>
    public void ResetList(PANEL_TYPE _type)
    {
        // Empties one panel's list by passing null data and a null callback to its generator.
        // Detail and search windows call this before they appear, and the matching Setup method
        // refills the list afterward. The two invitation panels fall through with no effect.
        if (_type == PANEL_TYPE.PANEL_FRIEND)
        {
            FD_FriendListGenerator fl = friendList.GetComponent<FD_FriendListGenerator>();
            if (fl != null)
            {
                fl.SetFriendList(null, null);
            }
        }
        else if (_type == PANEL_TYPE.PANEL_SEARCH)
        {
            FD_SearchListGenerator sr = searchList.GetComponent<FD_SearchListGenerator>();
            if (sr != null)
            {
                sr.SetSearchList(null, null);
            }
        }
        else if (_type == PANEL_TYPE.PANEL_HISTORY)
        {
            FD_ActivityListGenerator hs = historyList.GetComponent<FD_ActivityListGenerator>();
            if (hs != null)
            {
                hs.SetHistoryList(null, null);
            }
        }
    }

    /// <summary>
    /// フレンドリスト取得
    /// </summary>
    public void GetFriendList()
    {
        // Without a manager nothing is requested, so neither the lists nor the counts change.
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            fm.GetFriendships(CallbackFriendList);
        }
    }

    /// <summary>
    /// フレンドリスト取得結果
    /// </summary>
    private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
    {
        // On any non-success result nothing is rebuilt, the counts stay as they were, and the
        // invitation list is not requested.
        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            // On the first pass, building is deferred to CallbackHistoryList so that both lists
            // appear together. On later passes only the friend list is rebuilt.
            if (firstCheckFriend)
            {
                GetHistoryList();
            }
            else
            {
                SetupFriendList();
            }
            // The counts are refreshed on both paths from the cached user data.
            SetupMyFriendCount();

            //招待リスト取得
            GetInvitationList();
        }
    }

    /// <summary>
    /// フレンドリスト取得結果
    /// </summary>
    private void CallbackFriendMatchStats(FD_FriendDataManager.RESULT _result)
    {
        // Same branching as CallbackFriendList, but it refreshes neither the counts nor the
        // invitation list.
        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            if (firstCheckFriend)
            {
                GetHistoryList();
            }
            else
            {
                SetupFriendList();
            }
        }
    }

    /// <summary>
    /// 検索リスト設定
    /// </summary>
    public void SetSearchListData(List<FriendData> _list)
    {
        // A null list is ignored and the previous search data stays. Otherwise the manager's
        // searchDataList is replaced and the list view is rebuilt from it.
        if (_list == null)
        {
            return;
        }

        FD_FriendDataManager.GetInstance().searchDataList = _list;
        SetupSearchList();
    }

    /// <summary>
    /// 検索リストからIDを抜く
    /// </summary>
    /// <param name="_id">クラブID</param>
    private void RemoveSearchListUser(int _id)
    {
        // Linear scan that removes only the first entry whose user id equals _id, then stops, so
        // the loop never steps past a shifted index. For example, ids [5, 9, 12] with _id 9
        // removes index 1 and leaves [5, 12]. When no entry matches, the list is unchanged but is
        // still rebuilt.
        for (int i = 0;i < FD_FriendDataManager.GetInstance().searchDataList.Count; i++)
        {
            DebugTool.Log(_id+"_"+ FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id);
            if (_id == FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id)
            {
                FD_FriendDataManager.GetInstance().searchDataList.RemoveAt(i);
                break;
            }
        }

        // The manager's own list is passed back in, so this call only re-runs SetupSearchList on
        // the trimmed data.
        SetSearchListData(FD_FriendDataManager.GetInstance().searchDataList);
    }

    /// <summary>
    /// 履歴取得
    /// </summary>
    public void GetHistoryList()
    {
        // The reply goes to CallbackHistoryList, which uses firstCheckFriend to decide whether
        // this is the opening build.
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            fm.GetActivities(CallbackHistoryList);
        }
    }

    /// <summary>
    /// 履歴リスト取得結果
    /// </summary>
    private void CallbackHistoryList(FD_FriendDataManager.RESULT _result)
    {
        // A failed history fetch leaves the lists as they are. On the first pass this also leaves
        // firstCheckFriend true, so the next successful friend fetch goes through history again.
        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            if (firstCheckFriend)
            {
                // First successful pass: both lists are built here, then the opening panel is
                // chosen. A jump request flagged in GameStateManager wins and opens the invitation
                // panel, clearing that flag. Otherwise the friend tutorial may start, and only
                // without it does an empty friend list send the user to search.
                SetupFriendList();
                SetupHistoryList();

                //スターターからの呼び出しかの判定
                if (GameStateManager.IsJumpInvite)
                {
                    //フラグ初期化
                    GameStateManager.IsJumpInvite = false;

                    //招待画面に移行
                    ChangePanel(PANEL_TYPE.PANEL_SPREAD);
                }
                else
                {
                    /// フレンドチュートリアルが起動していない場合にのみ、チュートリアルの判定を行う
                    if (!StartFriendTutorial())
                    {
                        // Reached only when StartFriendTutorial showed nothing. With zero friends
                        // the search panel opens; otherwise the friend panel stays.
                        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
                        if (fm != null)
                        {
                            //フレンドがいない場合はフレンド追加画面に移行
                            if (fm.friendDataList.Count == 0)
                            {
                                ChangePanel(PANEL_TYPE.PANEL_SEARCH);
                            }
                        }
                    }
                }

                //再度の要求は通常
                firstCheckFriend = false;
            }
            else
            {
                // Later passes rebuild only the history list, because the friend list was rebuilt
                // by CallbackFriendList just before.
                SetupHistoryList();
            }
        }
    }

    /// <summary>
    /// フレンドタブクリック時
    /// </summary>
    private void ClickFriendTab()
    {
        // Every tab handler ignores taps while a window holds isPushButton. The tab sound plays
        // only when ChangePanel actually switched panels.
        if (isPushButton)
        {
            return;
        }

        if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
        {
            ///> SE再生
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }

    /// <summary>
    /// サーチタブクリック時
    /// </summary>
    private void ClickSearchTab()
    {
        if (isPushButton)
        {
            return;
        }

        if (ChangePanel(PANEL_TYPE.PANEL_SEARCH))
        {
            ///> SE再生
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }

    /// <summary>
    /// ヒストリータブクリック時
    /// </summary>
    private void ClickHistoryTab()
    {
        if (isPushButton)
        {
            return;
        }

        if (ChangePanel(PANEL_TYPE.PANEL_HISTORY))
        {
            ///> SE再生
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }

    /// <summary>
    /// 招待タブを押した時の処理
    /// </summary>
    private void ClickTabSpread()
    {
        if (isPushButton)
        {
            return;
        }

        // The first switch to this tab also fills the invitation award slots through ChangePanel.
        if (ChangePanel(PANEL_TYPE.PANEL_SPREAD))
        {
            ///> SE再生
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }


    /// <summary>
    /// 押しボタン（顔＋名前）時
    /// </summary>
    private void ClickListPanel()
    {
        // Taps are refused while a shortcut request or detail window is pending, and while another
        // window holds isPushButton.
        DebugTool.Log(isShortCut + " ClickListPanel " + isOpenDetailed);

        if (isShortCut || isOpenDetailed)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        FriendData fdata = null;
        ActivityData adata = null;
        int user_id = 0;
        // Reset before the switch so a stale index from an earlier tap is not used if this tap
        // finds no selection.
        selectindex = -1;
        IUIListObject selected = null;

        DebugTool.Log("ClickListPanel: " + currentPanelType.ToString());

        // The selected row's Index is used directly as the index into the manager list that
        // matches the current panel, so the row order must match that list's order. The scroll
        // position is saved first, because the detail window empties the list.
        switch (currentPanelType)
        {
            case PANEL_TYPE.PANEL_FRIEND:
                {
                    selected = friendList.SelectedItem;
                    if (selected != null)
                    {
                        selectindex = selected.Index;
                        // Friend and search rows yield FriendData, which opens the detail window
                        // immediately with the FRIEND view type.
                        fdata = FD_FriendDataManager.GetInstance().friendDataList[selectindex];
                        user_id = fdata.UserData.id;
                        friendScrollPos = friendList.ScrollPosition;
                    }
                    else
                    {
                        return;
                    }
                }
                break;
            case PANEL_TYPE.PANEL_SEARCH:
                {
                    selected = searchList.SelectedItem;
                    if (selected != null)
                    {
                        selectindex = selected.Index;
                        fdata = FD_FriendDataManager.GetInstance().searchDataList[selectindex];
                        user_id = fdata.UserData.id;
                        searchScrollPos = searchList.ScrollPosition;
                    }
                    else
                    {
                        return;
                    }

                    //検索用のチュートリアルアイコンを消す
                    DeleteTutorialIcon();
                }
                break;
            case PANEL_TYPE.PANEL_HISTORY:
                {
                    selected = historyList.SelectedItem;
                    if (selected != null)
                    {
                        selectindex = selected.Index;
                        // History rows yield only ActivityData, so fdata stays null and
                        // OpenUserDetailedWindow fetches the user from the server by from_user_id.
                        adata = FD_FriendDataManager.GetInstance().historyDataList[selectindex];
                        user_id = adata.from_user_id;
                        historyScrollPos = historyList.ScrollPosition;
                    }
                    else
                    {
                        return;
                    }
                }
                break;
            default:
                {
                    return;
                }
        }

        // With no data found, the tap ends here without raising any flags.
        if (fdata != null || adata != null)
        {
            OpenUserDetailedWindow(fdata, user_id);
        }
        else
        {
            return;
        }
       
        // The flags are raised after the open call. CallBackDetailedWindow lowers them when the
        // window closes, and CallbackMessageGetUserData lowers them when the user fetch fails.
        isPushButton = true;
        isOpenDetailed = true;
    }

    /// <summary>
    /// ショートカットボタンを押した時
    /// </summary>
    /// <param name="_index">フレンドのインデックス</param>
    /// <param name="_stype">ショートカットタイプ</param> 
    public void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype)
    {
        // The guard runs first, so a row button pressed during a pending shortcut or an open
        // detail window is dropped.
        if (isShortCut || isOpenDetailed)
        {
            return;
        }

        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            int user_id = -1;
            string _clubName = null;

            //ショートカットタイプ
            if (_data != null)
            {
                // The target comes from FriendData when a friend or search row sent it, or from
                // the activity's from_ fields for a history row. With neither, the press is
                // ignored before isShortCut is raised.
                user_id = _data.UserData.id;
                _clubName = _data.UserData.club_name;
            }
            else if (_adata != null)
            {
                user_id = _adata.from_user_id;
                _clubName = _adata.from_user_club_name;
            }
            else
            {
                return;
            }

            //それ以外は全て共通
            isShortCut = true;

            //検索用のチュートリアルアイコンを消す
            if (currentPanelType == PANEL_TYPE.PANEL_SEARCH)
            {
                DeleteTutorialIcon();
            }
            // The current list's scroll position is saved before any request or window can empty
            // and rebuild that list.
            switch (currentPanelType)
            {
                case PANEL_TYPE.PANEL_FRIEND:
                    friendScrollPos = friendList.ScrollPosition;
                    break;
                case PANEL_TYPE.PANEL_SEARCH:
                    searchScrollPos = searchList.ScrollPosition;
                    break;
                case PANEL_TYPE.PANEL_HISTORY:
                    historyScrollPos = historyList.ScrollPosition;
                    break;
            }

            // The four friend-request cases each send one request and record deleteID and clubName
            // for the reply. isShortCut stays true until the matching result callback clears it.
            switch (_stype)
            {
                case FD_FriendView.SHORTCUT_TYPE.NONE:
                    {
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.INVITING:
                    {
                        // The reply goes to CallBackFriendApply, which on success removes deleteID
                        // from the search data and refetches friends.
                        fm.ProposeFriendships(user_id, CallBackFriendApply);
                        deleteID = user_id;
                        clubName = _clubName;                        
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL:
                    {
                        // The reply goes to CallBackFriendInvitingCancel, which removes deleteID
                        // from the friend data on most outcomes.
                        fm.ProposeCancelFriendships(user_id, CallBackFriendInvitingCancel);
                        deleteID = user_id;
                        clubName = _clubName;
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT:
                    {
                        // The reply goes to CallBackFriendProposeAccept, which only refetches; the
                        // accepted user is not removed locally.
                        fm.AcceptFriendshipProposals(user_id, CallBackFriendProposeAccept);
                        deleteID = user_id;
                        clubName = _clubName;
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL:
                    {
                        // The reply goes to CallBackFriendProposeDecline, which removes deleteID
                        // locally, rebuilds and refetches.
                        fm.DeclineFriendshipProposals(user_id, CallBackFriendProposeDecline);
                        deleteID = user_id;
                        clubName = _clubName;
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.GREETING:
                    {
                        // isShortCut stays true while the greeting window is open and is cleared
                        // in CallbackGreeting.
                        OpenGreetingWindow(user_id);
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.VISIT:
                    {
                        FriendData fdata = null;
                        ActivityData adata = null;
                        selectindex = -1;

                        // _index is the row index sent by the row and is used against the list
                        // that matches the current panel. The two invitation panels match no case,
                        // which leaves both data objects null.
                        switch (currentPanelType)
                        {
                            case PANEL_TYPE.PANEL_FRIEND:
                                {
                                    fdata = FD_FriendDataManager.GetInstance().friendDataList[_index];
                                    selectindex = _index;
                                }
                                break;
                            case PANEL_TYPE.PANEL_SEARCH:
                                {
                                    fdata = FD_FriendDataManager.GetInstance().searchDataList[_index];
                                    selectindex = _index;
                                }
                                //検索リストの場合はチュートリアルアイコンをけす 
                                DeleteTutorialIcon();
                                break;
                            case PANEL_TYPE.PANEL_HISTORY:
                                {
                                    adata = FD_FriendDataManager.GetInstance().historyDataList[_index];
                                    selectindex = _index;
                                }
                                break;
                        }

                        if (fdata != null || adata != null)
                        {
                            // user_id comes from the row data, so for a history row the detail
                            // window is filled by a server fetch, as in ClickListPanel.
                            OpenUserDetailedWindow(fdata, user_id);
                        }
                        else
                        {
                            // Without row data the shortcut is released at once, so the next press
                            // is accepted.
                            isShortCut = false;
                            return;
                        }

                        // These flags are set as in ClickListPanel and are cleared when the detail
                        // window closes.
                        isPushButton = true;
                        isOpenDetailed = true;
                    }
                    break;
                case FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP:
                    {
                        int _type = 1;
                        // Sends the greeting directly, without opening the greeting window. The
                        // reply is handled by CallBackSkipGreeting.
                        fm.Greeting(user_id, _type, CallBackSkipGreeting);
                    }
                    break;
                default:
                    {
                        // Unlisted shortcut types release isShortCut immediately.
                        isShortCut = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    ///挨拶スキップ結果
    /// </summary>
    /// <param name="_result">挨拶スキップ結果</param>
    private void CallBackSkipGreeting(FD_FriendDataManager.RESULT _result, int _old_point, int _new_point)
    {
        // On success the dialog text receives the point totals before and after; for example, 120
        // and 130 fill {0} and {1}. The dialog is shown with a delay of 1 second. isShortCut is
        // released later, when CallBackDialog reaches CallbackGreeting.
        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            DialogManager dm = DialogManager.Instance;
            string text = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_GREETING2"), _old_point, _new_point);
            float delay = 1f;
            dm.CallAppliDialog(text, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDialog, delay);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_SEND)
        {
            DialogManager dm = DialogManager.Instance;
            // Already greeted: the warning appears without delay, and its OK also runs through
            // CallBackDialog.
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_WARNNING_ALREADY_GREETING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDialog, 0f);
        }
        else
        {
            // Other failures show nothing and release the shortcut lock here.
            isShortCut = false;
        }
    }

    /// <summary>
    /// CallBackDialog
    /// </summary>
    /// <param name="dialog"></param>
    /// <param name="_result"></param>
    private void CallBackDialog(Dialog dialog, int _result)
    {
        // When the mission-clear action starts, the rest is skipped here and runs later through
        // CallbackTutorial2, which calls back into this method with result 1.
        if (StartT2MissionClear() == true) return;
        SetupMyFriendCount();

        // The dialog's button result is forwarded, and a non-zero value makes CallbackGreeting
        // rebuild the current panel's list.
        CallbackGreeting(_result);
    }

    /// <summary>
    /// 申請支持結果
    /// </summary>
    /// <param name="_result">申請支持結果</param>
    private void CallBackFriendApply(FD_FriendDataManager.RESULT _result)
    {
        // isShortCut is cleared before any dialog opens. Each outcome then shows its own message,
        // and most of them lead into CallBackApplyComplete. A plain ERROR result shows no dialog.
        DialogManager dm = DialogManager.Instance;
        isShortCut = false;

        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), clubName), SystemDialog.AppearanceType.Infomation, 
                SystemDialog.ButtonType.Ok, CallBackApplyComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
        {
            // The figure shown is every slot in use. For example, 20 friends, 3 outgoing and 2
            // incoming requests gives 25.
            UserData ud = GameStateManager.UserData.Value;
            int _num = ud.friend_count + ud.friend_inviting_count + ud.friend_invited_count;
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), _num), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                (_dialog, __result) =>
                {
                    // The target is full, so the user is only removed from the search data;
                    // friends are not refetched.
                    RemoveSearchListUser(deleteID);
                    deleteID = -1;
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, 
                (_dialog, __result) =>
                {
                    // Raising firstCheckFriend makes the refetch go through friends and then
                    // history, rebuilding both lists and choosing the opening panel again, so the
                    // panel may switch.
                    firstCheckFriend = true;
                    // A null dialog means the mission-clear check in CallBackApplyComplete is
                    // skipped.
                    CallBackApplyComplete(null, 0);
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (_dialog, __result) =>
                {
                    firstCheckFriend = true;
                    CallBackApplyComplete(null, 0);
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (_dialog, __result) =>
                {
                    firstCheckFriend = true;
                    CallBackApplyComplete(null, 0);
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (_dialog, __result) =>
                {
                    firstCheckFriend = true;
                    CallBackApplyComplete(null, 0);
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING"), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (_dialog, __result) =>
                {
                    firstCheckFriend = true;
                    CallBackApplyComplete(null, 0);
                });
        }
        else if (_result == FD_FriendDataManager.RESULT.ERROR)
        {
        }
    }

    /// <summary>
    /// 申請完了後の検索リストから抜く処理
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackApplyComplete(Dialog _dialog, int _result)
    {
        // Removes the applied-to user from the search data first, so the search list drops that
        // user before the friend refetch completes.
        RemoveSearchListUser(deleteID);
        deleteID = -1;

        GetFriendList();

        // _dialog is non-null only when this runs as the success dialog's OK callback, so the
        // mission-clear check follows only a successful application.
        if (_dialog != null)
        {
            StartT2MissionClear();
        }
    }

    /// <summary>
    /// 承認キャンセル結果
    /// </summary>
    /// <param name="_result">承認キャンセル結果</param>
    private void CallBackFriendInvitingCancel(FD_FriendDataManager.RESULT _result)
    {
        // Over-limit results show a dialog with no follow-up. The others, including success, run
        // CallBackInvitingCancelComplete after OK, which drops deleteID locally and refetches.
        DialogManager dm = DialogManager.Instance;
        isShortCut = false;

        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING_CANCEL"), clubName), 
                SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
        {
            UserData ud = GameStateManager.UserData.Value;
            int _num = ud.friend_count + ud.friend_inviting_count + ud.friend_invited_count;
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), _num), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), clubName), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED"), 
                SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackInvitingCancelComplete);
        }
    }

    /// <summary>
    /// 承認キャンセル完了
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackInvitingCancelComplete(Dialog _dialog, int _result)
    {
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {
            // The user is removed from the cached friend data and the list is rebuilt before the
            // server refetch, so the change shows at once.
            fm.RemoveFriendDataFromID(deleteID);
                SetupFriendList();
        }

        GetFriendList();
    }

    /// <summary>
    /// 申込み承認結果
    /// </summary>
    /// <param name="_result">申込み承認結果</param>
    private void CallBackFriendProposeAccept(FD_FriendDataManager.RESULT _result)
    {
        // Same result mapping as the other request callbacks, but on completion it only refetches
        // friends; no local removal takes place.
        DialogManager dm = DialogManager.Instance;
        isShortCut = false;

        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITED_ACCEPT"), clubName), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
        {
            UserData ud = GameStateManager.UserData.Value;
            int _num = ud.friend_count + ud.friend_inviting_count + ud.friend_invited_count;
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), _num), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackAcceptComplete);
        }
    }

    /// <summary>
    /// 承認完了
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackAcceptComplete(Dialog _dialog, int _result)
    {
        // The refetch moves the accepted user into the friend data and refreshes the counts.
        GetFriendList();
        deleteID = -1;
    }

    /// <summary>
    ///申し込み拒否結果
    /// </summary>
    /// <param name="_result">申し込み拒否結果</param>
    private void CallBackFriendProposeDecline(FD_FriendDataManager.RESULT _result)
    {
        // Completion goes through CallBackDeclineComplete, which drops the declined user locally
        // before refetching.
        DialogManager dm = DialogManager.Instance;
        isShortCut = false;

        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITED_DECLINE"), clubName), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
        {
            UserData ud = GameStateManager.UserData.Value;
            int _num = ud.friend_count + ud.friend_inviting_count + ud.friend_invited_count;
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), _num), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
        {
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), clubName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
        else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
        {
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_FAILED"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, CallBackDeclineComplete);
        }
    }

    /// <summary>
    /// 承認キャンセル
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackDeclineComplete(Dialog _dialog, int _result)
    {
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();
        if (fm != null)
        {   
            // The declined user is removed from the cached friend data by deleteID and the list is
            // rebuilt, then refetched from the server.
            fm.RemoveFriendDataFromID(deleteID);
            SetupFriendList();
        }

        GetFriendList();

        // deleteID returns to -1 so that a later completion cannot remove the same id twice.
        deleteID = -1;
    }

    /// <summary>
    /// ユーザー詳細窓を開く
    /// </summary>
    /// <param name="_data">フレンドデータ</param>
    /// <param name="_user_id">ユーザーID</param>
    private void OpenUserDetailedWindow(FriendData _data, int _user_id)
    {
        // With FriendData in hand, the current list is emptied and the window opens in FRIEND view
        // whatever the user's actual state. Without it, a user id above zero triggers a server
        // fetch; zero or a negative id opens nothing.
        if (_data!= null)
        {
            ResetList(currentPanelType);
            friendDetailedView = GameObject.Instantiate(friendDetailedViewPrefab) as FD_UserDetailedInfoView;
            friendDetailedView.SetUserData(_data);

            //状態によって表示種別を変更
            friendDetailedView.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.FRIEND, CallBackDetailedWindow);
        }
        else if(_user_id>0)
        {
            // The reply goes to CallbackMessageGetUserData, which builds the FriendData and picks
            // the view type from the returned friend status.
            new MessageGetUser(CallbackMessageGetUserData, _user_id).Send();
        }
    }

    /// <summary>
    /// ユーザー詳細を得る
    /// </summary>
    /// <param name="_message">メッセージ</param>
    private bool CallbackMessageGetUserData(Network.Message _message)
    {
        // The reply's FriendStatus is cast to FriendData.STATE with no friend list attached. The
        // detail view then opens just as when FriendData is known in advance.
        bool result = false;
        if (_message.IsSuccess)
        {
            MessageGetUser msg = (MessageGetUser)_message;

            FriendData fdata = null;
            fdata = new FriendData(msg.UserData, (FriendData.STATE)msg.FriendStatus, null);
            
            ResetList(currentPanelType);
            friendDetailedView = GameObject.Instantiate(friendDetailedViewPrefab) as FD_UserDetailedInfoView;
            friendDetailedView.SetUserData(fdata);

            FD_UserDetailedInfoView.VIEW_TYPE viewtype = FD_UserDetailedInfoView.VIEW_TYPE.NORMAL;
            // State to view mapping: INVITING shows INVITING, INVITED shows PROPOSE, FRIEND shows
            // FRIEND, and initial or unknown states keep NORMAL.
            switch (fdata.FriendState)
            {
                case FriendData.STATE.STATUS_INITIAL:
                    {

                    }
                    break;
                case FriendData.STATE.STATUS_INVITING:
                    {
                        viewtype = FD_UserDetailedInfoView.VIEW_TYPE.INVITING;
                    }
                    break;
                case FriendData.STATE.STATUS_INVITED:
                    {
                        viewtype = FD_UserDetailedInfoView.VIEW_TYPE.PROPOSE;
                    }
                    break;
                case FriendData.STATE.STATUS_FRIEND:
                    {
                        viewtype = FD_UserDetailedInfoView.VIEW_TYPE.FRIEND;
                    }
                    break;
                default:
                    {
                    }
                    break;
            }

            friendDetailedView.OpendWindow(viewtype, CallBackDetailedWindow);

            result = true;
        }
        else
        {
            // A failed fetch opens no window, so all three locks are released here, or no further
            // taps would be accepted.
            isOpenDetailed = false;
            isPushButton = false;
            isShortCut = false;
        }

        return result;
    }

    /// <summary>
    /// 詳細窓を閉じる
    /// </summary>
    /// <param name="_data">フレンドデータ</param>
    /// <param name="_result">結果</param>
    private void CallBackDetailedWindow(FriendData _data, FD_UserDetailedInfoView.RESULT _result)
    {
        // Closing the detail window first refills the list that ResetList emptied, then applies
        // the chosen action, then destroys the window and releases all three locks.
        DebugTool.Log("CallBackDetailedWindow "+ _result );
        FD_FriendDataManager fm = FD_FriendDataManager.GetInstance();

        // Without a manager no action is applied; the window is removed and the locks are
        // released. The emptied list is not refilled on this path.
        if (fm == null)
        {
            //フレンドView削除
            Destroy(friendDetailedView.gameObject);
            friendDetailedView = null;

            isOpenDetailed = false;

            isPushButton = false;
            isShortCut = false;
            return;
        }

        int target_id = -1;

        if (_data != null)
        {
            target_id = _data.UserData.id;
        }

        // The current panel's list is rebuilt from cached data before any action, because opening
        // the window emptied it.
        if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
        {
            SetupFriendList();
        }
        else if (currentPanelType == PANEL_TYPE.PANEL_SEARCH)
        {
            SetupSearchList();
        }
        else if (currentPanelType == PANEL_TYPE.PANEL_HISTORY)
        {
            SetupHistoryList();
        }

        // Removal results update the cached friend data at once and then refetch from the server.
        // ACCEPT_INVITED only refetches, and NONE and GREETING change nothing.
        switch (_result)
        {
            case FD_UserDetailedInfoView.RESULT.NONE:
                {
                }
                break;
            case FD_UserDetailedInfoView.RESULT.INVITING:
                {
                    // An application made from the search panel drops the row at selectindex. This
                    // relies on the search data keeping the order it had when the row was opened.
                    if (currentPanelType == PANEL_TYPE.PANEL_SEARCH)
                    {
                        //フレンド申請
                        fm.RemoveSearchData(selectindex);
                        SetupSearchList();
                    }

                    GetFriendList();
                }
                break;
            case FD_UserDetailedInfoView.RESULT.CANCEL_INVITING:
                {
                    //承認取り消し
                    fm.RemoveFriendDataFromID(target_id);
                    // The target id comes from the FriendData the window returned, not from
                    // selectindex.
                    SetupFriendList();

                    GetFriendList();
                }
                break;
            // The accepted user is not removed locally; the refetch brings the friend data up to
            // date.
            case FD_UserDetailedInfoView.RESULT.ACCEPT_INVITED:
                {
                    //申込み承認
                    GetFriendList();
                }
                break;
            case FD_UserDetailedInfoView.RESULT.CANCEL_INVITED:
                {
                    //申し込み拒否
                    fm.RemoveFriendDataFromID(target_id);
                    SetupFriendList();

                    GetFriendList();
                }
                break;
            case FD_UserDetailedInfoView.RESULT.REMOVE:
                {
                    fm.RemoveFriendDataFromID(target_id);
                    SetupFriendList();

                    GetFriendList();
                }
                break;
            case FD_UserDetailedInfoView.RESULT.GREETING:
                {
                }
                break;
        }

        //フレンドView削除
        Destroy(friendDetailedView.gameObject);
        // Always done last, so every branch above can still read friendDetailedView's state before
        // it is destroyed.
        friendDetailedView = null;

        isOpenDetailed = false;

        isPushButton = false;
        isShortCut = false;
    }

    /// <summary>
    /// 挨拶窓を開く
    /// </summary>
    /// <param name="_user_id">ユーザーID</param>
    private void OpenGreetingWindow(int _user_id)
    {
        // The current panel's list is hidden while the greeting window is open and its scroll
        // position is saved. CallbackGreeting shows the list again.
        switch (currentPanelType)
        {
            case PANEL_TYPE.PANEL_FRIEND:
                {
                    GameStateManager.DeactivateChildren(friendList.gameObject, false);
                    friendList.gameObject.SetActiveRecursively(false);
                    friendScrollPos = friendList.ScrollPosition;
                }
                break;
            case PANEL_TYPE.PANEL_SEARCH:
                {
                    GameStateManager.DeactivateChildren(searchList.gameObject, false);
                    searchList.gameObject.SetActiveRecursively(false);
                    searchScrollPos = searchList.ScrollPosition;
                }
                break;
            case PANEL_TYPE.PANEL_HISTORY:
                {
                    GameStateManager.DeactivateChildren(historyList.gameObject, false);
                    historyList.gameObject.SetActiveRecursively(false);
                    historyScrollPos = historyList.ScrollPosition;
                }
                break;
        }

        // The window reports back to CallbackGreeting with an integer result, and a non-zero
        // result causes a data refresh.
        greetingView = GameObject.Instantiate(greetingViewPrefab) as FD_GreetingView;
        greetingView.OpendWindow(_user_id, CallbackGreeting);
    }

    /// <summary>
    /// 挨拶窓を閉じるコールバック
    /// </summary>
    /// <param name="_result">結果</param>
    public void CallbackGreeting(int _result)
    {
        // Also used as the end of the skip-greeting dialog flow, so it runs whether or not a
        // greeting window exists. isShortCut is released first.
        isShortCut = false;

        switch (currentPanelType)
        {
            case PANEL_TYPE.PANEL_FRIEND:
                {
                    // A non-zero result rebuilds the friend list; with zero the list is only shown
                    // again.
                    if (_result != 0)
                    {
                        SetupFriendList();
                    }
 
                    GameStateManager.DeactivateChildren(friendList.gameObject, true);
                    friendList.gameObject.SetActiveRecursively(true);
                }
                break;
            case PANEL_TYPE.PANEL_SEARCH:
                {
                    GameStateManager.DeactivateChildren(searchList.gameObject, true);
                    searchList.gameObject.SetActiveRecursively(true);

                    // The search panel is refreshed only through GetInvitationList, which needs
                    // updateInvitationList to be set; otherwise the list is shown again unchanged.
                    if(_result != 0)
                    {
                        GetInvitationList();
                    }
                }
                break;
            case PANEL_TYPE.PANEL_HISTORY:
                {
                    // On the history panel a non-zero result rebuilds the friend list, not the
                    // history list.
                    if (_result != 0)
                    {
                        SetupFriendList();
                    }

                    GameStateManager.DeactivateChildren(historyList.gameObject, true);
                    historyList.gameObject.SetActiveRecursively(true);
                }
                break;
        }

        if (greetingView != null)
        {
            Destroy(greetingView.gameObject);
            // All greeting buttons in the friend and history rows are then refreshed, whichever
            // panel is current.
            greetingView = null;
        }

        //Set挨拶ボタン
        SetupGreeingButton();
    }

    /// <summary>
    /// 検索窓を開く
    /// </summary>
    /// <param name="_type">検索タイプ</param>
    private void OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE _type)
    {
        // The search list is emptied while the window is open. CallBackCloseSearchWindow refills
        // it from the manager's search data.
        ResetList(PANEL_TYPE.PANEL_SEARCH);

        searchView = GameObject.Instantiate(searchViewPrefab) as FD_UserSearchView;
        searchView.OpendWindow(_type, CallBackCloseSearchWindow);
    }

    /// <summary>
    /// 検索窓を閉じる
    /// </summary>
    /// <param name="_result">結果</param>
    private void CallBackCloseSearchWindow(int _result)
    {
        // The list is rebuilt from the manager's current search data, then the window is destroyed
        // and the button lock released.
        SetupSearchList();

        if (searchView != null)
        {
            Destroy(searchView.gameObject);
        }
        searchView = null;

        isPushButton = false;
        // SetCell runs through Invoke after a 0.01-second delay rather than immediately.
        Invoke("SetCell", 0.01f);

    }

    void SetCell()
    {
        // Only when tutorial2.status is 31: finds the object named "Button_Inviting" by name, then
        // masks the screen around it and places the push icon on it.
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null && ud.tutorial2.status == 31)
        {
            GameObject obj1 = GameObject.Find("Button_Inviting");
            ShortTutorialManager stm1 = ShortTutorialManager.GetInstance();
            stm1.MaskScreen(obj1, false);
            stm1.SetPushIcon(obj1, false);
        }
    }

    /// <summary>
    /// 名前(ID)検索ボタン押し時
    /// </summary>
    private void ClickSearchButtonName()
    {
        // All four search buttons share these rules. They work only on the search panel and only
        // with no other window open, and isPushButton stays set until CallBackCloseSearchWindow.
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
        OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.NAME);
    }

    /// <summary>
    /// 都道府県検索ボタン押し時
    /// </summary>
    private void ClickSearchButtonTown()
    {
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
        OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.TOWN);
    }

    /// <summary>
    /// レベル検索ボタン押し時
    /// </summary>
    private void ClickSearchButtonLevel()
    {
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
        OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.LEVEL);
    }

    /// <summary>
    /// 招待状況検索ボタン押し時
    /// </summary>
    private void ClickSearchButtonInvaitation()
    {
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
        OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.INVAIT);
    }

    /// <summary>
    /// 友達招待表示の設定
    /// </summary>
    private void SetupInvite()
    {
        DebugTool.Log("SetupInvite");
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null)
        {
            labelInviteID.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_MY_INVITE_ID"), ud.invitation_id);
            // The constant's value fills the invitation message's placeholder.
            int searched_cnt = GameConstantDataManager.Get("SPREAD_BONUS_ITEM_AMOUNT").intValue;
            labelSpreadMessage.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_INVITE_2"), searched_cnt);

            if (spreadObjects != null)
            {
                // With invitation enabled, every spread object is moved to this scene's layer.
                // Otherwise each one is destroyed and its slot set to null.
                bool _is_enable = OptionScene.IsEnableInvite();

                for (int i = 0; i < spreadObjects.Length; i++)
                {
                    if (_is_enable)
                    {
                        Utility.SetLayerRecursively(spreadObjects[i], this.gameObject.layer);
                    }
                    else
                    {
                        Destroy(spreadObjects[i]);
                        spreadObjects[i] = null;
                    }
                }

                // The count shown is capped at INVITED_MAX; for example, 1500 invitations display
                // as 999.
                int _num = ud.invitation_count;
                if(_num > INVITED_MAX)
                {
                    _num = INVITED_MAX;
                }

                for (int i = 0; i < labelInvited.Length; i++)
                {
                    if (_is_enable)
                    {
                        // Each invited label receives the capped count through its format string.
                        labelInvited[i].Text = string.Format("已经邀请{0}人", _num);
                    }
                    else
                    {
                        Destroy(labelInvited[i]);
                        labelInvited[i] = null;
                    }
                }
                if (_is_enable)
                {
                    labelInvited2.Text = string.Format("我的邀请码[{0}]", ud.invitation_id);
                }
                else
                {
                    Destroy(labelInvited2);
                    labelInvited2 = null;
                }

                // With invitation disabled the arrays themselves are dropped. ChangePanel's null
                // check then skips the award fill for this scene.
                if (!_is_enable)
                {
                    spreadObjects = null;
                    labelInvited = null;
                }
            }

            // Once the user has been invited, every invite-ID input button is destroyed and the
            // array is dropped. CallBackCloseInputInviteIDWindow repeats this check after the
            // input window closes.
            if (ud.was_invited != 0)
            {
                if (inviteButtons != null)
                {
                    for (int i = 0; i < inviteButtons.Length; i++)
                    {
                        if (inviteButtons[i] != null)
                        {
                            Destroy(inviteButtons[i].gameObject);
                            inviteButtons[i] = null;
                        }
                    }
                    inviteButtons = null;
                    
                }
            }
        }
    }

    /// <summary>
    /// 友達招待ボタン
    /// </summary>
    public void OnButtonClickSpread()
    {
        // ChangePanel's return value is ignored here, so no tab sound plays.
        ChangePanel(PANEL_TYPE.PANEL_SPREAD2);
    }


    /// <summary>
    /// 招待されたときの招待IDの入力
    /// </summary>
    public void OnButtonClickInputInviteID()
    {
        // The window reports back through CallBackCloseInputInviteIDWindow.
        inputInviteIDWindowObject = GameObject.Instantiate(inputInviteIDWindowPrefab) as FD_InviteInputWindow;
        if (inputInviteIDWindowObject != null)
        {
            inputInviteIDWindowObject.OpenWindow(CallBackCloseInputInviteIDWindow);
        }
    }

    /// <summary>
    /// 招待されたときの招待IDの入力終了コールバック
    /// </summary>
    public void CallBackCloseInputInviteIDWindow(int _result)
    {
        // The window is destroyed, unused assets are unloaded, and the was_invited check from
        // SetupInvite is run again against the current user data.
        if (inputInviteIDWindowObject != null)
        {
            Destroy(inputInviteIDWindowObject);
            inputInviteIDWindowObject = null;
        }

        Resources.UnloadUnusedAssets();

        //招待されたフラグが立っていたら削除
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null)
        {
            if (ud.was_invited != 0)
            {
                if (inviteButtons != null)
                {
                    for (int i = 0; i < inviteButtons.Length; i++)
                    {
                        if (inviteButtons[i] != null)
                        {
                            Destroy(inviteButtons[i].gameObject);
                            inviteButtons[i] = null;
                        }
                    }
                    inviteButtons = null;
                }
            }
        }
    }

    /// <summary>
    /// Twitterによる招待
    /// </summary>
    public void OnButtonClickTwitter()
    {
        if (currentPanelType != PANEL_TYPE.PANEL_SPREAD2)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;

        DialogManager dm = DialogManager.Instance;
    }

    /// <summary>
    /// Twitterのダイアログのコールバック
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackTwitterDialog(Dialog _dialog, int _result)
    {
        DialogManager dm = DialogManager.Instance;
        isPushButton = false;

        if (_result == 0)
        {
            //Twllter画面を表示するかを聞く
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_CONFIRM_TWITTER_LOGIN"), 
                SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, CallBackTwitterLoginDialog);        
        }
        else if (_result == 1)
        {
            dm.AddNetworkAccess();

            DateTime now = System.DateTime.Now;
            string time_text = string.Format(" ({0:d2}:{1:d2}:{2:d2})",
                now.Hour, now.Minute, now.Second);

            UserData ud = GameStateManager.UserData.Value;
            string body =  string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_TWITTER_POST_MESSAGE"), ud.invitation_id, ud.club_name) + time_text;
        }
    }

    /// <summary>
    /// Twitter投稿確認のダイアログのコールバック
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackTwitterLoginDialog(Dialog _dialog, int _result)
    {
        if (_result == 1)
        {
        }
    }

    /// <summary>
    /// Facebookによる招待
    /// </summary>
    public void OnButtonClickFacebook()
    {
        if (currentPanelType != PANEL_TYPE.PANEL_SPREAD2)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }

        isPushButton = true;

        DialogManager dm = DialogManager.Instance;
    }

    /// <summary>
    /// Facebookのダイアログのコールバック
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackFacebookDialog(Dialog _dialog, int _result)
    {
        DialogManager dm = DialogManager.Instance;
        isPushButton = false;

        if (_result == 0)
        {
            //Facebook画面を表示するかを聞く
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_CONFIRM_FACEBOOK_LOGIN"), 
                SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, CallBackFacebookLoginDialog);
        }
        else if (_result == 1)
        {
            dm.AddNetworkAccess();

            DateTime now = System.DateTime.Now;
            string time_text = string.Format(" ({0:d2}:{1:d2}:{2:d2})",
                now.Hour, now.Minute, now.Second);

            UserData ud = GameStateManager.UserData.Value;
            string body = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_MESSAGE"), ud.invitation_id, ud.club_name) + time_text;

        }
    }

    /// <summary>
    /// Facebook投稿確認のダイアログのコールバック
    /// </summary>
    /// <param name="_dialog">ダイアログ</param>
    /// <param name="_result">結果</param>
    private void CallBackFacebookLoginDialog(Dialog _dialog, int _result)
    {
        if (_result == 1)
        {
        }
    }

    //Lineによる招待
    public void OnButtonClickLine()
    {
        UserData ud = GameStateManager.UserData.Value;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jc != null)
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                bool _installed = jo.Call<bool>("isLineInstall");
                if (_installed)
                {
                    new MessageSpreadResult(3, CallBackMessageSpreadLine).Send();
                    // The text receives the invitation id and club name and is appended to the URL
                    // as it stands.
                    string text = string.Format(TextDataManager.Change("C_FRIEND_LINE_ANDROID_MESSAGE"), ud.invitation_id, ud.club_name);
                    Application.OpenURL("line://msg/text/" + text);
                }
                else
                {
                    DialogManager dm = DialogManager.Instance;
                    dm.CallAppliDialog(TextDataManager.Change("C_ANDROID_LINE_NOT_INSTALL_MESSAGE"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
                }
            }
        }
    }

    /// <summary>
    /// Twitter設定のコールバック
    /// </summary>
    /// <param name="_result">結果</param>
    /// <param name="_pin">新しいPin文字列</param>
    public void CallBackTwitterSet(int _result, string _pin)
    {
        if (_result != 0)
        {
            DialogManager dm = DialogManager.Instance;
            dm.AddNetworkAccess();
        }
    }

    /// <summary>
    /// 友達招待メッセージのコールバック
    /// </summary>
    /// <param name="_message">メッセージ</param>
    public bool CallBackMessageSpread(Network.Message _message)
    {
        // On success, the bonus items or a plain success message are shown, and the cached user's
        // friend counts, greeting points and inbox count are replaced from MyData. The invited and
        // inbox counts are then pushed to GameStateManager.
        DebugTool.Log("CallBackMessageSpread");

        bool result = false;
        MessageSpreadResult msg = (MessageSpreadResult)_message;

        result = msg.IsSuccess;
        DialogManager dm = DialogManager.Instance;

        if (msg.IsSuccess)
        {
            if (msg.BonusItems.isBonus)
            {
                ShowSpreadBonus(msg.BonusItems);
            }
            else
            {
                dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_SCCESS_SPREAD"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
            }

            // MyData may be absent; the cached counts then stay unchanged.
            if (msg.MyData != null)
            {
                UserData ud = GameStateManager.UserData.Value;
                ud.friend_count = msg.MyData.friend_count;
                ud.friend_invited_count = msg.MyData.friend_invited_count;
                ud.friend_inviting_count = msg.MyData.friend_inviting_count;
                ud.greeting_point = msg.MyData.greeting_point;
                ud.user_box_cnt = msg.MyData.user_box_cnt;

                DebugTool.Log("SetInvitedNum:" + ud.friend_invited_count);
                DebugTool.Log("SetInboxNum:" + ud.user_box_cnt);

                GameStateManager.SetInvitedNum(ud.friend_invited_count);
                GameStateManager.SetInboxNum(ud.user_box_cnt);
            }

            //BoxDataの作成は無し
        }
        else if (msg.IsAlreadySpread)
        {
            string s_time = msg.ReleaseTime;
            DebugTool.Log("time:" + s_time);
            //2012-06-12 09:00:00
            System.DateTime time = System.DateTime.Parse(s_time);
            // Year, month, day, hour and minute fill the format's placeholders in that order;
            // seconds are dropped.
            string release_time = string.Format(TextDataManager.Change("C_FRIEND_LABEL_TIME_VALUE"), time.Year, time.Month, time.Day, time.Hour, time.Minute);
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ALREADY_SPREAD"), release_time), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
            // An earlier spread also counts as a handled reply, so the method returns true even
            // though IsSuccess was false.
            result = true;
        }

        return result;
    }

    /// <summary>
    /// ボーナス報酬表示
    /// </summary>
    /// <param name="_data"></param>
    private void ShowSpreadBonus(LoginBonus _data)
    {
        if (_data != null)
        {
            // Builds one formatted line per bonus item, with item_amount read at the same index as
            // item_id. The separator token is added before every item after the first, including
            // items that ItemDataManager.Get does not find, which add no text of their own.
            string format = TextDataManager.Change("C_FRIEND_MESSAGE_GET_SPREAD_BONUS");
            string msg = string.Empty;
            for(int i=0;i<_data.item_id.Count;i++)
            {
                if (i != 0)
                {
                    msg += "#%$p#";
                }

                ItemData data = ItemDataManager.Get(_data.item_id[i]);
                if (data != null)
                {
                    string item_name = data.name;
                    int item_count = _data.item_amount[i];
                    msg += string.Format(format, item_name, item_count);
                }
            }

            DialogManager dm = DialogManager.Instance;
            dm.CallAppliDialog(msg, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
        }
    }

    /// <summary>
    /// 友達招待メッセージ送信のコールバック
    /// </summary>
    /// <param name="_message">メッセージ</param>
    public bool CallBackMessageSpreadLine(Network.Message _message)
    {
        // Same flow as CallBackMessageSpread, but it uses the _LINE text keys for the success,
        // time and already-spread messages and shows the bonus through ShowSpreadBonusLine.
        DebugTool.Log("CallBackMessageSpreadLine");

        bool result = false;
        MessageSpreadResult msg = (MessageSpreadResult)_message;

        result = msg.IsSuccess;
        DialogManager dm = DialogManager.Instance;

        if (msg.IsSuccess)
        {
            if (msg.BonusItems.isBonus)
            {
                ShowSpreadBonusLine(msg.BonusItems);
            }
            else
            {
                dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_SCCESS_SPREAD_LINE"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
            }

            if (msg.MyData != null)
            {
                UserData ud = GameStateManager.UserData.Value;
                ud.friend_count = msg.MyData.friend_count;
                ud.friend_invited_count = msg.MyData.friend_invited_count;
                ud.friend_inviting_count = msg.MyData.friend_inviting_count;
                ud.greeting_point = msg.MyData.greeting_point;
                ud.user_box_cnt = msg.MyData.user_box_cnt;

                DebugTool.Log("SetInvitedNum:" + ud.friend_invited_count);
                DebugTool.Log("SetInboxNum:" + ud.user_box_cnt);

                GameStateManager.SetInvitedNum(ud.friend_invited_count);
                GameStateManager.SetInboxNum(ud.user_box_cnt);
            }

            //BoxDataの作成は無し
        }
        else if (msg.IsAlreadySpread)
        {
            string s_time = msg.ReleaseTime;
            DebugTool.Log("time:" + s_time);
            //2012-06-12 09:00:00
            System.DateTime time = System.DateTime.Parse(s_time);
            string release_time = string.Format(TextDataManager.Change("C_FRIEND_LABEL_TIME_VALUE_LINE"), time.Year, time.Month, time.Day, time.Hour, time.Minute);
            dm.CallAppliDialog(string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ALREADY_SPREAD_LINE"), release_time), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// ボーナス報酬表示
    /// </summary>
    /// <param name="_data"></param>
    private void ShowSpreadBonusLine(LoginBonus _data)
    {
        if (_data != null)
        {
            // Identical to ShowSpreadBonus except for the format key.
            string format = TextDataManager.Change("C_FRIEND_MESSAGE_GET_SPREAD_BONUS_LINE");
            string msg = string.Empty;
            for (int i = 0; i < _data.item_id.Count; i++)
            {
                if (i != 0)
                {
                    msg += "#%$p#";
                }

                ItemData data = ItemDataManager.Get(_data.item_id[i]);
                if (data != null)
                {
                    string item_name = data.name;
                    int item_count = _data.item_amount[i];
                    msg += string.Format(format, item_name, item_count);
                }
            }

            DialogManager dm = DialogManager.Instance;
            dm.CallAppliDialog(msg, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
        }
    }

    /// <summary>
    /// フレンドシーンのチュートリアルのスタート判定
    /// </summary>
    private bool StartFriendTutorial()
    {
        // With tutorial2.status equal to 31, the tutorial dialog opens and true is returned, so
        // CallbackHistoryList skips its empty-friend redirect.
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null && ud.tutorial2.status == 31)
        {
            DialogManager dm = DialogManager.Instance;
            dm.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_TUTORIAL_SEARCH_FRIEND"), SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, CallBackFriendTutorial);
            return true;
        }

        return false;
    }

    /// <summary>
    /// チュートリアルマーク設定
    /// </summary>
    private void SetTutorialIcon()
    {
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null && ud.tutorial2.status == 31)
        {
            // Looks up the level-search button by object name. The same status check as
            // StartFriendTutorial gates it.
            GameObject obj1 = GameObject.Find("FD_Button_SearchLevel");
            ShortTutorialManager stm1 = ShortTutorialManager.GetInstance();
            stm1.MaskScreen(obj1, false);
            stm1.SetPushIcon(obj1, false);
        }
    }

    /// <summary>
    /// 検索用のチュートリアルアイコンを消すメソッド.
    /// </summary>
    private void DeleteTutorialIcon()
    {
        if(checkMarkObject != null)
        {
        }
    }

    /// <summary>
    /// チュートリアルのコールバック
    /// </summary>
    /// <param name="_dialog">ダイアログの結果</param>
    /// <param name="_result">結果</param>
    private void CallBackFriendTutorial(Dialog _dialog, int _result)
    {
        UserData ud = GameStateManager.UserData.Value;

        // Marks the friend help as seen and saves the user. The search panel opens only after the
        // save succeeds.
        ud.SetHelp(HelpFlag.Friends, true);
        new MessageSaveUser(CallbackMessageSaveUser, ud).Send();
    }
    /// <summary>
    /// ユーザデータ保存応答
    /// </summary>
    /// <param name="message">結果</param>
    private bool CallbackMessageSaveUser(Network.Message message)
    {
        ///> 成功
        if (message.IsSuccess)
        {
            // On success the search panel opens and the tutorial icon is placed. Returning false
            // reports the failure back to the message layer.
            ChangePanel(PANEL_TYPE.PANEL_SEARCH);
            SetTutorialIcon();
            return true;
        }
        ///> 失敗
        else
        {
            ///> リトライ
            return false;
        }
    }

    /// <summary>
    /// 友達人数表示の設定
    /// </summary>
    public void SetupMyFriendCount()
    {
        UserData ud = GameStateManager.UserData.Value;
        if (ud != null)
        {
            labelFriendCount.Text = ud.friend_count.ToString();
            labelInvitingCount.Text = ud.friend_inviting_count.ToString();
            labelInvitedCount.Text = ud.friend_invited_count.ToString();

            ClubLevelData cld = ClubLevelDataManager.Get(ud.level);

            // Free slots are the level limit minus every slot in use. For example, a limit of 50
            // with 20 friends, 3 outgoing and 2 incoming gives 25. The result is not clamped at
            // zero.
            int enablecount = cld.max_friend_cnt - (ud.friend_count + ud.friend_inviting_count +  ud.friend_invited_count);
            labelEnableCount.Text = enablecount.ToString();
            // The greeting points are shown with a suffix appended to the number.
            labelFriendPoint.Text = ud.greeting_point.ToString() + "点";
        }
    }

    public void SetupGreeingButton()
    {
        // Walks every item in the friend and history lists and asks each panel component to
        // refresh its greeting button. Items without the component are skipped, and the search
        // list is not touched.
        for (int i = 0; i < friendList.Count; i++)
        {
            UIListItem item = (UIListItem)friendList.GetItem(i);
            if(item!=null)
            {
                FD_FriendPanel fr_p = item.gameObject.GetComponent<FD_FriendPanel>();
                if(fr_p!=null)
                {
                    fr_p.SetupGreetingButton();
                }
            }
        }
        for (int i = 0; i < historyList.Count; i++)
        {
            UIListItem item = (UIListItem)historyList.GetItem(i);
            if (item != null)
            {
                FD_HistoryPanel h_p = item.gameObject.GetComponent<FD_HistoryPanel>();
                if (h_p != null)
                {
                    h_p.SetupGreetingButton();
                }
            }
        }
    }

    /// <summary>
    /// ミッション終了演出のスタート判定
    /// </summary>
    private bool StartT2MissionClear()
    {
        bool isRet = false;

        UserData loginUser = GameStateManager.UserData.Value;

		// Runs only when tutorial2.progress is 1 and IsClear() holds. The clear-action prefab is
		// loaded, instantiated and located, and true is returned only if it was found and started.
		if( loginUser != null && loginUser.tutorial2.progress == 1 && loginUser.tutorial2.IsClear() == true )
		{	// ★終了
			UnityEngine.Object prefabT2Scene = Resources.Load( Tutorial2Scene.PREFAB_PATH );
			Instantiate( prefabT2Scene );
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if(objectT2scene != null)
			{
                objectT2scene.StartClearActionWithClearBits(loginUser.tutorial2.clear_status, CallbackTutorial2, false);
				// The clear bits are handed to the action first and reset only afterward.
				loginUser.tutorial2.InitializeClearStatus();
                isRet = true;
            }

		}
        return isRet;
    }

	/// <summary>
	/// チュートリアル２用コールバック 
	/// </summary>
	/// <param name="_result">戻り地</param>
	private void CallbackTutorial2( int _result )
	{
		// 演出削除
		if( objectT2scene != null )
		{
			// The action object is destroyed and unused assets are unloaded only when the object
			// still exists.
			Destroy( objectT2scene.gameObject );
			objectT2scene = null;

			Resources.UnloadUnusedAssets();
		}
        
        // The dialog flow resumes with result 1, which releases the shortcut lock and makes
        // CallbackGreeting rebuild the current panel's list.
        CallBackDialog(null, 1);
	}

}
