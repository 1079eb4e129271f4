/*
 * Runs the login screen. On start it can fetch a version string that decides whether master data
 * and asset bundles must be checked again (needcheck). The start button then sends a chain of
 * network messages, and every reply comes back to CallbackMessage, which sends the next request
 * after each success: application status, master versions, masters, login and user. Existing users
 * finish in SetupData and GameStateManager.StartGame. New users, and users who have not finished
 * the tutorial, go through the tutorial bundle download, the user policy window and a dummy
 * sign-up. Update polls flags set by these callbacks, runs the static g_nState agreement state
 * machine and, while fDescription is set, an animated explanation screen driven by step;
 * isPushButton is shared by buttons and callbacks to block repeated presses while a request is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Network;


/// <summary>
/// Awake stores the component in the static instance field so the static StartCheck can reach it.
/// The news addresses, g_nState, activity, MAX_TEX, instance and inProgress are static, so their
/// values carry over into a later LoginScene.
/// </summary>
[AddComponentMenu("Scenes/LoginScene")]
public class LoginScene : MonoBehaviour
{
    #region デバッグ用
    private static readonly string DEBUG_BUILD_VERSION = "20130411a";
    #endregion

#region Constant

    //NEWSURL
    static string NEWS_URL = "http://gm.solmelor.news.example/bfbappview/appactive_jgas1.jsp";
    /// <summary>
    /// These addresses are defaults that SetUpUrl replaces with non-empty values. Awake then copies
    /// one of them into new_url, chosen by the build type and the server flags.
    /// </summary>
    static string NEWS_URL_STA = "http://gm.solmelor.stage.example/appview/appactive_sh.jsp";
    static string NEWS_URL_DEV = "http://gm.solmelor.stage.example/appview/appactive_sh.jsp";

    static float WAITTIME = 4f;       //チュートリアル最後のページを何秒表示するか
    static float SPEED = 0.2f;          //BGアニメのスピード
    static float CIRCLE_SPEED = 0.7f;   //円が1周するのに何秒かかるか
    /// <summary>
    /// The target sizes also set the animation rate: dividing by SPEED gives units per second, so
    /// each image reaches full size in SPEED seconds, for example 914 / 0.2 = 4570 per second for
    /// the back image.
    /// </summary>
    static float BACKBG_W = 914f;    //背景画像の最終的なサイズ
    static float BACKBG_H = 571f;
    static float DESCRIPTION_W = 900f;  //チュートリアル画像の最終的なサイズ
    static float DESCRIPTION_H = 556f;
    /// <summary>
    /// Values of the static g_nState that Update acts on. EXECUTE and SEND only idle until a
    /// callback moves the state on, GAME_START starts the game once and moves to END, and END and
    /// NULL are ignored.
    /// </summary>
    public const int STATE_NULL = 0;
    public const int STATE_OPEN_USER_POLICY_WINDOW = 1;
    public const int STATE_EXECUTE_USER_POLICY_WINDOW = 2;
    public const int STATE_AGREEMENT_USER_POLICY = 3;
    public const int STATE_SEND_AGREEMENT_FLAG = 4;
    public const int STATE_GAME_START = 5;
    public const int STATE_END = 6;

#endregion

#region GameObject

    /// <summary>
    /// In non-debug builds Awake destroys these debug labels and buttons.
    /// </summary>
    public Label labelDebugBuildVersion;
    public Label labelDebugMasterDataVersion;
    public Label labelDebugDeviceToken;
    public LabelButtonWrapper buttonTest;
    public LabelButtonWrapper buttonResetUiid;
    public LabelButtonWrapper buttonCMake;
    public UIButton buttonStart;

    /// <summary>
    /// Start only acts on entries named as the device-change button or the NGUI login root; it
    /// leaves other entries unchanged.
    /// </summary>
    public GameObject[] needHide;

    /// <summary>
    /// お引っ越しを行うWindow.
    /// </summary>
    public Login_DeviceChangeView loginDeviceChangeView = null;
    /// <summary>
    /// ユーザー規約表示のためのWindow.
    /// </summary>
    public Login_UserPolicyWindow loginUserPolicyWindow = null;
    /// <summary>
    /// ユーザー規約スクロールWindow.
    /// </summary>
    public Login_UserPolicyScrollViewWindow loginUserPolicyScrollViewWindow = null;

    /// <summary>
    /// If assigned, Start deactivates its children and then activates the whole hierarchy again.
    /// </summary>
    public GameObject objLauncherButton;

    /// <summary>
    /// Set once masters have arrived and SetupAll has been requested. Update waits until
    /// GameTotalDataManager stops setting up, then clears this flag and sends login.
    /// </summary>
    private bool isSetupMaster = false;
    /// <summary>
    /// Set to true when a redirect reply has updated the server URL.
    /// </summary>
    private bool isGetServerURL = false;
    /// <summary>
    /// Guard against repeated presses. The start, device-change and option buttons set it. It is
    /// cleared at the top of every CallbackMessage, by ResetButton, by CallbackCloseWindow and when
    /// the identifier send fails.
    /// </summary>
    private bool isPushButton = false;
    /// <summary>
    /// Together with newsCheckFlag, this allows Update to open the news view a single time for save
    /// data that has makeUserData.
    /// </summary>
    private bool enableAutoNews = false;
    /// <summary>
    /// News address chosen in Awake and passed to NewsView.Open by Update and the news button.
    /// </summary>
    private string new_url = null;

    /// <summary>
    /// Static so that setState can change it without an instance. It starts at STATE_NULL, which
    /// Update ignores.
    /// </summary>
    private static int g_nState;

    private AndroidJavaObject launcherObject = null;
    private static AndroidJavaObject activity = null;
    private static AndroidJavaClass gcmClass = null;

    /// <summary>
    /// Reply kept from the login request; ToNextScene and SetupData read its session, user and
    /// server time. It is also kept on a user-not-found failure, so ToNextScene then sees IsSuccess
    /// false and takes the new-user path.
    /// </summary>
    private Network.MessageLogin msgLogin = null;

    /// <summary>
    /// Null until GetUser succeeds; ToNextScene treats a null value as a new user.
    /// </summary>
    private UserData userData = null;

    /// <summary>
    /// Set while waiting for the tutorial bundle. Update polls the saved download flag and calls
    /// ToNextScene once the flag turns true.
    /// </summary>
    private bool isSTABDownloading = false;

    /// <summary>
    /// Highest valid index into pTexBg, set in Start; texnum wraps back to 0 after passing it.
    /// </summary>
    private static int MAX_TEX;
    public GameObject pBackBg;
    public GameObject pDescriptionBg;
    public GameObject pTachArea;
    public GameObject pDataLoadBar;
    public GameObject pPageBg;
    public GameObject pPageNum;
    public GameObject pGrayBall;
    public GameObject pLoadCircle;
    public PackedSprite pGreenBall;
    public Label pLoadProgress;
    public Texture[] pTexBg;
    public Texture[] pTexPageNum;
    /// <summary>
    /// Index of the current page, used for both pTexBg and pTexPageNum, so pTexPageNum needs at
    /// least MAX_TEX + 1 entries too.
    /// </summary>
    private int texnum;
    private float wait_time;
    /// <summary>
    /// Current scales of the back and description images. They start at 0, so Awake collapses both
    /// images and the IN/OUT methods grow or shrink them from there.
    /// </summary>
    private float back_x;
    private float back_y;
    private float desc_x;
    private float desc_y;
    /// <summary>
    /// Rotation of the loading circle in degrees, counting down from 0 towards -360.
    /// </summary>
    private float circle_z;
    /// <summary>
    /// Phase of the explanation animation. It defaults to START and is set back to START when QUIT
    /// finishes.
    /// </summary>
    private BGSTEP step;
    /// <summary>
    /// While true, Update calls ExplanationUpdate every frame.
    /// </summary>
    private bool fDescription;
    private bool fGreenBall;
    private float fade2;
    /// <summary>
    /// Version text fetched by GetCheck. It is written to the "check" key only at the end of
    /// SetupData, so an incomplete setup leaves the old stored value and the next launch checks
    /// again.
    /// </summary>
    private string checkstring;
    private static LoginScene instance;
    /// <summary>
    /// Optional listener that receives the whole-number load percentage on each frame of the
    /// explanation screen.
    /// </summary>
    public static InProgress inProgress;
    private bool isFirstCheck = true;
    private bool newsCheckFlag = true;
    private float bg_z = 1f;
    private float fade = 1f;
    private Rect rect = new Rect(0f, 0f, 0.58f, 0.58f);
    private Vector3 offset = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// True when master data and bundles must be checked. GetCheck clears it only if the stored
    /// version text equals the fetched one, and CheckShortTutorialAssetBundleDownload sets it back
    /// to true.
    /// </summary>
    public bool needcheck = true;

    public delegate void InProgress(float p);
    public delegate void SenduuidMethods();

    /// <summary>
    /// If any handler is registered, the start button raises this event instead of calling
    /// StartGame, and the result comes back through MessageUiidSend.onUIIDCallBack.
    /// </summary>
    public static event SenduuidMethods SenduuidEvent;

    public static void setState(int nState)
    {
        g_nState = nState;
    }

    public static AndroidJavaObject getActivity()
    {
        return activity;
    }

    public static AndroidJavaClass getGcmClass()
    {
        return gcmClass;
    }
#endregion

    public void Awake()
    {
        DebugTool.Log("LoginScene#Awake");

        GameStateManager.SetUseFullScreen(true);


        // SetUpUrl runs before new_url is chosen below, so the chosen address already includes any
        // override.
        SetUpUrl();

        if (!DebugTool.isDebugBuild)
        {
            Destroy(labelDebugBuildVersion.gameObject);
            Destroy(labelDebugMasterDataVersion.gameObject);
            Destroy(labelDebugDeviceToken.gameObject);
            Destroy(buttonTest.gameObject);
            Destroy(buttonResetUiid.gameObject);
            Destroy(buttonCMake.gameObject);
            new_url = NEWS_URL;
        }
        else
        {
            labelDebugBuildVersion.Text = DEBUG_BUILD_VERSION;
            // The stage news address is used only when both the test and stage flags are set;
            // other debug builds use the development address.
            if(NetworkDefine.IS_TEST_SERVER && NetworkDefine.IS_STAGE_SERVER){
                labelDebugBuildVersion.Text += " StageServer";
                new_url = NEWS_URL_STA;
            }
            else
            {
                new_url = NEWS_URL_DEV;
            }
            labelDebugMasterDataVersion.Text = "DataVer:" + TextDataManager.Instance.MasterVersion;
        }

        // Leaves any running game and ends an old network session, so the login chain starts a
        // fresh session later.
        GameStateManager.ExitGame(false);
        NetworkManager nm = NetworkManager.Instance;
        if (nm.IsSession)
        {
            nm.EndSession();
        }
        // back_x, back_y, desc_x and desc_y are still 0 here, so both images start at zero size
        // until ExplanationUpdate grows them.
        pBackBg.gameObject.transform.localScale = new Vector3(back_x, back_y, bg_z);
        pDescriptionBg.gameObject.transform.localScale = new Vector3(desc_x, desc_y, bg_z);
        pTachArea.SetActive(false);
        DebugTool.Log(pGreenBall.GetUVs());
        pLoadProgress.text = "00";
        pLoadProgress.SetVisible(false);
        // The static StartCheck, which Start may call, goes through this field.
        instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        Utility.ResetPushBadge();

        // The event is static; OnDestroy removes this handler again.
        MessageUiidSend.onUIIDCallBack += this.MessageUiidSend_onUIIDCallBack;

        isFirstCheck = true;
        CameraUtility.setupCamera();
        {
            foreach (GameObject obj in needHide)
            {
                if (obj.name == "Button_DeviceChange")
                {
                    obj.SetActive(false);
                }
                else if (obj.name == "NGUILogin")
                {
                    // The presence of the SHFWQ preference key decides the branch. With the key,
                    // the login object is shown. Without it, the version check starts, a server is
                    // treated as already chosen and the login object is hidden.
                    if (PlayerPrefs.HasKey("SHFWQ"))
                    {
                        Debug.Log("==========================>非审核<========================");
                        obj.SetActive(true);
                    }
                    else
                    {
                        Debug.Log("==========================>审核<========================");

                        StartCheck();
                        NLogin.hasServer = true;
                        obj.SetActive(false);
                    }
                }
            }
        }

        if (objLauncherButton != null)
        {
            GameStateManager.DeactivateChildren(objLauncherButton);
            objLauncherButton.SetActiveRecursively(true);
        }

        if (Application.platform == RuntimePlatform.Android && buttonResetUiid != null)
        {
            buttonResetUiid.gameObject.SetActive(false);
        }

        //AndroidPush func
        if (Application.platform == RuntimePlatform.Android)
        {
            // initGcmClass fills the static activity handle from the Unity player class.
            if (activity == null || gcmClass == null)
            {
                initGcmClass();
            }
        }
        // Example: four background textures give MAX_TEX 3, so texnum runs 0, 1, 2, 3, 0.
        MAX_TEX = pTexBg.Length-1;
    }

    /// <summary>
    /// On success the normal chain starts with StartGame. On failure the button guard and loading
    /// tips are released, and the dialog callback shows the login and start objects again so start
    /// can be pressed once more.
    /// </summary>
    private void MessageUiidSend_onUIIDCallBack(bool IsSuccess)
    {
        if (IsSuccess)
        {
            StartGame(); 
        }
        else
        {
            isPushButton = false;
            NGUILoadTips.Instance.Close();
            string str = "渠道超时！请稍后重试！";
            SystemDialog dlg = DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                NLogin.Instance.gameObject.SetActive(true);
                NStart.Instance.gameObject.SetActive(true);
            }, 0);
            dlg.SetButtonLabel(SystemDialog.Result.Ok, "重试");
        }
    }

    /// <summary>
    /// 查看游戏更新版本
    /// </summary>
    public static void StartCheck()
    {
        instance.CheckMaster();
    }
    /// <summary>
    /// 检查游戏更新版本
    /// </summary>
    private void CheckMaster()
    {
        StartCoroutine(GetCheck());
    }

    /// <summary>
    /// Compares the server's version text with the one stored after the last complete setup. No
    /// stored text, or a different one, keeps needcheck true, and a difference also deletes three
    /// cached preference keys. An equal text clears needcheck, so the master and bundle checks are
    /// skipped.
    /// </summary>
    System.Collections.IEnumerator GetCheck()
    {
        Debug.Log("======================>>>>>>>" + Zalrarel.ZalrarelCore.SERVER_URL + "api/checkVersion.php");

        // With a blank server URL nothing is requested, and needcheck keeps its current value.
        if(!Zalrarel.ZalrarelCore.SERVER_URL.Trim().Equals(string.Empty))
        {
            WWW www = new WWW(Zalrarel.ZalrarelCore.SERVER_URL + "api/checkVersion.php");
            yield return www;
            // A request that fails or returns empty text also leaves needcheck and checkstring
            // unchanged.
            if (www.isDone && !string.IsNullOrEmpty(www.text))
            {
                checkstring = www.text;
                string checkstr = PlayerPrefs.GetString("check");

                if (string.IsNullOrEmpty(checkstr))
                {
                    needcheck = true;
                }
                else
                {
                    if (checkstr != www.text)
                    {
                        needcheck = true;
                        PlayerPrefs.DeleteKey("Sginin");
                        PlayerPrefs.DeleteKey("Task");
                        PlayerPrefs.DeleteKey("Holiday");
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        needcheck = false;
                    }
                }

            }
           
             
        }
    }

    private void initGcmClass()
    {
        // The using block disposes only the class handle; the activity object taken from it stays
        // in the static field.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// 启动时URL赋值，要加前缀
    /// </summary>
    public void SetUpUrl()
    {
        // The stage and development addresses both come from the call with true. An empty result
        // keeps the built-in default, and the static fields keep overrides for later scenes.
        String news_url = UrlWebViewDataManager.GetLoginBefore(false);
        String news_url_sta = UrlWebViewDataManager.GetLoginBefore(true);
        String news_url_dev = UrlWebViewDataManager.GetLoginBefore(true);

        if (news_url.Length > 0)
        {
            NEWS_URL = news_url;
        }

        if (news_url_sta.Length > 0)
        {
            NEWS_URL_STA = news_url_sta;
        }

        if (news_url_dev.Length > 0)
        {
            NEWS_URL_DEV = news_url_dev;
        }
    }

    /// <summary>
    /// ロードシーンに移動するときに呼び出される.
    /// </summary>
    public void OnDestroy()
    {
        // Unsubscribing is needed because the event is static; a handler left attached would still
        // point to this destroyed component.
        if (ScreenCover.GetInstance() != null)
        {
            ScreenCover.GetInstance().SetVisible(true);
        }
        MessageUiidSend.onUIIDCallBack -= this.MessageUiidSend_onUIIDCallBack;
    }

    // Update is called once per frame
    public void Update()
    {
        Android_Core.Android_CheckQuitApp();
        // 前のフレームからの経過時間
        float delta_time = Time.deltaTime;

        // Master setup runs over several frames. Login is sent only after IsSetuping turns false,
        // and the flag is cleared first so login is sent a single time.
        if(isSetupMaster)
        {
            if(!GameTotalDataManager.Instance.IsSetuping)
            {
                isSetupMaster = false;
                // Pairs with the AddNetworkAccess made when the masters arrived in
                // CallbackMessage.
                DialogManager.Instance.SubNetworkAccess();
                NetworkDefine.SetupTimeOutValue();
                new MessageLogin(CallbackMessage).Send();
            }
        }
        else if(newsCheckFlag && enableAutoNews)
        {
            if (SaveDataManager.Data.makeUserData)
            {
                NewsView.Instance.Open(new_url);
            }
            newsCheckFlag = false;
        }

        // Checked every frame so the screen cover is visible exactly while the news view is open.
        if (NewsView.Instance != null)
        {
            if (NewsView.Instance.IsOpen())
            {
                if (!ScreenCover.GetInstance().IsVisible())
                {
                    ScreenCover.GetInstance().SetVisible(true);
                }
            }
            else
            {
                if (ScreenCover.GetInstance().IsVisible())
                {
                    ScreenCover.GetInstance().SetVisible(false);
                }
            }
        }



        switch (g_nState)
        {
            case STATE_OPEN_USER_POLICY_WINDOW:
                // Without a policy window the agreement step is skipped, and the game starts on
                // the next frame.
                if (loginUserPolicyWindow != null)
                {
                    loginUserPolicyWindow.OpendWindow(CallbackCloseUserPolicyWindow, loginUserPolicyScrollViewWindow);
                    g_nState = STATE_EXECUTE_USER_POLICY_WINDOW;
                }
                else
                {
                    g_nState = STATE_GAME_START;
                }
                break;
            case STATE_EXECUTE_USER_POLICY_WINDOW:
                break;
            case STATE_AGREEMENT_USER_POLICY:


                // The agreement is posted with a placeholder key and value.
                // saveUseAgreementCallback moves the state on whatever error it reports.
                NetManager.WWWParam param = new NetManager.WWWParam();

                param.strApiName = "save_use_agreement";
                param.pList.Add(new NetManager.KeyValue("dummy", "dummy", NetManager.KeyValue.SENDTYPE_POST));
                param.callback = saveUseAgreementCallback;

                NetManager.getInstance().connect(param);
                g_nState = STATE_SEND_AGREEMENT_FLAG;
                break;
            case STATE_SEND_AGREEMENT_FLAG:
                break;
            case STATE_GAME_START:
                GameStateManager.gameStartFromUserPolicy();
                g_nState = STATE_END;
                break;
            default:
                break;
        }

        if (fDescription)
        {
            ExplanationUpdate(); //説明画面のUpdate
        }

        // Clearing isSTABDownloading before ToNextScene makes the continuation run a single time
        // once the saved flag turns true.
        if (isSTABDownloading && SaveDataManager.Data.tutorialAssetBundleDownloaded)
        {
            isSTABDownloading = false;
            ToNextScene();
        }
    }
    /// <summary>
    /// The window result is ignored; any close leads to sending the agreement.
    /// </summary>
    public void CallbackCloseUserPolicyWindow(int _result)
    {
        g_nState = STATE_AGREEMENT_USER_POLICY;
    }

    /// <summary>
    /// Logs the reply and moves to STATE_GAME_START even when nErrorID reports an error.
    /// </summary>
    public void saveUseAgreementCallback(int nErrorID, string strText)
    {
        DebugTool.Log("nErrorID = " + nErrorID.ToString());
        DebugTool.Log("strText = " + strText);

        g_nState = STATE_GAME_START;
    }

    private void openRootBreakDialog()
    {
        DialogManager.Instance.CallSystemDialog(TextDataManager.Change("C_ROOT_BREAK_ERROR_MESSAGE"), SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, null, 0);
    }

    /// <summary>
    /// Checks run in this order, and each failure returns or shows a dialog: SDK login, the
    /// S_AppleServer object still present, a rooted device, no network, no server chosen. Only with
    /// a chosen server does it start the tutorial download if needed and then, guarded by the news
    /// view and isPushButton, raise SenduuidEvent or call StartGame.
    /// </summary>
    public void OnButtonClickStart()
    {
        if (!UnionSDKCallBackClz.isLogin)
        {
            UnionSDKPlugin.Login();
            return;
        }
        // While that object exists the server information is not ready, so the player is asked to
        // wait and press again.
        if (GameObject.Find("S_AppleServer") != null)
        {
            SystemDialog dlg = DialogManager.Instance.CallAppliDialog("正在获取服务器信息，请稍候。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
            }, 0);
            dlg.SetButtonLabel(SystemDialog.Result.Ok, "重试");
            return;
        }
        // The start and login objects are hidden before the checks; each failure dialog's callback
        // shows them again.
        NStart.Instance.gameObject.SetActive(false);
        if (NLogin.Instance != null)
        {
            NLogin.Instance.gameObject.SetActive(false);
            Debug.Log("-------------------------NLogin is not null---------------------------------");
        }
        else
        {
            Debug.Log("-------------------------NLogin null---------------------------------");
        }
        NGUILoadTips.Instance.targetValue = 0;
        NGUILoadTips.Instance.label.text = "正在连接服务器";
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            openRootBreakDialog();
        }
	else
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SystemDialog dlg = DialogManager.Instance.CallAppliDialog("请您在连接网络的环境下进行游戏。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                NGUILoadTips.Instance.Close();
                if (NLogin.Instance != null)
                {
                    NLogin.Instance.gameObject.SetActive(true);
                }
                NStart.Instance.gameObject.SetActive(true);
            }, 0);
            dlg.SetButtonLabel(SystemDialog.Result.Ok, "重试");
        }
        else if (NLogin.hasServer)
        {
            // The tutorial bundle download starts here, so it can run during the login round
            // trips; CheckShortTutorialAssetBundleDownload later waits for its saved flag.
            if (!SaveDataManager.Data.tutorialAssetBundleDownloaded)
            {
                AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
                downloader.ClearDownloadTotal();
		downloader.DownloadAssetBundle(downloader.TUTORIAL_ASSET_BUNDLE, new AssetBundleLoader.DownloadCallback(STABDownloadCompleteCallback));
            }

            if (NewsView.Instance.IsOpen())
            {
                return;
            }
            if (isPushButton)
            {
                return;
            }
            isPushButton = true;

            if (SenduuidEvent != null)
            {
                SenduuidEvent();
            }
            else
            {
                StartGame();
            }
        }
        else
        {
            SystemDialog dlg = DialogManager.Instance.CallAppliDialog("您还没有选择服务器，请先选择服务器。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                NGUILoadTips.Instance.Close();
                NLogin.Instance.gameObject.SetActive(true);
                NStart.Instance.gameObject.SetActive(true);
            }, 0);
            dlg.SetButtonLabel(SystemDialog.Result.Ok, "我知道了");
        }
    }

    public void ResetButton()
    {
        isPushButton = false;
    }

    /// <summary>
    /// isPushButton stays set until the device-change window calls CallbackCloseWindow on closing.
    /// </summary>
    public void OnButtonClickDeviceChange()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            openRootBreakDialog();
            return;
        }
        if (NewsView.Instance.IsOpen())
        {
            return;
        }
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;

        if (loginDeviceChangeView != null)
        {
            loginDeviceChangeView.OpendWindow(CallbackCloseWindow);
        }
    }

    public void CallbackCloseWindow(int _result)
    {
        isPushButton = false;
    }

    public void OnButtonClickOption()
    {
        if (NewsView.Instance.IsOpen())
        {
            return;
        }
        if (isPushButton)
        {
            return;
        }
        // isPushButton stays set while the config scene loads, which blocks the other buttons.
        isPushButton = true;
        GameStateManager.LoadLevelAndEffect(GameScene.Config.GetLabel());
    }

    public void OnButtonClickTest()
    {
        DebugTool.Log("BUTTON TEST");
    }

    public void OnButtonClickResetUiid()
    {
        DebugTool.Log("BUTTON RESET UIID");

        DebugTool.Log("UIID: " + NetworkManager.Instance.Uiid);

        // Only the Yes result resets the identifier; the dialog then shows the value reloaded by
        // UpdateUiid.
        DialogManager.Instance.CallAppliDialog("UIID[" + NetworkManager.Instance.Uiid + "]。\n削除しますか？", SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
        {
            if (result == (int)SystemDialog.Result.Yes)
            {
                UiidUtility.Reset();
                NetworkManager.Instance.UpdateUiid();
                DialogManager.Instance.CallAppliDialog("リセットしました。\nUIID[" + NetworkManager.Instance.Uiid + "]。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0);
            }
        }, 0);
    }

    /// <summary>
    /// This button checks isPushButton but does not set it, so the news view can be opened again
    /// after it closes.
    /// </summary>
    public void OnButtonClickNews()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            openRootBreakDialog();
            return;
        }
        if (isPushButton)
        {
            return;
        }

        if (NewsView.Instance.IsOpen())
        {
            return;
        }
        else
        {
            NewsView.Instance.Open(new_url);
        }
    }

    public void OnButtonClickPushLauncher()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            openRootBreakDialog();
            return;
        }
        
        if (Application.platform == RuntimePlatform.Android && launcherObject != null)
        {
            launcherObject.Call("showLauncher");
        }
    }

    // Launherが表示されているときに、「戻る」を押すとAndroidデバイスのMAINカテゴリ、HOMEアクションのActivityがスタートしてしまい、
    // Launherもそのままという事象が発生（Launcherは非アクティブなだけ。）
    // その対策でonPause,onResumeでplugin側へActivityイベントを通知してAndroidの挙動を模倣。
    private void OnApplicationFocus(bool focus)
    {
        // Re-reads the activity handle if a static handle is missing, then forwards the resume
        // event to the launcher.
        if(focus)
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                if (activity == null || gcmClass == null)
                {
                    initGcmClass();
                }

                if (launcherObject != null)
                {
                    launcherObject.Call("onResume");
                }
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (launcherObject != null)
                {
                    launcherObject.Call("onPause");
                }
            }
        }
    }

    public void OnButtonClickCMake()
    {
        DebugTool.Log("BUTTON  CMAKE");

        Application.LoadLevel("CharaMake");
    }

    private void StartGame()
    {
        // First request of the login chain; its reply enters CallbackMessage.
        new MessageGetApplicationStatus(CallbackMessage).Send();
    }

    /// <summary>
    /// Single handler for every message of the chain. Each successful step raises the loading bar,
    /// from 0.1 up to 0.6, sends the next message and returns true. Every case that breaks out
    /// instead, including unknown commands, ends the session and returns processed, which is true
    /// only after the version-error dialog.
    /// </summary>
    private bool CallbackMessage(Message message)
    {

        NetworkManager nm = NetworkManager.Instance;
        bool processed = false;
        // Cleared for every reply, so after a failed step the player can press start again.
        isPushButton = false;
        Debug.Log("=================  message.Command="+message.Command);
        switch (message.Command)
        {                      
            case Command.GetApplicationStatus:
                NGUILoadTips.Instance.targetValue = 0.1f;
                MessageGetApplicationStatus msg = (MessageGetApplicationStatus)message;
                bool first = isFirstCheck;
                isFirstCheck = false;
                if (message.IsSuccess)
                {
                    new MessageGetMasterVersions(CallbackMessage).Send();
                    return true;
                }
                else
                {
                    switch (msg.ResultCode)
                    {
                        // Maintenance shows no dialog here; it falls through to the session end
                        // and returns false.
                        case MessageGetApplicationStatus.Result.ErrorMaintenance:
                            break;                        
                        case MessageGetApplicationStatus.Result.ErrorVersion:
                            SystemDialog dlg = DialogManager.Instance.CallSystemDialog(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_VERSION"), SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
                            {
                                // The dialog's button opens the update location sent by the
                                // server.
                                Application.OpenURL(msg.UpdateLocation);
                            }, 0);
                            dlg.SetButtonLabel(SystemDialog.Result.Ok, TextDataManager.Change("C_NETWORK_BUTTON_UPDATE_VERSION"));
                            processed = true;
                            break;
                    }
                }
                break;

            
                
            case Command.GetMasterVersions:
                NGUILoadTips.Instance.targetValue = 0.2f;
                NGUILoadTips.Instance.label.text = "加载资源中";
                MessageGetMasterVersions getMasterVersions = (MessageGetMasterVersions)message;
                if (message.IsSuccess)
                {
                    // With needcheck false the version comparison is skipped and login is sent
                    // directly, the same as when no master is out of date.
                    if(needcheck)
                    {
                        if (GameTotalDataManager.Instance.CheckUpdateAll(getMasterVersions.Versions))
                        {
                            new MessageGetMasters(CallbackMessage).Send();
                        }
                        else
                        {
                            NetworkDefine.SetupTimeOutValue();
                            new MessageLogin(CallbackMessage).Send();
                        }
                    }
                    else
                    {
                        NetworkDefine.SetupTimeOutValue();
                        new MessageLogin(CallbackMessage).Send();
                    }
                    
                    
                    return true;
                }
                break;
            case Command.GetMasters:
                NGUILoadTips.Instance.targetValue = 0.4f;
                MessageGetMasters getMasters = (MessageGetMasters)message;
                if (message.IsSuccess)
                {
                    // Masters are installed only when needcheck is true. In both cases Update
                    // sends login once setup has finished.
                    if(needcheck)
                    {
                        GameTotalDataManager.Instance.SetupAll(getMasters.Versions, getMasters.Datas);
                    }
                    
                    
                    DialogManager.Instance.AddNetworkAccess();
                    isSetupMaster = true;
                    return true;
                }
                break;
            case Command.Login:
                NGUILoadTips.Instance.targetValue = 0.5f;
                MessageLogin msgLogin = (MessageLogin)message;
                if (message.IsSuccess)
                {
                    this.msgLogin = msgLogin;
                    // The session starts before GetUser, so that request runs inside it.
                    nm.StartSession(msgLogin.SessionId);
                    new MessageGetUser(CallbackMessage, null).Send();

                    return true;
                }
                else
                {
                    // A blacklisted user only gets a warning. Returning true skips the session end
                    // at the bottom and stops the chain.
                    if (msgLogin.IsUserLoginNg)
                    {
                        string format = string.Empty;
                        format = "C_BLACK_LIST_LOGIN_NG_USER";
                        DialogManager.Instance.CallAppliDialog(TextDataManager.Change(format), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
                        {
                        }, 0);
                        return true;
                    }
                    else if (msgLogin.IsUserNotFound)
                    {
                        // A user-not-found reply is kept and continues on the new-user path.
                        this.msgLogin = msgLogin;

                        CheckShortTutorialAssetBundleDownload();

                        return true;
                    }
                }
                break;
            case Command.GetUser:
                NGUILoadTips.Instance.targetValue = 0.6f;
                MessageGetUser msgUserGet = (MessageGetUser)message;
                if (msgUserGet.IsSuccess)
                {
                    this.userData = msgUserGet.UserData;

                    if (userData != null)
                    {
                        DebugTool.Log("BCdebug : User id : " + userData.id);
                        // Any tutorial download still running is aborted and the tutorial is
                        // marked as downloaded. Then either the full bundle check runs behind the
                        // explanation screen or, with needcheck false, CallbackAssetBundle is
                        // called directly with result 1.
                        if (userData.IsCompletedTutorial())
                        {
                            AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
                            if (0 < downloader.GetRemainingDownload())
                            {
                                AssetBundleLoader.Instance.Abort();
                            }
                            SaveDataManager.Data.tutorialAssetBundleDownloaded = true;
                            SaveDataManager.Save();
                            // Released again by SubNetworkAccess in SetupData or in the error
                            // branch of CallbackAssetBundle.
                            DialogManager.Instance.AddNetworkAccess();
                            DialogManager.Instance.SetObjectMarkNetworkAccessActive(false);
                            if(needcheck)
                            {
                                fDescription = true;   //説明画面Active
                                AssetBundleLoader.Instance.CheckAssetBundles(new AssetBundleLoader.SetupCallback(CallbackAssetBundle));
                            }
                            else
                            {
                                CallbackAssetBundle(1, String.Empty);
                            }
                            
                        }
                        else
                        {
                            CheckShortTutorialAssetBundleDownload();
                        }
                    }
                    else
                    {
                        CheckShortTutorialAssetBundleDownload();
                    }

                    return true;
                }
                break;
            case Command.GetURLRedirect:
                MessageGetURLRedirect msgURL = (MessageGetURLRedirect)message;
                if (message.IsSuccess)
                {
                    // Applies the redirected server URL and restarts the chain at the application
                    // status check.
                    NetworkDefine.SetSeverURL(msgURL.URL);
                    this.isGetServerURL = true;
                    new MessageGetApplicationStatus(CallbackMessage).Send();
                    return true;
                }
                break;
            case Command.SaveFirstBoot:
                MessageSaveFirstBoot msgSaveFB = (MessageSaveFirstBoot)message;
                if (message.IsSuccess)
                {
                    SaveDataManager.Data.firstBootKpiSaved = true;
                    SaveDataManager.Save();

                    EnableAutoNews();
                    return true;
                }
                break;
            case Command.SaveUseAgreement2:
                MessageSaveUseAgreement2 msgAgreement2 = (MessageSaveUseAgreement2)message;

                if (message.IsSuccess)
                {
                    DebugTool.Log(" ******************* Login 2 ******************* ");
                    // The new user has accepted the policy, so the temporary club is created next.
                    TemporaryClubCreate();
                    return true;
                }

                break;
        }
        // Reached by every unhandled or failed reply, so a half-finished login never keeps its
        // session.
        if (nm.IsSession)
        {
            nm.EndSession();
        }
        return processed;
    }
    /// <summary>
    /// Sets needcheck so that ToNextScene runs the full bundle check for new or unfinished users.
    /// If the tutorial bundle is already saved, it continues at once; otherwise a download dialog
    /// opens and Update waits for the saved flag.
    /// </summary>
    private void CheckShortTutorialAssetBundleDownload()
    {
        needcheck = true;
        if (SaveDataManager.Data.tutorialAssetBundleDownloaded)
        {
             ToNextScene();
        }
        else
        {
            DownloadProgress.OpenDownloadingDialog(200);
            isSTABDownloading = true;
        }
    }

    /// <summary>
    /// With needcheck set, the full bundle check starts (its result arrives in
    /// UABDownloadCompleteCallback) and the download status is marked as running. Sound loading
    /// starts in either case. A successful login with user data starts the game; otherwise the
    /// policy window opens or, without one, the temporary club is created.
    /// </summary>
    private void ToNextScene()
    {
        NGUILoadTips.Instance.targetValue = 0.7f;
        AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
        if(needcheck)
        {
            downloader.ClearDownloadTotal();
            AssetBundleLoader.Instance.CheckAssetBundles(new AssetBundleLoader.SetupCallback(UABDownloadCompleteCallback));
			GameStateManager.UABDownloadStatusFlag = GameStateManager.DownloadStatus.DOWNLOADING;	
        }
        
        else
        {
            fDescription = false;   //説明画面非Active
        }
        StartCoroutine(LoadSoundData());
        if(msgLogin.IsSuccess && userData != null)
        {
            GameStateManager.StartGame(msgLogin.SessionId, msgLogin.UserId, msgLogin.ServerTime, msgLogin.BonusData, msgLogin.BlackListType);
        }
        else
        {
            if (loginUserPolicyWindow != null)
            {
                loginUserPolicyWindow.OpendWindow(CallbackCloseUserPolicyWindowNewUser, loginUserPolicyScrollViewWindow);
            }
            else
            {
                TemporaryClubCreate();
            }
        }
    }
	
	 
    /// <summary>
    /// Loads sounds once from the local tutorial bundle. Unload(false) frees the bundle but keeps
    /// the assets already loaded by Sound.
    /// </summary>
    IEnumerator LoadSoundData()
    {
        if(!Sound.IsSoundLoad)
        {
            AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleDownloader.Instance().TUTORIAL_ASSET_BUNDLE);
            yield return StartCoroutine(Sound.GetInstance().SetupSound(bundle));
            bundle.Unload(false);
            Destroy(bundle);
            bundle = null;
            MemoryUtility.SystemGC();
        }
        // リソースのアンロード
        Resources.UnloadUnusedAssets();
        yield return false;
    }

	/// <summary>
	/// Reports a finished asset download to the server with a placeholder POST value; the reply is
	/// only logged.
	/// </summary>
	private void SendAssetBundleCompleted()
    {
        NetManager.WWWParam param = new NetManager.WWWParam();

        param.strApiName = "log_assets_download_completed";
        param.pList.Add(new NetManager.KeyValue("dummy", "dummy", NetManager.KeyValue.SENDTYPE_POST));
        param.callback = AssetsDownloadCompletedCallback;

        NetManager.getInstance().connect(param);
    }

    private void AssetsDownloadCompletedCallback(int nErrorID, string strText)
    {
        DebugTool.Log("nErrorID = " + nErrorID.ToString());
        DebugTool.Log("strText = " + strText);
    }	
	
	/// <summary>
	/// Success needs result 1 and a null error. The scene changes to Top only if GameStateManager
	/// has set the status to DOWNLOADED_TO_TOP; otherwise success only closes the dialog. On
	/// failure with no download dialog open it retries at once; with one open it shows an error
	/// whose OK button retries.
	/// </summary>
	private void UABDownloadCompleteCallback(int _result, string _error)
	{
		if (_result == 1 && _error == null)
		{
            SendAssetBundleCompleted();	
			if (DownloadProgress.IsOpenDownloadingDialog())
			{
				DownloadProgress.CloseDownloadingDialog();
			}
			if(GameStateManager.UABDownloadStatusFlag == GameStateManager.DownloadStatus.DOWNLOADED_TO_TOP)
			{
				GameStateManager.GotoScene(GameScene.Top, true);
			}
		}
		else 
		{
			if (!DownloadProgress.IsOpenDownloadingDialog())
			{
				AssetBundleLoader.Instance.CheckAssetBundles(new AssetBundleLoader.SetupCallback(UABDownloadCompleteCallback));
			}
			else
			{
				DialogManager.Instance.CallSystemDialog(
					TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"),
					SystemDialog.AppearanceType.Error,
					SystemDialog.ButtonType.Ok,
					UABDownloadErrorOKCallback,
					0);
			}
        }    
    }

    private void UABDownloadErrorOKCallback(Dialog _dialog,int _result)
    {
		AssetBundleLoader.Instance.CheckAssetBundles(new AssetBundleLoader.SetupCallback(UABDownloadCompleteCallback));
    }
    
    /// <summary>
    /// The result is ignored; closing the window sends the second agreement message, whose reply
    /// goes through CallbackMessage.
    /// </summary>
    public void CallbackCloseUserPolicyWindowNewUser(int _result)
    {
        new MessageSaveUseAgreement2(CallbackMessage).Send();
    }

    /// <summary>
    /// A non-zero result runs SetupData; zero shows an error. In both cases step becomes QUIT, so
    /// the explanation screen closes.
    /// </summary>
    private void CallbackAssetBundle(int _result, string _error)
    {
		if (_result != 0)//Abortの場合はおそらく再度CheckAssetbundle、コールバックが呼び出されるはずなので無視する
        {
            MemoryUtility.SystemGC();
            StartCoroutine(SetupData());
            step = BGSTEP.QUIT;
        }
        else
        {
            string text = null;
            int statusCode = AssetBundleLoader.Instance.statusCode;
            
            // This particular status code gets the connection-error text and closes the loading
            // tips. Any other code is formatted with the user id and session id, each shown as "-"
            // when unknown.
            if(statusCode == 21000)
            {
                text = TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT");
                NGUILoadTips.Instance.Close();
            }
            else
            {
                string user_id = "-";
                string session_id = "-";
                if (GameStateManager.UserData.Value != null)
                {
                    user_id = GameStateManager.UserData.Value.id.ToString();
                }
                if (!string.IsNullOrEmpty(NetworkManager.Instance.SessionId))
                {
                    session_id = NetworkManager.Instance.SessionId;
                }
                text = string.Format(TextDataManager.Change("C_ASSETBUNDLE__MESSGE_ERROR_ETC"), statusCode, user_id, session_id);
            }
            DialogManager.Instance.CallSystemDialog(
                text,
                SystemDialog.AppearanceType.Error,
                SystemDialog.ButtonType.Ok,
                null,
                0);
            DialogManager.Instance.SubNetworkAccess();
            step = BGSTEP.QUIT;
        }
    }
    /// <summary>
    /// Runs after the bundles are ready: an avatar check when needcheck is true, sound loading if
    /// needed, unloading of unused resources and release of the network mark. It then stores
    /// checkstring as the new "check" value and starts the game with the kept login reply, so later
    /// launches can skip checks only after a complete setup.
    /// </summary>
    public IEnumerator SetupData()
    {
        DebugTool.Log("SetupData");
        DebugTool.Log("Model Setup");

        if(needcheck)
        {
            PlayerAvatar.AvatarController.InitialCheck();
        }
        
        DebugTool.Log("end");
        // Yielding a non-wait value resumes the coroutine on the next frame.
        yield return false;
        if(!Sound.IsSoundLoad)
        {
            DebugTool.Log("Sound Setup");
            AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.SOUND.GetLabel());
            yield return StartCoroutine(Sound.GetInstance().SetupSound(bundle));
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            bundle = null;
            MemoryUtility.SystemGC();
        }
        DebugTool.Log("end");
        // リソースのアンロード
        Resources.UnloadUnusedAssets();
        yield return false;
        DialogManager.Instance.SubNetworkAccess();

        PlayerPrefs.SetString("check", checkstring);
        PlayerPrefs.Save();

	    DialogManager.Instance.transform.localPosition = Vector3.zero;
        GameStateManager.StartGame(msgLogin.SessionId, msgLogin.UserId, msgLogin.ServerTime, msgLogin.BonusData, msgLogin.BlackListType);
    }

    /// <summary>
    /// Fills a new user with fixed default club values and uniform set 1, without invitation or
    /// social ids, and sends the dummy sign-up; TemporaryCallbackMessage handles the reply.
    /// </summary>
    public void TemporaryClubCreate()
    {
        UserData uData = new UserData();
        uData.club_name = "SOLMELOR";
        uData.emblem_id = 1;
        uData.hometown_id = 38;
        UniformSetData uniformSetData = UniformSetDataManager.Get(1);
        uData.field_uniform_items = uniformSetData.field_uniform_items;
        uData.keeper_uniform_items = uniformSetData.keeper_uniform_items;
        uData.invitation_id = null;
        uData.facebook_id = null;
        uData.twitter_id = null;
        new MessageSignUpDummy(TemporaryCallbackMessage, uData).Send();

    }

    /// <summary>
    /// On success the game starts with no bonus data and blacklist type 0. On failure the
    /// device-token check comes after the character check, so its message wins when both flags are
    /// set, and both dialogs return to login. Other failures return false.
    /// </summary>
    bool TemporaryCallbackMessage(Message message)
    {
        switch (message.Command)
        {
            case Command.SignUpDummy:
                MessageSignUpDummy msgCreate = (MessageSignUpDummy)message;
                if (message.IsSuccess)
                {
                    GameStateManager.StartGame(msgCreate.SessionId, msgCreate.UserId, msgCreate.ServerTime, null, 0);
                    return true;
                }
                else
                {
                    string format = null;
                    Dialog.Callback callback = null;
                    if (msgCreate.IsNotSupportedCharacter)
                    {
                        format = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
                        callback = delegate(Dialog dialog, int result)
                        {
                            GameStateManager.GotoLogin();
                        };
                    }
                    if (msgCreate.IsUsedOutDeviceToken)
                    {
                        format = TextDataManager.Change("C_DEVICE_TOKEN_ERROR_SIGNUP");
                        callback = delegate(Dialog dialog, int result)
                        {
                            GameStateManager.GotoLogin();
                        };
                    }
                    if (format != null)
                    {
                        DialogManager manager = DialogManager.Instance;
                        manager.CallAppliDialog(format, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callback, 0);
                        return true;
                    }
                }
                break;
        }
        return false;
    }

#region 説明画面の処理
    /// <summary>
    /// Each frame it spins the circle, fills the green ball and shows the percentage, then advances
    /// step. START grows the back image and then the description. WAIT holds a page for WAITTIME
    /// seconds, OUT shrinks the page and switches texture, IN grows it again, and QUIT shrinks
    /// everything and resets. Example: progress 0.456 becomes 45.6, which the int cast turns into
    /// "45%".
    /// </summary>
    public void ExplanationUpdate()
    {

        float delta_time = Time.deltaTime; //説明画面の処理中で使え！

        LoadCircleRotate();
        GreenBallGage();
        int progress = (int)LoadProgress();
        pLoadProgress.text = progress.ToString() + "%";
        if(inProgress != null)
        {
            inProgress(progress);
        }
        switch (step)
        {
            case BGSTEP.START:
                if (pBackBg.activeSelf == false)
                {
                    pBackBg.SetActive(true);
                }
                if (pDescriptionBg.activeSelf == false)
                {
                    pDescriptionBg.SetActive(true);
                }
                // The && short-circuits, so the description starts growing only after the back
                // image has reached full size.
                if (BackBgINorOut(pBackBg, BACKBG_W, BACKBG_H, true) && DescriptionINorOut(pDescriptionBg, DESCRIPTION_W, DESCRIPTION_H, true))
                {
                    AccessoriesSetActive(true);
                    step = BGSTEP.WAIT;
                }
                break;
            case BGSTEP.IN:
                if (DescriptionINorOut(pDescriptionBg, DESCRIPTION_W, DESCRIPTION_H, true))
                {
                    pTachArea.SetActive(true);
                    step = BGSTEP.WAIT;
                }
                break;
            case BGSTEP.WAIT:
                wait_time += delta_time * 1;
                if (wait_time >= WAITTIME)
                {
                    wait_time = 0;
                    pTachArea.SetActive(false);
                    step = BGSTEP.OUT;
                }
                break;
            case BGSTEP.OUT:
                if (DescriptionINorOut(pDescriptionBg, 0, 0, false))
                {
                    // Example: with MAX_TEX 2, texnum goes 1, 2, then wraps to 0, keeping page
                    // image and page number in step.
                    texnum++;
                    if (texnum > MAX_TEX)
                    {
                        texnum = 0;
                    }
                    pDescriptionBg.renderer.material.mainTexture = pTexBg[texnum];
                    pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
                    step = BGSTEP.IN;
                }
                break;
            case BGSTEP.QUIT:
                AccessoriesSetActive(false);
                // The description's return value is ignored; completion is judged by the back
                // image alone.
                DescriptionINorOut(pDescriptionBg, 0, 0, false);
                if (BackBgINorOut(pBackBg, 0, 0, false))
                {
                    pBackBg.SetActive(false);
                    pDescriptionBg.SetActive(false);
                    pTachArea.SetActive(false);
                    fDescription = false; //説明画面非Active
                    texnum = 0;
                    pDescriptionBg.renderer.material.mainTexture = pTexBg[texnum];
                    pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];

                    // Turns the network mark back on, since it was hidden when the explanation
                    // started.
                    DialogManager.Instance.SetObjectMarkNetworkAccessActive(true);
                    step = BGSTEP.START;
                }
                break;
            default:
                break;

        }
    }

    public enum BGSTEP
    {
        START,
        IN,
        WAIT,
        OUT,
        QUIT
    }
    /// <summary>
    /// Moves desc_x and desc_y towards rx and ry at DESCRIPTION_W/SPEED and DESCRIPTION_H/SPEED per
    /// second and clamps them to the target. It returns true only when the scale already equals the
    /// target at the start of a call, so completion is reported one frame after the clamp. Example:
    /// 900 / 0.2 = 4500 per second; at 60 frames per second x grows 75 per frame and reaches 900
    /// after 12 frames.
    /// </summary>
    public bool DescriptionINorOut(GameObject bg, float rx, float ry, bool fio)
    {
        float delta_time = Time.deltaTime;
        if (bg.gameObject.transform.localScale.x == rx && bg.gameObject.transform.localScale.y == ry)
        {
            return true;
        }
        if (fio)//拡大
        {
            desc_x += delta_time * (DESCRIPTION_W / SPEED);
            desc_y += delta_time * (DESCRIPTION_H / SPEED);
            if (desc_x >= rx)
            {
                desc_x = rx;
            }
            if (desc_y >= ry)
            {
                desc_y = ry;
            }
        }
        else//縮小
        {
            desc_x -= delta_time * (DESCRIPTION_W / SPEED);
            desc_y -= delta_time * (DESCRIPTION_H / SPEED);
            if (desc_x <= rx)
            {
                desc_x = rx;
            }
            if (desc_y <= ry)
            {
                desc_y = ry;
            }
        }
        //万が一のために一応並んでやってます。
        bg.gameObject.transform.localScale = new Vector3(desc_x, desc_y, bg_z);
        return false;
    }
    /// <summary>
    /// Same scheme for the back image at 914 / 0.2 = 4570 per second, both when growing and when
    /// shrinking. Clamping lands exactly on rx and ry, which lets the exact comparison at the top
    /// of the next call end the step.
    /// </summary>
    public bool BackBgINorOut(GameObject bg, float rx, float ry, bool fio)
    {
        float delta_time = Time.deltaTime;
        if (bg.gameObject.transform.localScale.x == rx && bg.gameObject.transform.localScale.y == ry)
        {
            return true;
        }
        if (fio)//拡大
        {
            back_x += delta_time * (BACKBG_W / SPEED);
            back_y += delta_time * (BACKBG_H / SPEED);
            if (back_x >= rx)
            {
                back_x = rx;
            }
            if (back_y >= ry)
            {
                back_y = ry;
            }
        }
        else
        {
            back_x -= delta_time * (BACKBG_W / SPEED);
            back_y -= delta_time * (BACKBG_H / SPEED);
            if (back_x <= rx)
            {
                back_x = rx;
            }
            if (back_y <= ry)
            {
                back_y = ry;
            }
        }
        
        //万が一のために一応並んでやってます。
        bg.gameObject.transform.localScale = new Vector3(back_x, back_y, bg_z);
        return false;
    }

    /// <summary>
    /// Turns at 360 / 0.7, about 514 degrees per second, and only while the circle is active. At
    /// -360 the angle jumps back to 0, which is the same orientation; Y stays at 180.
    /// </summary>
    public void LoadCircleRotate()
    {
        float delta_time = Time.deltaTime;
        if (pLoadCircle.activeSelf == true)
        {
            circle_z -= delta_time * (360 / CIRCLE_SPEED);
            if (circle_z <= -360)
            {
                circle_z = 0;
            }
            pLoadCircle.gameObject.transform.eulerAngles = new Vector3(0, 180, circle_z);
        }
    }

    /// <summary>
    /// The loader's progress p scales the UV height and the sprite height and lifts the offset.
    /// Example: p 0.5 gives UV height 0.5, size 74 by 37 and an upward offset of 29.
    /// </summary>
    public void GreenBallGage()
    {
        if (pGreenBall != null)
        {
            AssetBundleLoader loader = AssetBundleLoader.Instance;
            pGreenBall.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f * loader.meter.progress));
            pGreenBall.UpdateUVs();
            pGreenBall.SetSize(74.0f, 74.0f * loader.meter.progress);
            pGreenBall.SetOffset(new Vector3(0, 58 * loader.meter.progress, 0));
        }
    }

    /// <summary>
    /// Tapping skips the rest of WAIT and starts turning to the next page at once.
    /// </summary>
    public void OnButtonClickArea()
    {
        pTachArea.SetActive(false);
        wait_time = 0;
        step = BGSTEP.OUT;
    }

    /// <summary>
    /// Converts the loader's 0 to 1 progress into 0 to 100.
    /// </summary>
    public float LoadProgress()
    {
        AssetBundleLoader loader = AssetBundleLoader.Instance;
        return loader.meter.progress * 100;
    }

    /// <summary>
    /// Switches all explanation accessories together, including the tap area and the percentage
    /// label.
    /// </summary>
    public void AccessoriesSetActive(bool f_active)
    {
        pTachArea.SetActive(f_active);
        pDataLoadBar.SetActive(f_active);
        pPageBg.SetActive(f_active);
        pPageNum.SetActive(f_active);
        pGrayBall.SetActive(f_active);
        pLoadCircle.SetActive(f_active);
        pGreenBall.gameObject.SetActive(f_active);
        pLoadProgress.SetVisible(f_active);
    }
#endregion

    private void EnableAutoNews()
    {
        enableAutoNews = false;
    }
    /// <summary>
    /// Shows advice only when the device is on a carrier data network; on other connections it does
    /// nothing.
    /// </summary>
    private void Notise()
    {
        string str = string.Empty;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            SystemDialog dlg = DialogManager.Instance.CallAppliDialog("建议您在良好的网络环境下进行游戏，以获得流畅的游戏体验。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
            }, 0);
            dlg.SetButtonLabel(SystemDialog.Result.Ok, "确定");
        } 
       
    }
    /// <summary>
    /// On success the tutorial bundle is marked as saved once and the download dialog closes, after
    /// which Update sees the flag and continues. On failure, while the bundle is not yet saved, the
    /// download restarts at once if no dialog is open; otherwise an error is shown whose OK button
    /// restarts it.
    /// </summary>
    private void STABDownloadCompleteCallback(int _result, string _error)
    {
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
		
        if(_result == 1 && _error == null)
        {
            if (SaveDataManager.Data.tutorialAssetBundleDownloaded)
            {
            }
            else
            {
                SaveDataManager.Data.tutorialAssetBundleDownloaded = true;
                SaveDataManager.Save();

                if (DownloadProgress.IsOpenDownloadingDialog())
                {
                    DownloadProgress.CloseDownloadingDialog();
                }
            }
        }
        else
        {
            if (!SaveDataManager.Data.tutorialAssetBundleDownloaded)
            {
                if (!DownloadProgress.IsOpenDownloadingDialog())
                {
                    downloader.RestartDownload();
                }
                else
                {
                    DialogManager.Instance.CallSystemDialog(
                        TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"),
                        SystemDialog.AppearanceType.Error,
                        SystemDialog.ButtonType.Ok,
                        STABDownloadErrorOKCallback,
                        0);
                }
            }
        }
    }
    private void STABDownloadErrorOKCallback(Dialog _dialog, int _result)
    {
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
	
        // Restarts the tutorial download after the error dialog; its result comes back to
        // STABDownloadCompleteCallback again.
        downloader.RestartDownload();
    }
}
