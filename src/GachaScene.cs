/*
 * Runs a gacha screen. Awake loads the gacha tables, builds the group list (which list depends on
 * tutorial state) and wires five panel components and a GachaMessenger to this object. Once play
 * histories arrive, Awake's callback shows the category panel. A banner click picks
 * mCategoryItemIndex and opens the candidate panel. GachaStart then sends a single or eleven-draw
 * request through the messenger, and the gachapon panel leads through onCLick_ToResult to the
 * result panel and its dialogs. Prices are checked against local copies of the user's balances,
 * which consumePoint deducts and updateUserData writes back to UserData when results open. Entries
 * in the static ElevenResultDataList are revealed one per press of the start button, and
 * isPushButton blocks re-entry while a transition or request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using PlayerAvatar;

public class  GachaScene: MonoBehaviour
{
    /// <summary>
    /// Panels are switched by passing a Panel value cast to int to BringIn, and HISTORY and
    /// CATEGORY are compared against CurrentPanel.index, so the manager's panel order has to follow
    /// the Panel enum.
    /// </summary>
    public UIPanelManager mPanelManager;

    private GachaCategoryPanel mGachaCategoryPanel;
    private GachaCandidatePanel mGachaCandidatePanel;
    private GachaGachaponPanel mGachaGachaponPanel;
    private GachaResultPanel mGachaResultPanel;
    private GachaHistoryPanel mGachaHistoryPanel;

    /// <summary>
    /// Created in Awake with this scene. Later steps read play histories, campaign histories and
    /// the selected player number from it, so it must exist before any draw or price check.
    /// </summary>
    private GachaMessenger mGachaMessenger;

    /// <summary>
    /// Built once in Awake from the id list. Each price check, panel setup and draw reads the entry
    /// at mCategoryItemIndex, and tutorial forcing can replace that entry in place.
    /// </summary>
    private GachaGroupData[] mGachaGroupDatas;
    /// <summary>
    /// Holds the slot returned by GachaCategoryPanel.GetMapItemIndex, not the raw banner number. It
    /// also indexes texPanel, the special-price flags and the history panel setup.
    /// </summary>
    private int mCategoryItemIndex;

    /// <summary>
    /// These two-slot arrays are indexed by the order argument of setPlayerDisplayInfo, which is
    /// ORDER_ONE or ORDER_TWO.
    /// </summary>
    public Label[] mPlayerNames = new Label[2];
    public Label[] mPlayerPresents = new Label[2];
    public GameObject[] mRaritys = new GameObject[2];
    public GameObject[] mRarityStars = new GameObject[2];
    /// <summary>
    /// This is the horizontal step between cloned rarity stars. Star i is moved i times this value
    /// from the template, so with 30 the clones sit at 30, 60, 90 and so on.
    /// </summary>
    public int mRarityStarWidth = 30;
    public Renderer[] mPositionIcons = new Renderer[2];
    public Renderer[] mFlagIcons = new Renderer[2];

    /// <summary>
    /// setPlayerDisplayInfo indexes this array by position_id minus one, clamped into its bounds,
    /// so a position id of 1 picks element 0.
    /// </summary>
    public Texture2D[] mPositionIconResources = new Texture2D[4];

    public int[] mCategoryItemsMapId = new int[CATEGORY_ITEM_MAX];

    /// <summary>
    /// Every star cloned by setPlayerDisplayInfo is added here. The whole list is destroyed at the
    /// start of the next call, whichever order that call is for.
    /// </summary>
    private List<GameObject> mRarityStarList;

    /// <summary>
    /// Guards onCLick_ToResult so the result panel opens once per draw. Each gachapon setup clears
    /// it again.
    /// </summary>
    private bool mIsGachaponCompleted;

    /// <summary>
    /// mFrirndPoint, mSolmelorPoint and mClubMoney are local balances. getUserData loads them from
    /// greeting_point, money and game_point, the check methods subtract from them, and
    /// updateUserData copies them back to UserData.
    /// </summary>
    private int mFrirndPoint;
    private int mSolmelorPoint;
    private long mClubMoney;
    /// <summary>
    /// Names the item stack to decrement when results open. The value -1 means no item is pending,
    /// and consumePoint resets both fields before every check.
    /// </summary>
    private int mUseItemID;
    private int mUseItemNum;
    /// <summary>
    /// NONE means the last price check passed. consumePoint returns true only in that case, and
    /// showErrorDialog shows mErrorMessage otherwise.
    /// </summary>
    private ErrorCode mErrorCode;
    private string mErrorMessage;
    /// <summary>
    /// Stays NONE until setResult runs. showResultDialog shows nothing while it is NONE, and
    /// GachaStart resets it before each request.
    /// </summary>
    private MessagePlayGacha.Status mResultCode;
    private string mResultMessage;
    private GameScene mNextScene;
    private bool isJumpShop;

    /// <summary>
    /// ORDER_ONE and ORDER_TWO index the two-slot display arrays and are also the banner slots
    /// passed by the first two category handlers.
    /// </summary>
    public const int ORDER_ONE = 0;
    public const int ORDER_TWO = 1;
    public enum ResultPanelType { AVATAR_VIEW_INFO = ORDER_ONE }
    public const int ORDER_COUNT = 2;

    /// <summary>
    /// This is the length of both special-price flag arrays. The judge loops stop at whichever is
    /// smaller, this value or the group count.
    /// </summary>
    public const int CATEGORY_ITEM_MAX = 6;

    // ガチャカテゴリ
    public enum Category : int
    {
        NONE    = 0,    // なし
        FRIEND  = 1,    // 単発フレンドポイント
        PREMIUM = 2,    // 単発プレミアム
        ELEVEN  = 3,    // 11連ガチャ
        OLYMPIC = 4,    // オリンピックガチャ
        /// <summary>
        /// These values are compared with GachaGroupData.category_id, so they must match the
        /// numbers in the data rather than any order here.
        /// </summary>
        BRONZE  = 100,   // ブロンズ
        SILVER  = 104,   // シルバー
        GOLD    = 102,   // ゴールド
        CAMPAIGN= 200,   // キャンペーン
    }

    public enum LIST_TYPE : int
    {
        NONE,
        RARITY,     // レアリティ
        POSITION,   // ポジション
        LEVEL,      // レベル
    }

    /// <summary>
    /// Each value is a text id resolved through TextDataManager.Change when shown. The key is the
    /// string value, not the field name, and some values differ from their names, for example by a
    /// trailing 2 or _BOX.
    /// </summary>
    public static string GACHA_LABEL_UNIT_FRIEND_POINT          = "C_GACHA_LABEL_UNIT_FRIEND_POINT";
    public static string GACHA_LABEL_UNIT_CLUB_MONEY_INIT       = "C_GACHA_LABEL_UNIT_CLUB_MONEY_INIT";
    public static string GACHA_LABEL_UNIT_CLUB_MONEY            = "C_GACHA_LABEL_UNIT_CLUB_MONEY";
    public static string GACHA_LABEL_1TIME_FREE                 = "C_GACHA_LABEL_1TIME_FREE";
    public static string GACHA_LABEL_UNIT_SOLMELOR_POINT             = "C_GACHA_LABEL_UNIT_SOLMELOR_POINT";
    public static string GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT         = "C_GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT2";
    public static string GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT         = "C_GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT2";
    public static string GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT_CAMPAIGN= "C_GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT_CAMPAIGN";
    public static string GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT_CAMPAIGN= "C_GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT_CAMPAIGN";
    public static string GACHA_LABEL_GACHA_TICKET               = "C_GACHA_LABEL_GACHA_TICKET";

    public static string GACHA_LABEL_START_FRIEND_POINT         = "C_GACHA_LABEL_START_FRIEND_POINT";
    public static string GACHA_LABEL_START_FRIEND_POINT_FREE    = "C_GACHA_LABEL_START_FRIEND_POINT_FREE";
    public static string GACHA_LABEL_START_SOLMELOR_POINT            = "C_GACHA_LABEL_START_SOLMELOR_POINT";
    public static string GACHA_LABEL_START_GACHA_TICKET         = "C_GACHA_LABEL_START_GACHA_TICKET";
    public static string GACHA_LABEL_START_CLUB_MONEY           = "C_GACHA_LABEL_START_CLUB_MONEY";
    public static string GACHA_LABEL_RESULT_ELEVEN              = "C_GACHA_LABEL_RESULT_ELEVEN";
    

    public static string GACHA_LABEL_CAND_CAPTION               = "C_GACHA_LABEL_CAND_CAPTION";
    public static string GACHA_LABEL_CAND_ATTENTION             = "C_GACHA_LABEL_CAND_ATTENTION";
    public static string GACHA_LABEL_REST                       = "C_GACHA_LABEL_REST";
    public static string GACHA_LABEL_GOLD_REST                  = "C_GACHA_LABEL_GOLD_REST";

    public static string GACHA_LABEL_RESULT_FRIEND_POINT        = "C_GACHA_LABEL_RESULT_FRIEND_POINT";
    public static string GACHA_LABEL_RESULT_FRIEND_POINT_FREE   = "C_GACHA_LABEL_RESULT_FRIEND_POINT_FREE";
    public static string GACHA_LABEL_RESULT_SOLMELOR_POINT           = "C_GACHA_LABEL_RESULT_SOLMELOR_POINT";
    public static string GACHA_LABEL_RESULT_GACHA_TICKET        = "C_GACHA_LABEL_RESULT_GACHA_TICKET";
    public static string GACHA_LABEL_RESULT_CLUB_MONEY          = "C_GACHA_LABEL_RESULT_CLUB_MONEY";

    public static string GACHA_MESSAGE_LESS_FRIEND_POINT        = "C_GACHA_MESSAGE_LESS_FRIEND_POINT";
    public static string GACHA_MESSAGE_LESS_SOLMELOR_POINT           = "C_GACHA_MESSAGE_LESS_SOLMELOR_POINT";
    public static string GACHA_MESSAGE_LESS_GACHA_TICKET        = "C_GACHA_MESSAGE_LESS_GACHA_TICKET";
    public static string C_GACHA_MESSAGE_LESS_CLUB_MONEY        = "C_GACHA_MESSAGE_LESS_CLUB_MONEY";

    public static string GACHA_MESSAGE_JOINED_TEAM              = "C_GACHA_MESSAGE_JOINED_TEAM";
    public static string GACHA_MESSAGE_EXCHANGED_MONEY          = "C_GACHA_MESSAGE_EXCHANGED_MONEY_BOX";
    public static string GACHA_MESSAGE_EXCHANGED_MONEY2         = "C_GACHA_MESSAGE_EXCHANGED_MONEY2";
    public static string GACHA_MESSAGE_SEND_TO_BOX              = "C_GACHA_MESSAGE_SEND_TO_BOX";
    public static string GACHA_MESSAGE_LEVEL_UP                 = "C_GACHA_MESSAGE_LEVEL_UP";
    public static string GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA   = "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA";

    public static string GACHA_MESSAGE_START_FRIEND_POINT_FREE  = "C_GACHA_MESSAGE_START_FRIEND_POINT_FREE";


    /// <summary>
    /// These are GameConstantDataManager keys. Their intValue is the item id whose stack is counted
    /// or consumed for the matching ticket gacha.
    /// </summary>
    public static string BRONZE_GACHA_TICKET_ITEM_ID            = "BRONZE_TICKET_ITEM_ID"; 
    public static string SILVER_GACHA_TICKET_ITEM_ID            = "SILVER_TICKET_ITEM_ID"; 
    public static string GOLD_GACHA_TICKET_ITEM_ID              = "GOLD_TICKET_ITEM_ID";
    public static string MY_GOLD_GACHA_TICKET_ITEM_ID           = "MY_GOLD_TICKET_ITEM_ID";

    /// <summary>
    /// Both sounds are currently the default LabelButton click.
    /// </summary>
    public static string SE_CLICK_BANNER  = LabelButton.DEFAULT_SE_CLICK;
    public static string SE_SELECT_PLAYER = LabelButton.DEFAULT_SE_CLICK;

    // Tutorial
    private const GameScene SCENE_BY_FRIEND_POINT   = GameScene.Friends;
    private const GameScene SCENE_BY_SOLMELOR_POINT      = GameScene.Barcode;

    /// <summary>
    /// Awake passes 2 when in tutorial and 3 otherwise to GachaGroupDataManager.MakeList, together
    /// with the three tutorial group ids below.
    /// </summary>
    public const int TUTO_GACHA_GROUP_ID         = 3;
    public const int HIDE_IN_TUTO_GROUP_ID       = 2;

    /// <summary>
    /// onClick_GachaStart indexes an array of these three ids by ShortTutorialManager.GachaType
    /// cast to int, so their order has to match that enum's values.
    /// </summary>
    public const int TUTO_DF_GACHA_GROUP_ID      = 300;
    public const int TUTO_MF_GACHA_GROUP_ID      = 301;
    public const int TUTO_FW_GACHA_GROUP_ID      = 302;

    /// <summary>
    /// This is a GameObject name. It is looked up with GameObject.Find for the tutorial mask and
    /// published through getButtonNameForTutorial.
    /// </summary>
    public static string TUTO_BUTTON_PLAY = "Button_Start";
    /// <summary>
    /// Static, so readers elsewhere get it without a scene reference. Awake sets it to null and
    /// entering the candidate panel sets it to TUTO_BUTTON_PLAY.
    /// </summary>
    private static string sButtonNameForTutorial = null;

    /// <summary>
    /// Static, so it outlives a scene instance. It is cleared when a category is entered and before
    /// each GachaStart, and its head is removed on each reveal.
    /// </summary>
    public static List<ElevenResultData> ElevenResultDataList = new List<ElevenResultData>();

    /// <summary>
    /// One pending eleven-draw reveal. SelectedPlayerNo indexes the list built from the eleven
    /// data, gacha_result is cast to MessagePlayGacha.Status, and the levels feed the level-up
    /// message.
    /// </summary>
    public class ElevenResultData
    {
        public int SelectedPlayerNo;
        public int gacha_result;
        public int oldLevel;
        public int newLevel;
    }

    /// <summary>
    /// Re-entry guard for clicks. Awake sets it, Start clears it, and each transition sets it until
    /// its request or coroutine finishes.
    /// </summary>
    public bool   isPushButton;
    public UIButton buttonHistory;
    public UIButton buttonGacha;
    /// <summary>
    /// Set inside a prompt's OK callback before onClick_GachaStart calls itself again, so the
    /// second pass skips the prompts. It is cleared once the prompts are passed.
    /// </summary>
    private bool isPlayGachaPopUp;

    /// <summary>
    /// Reset on each start without a pending prompt, and set to true when the user confirms the
    /// prompt shown because they hold my-gold tickets.
    /// </summary>
    public bool isUseMyGoldGacha;

    /// <summary>
    /// Chooses between the two level-up texts in setResult. onClick_GachaStart clears it before
    /// every draw.
    /// </summary>
    public bool isLvUpPresentOkMessage;

    /// <summary>
    /// The order of these values must match the panels registered in mPanelManager, since BringIn
    /// receives them cast to int.
    /// </summary>
    private enum Panel : int
    {
        BOOT,
        CATEGORY,
        CANDIDATE,
        GACHAPON,
        FRESULT,
        HISTORY,
    }

    private Tutorial2Scene objectT2scene = null;

    //イベントガチャロゴ読み込み用
    private Texture[] texPanel;

    /// <summary>
    /// Holds one flag per category slot. judgeSpecialPrice recomputes all of them from play
    /// histories, and the category panel gets this array for its banners.
    /// </summary>
    private bool[] mIsSpecialPrices = new bool[CATEGORY_ITEM_MAX];
    /// <summary>
    /// True where the group has no campaign play history. It is refreshed by
    /// judgeSpecialPriceCampaigns and read without refresh by GetIsSpecialPricesCampaigns.
    /// </summary>
    private bool[] mIsSpecialPricesCampaigns = new bool[CATEGORY_ITEM_MAX];

    //２回目以降ガチャを回す時にボタンテキストを変えるため
    public LabelButton nextButtonGacha;
    public LabelButton backButtonGacha;

    //結果マスク
    public GameObject screenMask;

    /// <summary>
    /// Holds the amount the last successful check reserved. The check methods set it only when the
    /// balance or stack is sufficient.
    /// </summary>
    public int requestCost;

    public Label TimeLabel;           //フリーガチャ獲得済み時、次のフリーガチャまでの時間
    /// <summary>
    /// Remaining seconds to the next free draw, taken from the server and counted down in Update.
    /// While it is zero or less, consumePoint charges nothing for group id 2 in the SOLMELOR
    /// categories.
    /// </summary>
    float seconds;

    public Label LeaveNum;            //ガチャ獲得済み時、剩下次数(free、gold、silver、gold為3种，前台逻辑合并为一种）
    
    /// <summary>
    /// Stays -1 until a present-active reply carries a count. While it is negative, every free-time
    /// reply triggers another present-active request, and Update leaves LeaveNum untouched.
    /// </summary>
    int leaveNum = -1;

    /// <summary>
    /// Set by GachaElevelAcquisition. waitToResultPanel reads it as the selected player for groups
    /// with gacha_eleven_id above zero.
    /// </summary>
    public int ResultElevenPlayerNo;  //11连ガチャ獲得済み時の結果表示球员序号


    private bool ismasked = false;
    private static Dialog.Callback wa;


    /// <summary>
    /// Filled from a present-active reply with status 0. showResultDialog lists it after the last
    /// eleven-draw reveal.
    /// </summary>
    private List<ElevenGift> elevenGift;  //做11连ガチャ获取奖品的信息


    public GachaScene()
    {
    }

    /// <summary>
    /// Awake runs before Start, so isPushButton stays true, and clicks are ignored, until Start
    /// clears it.
    /// </summary>
    public void Awake()
    {

        DebugTool.Log("GachaScene#Awake()");
        isPushButton = true;
        CameraUtility.setupCamera();

        // Tables are loaded only when empty. OnDestroy resets both managers, so a new scene
        // instance normally loads them again here.
        if (GachaDataManager.Count == 0)
        {
            GachaDataManager.Instance.Load();
        }

        if (GachaGroupDataManager.Count == 0)
        {
            GachaGroupDataManager.Instance.Load();
        }

        // Balances are loaded before any panel setup because price checks and rest counts read
        // them.
        getUserData();
        int[] ids = null;
        if (isTutorial())
        {
            ids = new int[] {
                HIDE_IN_TUTO_GROUP_ID,
                TUTO_DF_GACHA_GROUP_ID,
                TUTO_MF_GACHA_GROUP_ID,
                TUTO_FW_GACHA_GROUP_ID
            };
        }
        else
        {
            ids = new int[] {
                TUTO_GACHA_GROUP_ID,
                TUTO_DF_GACHA_GROUP_ID,
                TUTO_MF_GACHA_GROUP_ID,
                TUTO_FW_GACHA_GROUP_ID
            };
        }
        // Everything that indexes by category slot depends on this array, including texPanel, the
        // special-price flags and mCategoryItemIndex.
        mGachaGroupDatas = GachaGroupDataManager.MakeList(ids);

        // All five panels are looked up on this same GameObject. GetComponent returns null for a
        // missing one, and the initialize call on it would then throw.
        mGachaCategoryPanel = (GachaCategoryPanel)GetComponent(typeof(GachaCategoryPanel));
        mGachaCategoryPanel.initialize(this, mGachaGroupDatas);

        mGachaCandidatePanel = (GachaCandidatePanel)GetComponent(typeof(GachaCandidatePanel));
        mGachaCandidatePanel.initialize(this);

        mGachaGachaponPanel = (GachaGachaponPanel)GetComponent(typeof(GachaGachaponPanel));
        mGachaGachaponPanel.initialize(this);

        mGachaResultPanel = (GachaResultPanel)GetComponent(typeof(GachaResultPanel));
        mGachaResultPanel.initialize(this);

        mGachaHistoryPanel = (GachaHistoryPanel)GetComponent(typeof(GachaHistoryPanel));
        mGachaHistoryPanel.initialize(this);

        mGachaMessenger = new GachaMessenger(this);

        mRarityStarList = new List<GameObject>();
        // The flags start false until judgeSpecialPrice fills them from histories.
        for (int i = 0; i < mIsSpecialPrices.Length; i++)
        {
            mIsSpecialPrices[i] = false;
        }

        for (int i = 0; i < mIsSpecialPricesCampaigns.Length; i++)
        {
            mIsSpecialPricesCampaigns[i] = false;
        }


        GameStateManager.SetUseFullScreen(false);


        // Clears the static button name, so nothing reads the name of a previous scene's button.
        setButtonNameForTutorial(null);

        // Fixes the startup order. The category panel appears only after histories arrive, and the
        // free-time request starts only after that setup, with its callback possibly chaining the
        // present-active request.
        mGachaMessenger.sendGetGachaPlayCampaignsHistories(delegate(Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories) {
            DebugTool.Log("sendGetGachaPlayCampaignsHistories");
            SetUpGetGachaPlayHistories();

            new MessageGetGachaFreeTime(GetGahcaFreeTimeCallBack).Send();
        });
    }

    //Freeガチャ獲得済み時、次のフリーガチャまでの時間
    private bool GetGahcaFreeTimeCallBack(Message message)
    {
        // On success, seconds becomes the server value, and an empty value means a free draw is
        // available now. On failure, seconds keeps its previous value. float.Parse throws on text
        // that is not a number.
        MessageGetGachaFreeTime mes = message as MessageGetGachaFreeTime;
        if(mes.IsSuccess)
        {
            if(!string.IsNullOrEmpty(mes.freeTime))
            {
                seconds = float.Parse(mes.freeTime);
            }
            else
            {
                seconds = 0f;
            }
        }

        // Only asks for the remaining count while it is unknown (negative), so after the first
        // valid reply this callback sends no more present-active requests.
        if (leaveNum < 0)
        {
            new MessageGetGachaPresentActive(GetGachaPresentActiveCallBack).Send();
        }

        return true;
    }


    private void SetUpGetGachaPlayHistories()
    {
        DebugTool.Log("SetUpGetGachaPlayHistories");
        // The bundle can be null. Both SetupIcon and the category setup load from it, so they must
        // run before the unload below.
        AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
        SetupIcon(bundle);

        mPanelManager.BringIn((int)Panel.CATEGORY);

        mGachaCategoryPanel.setup(mIsSpecialPrices,bundle);

        // Unloading the bundle and forcing asset unload and GC right after setup releases what the
        // icons did not keep.
        if (bundle != null)
        {
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            bundle = null;
            // Load 後は GC
            Resources.UnloadUnusedAssets();
            MemoryUtility.SystemGC();
        }

        startTutorial();

        //ショートチュートリアル段階４－３　一番高ランクのカード押下
        UserData user = GameStateManager.UserData.Value;
        // When tutorial2.status equals 63, a tutorial dialog appears. On OK, the first
        // Bannar_S(Clone) child of Category00 is masked and gets a push icon, and a missing
        // Category00 is skipped.
        if (user != null && user.tutorial2.status == 63)
        {
            DialogManager dm = DialogManager.Instance;
            dm.CallAppliDialog(TextDataManager.Change("C_GACHA_GUIDANCE_MESSAGE_PUSHBUTTON_FRIENDGACHA"), 
                SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, delegate(Dialog _dialog, int _result) {
                    GameObject category = GameObject.Find("Category00");
                    if (category != null)
                    {
                        int childCount = category.transform.childCount;
                        for (int i = 0; i < childCount; i++)
                        {
                            GameObject child = category.transform.GetChild(i).gameObject;
                            if (child.name == "Bannar_S(Clone)")
                            {
                                ShortTutorialManager tm = ShortTutorialManager.GetInstance();
                                tm.MaskScreen(child, false);
                                tm.SetPushIcon(child, false);
                                break;
                            }
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Masks the same banner as the dialog callback above, but finds it with FindChild and records
    /// that the mask is set.
    /// </summary>
    public void SetMask()
    {
        // 一番高ランクカード
        GameObject target = GameObject.Find("Category00").transform.FindChild("Bannar_S(Clone)").gameObject;
        ShortTutorialManager tm = ShortTutorialManager.GetInstance();
        tm.MaskScreen(target, false);
        tm.SetPushIcon(target, false);
        ismasked = true;
    }

    public void OnDestroy()
    {
        DebugTool.Log("OnDestroy");

        // The managers are reset only when an instance exists, so destroying the scene does not
        // create one just to reset it.
        if (GachaDataManager.IsExistInstance)
        {
            GachaDataManager.Instance.Reset();
        }

        if (GachaGroupDataManager.IsExistInstance)
        {
            GachaGroupDataManager.Instance.Reset();
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Enables clicks that Awake blocked. The category panel itself appears only once the
        // history callback runs.
        isPushButton = false;
    }

    // Update is called once per frame
    private void Update()
    {
        //Freeガチャ獲得済み時、次のフリーガチャまでの時間
        if(seconds > 0)
        {
            // Shows the time before decrementing it, so the label always shows a positive value
            // rounded up.
            ShowTime(true);
            seconds -= Time.deltaTime;
        }
        else 
        {
            ShowTime(false);
        }


        // LeaveNum is updated only after a count has arrived. Until then it keeps whatever text it
        // already had.
        if (leaveNum >= 0)
        {
            LeaveNum.Text = string.Format("剩余次数：{0}", leaveNum );
        }

        // The escape key goes back to the top scene unless the system reports a no-scene state,
        // the gachapon animation is showing, or a dialog is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(Android_Core.Is_NoSceneStateActive())
            {
                return;
            }
            if (mGachaGachaponPanel.mGachaponPanel.gameObject.activeSelf == true)
            {
                return;
            }

            if (DialogManager.IsExistInstance)
            {
                // Dialog ある時は何もなし
                if (DialogManager.Instance.isDialogManagerActive)
                {
                    return;
                }
            }
            GameStateManager.GotoSceneFromMenuBar(GameScene.Top);
        }
    }

    //Freeガチャ獲得済み時、次のフリーガチャまでの時間
    private void ShowTime(bool p)
    {
        if(p)
        {
            // Rounds up and splits into hours, minutes and seconds, leaving out zero parts. For
            // example, 3725.2 becomes 3726, which gives 1 hour and a remainder of 126, so 2
            // minutes and 6 seconds. Exactly 3600 shows only the hour part.
            int intSec = Mathf.CeilToInt(seconds);

            string shuttl = string.Empty;

            int h = intSec / 3600;
            if (h > 0)
            {
                shuttl = shuttl + h + "时";
            }

            int M = intSec % 3600;
            int m = M / 60;
            if (m > 0)
            {
                shuttl = shuttl + m + "分";
            }
            int s = M % 60;
            if (s > 0)
            {
                shuttl = shuttl + s + "秒";
            }

            TimeLabel.Text = string.Format("剩余:{0}", shuttl);
        }
        else
        {
            // With no countdown left, the label shows the fixed free-draw text.
            TimeLabel.Text = "可免费抽取一次";
        }
    }

    //イベントガチャロゴセットアップ
    public void SetupIcon(AssetBundle _bundle)
    {
        // texPanel runs parallel to mGachaGroupDatas, so enterCandidatePanel can pick the logo
        // with mCategoryItemIndex.
        texPanel = new Texture[mGachaGroupDatas.Length];
        for (int i = 0; i < mGachaGroupDatas.Length; i++)
        {
            texPanel[i] = mGachaGroupDatas[i].LoadLargeIcon(_bundle);
        }
    }

    /// <summary>
    /// Handlers 00 to 05 differ only in the banner slot passed to enterCandidatePanel, and 00 also
    /// clears the tutorial mask. Each leaves isPushButton set until that coroutine resumes a frame
    /// later.
    /// </summary>
    public void onClick_Category00()
    {
        if (isPushButton)
        {
        	return;
        }
        isPushButton = true;

        //ショートチュートリアル段階４－４　ガチャを引くボタンを押下させる
        UserData user = GameStateManager.UserData.Value;
        if (user != null && user.tutorial2.status == 63)
        {
            ShortTutorialManager tm = ShortTutorialManager.GetInstance();
            tm.ResetMask();
        }
        StartCoroutine(enterCandidatePanel(ORDER_ONE));
    }

    /// <summary>
    /// Same guard and flow as Category00, for banner slot ORDER_TWO.
    /// </summary>
    public void onClick_Category01()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(ORDER_TWO));
    }

    /// <summary>
    /// Same flow for banner slot 2. Slots 3 to 5 below follow the same pattern.
    /// </summary>
    public void onClick_Category02()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(2));
    }

    public void onClick_Category03()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(3));
    }

    public void onClick_Category04()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(4));
    }

    public void onClick_Category05()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(5));
    }

    private IEnumerator enterCandidatePanel(int categoryItemIndex)
    {
        // Entering a category drops any unrevealed eleven-draw results left from before.
        ElevenResultDataList.Clear();
        Sound.PlaySe(SE_CLICK_BANNER);

        // Maps the banner slot to an index in mGachaGroupDatas through the category panel, which
        // arranges the banners.
        mCategoryItemIndex = mGachaCategoryPanel.GetMapItemIndex(categoryItemIndex);

        mPanelManager.BringIn((int)Panel.CANDIDATE);

        //GACHADATA設定
        mGachaCandidatePanel.setup(mGachaGroupDatas[mCategoryItemIndex], mCategoryItemIndex, texPanel[mCategoryItemIndex]);
        // From here on, getButtonNameForTutorial reports the start button's name.
        setButtonNameForTutorial(TUTO_BUTTON_PLAY);

        //----------ショートチュートリアル途中終了に伴う前処理 START-----------
        exitTutorial(ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
        // Panel text is overwritten after the tutorial state ends, so the candidate view matches a
        // tutorial that was cut short.
        mGachaCandidatePanel.OverwriteTextAtShortTutorial();
        //----------ショートチュートリアル途中終了に伴う前処理 END-----------

        yield return false;

        // Cleared only after the one-frame yield, so a double click on a banner cannot start two
        // transitions.
        isPushButton = false;

        //ショートチュートリアル段階４－５
        UserData user = GameStateManager.UserData.Value;
        if (user != null && user.tutorial2.status == 63)
        {
            // The mask target is looked up by name after the panel is in place, so the start
            // button exists by then.
            GameObject target = GameObject.Find(TUTO_BUTTON_PLAY);
            ShortTutorialManager tm = ShortTutorialManager.GetInstance();
            tm.MaskScreen(target, false);
            tm.SetPushIcon(target, false);
        }
    }

    /// <summary>
    /// The left arrow steps to the previous candidate and the right arrow to the next, with the
    /// candidate panel handling the range.
    /// </summary>
    public void onCLick_ArrowLeft()
    {
        selectPlayer(-1);
    }

    public void onCLick_ArrowRight()
    {
        selectPlayer(1);
    }

    private void selectPlayer(int offset)
    {
        Sound.PlaySe(SE_SELECT_PLAYER);
        mGachaCandidatePanel.selectPlayer(offset);
    }

    /// <summary>
    /// This method can run twice for one click. A prompt's OK callback sets isPlayGachaPopUp and
    /// calls it again, and that second pass skips the prompts and performs the draw.
    /// </summary>
    public void onClick_GachaStart()
    {

        if (isPushButton)
        {
        	return;
        }

        //---------- ショートチュートリアルガチャタイプ－強制設定START-------
        if (ShortTutorialManager.IsExec())
        {
            // The tutorial's gacha type picks DF, MF or FW by its int value. NONE leaves the
            // selected group alone.
            ShortTutorialManager.GachaType gachaType = ShortTutorialManager.GetGachaTypeForProgressStatus();
            int[] scriptableIds = new int[]{ TUTO_DF_GACHA_GROUP_ID, TUTO_MF_GACHA_GROUP_ID, TUTO_FW_GACHA_GROUP_ID };
            if (gachaType != ShortTutorialManager.GachaType.NONE)
            {
                // Replaces the selected slot's group in place, so the forced group stays for the
                // rest of the scene.
                OverwriteSelectedGachaGroupData(scriptableIds[(int) gachaType]);
            }
        }
        //---------- ショートチュートリアルガチャタイプ－強制設定END---------

        if (!isPlayGachaPopUp)
        {
            isUseMyGoldGacha = false;
            GachaGroupData groupData = mGachaGroupDatas[mCategoryItemIndex];
            // Before a gold draw, holding any my-gold ticket shows a notice. Confirming it
            // re-enters with isUseMyGoldGacha set, and nothing has been charged before that
            // return.
            if (groupData.category_id == (int)Category.GOLD)
            {

                //goldトークンチェック
                int itemId2 = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
                int myGoldTicketNum = GameStateManager.HaveItemStack(itemId2);

                if (myGoldTicketNum > 0)
                {
                    DialogManager dm = DialogManager.Instance;
                    dm.CallAppliDialog(TextDataManager.Change("C_GACHA_MESSAGE_MY_GOLD_GACHA_TICKET"), 
                        SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
                        isPlayGachaPopUp = true;
                        isUseMyGoldGacha = true;
                        onClick_GachaStart();
                    });
                    return;
                }

            }

            // A non-giftable group shows a warning first, but only when no eleven results are
            // queued and the price check passes. consumePoint(false) leaves the local balances
            // untouched.
            if (!groupData.IsCanGift())
            {
                if (ElevenResultDataList.Count == 0 && consumePoint(false))
                {
                    DialogManager dm2 = DialogManager.Instance;
                    dm2.CallAppliDialog(TextDataManager.Change("C_GACHA_WARNING_CAN_NOT_GIFT"), 
                        SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
                        isPlayGachaPopUp = true;
                        onClick_GachaStart();
                    });
                    return;
                }
            }
        }

        isPushButton = true;
        isPlayGachaPopUp = false;

        isLvUpPresentOkMessage = false;

        // Unused assets are released before the next draw loads its models.
        Resources.UnloadUnusedAssets();


        // A queued eleven result is revealed without charging anything. Each press consumes one
        // entry until the list is empty.
        if (ElevenResultDataList.Count > 0)
        {
            GachaElevelAcquisition();
            isPushButton = false;
            return;
        }

        // This check deducts from the local balances. UserData and item stacks change later, in
        // updateUserData, when the result panel opens.
        if (!consumePoint(true))
        {
            showErrorDialog();
            isPushButton = false;
            return;
        }

        GachaGroupData groupData2 = mGachaGroupDatas[mCategoryItemIndex];
        // judgeSpecialPrice refreshes all slot flags from the current histories before this check.
        bool isSpecialPrice2 = judgeSpecialPrice(mCategoryItemIndex);

        // A free friend draw shows a notice and starts in its OK callback. Any other draw starts
        // at once.
        if (isSpecialPrice2 && groupData2.category_id == (int)Category.FRIEND)
        {
            DialogManager dm = DialogManager.Instance;
            dm.CallAppliDialog(TextDataManager.Change(GACHA_MESSAGE_START_FRIEND_POINT_FREE),
                SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
            {
                GachaStart();
            }, 0f);
        }
        else
        {
            GachaStart();
        }

        //ショートチュートリアル段階４－６
        UserData user = GameStateManager.UserData.Value;
        if (user != null && user.tutorial2.status == 63)
        {
            ShortTutorialManager tm = ShortTutorialManager.GetInstance();
            tm.ResetMask();
        }
    }

    private void GachaElevelAcquisition()
    {
        // An empty queue returns without changing panels.
        if (ElevenResultDataList.Count == 0)
        {
        	return;
        }

        ElevenResultData elevenResultData = ElevenResultDataList[0];

        mPanelManager.BringIn((int)Panel.GACHAPON);

        // Rebuilds the candidate list from the eleven data's high and low group ids.
        // SelectedPlayerNo must index into this list.
        GachaElevensData gachaElevenData = GachaElevensDataManager.GetGachaElevensData(mGachaGroupDatas[mCategoryItemIndex].gacha_eleven_id);
        GachaData[] ElevenResultDatalist = GachaDataManager.MakeList2(gachaElevenData.gacha_group_id_high, gachaElevenData.gacha_group_id_low, false);

        GachaData gachaData = ElevenResultDatalist[elevenResultData.SelectedPlayerNo];
        ResultElevenPlayerNo = elevenResultData.SelectedPlayerNo;
        // Cleared so the upcoming onCLick_ToResult opens results once for this reveal.
        mIsGachaponCompleted = false;
        mGachaGachaponPanel.setup(gachaData.pc_footballer_id);

        DebugTool.LogWarning("GachaElevelAcquisition=" + ElevenResultDataList.Count);

        // Sets mResultCode and mResultMessage now, so the result dialog shows once the panel
        // opens.
        setResult((MessagePlayGacha.Status)elevenResultData.gacha_result, gachaData, elevenResultData.oldLevel, elevenResultData.newLevel);

        // The head is removed only after it has been shown, so the remaining count decides which
        // buttons waitToResultPanel offers.
        ElevenResultDataList.RemoveAt(0);

        isPushButton = false;
    }

    private void GachaStart()
    {
        // Reset so no result dialog appears unless setResult runs for this draw.
        mResultCode = MessagePlayGacha.Status.NONE;
        ResultElevenPlayerNo = 0;
        
        ElevenResultDataList.Clear();

        //ここから抽卡的11连真调动的逻辑
        if (mGachaGroupDatas[mCategoryItemIndex].category_id == (int)Category.ELEVEN)
		{
			// For an eleven draw, the callback asks the server for gifts and the remaining count,
			// then reveals the first queued result and re-enables clicks.
			mGachaMessenger.sendPlayGachaEleven(mGachaGroupDatas[mCategoryItemIndex], delegate(Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories){
                                
                new MessageGetGachaPresentActive(GetGachaPresentActiveCallBack).Send();


                GachaElevelAcquisition();

                isPushButton = false;
            });

		}
        else
        { 
            
            // For a single draw, the callback ends the current tutorial state, waits for the state
            // two steps ahead, then shows the gachapon panel for the chosen player.
            mGachaMessenger.sendPlayGacha(mGachaGroupDatas[mCategoryItemIndex], delegate(Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories) {


                //ここからは抽卡１連的调动，抽卡１連完成后的处理
                //ショートチュートリアル段階４－６　チュートリアルを切る
                UserData user = GameStateManager.UserData.Value;
                ShortTutorialState tstate = user.GetShortTutorial();
                exitTutorial(tstate);

                //ショートシュートリアル段階４－７　結果画面まで待機
                ShortTutorialState nextState = tstate + 2;
                // Outside the tutorial, syncTutorialState calls back at once. Inside it, the panel
                // change waits until the manager reports that state.
                StartCoroutine(syncTutorialState(
                    nextState,
                    delegate () {

                    mPanelManager.BringIn((int)Panel.GACHAPON);

                    GachaData[] gachadatalist = GachaDataManager.MakeList(mGachaGroupDatas[mCategoryItemIndex].id, false);
                    // The messenger's selected player number indexes the group's list as MakeList
                    // returns it.
                    GachaData gachaData = gachadatalist[mGachaMessenger.getSelectedPlayerNo()];

                    DebugTool.Log("BCdebug : gachaData : " + gachaData);
                    mIsGachaponCompleted = false;
                    mGachaGachaponPanel.setup(gachaData.pc_footballer_id);

                    pauseTutorial();

                    isPushButton = false;
                }));

                // Re-reads the free-draw countdown after a single draw, because the draw may have
                // used the free play.
                new MessageGetGachaFreeTime(GetGahcaFreeTimeCallBack).Send();

            });
        }
        
    }

    private bool GetGachaPresentActiveCallBack(Message message)
    {
        MessageGetGachaPresentActive mes = message as MessageGetGachaPresentActive;
        // Gifts are stored only for status 0. The remaining count is read whatever the status, and
        // int.Parse throws on text that is not a number.
        if (mes.status_Code == 0)
        {
            elevenGift = mes.data;
        }
        if (!string.IsNullOrEmpty(mes.leaveNum))
        {
            leaveNum = int.Parse(mes.leaveNum);
        }

        return true;
    }

    public void onClick_BackFromCand()
    {
        if (isPushButton)
        {
        	return;
        }
        // With unrevealed eleven results, leaving requires a Yes (result 1). The queue is kept,
        // and the next category entry clears it.
        if (ElevenResultDataList.Count > 0)
        {
            string targetDialogStringID = "C_GACHA_RESULT_ELEVEN_CONFIRM";
            targetDialogStringID = string.Format(TextDataManager.Change(targetDialogStringID));
            DialogManager dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(targetDialogStringID, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
            {
                if (result == 1)//YesRepeat
                {
                    mPanelManager.BringIn((int)Panel.CATEGORY);
                    mGachaCategoryPanel.reSetup(mIsSpecialPrices);
                }
            });
        }
        else
        {
            // reSetup gets the cached flags, so no history lookup happens on the way back.
            mPanelManager.BringIn((int)Panel.CATEGORY);
            mGachaCategoryPanel.reSetup(mIsSpecialPrices);
        }
    }

    public void onCLick_ToResult()
    {
        // Ignores repeat calls until the next gachapon setup clears the flag.
        if (!mIsGachaponCompleted)
        {
            mIsGachaponCompleted = true;
            enterResultPanel();
        }
    }

    private void enterResultPanel()
    {
        StopCoroutine("waitToResultPanel");
        // Writes the deducted balances and item use back to UserData before results are shown.
        updateUserData();
        StartCoroutine(waitToResultPanel());
    }

    private IEnumerator waitToResultPanel()
    {
        // Polls once per frame until the messenger holds histories, so the result panel never
        // opens without them.
        while (mGachaMessenger.getGachaHistories() == null)
        {
            yield return 0;
        }

        // Both result buttons are first enabled. The eleven branch then narrows them to one.
        mPanelManager.BringIn((int)Panel.FRESULT);
        GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, true);
        GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
        nextButtonGacha.gameObject.SetActiveRecursively(true);
        backButtonGacha.gameObject.SetActiveRecursively(true);

        int SelectedPlayerNo = 0;

        //十連ガチャの処理
        if (mGachaGroupDatas[mCategoryItemIndex].gacha_eleven_id > 0)
        {
            // For eleven draws, the mask is shown. While results remain, only the next button is
            // offered, and after the last one only the back button.
            GameStateManager.DeactivateChildren(screenMask, true);
            screenMask.SetActiveRecursively(true);

            SelectedPlayerNo = this.ResultElevenPlayerNo;


            if (ElevenResultDataList.Count > 0)
            {
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject,true);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject,false);
                nextButtonGacha.gameObject.SetActiveRecursively(true);
                backButtonGacha.gameObject.SetActiveRecursively(false);              
            }
            else
            {
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, false);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
                nextButtonGacha.gameObject.SetActiveRecursively(false);
                backButtonGacha.gameObject.SetActiveRecursively(true);  
            }

            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_NEXT_CHECK");
        }
        //一般ガチャの処理
        else
        {
            GameStateManager.DeactivateChildren(screenMask, false);
            screenMask.SetActiveRecursively(false);

            // A normal draw relabels the next button as start, so pressing it plays again.
            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_START");
            SelectedPlayerNo = mGachaMessenger.getSelectedPlayerNo();
        }
        // The result panel gets the selected player from the eleven index or from the messenger,
        // depending on the branch.
        mGachaResultPanel.setup(mGachaGroupDatas[mCategoryItemIndex], mCategoryItemIndex, SelectedPlayerNo);


        //----------ショートチュートリアル途中終了に伴う前処理 START-----------
        mGachaResultPanel.OverwriteTextAtShortTutorial();
        //----------ショートチュートリアル途中終了に伴う前処理 END-----------

        showResultDialog();
    }

    /// <summary>
    /// The restart button runs the same checks as the first start, including the eleven queue.
    /// </summary>
    public void onClick_GachaRestart()
    {
        onClick_GachaStart();
    }


    /// <summary>
    /// Finishing behaves like backing out of the candidate panel, including the eleven confirm.
    /// </summary>
    public void onClick_Finish()
    {
        onClick_BackFromCand();
    }


    public void getUserData()
    {
        UserData user = GameStateManager.UserData.Value;
        // Without a user, every balance is zero, so each paid draw fails its check.
        if (user != null)
        {
            mFrirndPoint = user.greeting_point;
            mSolmelorPoint = user.money;
            mClubMoney = user.game_point;
        }
        else
        {
            mFrirndPoint = 0;
            mSolmelorPoint = 0;
            mClubMoney = 0;
        }
    }

    public void updateUserData()
    {
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            // Copies the local balances back as they stand after the last deduction.
            user.greeting_point = mFrirndPoint;
            user.money = mSolmelorPoint;
            user.game_point = mClubMoney;

            // After decrementing, mUseItemID becomes -1, so a second call does not consume the
            // item again.
            if (mUseItemID > 0 && mUseItemNum > 0)
            {
                GameStateManager.DecItemStack(mUseItemID, mUseItemNum);
                mUseItemID = -1;
            }

            // Brings the friend-point item stack to the local friend points. For example, a stack
            // of 120 with 100 points decrements 20, and a stack of 80 increments 20.
            int itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue;
            int friendPointNumber = GameStateManager.HaveItemStack(itemId);

            if (friendPointNumber != mFrirndPoint)
            {
                if (friendPointNumber > mFrirndPoint)
                {
                    GameStateManager.DecItemStack(itemId, friendPointNumber - mFrirndPoint);
                }
                else
                {
                    GameStateManager.IncItemStack(itemId, mFrirndPoint - friendPointNumber);
                }
            }
        }
    }

    //　ガチャ購入時確認ダイアログ
    private string GetGachaPlayConfirmMessage()
    {
        string dialogText = string.Empty;
        int usedItemID;
        ItemData itemData = null;

        GachaGroupData groupData = mGachaGroupDatas[mCategoryItemIndex];
        bool isSpecialPrice = judgeSpecialPrice(mCategoryItemIndex);
        bool isSpecialPriceCampaigns = judgeSpecialPriceCampaigns(mCategoryItemIndex);

        mErrorCode = ErrorCode.NONE;

        // Cost resolution mirrors consumePoint. The campaign price replaces price while a price
        // campaign runs, and the campaign first-play price applies only when the regular first
        // play is used up.
        int cost = groupData.price;
        int init_price = groupData.init_price;
        if (CampaginSchedulesDataManager.IsGachaPrice(groupData.id))
        {
            cost = groupData.price_campaign;
        }

        // Outside a scheduled first-play campaign, the campaign flag is forced false, whatever the
        // history says.
        if (CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id))
        {
            if ((!isSpecialPrice) && (isSpecialPriceCampaigns))
            {
                cost = groupData.init_price_campaign;
            }
        }
        else
        {
            isSpecialPriceCampaigns = false;
        }

        switch ((Category)groupData.category_id)
        {
            case Category.FRIEND:
                if (isSpecialPrice)
                {
                    // A free friend draw gets fixed text without a cost.
                    dialogText = "免费进行一次扭蛋吗？";
                }
                else
                {
                    dialogText = string.Format("消耗{0}友情点数进行一次扭蛋吗？", cost);
                }
                break;
            case Category.PREMIUM:
            case Category.ELEVEN:
            case Category.OLYMPIC:
                if (isSpecialPrice)
                {
                    cost = groupData.init_price;
                }
                dialogText = string.Format("消耗{0}BFB金币进行一次扭蛋吗？", cost);
                break;
            case Category.CAMPAIGN:
                // For campaign groups, this text looks up payment_item_id as a
                // GameConstantDataManager key. With no matching item, dialogText stays empty.
                usedItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(groupData.payment_item_id).intValue;
                itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(usedItemID);
                if (itemData != null)
                {
                    dialogText = string.Format("消费{1}个{0}进行一次扭蛋吗？", itemData.name, cost);
                }
                break;
            case Category.BRONZE:
                usedItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
                itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(usedItemID);
                if (itemData != null)
                {
                    dialogText = string.Format("消费{1}个{0}进行一次扭蛋吗？", itemData.name, cost);
                }
                break;
            case Category.SILVER:
                if (isSpecialPrice)
                {
                    cost = groupData.init_price;
                }
                // Silver draws are priced in club money, using init_price when the first play is
                // unused.
                dialogText = string.Format("消费{0}俱乐部资金进行一次扭蛋吗？", cost);
                break;
            case Category.GOLD:
                usedItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
                itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(usedItemID);
                if (itemData != null)
                {
                    dialogText = string.Format("消费{1}个{0}进行一次扭蛋吗？", itemData.name, cost);
                }
                break;
        }
        return dialogText;
    }

    //　ガチャ購入時ポイント減算
    private bool consumePoint(bool _pay)
    {
        // Resetting here keeps a failed or non-item check from leaving an earlier item pending for
        // updateUserData.
        mUseItemID = -1;
        mUseItemNum = 0;

        GachaGroupData groupData = mGachaGroupDatas[mCategoryItemIndex];
        bool isSpecialPrice = judgeSpecialPrice(mCategoryItemIndex);
        bool isSpecialPriceCampaigns = judgeSpecialPriceCampaigns(mCategoryItemIndex);

        mErrorCode = ErrorCode.NONE;

        // Example: price 50 with a price_campaign of 40 gives 40. If the first-play campaign is
        // scheduled, the regular first play is used up and the group has no campaign history,
        // init_price_campaign replaces it.
        int cost = groupData.price;
        int init_price = groupData.init_price;
        if (CampaginSchedulesDataManager.IsGachaPrice(groupData.id))
        {
            cost = groupData.price_campaign;
        }

        if (CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id))
        {
            if ((!isSpecialPrice) && (isSpecialPriceCampaigns))
            {
                cost = groupData.init_price_campaign;
            }
        }
        else
        {
            isSpecialPriceCampaigns = false;
        }

        switch ((Category)groupData.category_id)
        {
            case Category.FRIEND:
                // An unused daily or first friend play costs nothing.
                if (isSpecialPrice)
                {
                    cost = 0;
                }
                //friend point 征召心仪球员
                checkFriendPoint(cost, _pay);
                break;
            case Category.PREMIUM:
            case Category.ELEVEN:
            case Category.OLYMPIC:
                if (isSpecialPrice)
                {
                    cost = groupData.init_price;
                }
                // Group id 2 costs nothing while no free-draw countdown is running.
                if (seconds <= 0 && groupData.id == 2)
                {
                    cost = 0;
                }
                checkSolmelorPoint(cost, _pay);
                break;
            case Category.SILVER:
                if (isSpecialPrice)
                {
                    cost = groupData.init_price;
                }
                checkClubMoney(cost, _pay);
                break;
            case Category.BRONZE:
            case Category.GOLD:
                // Ticket checks record the item and count whatever _pay is. The stack itself is
                // decremented only in updateUserData.
                checkTicket((Category)groupData.category_id, cost);
                break;
            case Category.CAMPAIGN:
                checkTicket((Category)groupData.category_id, cost);
                break;
        }

        return mErrorCode == ErrorCode.NONE;
    }

    private void checkFriendPoint(int cost, bool _pay)
    {
        // A shortage records the error and text. Points are subtracted only when _pay is true, so
        // consumePoint(false) leaves them alone.
        if (mFrirndPoint < cost)
        {
            mErrorCode = ErrorCode.FRIEND_POINT;
            mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_FRIEND_POINT);
            mNextScene = GameScene.Friends;
        }
        else if (_pay)
        {
            mFrirndPoint -= cost;
            requestCost = cost;
        }
    }

    private void checkClubMoney(int cost, bool _pay)
    {
        // Same pattern as checkFriendPoint, against the long club money balance.
        if (mClubMoney < cost)
        {
            mErrorCode = ErrorCode.CLUB_MONEY;
            mErrorMessage = TextDataManager.Change(C_GACHA_MESSAGE_LESS_CLUB_MONEY);
            mNextScene = GameScene.Friends;
        }
        else if (_pay)
        {
            mClubMoney -= cost;
            requestCost = cost;
        }
    }

    /// <summary>
    /// Unlike the other checks, this one resets mErrorCode itself. isJumpShop makes showErrorDialog
    /// offer the shop for buying SOLMELOR coins.
    /// </summary>
    private void checkSolmelorPoint(int cost, bool _pay)
    {
        mErrorCode = ErrorCode.NONE;
        if (mSolmelorPoint < cost)
        {
            mErrorCode = ErrorCode.SOLMELOR_POINT;
            mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_SOLMELOR_POINT);
            mNextScene = GameScene.Barcode;

            isJumpShop = true;
        }
        else if (_pay)
        {
            mSolmelorPoint -= cost;
            requestCost = cost;
        }
    }

    private void checkTicket(Category _category, int _cost)
    {
        GachaGroupData groupData = mGachaGroupDatas[mCategoryItemIndex];
        int usedItemID = 0;

        mErrorCode = ErrorCode.NONE;

        string tmpTicketIDVal = null;
        bool isGoldTicket = false;

        // Each ticket category maps to its constant key. Other categories leave the key null and
        // skip the check with no error.
        if (_category == Category.BRONZE)
        {
            tmpTicketIDVal = BRONZE_GACHA_TICKET_ITEM_ID;
        }
        else if (_category == Category.SILVER)
        {
            tmpTicketIDVal = SILVER_GACHA_TICKET_ITEM_ID;
        }
        else if (_category == Category.GOLD)
        {
            tmpTicketIDVal = GOLD_GACHA_TICKET_ITEM_ID;
            isGoldTicket = true;
        }
        else if (_category == Category.CAMPAIGN)
        {
            tmpTicketIDVal = string.Empty;
            usedItemID = groupData.payment_item_id;                
        }

        if (tmpTicketIDVal != null)
        {
            // A campaign group with a nonzero payment_item_id uses that id directly. Other
            // categories resolve the id through the constant key.
            if (usedItemID == 0) 
            {
                usedItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(tmpTicketIDVal).intValue;
            }
            ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(usedItemID);
            if (itemData != null)
            {
                int haveStack = GameStateManager.HaveItemStack(usedItemID);

                // ゴールドはMyゴールドガチャも使えるから！
                if (isGoldTicket)
                {
                    int itemId2 = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID)
                        .intValue;
                    int myGoldTicketNum = GameStateManager.HaveItemStack(itemId2);

                    // Gold draws count gold and my-gold stacks together. If any my-gold ticket
                    // exists, it becomes the item consumed: with 1 gold and 2 my-gold at cost 1,
                    // the stack is 3 and the my-gold id is used.
                    if (myGoldTicketNum > 0)
                    {
                        usedItemID = itemId2;
                    }
                    haveStack += myGoldTicketNum;
                }

                // A shortage formats the message with the ticket item's name. Otherwise the item,
                // count and requestCost are recorded.
                if (haveStack < _cost)
                {
                    mErrorCode = ErrorCode.GACHA_TICKET;
                    mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET),itemData.name);
                }
                else
                {
                    mUseItemID = usedItemID;
                    mUseItemNum = _cost;
                    requestCost = _cost;
                }
            }
        }
    }
    
    private void exchangeClubMoney(PcFootballerData player)
    {
        long maxGamePoint = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
        
        // Adds the player's sell price and caps it at MAX_GAME_POINT. For example, 990 plus 50
        // under a cap of 1000 becomes 1000.
        mClubMoney += player.sell_price;
        
        if (mClubMoney > maxGamePoint)
        {
            mClubMoney = maxGamePoint;
        }
    }

    /// <summary>
    /// After the warning, a SOLMELOR shortage asks whether to go to the shop. isJumpShop is cleared
    /// first so the next error does not offer it again. Every other case returns to the category
    /// panel.
    /// </summary>
    private void showErrorDialog()
    {
        DialogManager dialogManager = DialogManager.Instance;
        dialogManager.CallAppliDialog(mErrorMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
        {
            if (isJumpShop)
            {
                isJumpShop = false;
	            dialogManager.CallAppliDialog("前往购入BFB金币？",
                    SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog _dialog,int _result) {
		            if(_result == 1) {
			            GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_SOLMELOR_POINTS);
		            } else {
			            DebugTool.Log(mNextScene);
			            onClick_Finish();
		            }
	            });
            }
            else
            {
                DebugTool.Log(mNextScene);
                onClick_Finish();
            }
        });
    }

    private void showResultDialog()
    {
        // Nothing is shown until setResult has run for the current draw.
        if (mResultCode != MessagePlayGacha.Status.NONE)
        {
            // During the tutorial, the result text is skipped and the current tutorial state ends
            // instead.
            if (isTutorial())
            {
                UserData user = GameStateManager.UserData.Value;
                exitTutorial(user.GetShortTutorial());
            }
            else
            {
                DialogManager dialogManager = DialogManager.Instance;
                // After OK, the tutorial2 clear event gets a chance to run. Once the last eleven
                // result has been revealed and gifts are known, a second dialog lists them.
                dialogManager.CallAppliDialog(mResultMessage, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
                    StartT2MissionClear();

                    if (ElevenResultDataList.Count == 0 && elevenGift != null)
                    {
                        string message = TextDataManager.Change("C_GACHA_ELEVEN_PRESENT") + "\n";
                        foreach(var g in elevenGift)
                        {
                            // item_type "0" is looked up as an item, and anything else as a
                            // footballer by the same id. Entries that match neither are left out
                            // of the message.
                            if(g.item_type == "0")
                            {
                                ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(g.item_id);
                                if (item != null)
                                {
                                    message += string.Format("{0}x{1}\n", item.name, g.item_cnt);
                                }
                            }
                            else
                            {
                                PcFootballerData player = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(g.item_id);
                                if (player != null)
                                {                                 
                                    message += string.Format("{0}星球员{1}\n", player.rarity_id, player.name);
                                }
                            }
                        }

                        dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                            delegate(Dialog d, int r)
                            {
                            });
                    }
                });
            }
        }
    }

    //已发卡信息做判断
    public bool judgeSpecialPrice(int categoryItemIndex)
    {
        DebugTool.Log("judgeSpecialPrice:" + categoryItemIndex);

        // Without histories, every answer is false and the cached flags stay as they are.
        Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories = mGachaMessenger.getGachaHistories();
        if (gachaHistories == null)
        {
            DebugTool.Log("null");
            return false;
        }
        // Every slot is recomputed on each call, so this also refreshes mIsSpecialPrices for the
        // category panel.
        for (int i = 0; i < mGachaGroupDatas.Length && i < CATEGORY_ITEM_MAX; i++)
        {
            mIsSpecialPrices[i] = false;
            GachaGroupData item = mGachaGroupDatas[i];
            
            // A group with no play history gets its first-play price.
            bool spp = gachaHistories.ContainsKey(item.id);
            if (!spp)
            {
                mIsSpecialPrices[i] = true;
            }
            else if (item.category_id == (int)Category.FRIEND)
            {
                // Both times shift back four hours, so a new day starts at 04:00. A 03:30 play and
                // a 04:30 check on the same date become 23:30 and 00:30, which fall on different
                // days, so the draw is free again.
                System.TimeSpan span = new System.TimeSpan(4,0,0);
                string played_at = gachaHistories[item.id].played_at;
                System.DateTime createDate = System.DateTime.Parse(played_at);
                createDate = createDate.Subtract(span);
                System.DateTime nowDate = System.DateTime.Now;
                nowDate = nowDate.Subtract(span);

                // A gap of 24 hours or more also counts, covering the case where the shifted day
                // numbers match a month apart.
                if ((nowDate - createDate).TotalHours >= 24)
                {
                    mIsSpecialPrices[i] = true;
                }
                else if (createDate.Day != nowDate.Day)
                {
                    mIsSpecialPrices[i] = true;
                }
            }
        }
        DebugTool.Log(mIsSpecialPrices[categoryItemIndex]);
        return mIsSpecialPrices[categoryItemIndex];
    }

    /// <summary>
    /// With isCurrent, this returns the cached flag without reading histories.
    /// </summary>
    public bool judgeSpecialPrice(int categoryItemIndex, bool isCurrent)
    {
        if (isCurrent)
        {
            return mIsSpecialPrices[categoryItemIndex];
        }

        return judgeSpecialPrice(categoryItemIndex);
    }

    public bool judgeSpecialPriceCampaigns(int categoryItemIndex)
    {
        DebugTool.Log("judgeSpecialPriceCampaigns:" + categoryItemIndex);

        Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();
        if (gachaHistories == null)
        {
            DebugTool.Log("null");
            return false;
        }

        // A group is flagged when it has no campaign play history. Like judgeSpecialPrice, this
        // recomputes every slot.
        for (int i = 0; i < mGachaGroupDatas.Length && i < CATEGORY_ITEM_MAX; i++)
        {
            mIsSpecialPricesCampaigns[i] = false;
            GachaGroupData item = mGachaGroupDatas[i];

            bool spp = gachaHistories.ContainsKey(item.id);
            DebugTool.Log("groupData.id=" + item.id);
            DebugTool.Log("judgeSpecialPriceCampaigns=" + spp);

            if (!spp)
            {
                mIsSpecialPricesCampaigns[i] = true;
            }
        }
        DebugTool.Log(mIsSpecialPricesCampaigns[categoryItemIndex]);
        return mIsSpecialPricesCampaigns[categoryItemIndex];
    }

    /// <summary>
    /// With isCurrent, this returns the cached campaign flag without reading histories.
    /// </summary>
    public bool judgeSpecialPriceCampaigns(int categoryItemIndex, bool isCurrent)
    {
        if (isCurrent)
        {
            return mIsSpecialPricesCampaigns[categoryItemIndex];
        }

        return judgeSpecialPriceCampaigns(categoryItemIndex);
    }

    /// <summary>
    /// Checks one slot directly and writes nothing to the cached flags.
    /// </summary>
    public bool judgeSpecialPriceCampaignsNow(int categoryItemIndex)
    {
        Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();
        if (gachaHistories == null)
        {
            DebugTool.Log("null");
            return false;
        }

        GachaGroupData item = mGachaGroupDatas[categoryItemIndex];
        bool spp = gachaHistories.ContainsKey(item.id);

        return !spp;
    }

    public void setPlayerDisplayInfo(int order, PcFootballerData playerData)
    {
        RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.rarity_id);

        mPlayerNames[order].Text = playerData.name;
        // A can_gift of zero shows the cannot-send label, and any other value clears it.
        if (playerData.can_gift != 0)
        {
            mPlayerPresents[order].Text = string.Empty;
        }
        else
        {
            mPlayerPresents[order].Text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
        }

        foreach (GameObject star in mRarityStarList)
        {
            Destroy(star);
        }
        mRarityStarList.Clear();

        // Textures are cleared first, so a failed load does not leave the previous player's icons
        // showing.
        mPositionIcons[order].material.mainTexture = null;
        mFlagIcons[order].material.mainTexture = null;
        Vector3 pos = mRarityStars[order].transform.localPosition;
        // Rarity id n makes n minus one clones beside the template. For example, id 4 makes three
        // clones at 30, 60 and 90 with the default width.
        for (int i = 1; i < rarity.id; i++)
        {
            GameObject star = (GameObject)Instantiate(mRarityStars[order]);
            mRarityStarList.Add(star);
            star.transform.parent = mRaritys[order].transform;
            star.transform.localPosition = pos;
            star.transform.Translate(mRarityStarWidth * i, 0, 0);
        }

        // Position id 1 maps to element 0, and ids outside the array are clamped to its first or
        // last element.
        int ituda = (int)playerData.position_id - 1;
        ituda = Mathf.Clamp(ituda, 0, mPositionIconResources.Length - 1);
        mPositionIcons[order].material.mainTexture = (Texture)mPositionIconResources[ituda];

        mFlagIcons[order].material.mainTexture = playerData.nationalityData.LoadIcon();
    }

    public void createAvatar(GameObject avatarParent, PcFootballerData playerData)
    {
        // Release as much unused internal assets and garbage collect as required to reduce memory size
        MemoryUtility.SystemGC();

        AvatarController controller = (AvatarController)avatarParent.GetComponentInChildren(typeof(AvatarController));
        UniformAvatarInfomation wear;
        Texture[] texs = null;
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            // Keepers get the keeper uniform and body textures, everyone else the field ones.
            // Without a user, uniform set 1 is used and no body textures are passed.
            if (playerData.position_id != FootballerPositionType.GK)
            {
                wear = user.field_uniform;
                texs = GameStateManager.Instance.GetFeildPlayerBodyTexture();
            }
            else
            {
                wear = user.keeper_uniform;
                texs = GameStateManager.Instance.GetGoalKeeperBodyTexture();
            }
        }
        else
        {
            UniformSetData uniformSetData = DataBase.ManagerBase<UniformSetDataManager,UniformSetData>.Get(1);
            wear = (playerData.position_id != FootballerPositionType.GK ? uniformSetData.field_uniform : uniformSetData.keeper_uniform);
        }

        controller.SetVisible(true);

        controller.Infomation.SetInfomation(playerData.person);
        controller.Infomation.SetInfomation(wear, texs);

        controller.Infomation.footballer_id = playerData.id;
        // Footballer id and information are set and corrected before Generate builds the avatar
        // from them.
        controller.Infomation.Correct();

        controller.Generate();


        controller.PlayAnimation(AnimationId.F_StandB, PlayMode.StopSameLayer);
        Animation anim = controller.GetAnimation();
        if (anim == null)
        {
            Debug.Log("");
        }
        // The stand animation loops for as long as the avatar is displayed.
        anim.wrapMode = WrapMode.Loop;
    }

    public void setResult(MessagePlayGacha.Status status, GachaData gachaData, int old_level, int new_level)
    {
        mResultCode = status;
        
        switch (status)
        {
            case MessagePlayGacha.Status.JOINED_TEAM:
                mResultMessage = TextDataManager.Change(GACHA_MESSAGE_JOINED_TEAM); // "Joined as a SampleTeam-Member
                break;
            case MessagePlayGacha.Status.EXCHANGED_MONEY:
                
                // The message amount is sell_price times GET_LAVELMAX_FOOTBALLER_BY_GACHA. For
                // example, 500 times 2 shows 1000, and a result of zero or less switches to the
                // second text.
                int exchanged = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(gachaData.pc_footballer_id).sell_price * DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("GET_LAVELMAX_FOOTBALLER_BY_GACHA").intValue;
                if (exchanged > 0)
                {
                    mResultMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY), exchanged);
                }
                else
                {
                    mResultMessage = TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY2);//"sold for zero.";
                }
                break;
            case MessagePlayGacha.Status.SEND_TO_BOX:
                mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SEND_TO_BOX);//"Sent to your Box.";
                break;
            case MessagePlayGacha.Status.LEVEL_UP:
                string levelupTextId = String.Empty;
                // The my-gold level-up text is used only when the flag is set, and
                // onClick_GachaStart clears it before each draw.
                if (isLvUpPresentOkMessage)
                {
                    levelupTextId = GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA;
                }
                else
                {
                    levelupTextId = GACHA_MESSAGE_LEVEL_UP;
                }
                mResultMessage = string.Format(TextDataManager.Change(levelupTextId), new_level);//成为 LEVEL " + new_level + " ! 因为已经达到上限值,不能继续升级了
                break;
        }
    }

    /// <summary>
    /// Resolves the text id and formats it with a single argument.
    /// </summary>
    public static string getFormatedText<T>(string textId, T arg)
    {
        return string.Format(TextDataManager.Change(textId), arg);
    }

    /// <summary>
    /// Estimates how many draws the user can afford from the current UserData balances and item
    /// stacks. The first-play prices are used up before the regular price. For example, with 300
    /// SOLMELOR, an initial price of 100, no campaign and a price of 50, the result is 1 plus 200 / 50 =
    /// 5. Zero prices add no draws and avoid division by zero.
    /// </summary>
    public static int getRest(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
    {
        int rest = 0;

        int friendPoint = 0;
        int solmelorPoint = 0;
        long clubMoney = 0;
        int bronzeTicket = 0;
        int silverTicket = 0;
        int goldTicket = 0;
        int paymentTicket = 0;

        // Balances come from UserData, not the local copies, so pending deductions count only
        // after updateUserData has run.
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            friendPoint = user.greeting_point;
            solmelorPoint = user.money;
            clubMoney = user.game_point;
        }

        int itemId;

        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
        bronzeTicket = GameStateManager.HaveItemStack(itemId);

        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(SILVER_GACHA_TICKET_ITEM_ID).intValue;
        silverTicket = GameStateManager.HaveItemStack(itemId);

        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
        goldTicket = GameStateManager.HaveItemStack(itemId);

        // My-gold tickets are added to the gold count, as in checkTicket.
        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
        goldTicket += GameStateManager.HaveItemStack(itemId);

        itemId = groupData.payment_item_id;
        paymentTicket = GameStateManager.HaveItemStack(itemId);

        int spc_init_cost = groupData.init_price;
        int itc_init_cost = groupData.init_price_campaign;
        int itc_cost = groupData.price;
        
        if (CampaginSchedulesDataManager.IsGachaPrice(groupData.id))
        {
            itc_cost = groupData.price_campaign;
        }
        // Outside a scheduled first-play campaign, the campaign first price is ignored.
        if (!CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id))
        {
            isSpecialPriceCampaigns = false;
        }

        switch ((Category)groupData.category_id)
        {
            case Category.FRIEND:
                // Example: 250 friend points at a cost of 100 gives 2, plus 1 for an unused free
                // play, so 3.
                if (itc_cost > 0)
                {
                    rest = friendPoint / itc_cost;
                }
                if (isSpecialPrice)
                {
                    ++rest;
                }
                break;
            case Category.PREMIUM:
            case Category.ELEVEN:
            case Category.OLYMPIC:
                if (isSpecialPrice && (spc_init_cost > 0) && (spc_init_cost <= solmelorPoint))
                {
                    rest = 1;
                    solmelorPoint -= spc_init_cost;
                }
                if (isSpecialPriceCampaigns && (itc_init_cost > 0) && (itc_init_cost <= solmelorPoint))
                {
                    ++rest;
                    solmelorPoint -= itc_init_cost;
                }
                if (itc_cost > 0)
                {
                    rest += solmelorPoint / itc_cost;
                }
                break;
            case Category.SILVER:
                if (isSpecialPrice && (spc_init_cost > 0) && (spc_init_cost <= clubMoney))
                {
                    rest = 1;
                    clubMoney -= spc_init_cost;
                }
                if (isSpecialPriceCampaigns && (itc_init_cost > 0) && (itc_init_cost <= clubMoney))
                {
                    ++rest;
                    clubMoney -= itc_init_cost;
                }
                if (itc_cost > 0)
                {
                    rest += (int)(clubMoney / itc_cost);
                }
                break;
            case Category.BRONZE:
            case Category.GOLD:
            case Category.CAMPAIGN:
                int ticket = 0;
                if (groupData.category_id == (int)Category.BRONZE)
                {
                    ticket = bronzeTicket;
                }
                else if (groupData.category_id == (int)Category.SILVER)
                {
                    ticket = silverTicket;
                }
                else if (groupData.category_id == (int)Category.GOLD)
                {
                    ticket = goldTicket;
                }
                else if (groupData.category_id == (int)Category.CAMPAIGN)
                {
                    ticket = paymentTicket;
                }

                // Ticket rest divides by groupData.price, not the campaign price resolved above. A
                // price of zero gives 0.
                if (groupData.price > 0)
                {
                    rest = ticket / groupData.price;
                }
                break;
        }
        return rest;
    }

    public bool isTutorial()
    {
        UserData user = GameStateManager.UserData.Value;
        // Without a user, the scene behaves as if the tutorial were complete.
        if (user == null)
        {
            return false;
        }
        return !(user.IsCompletedTutorial());
    }

    public void setButtonNameForTutorial(string name)
    {
        sButtonNameForTutorial = name;
    }

    public void startTutorial()
    {
        ShortTutorialManager tutorialManager = ShortTutorialManager.GetInstance();

        if (tutorialManager != null)
        {
            tutorialManager.StartTutorial();
        }
    }

    public void pauseTutorial()
    {
        // Outside the tutorial, the mask is left as it is.
        if (isTutorial())
        {
            ShortTutorialManager tutorialManager = ShortTutorialManager.GetInstance();

            if (tutorialManager != null)
            {
                tutorialManager.ResetMask();
            }
        }
    }

    public void exitTutorial(ShortTutorialState state)
    {
        ShortTutorialManager tutorialManager = ShortTutorialManager.GetInstance();
        if (tutorialManager != null)
        {
            // The caller chooses which state ends, and both draw paths pass the user's current
            // short tutorial state.
            tutorialManager.EndTutorialState(state);
        }
    }

    private delegate void OnSyncTutorialStateCallback();
    /// <summary>
    /// Outside the tutorial, the callback runs on the first step. Inside it, the coroutine polls
    /// each frame and keeps waiting until the state is reached.
    /// </summary>
    private IEnumerator syncTutorialState(ShortTutorialState state, OnSyncTutorialStateCallback callback)
    {
        if (isTutorial())
        {
            while (ShortTutorialManager.IsTutorialStateEasy(state) == false)
            {
                yield return 0;
            }
        }
        callback();
    }

    public static string getButtonNameForTutorial()
    {
        return sButtonNameForTutorial;
    }

    //T2背番号ゲットイベント
    private void StartT2MissionClear()
    {

        UserData user = GameStateManager.UserData.Value;
        // Runs only at tutorial2 progress 1 with the clear condition met. The prefab is
        // instantiated and then found by type.
        if (user != null && user.tutorial2.progress == 1 && user.tutorial2.IsClear())
        {
            UnityEngine.Object resource = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            Instantiate(resource);

            objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
            if (objectT2scene != null)
            {
                objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, CallbackTutorial2);
                // Clear bits are reset after the event starts, so the next result dialog does not
                // replay it.
                user.tutorial2.InitializeClearStatus();
            }
        }


    }

    //T2背番号ゲットイベント後処理
    private void CallbackTutorial2(int _result)
    {
        // The tutorial object is destroyed and its assets released once its event reports back.
        if (objectT2scene != null)
        {
            Destroy(objectT2scene.gameObject);
            objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }
    }

    private void ClickHistoryTab()
    {
        if (isPushButton)
        {
        	return;
        }

        // Selecting the tab that is already open does nothing and plays no sound.
        if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY)
        {
        	return;
        }

        mPanelManager.BringIn((int)Panel.HISTORY);

        // History is shown for the last selected category slot.
        mGachaHistoryPanel.setup(mGachaGroupDatas[mCategoryItemIndex], mCategoryItemIndex);

        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }

    private void ClickGachaTab()
    {
        if (isPushButton)
        {
        	return;
        }

        if (mPanelManager.CurrentPanel.index == (int)Panel.CATEGORY)
        {
        	return;
        }

        mPanelManager.BringIn((int)Panel.CATEGORY);

        // The cached flags redraw the banners without a history lookup.
        mGachaCategoryPanel.reSetup(mIsSpecialPrices);

        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }

    public bool GetIsSpecialPricesCampaigns(int id)
    {
        return (mIsSpecialPricesCampaigns[id]);
    }

    private void OverwriteSelectedGachaGroupData(int groupId)
    {
        // The replacement lasts until the scene is rebuilt, and every later lookup at this slot
        // sees the forced group.
        mGachaGroupDatas[mCategoryItemIndex] = GachaGroupDataManager.GetGachaGroupDataWithGroupId(groupId);
    }

    /// <summary>
    /// consumePoint compares only against NONE. The other values record which balance ran short.
    /// </summary>
    private enum ErrorCode : int
    {
        NONE = 0,
        FRIEND_POINT = 1,
        SOLMELOR_POINT = 2,
        GACHA_TICKET = 3,
        CLUB_MONEY = 4,
    }
}
