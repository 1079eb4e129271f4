/*
 * Runs the shop screen as a state machine that advances once per frame. Update runs the handler
 * for the current MODE (INIT, SELECT, CONF, RESULT, IAP_WAIT), and ChangeModeProc applies any mode
 * requested through ChangeMode at the end of the frame, resetting m_nCount so each handler can do
 * one-time setup on its first frame. Tab callbacks switch m_CurCoverFlowList and m_nSubMode,
 * SelectItem fills the confirmation panel, and OnClickBuyOk checks stack limits and balances
 * before either sending a shop purchase message or starting a point purchase through IAP_WAIT.
 * Point purchases are finished by the payment events hooked in OnEnable, whose handlers poll the
 * server with MessageQueryResults and then move to RESULT. Fields such as m_bWait, m_bResult,
 * m_nItemId and the static m_bInitIapPurchase carry state from one stage to the next.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The panels, cover-flow lists, selectors, labels and window titles it uses are dereferenced
/// without null checks throughout, so each public reference the code touches must be assigned
/// before the scene starts.
/// </summary>
public class ShopScene : MonoBehaviour
{
    /// <summary>
    /// Screen states handled by Update. Numbering starts at 1, and INIT is both the initial value
    /// of m_nMode and the mode RecoveryMode requests.
    /// </summary>
    private enum MODE
    {
        INIT = 1,
        SELECT,
        CONF,
        RESULT,
        IAP_WAIT,
    }

    /// <summary>
    /// Active tab, stored as an int in m_nSubMode. ITEM is 0, so a fresh m_nSubMode already means
    /// the item tab. On BFBPOINT the cover-flow entries describe in-app point products, and their
    /// Id values are array indices rather than shop item ids.
    /// </summary>
    private enum SUBMODE
    {
        ITEM = 0,
        AVATER,
        EMBELM,
        BFBITEM,
        BFBPOINT,
    }

    /// <summary>
    /// Values start at 1, matching the argument Start passes to SetupAvaterTab.
    /// </summary>
    private enum AVATER_TYPE
    {
        SHIRTS = 1,
        TROUSERS,
        SHOES,
        SOCKS,
        GROBE,
    }

    public UIPanelManager m_uiPanelManager;
    public UIPanelManager m_uiTextPanelManager;

    public CoverFlowList m_ItemCoverFlowList;
    public CoverFlowList m_AvaterCoverFlowList;
    public CoverFlowList m_EmblemCoverFlowList;
    public CoverFlowList m_SOLMELORItemCoverFlowList;
    public CoverFlowList m_SOLMELORPointCoverFlowList;
    /// <summary>
    /// List of the active tab, one of the five lists above, switched only by the Click...Tab and
    /// Click...Button methods. It is null until a tab is first chosen, and SelectMode treats that
    /// null as a request for the default tab.
    /// </summary>
    private CoverFlowList m_CurCoverFlowList;
    public SimpleButton m_ShirtButton;
    public SimpleButton m_TrousersButton;
    public SimpleButton m_SocksButton;
    public SimpleButton m_ShoesButton;
    public SimpleButton m_GrobeButton;
    public GameObject m_objTabWindowPrefub;

    public string m_strIconPath = "Item/";
    public string m_strEmblemPath = "GUI/Emblem/";
    private GameObject m_PreviewParent;
    /// <summary>
    /// One preview model per PlayerAvatarType, indexed by the type's int value in SelectItem. The
    /// loop there fills every type below PlayerAvatarType.Kind, so those types must fit in these
    /// two slots. Each model is also a child of m_PreviewParent.
    /// </summary>
    private GameObject[] m_PreviewPlayer = new GameObject[2];
    public GameObject m_PreviewItemObj;
    public GameObject m_posDetail;
    public GameObject m_posPreview;
    public GameObject m_posResultInfo;
    public GameObject m_posResultMessage;

    public GameObject m_WindowTtileItem;
    public GameObject m_WindowTtileAvater;
    public GameObject m_WindowTtileEmblem;

    /// <summary>
    /// m_nMode is the mode whose handler Update runs. m_nNextMode is the pending request written by
    /// ChangeMode, and only ChangeModeProc copies it into m_nMode, at the end of Update.
    /// </summary>
    private MODE m_nMode = MODE.INIT;
    private MODE m_nNextMode = MODE.INIT;
    /// <summary>
    /// Frames spent in the current mode: 0 on the first frame after a switch, then 1, 2 and so on.
    /// Handlers test for 0 to run their one-time setup.
    /// </summary>
    private int m_nCount = 0;
    /// <summary>
    /// Holds a SUBMODE value as int. It decides how the cover-flow Id is read, which labels are
    /// built and which purchase path OnClickBuyOk takes.
    /// </summary>
    private int m_nSubMode;
    private int m_nAvaterType;
    /// <summary>
    /// -1 means nothing is selected. SelectMode rebuilds the name and description labels only when
    /// m_nSelect differs from m_nLastSelect, so the tab methods reset both to -1 to force a rebuild
    /// for the new list.
    /// </summary>
    private int m_nSelect = -1;
    private int m_nLastSelect = -1;
    /// <summary>
    /// Set by SelectItem. On shop tabs it is the ShopItemData.id; on the point tab it is the index
    /// into m_ProductDataArray. OnClickBuyOk and IapWaitMode read it in the meaning that matches
    /// m_nSubMode.
    /// </summary>
    private int m_nItemId = -1;
    /// <summary>
    /// Extra yaw of the avatar preview in degrees. SelectItem sets it to -45 when the preview is
    /// built, and ConfMode raises it by 15 per second, subtracting 360 once it reaches 360.
    /// </summary>
    private float m_fRotY;
    /// <summary>
    /// True while the screen waits for a reply or a payment. Update compares it with m_bLastWait
    /// and adds or removes exactly one network-access indicator per change, and the buy and select
    /// handlers return early while it is set.
    /// </summary>
    private bool m_bWait;
    private bool m_bLastWait;
    /// <summary>
    /// Outcome shown by ResultMode. Purchase callbacks and pollers set it just before or after
    /// requesting RESULT; both happen before ResultMode's first frame, because the mode switch
    /// waits for the end of Update.
    /// </summary>
    private bool m_bResult;
    /// <summary>
    /// Currency of the purchase: 1 = money, 2 = game points, 3 = invitation points. It is always
    /// derived as m_PayTypeSelect.Index + 1 or from the item's sale flags.
    /// </summary>
    private int m_nPayType = 1;
    /// <summary>
    /// Sentinel read from GameStateManager.SceneDeliveryData in InitMode. Item ids passed the same
    /// way therefore have to differ from -1.
    /// </summary>
    static public readonly int DELIVERY_FLAG_BUY_SOLMELOR_POINTS = -1;
    private string m_ProductIdentifiers = string.Empty;
    /// <summary>
    /// Both are reset to -1 before each shop purchase and set in its success callback: the id of
    /// the first content item and the shop item id. OnClickUseItem acts only when the one it needs
    /// is not negative.
    /// </summary>
    private int m_nLastBuyItemId = -1;
    private int m_nLastBuyShopItemId = -1;
    private MessagePurchaseShopItemState.SendParameter sendParameterPurchaseShopItem;
    private MessagePurchaseShopSOLMELORPointState.SendParameter sendParameterPurchaseShopSOLMELORPoint;
    private MessageQueryResults.SendParameter _sendParameterPurchaseShopSOLMELORPoint;
    /// <summary>
    /// Quantity selector. SelectItem adds 1 to its Index, so Index 0 buys one unit.
    /// </summary>
    public NumSelector m_NumSelect;
    public NumSelector m_PayTypeSelect;
    /// <summary>
    /// Number of units in the current shop purchase, 1 or more. SelectItem sets it from m_NumSelect
    /// only for the ITEM and BFBITEM sub-modes and leaves 1 otherwise.
    /// </summary>
    private int m_nItemNum = 1;
    public GameObject m_objBuyButton;
    public GameObject m_objBuyButtonConf;
    public GameObject m_objDetailButton;

    public Label m_labelName;
    public Label m_labelDescription1;
    public Label m_labelConfTitle;
    public Label m_labelConfInfo;
    public Label m_labelConfInfo2;
    public Label m_labelConfAlreadyHave;
    public Label m_labelResTitle;
    public Label m_labelResInfo;
    public Label m_labelResInfo2;
    public Label m_labelResult;
    public Label m_BackButtonText;
    public Label m_OtherItemButtonText;
    public Label m_UseItemButtonText;

    private string m_strBundleId = string.Empty;
    private string m_strIapString = "solmelor_";
    private string m_strDeveloperPayload = string.Empty;
    /// <summary>
    /// Point products in the same order as the point tab's cover-flow entries, so entry Id i refers
    /// to m_ProductDataArray[i]. It is rebuilt whenever that list is rebuilt.
    /// </summary>
    private IapShopItemData[] m_ProductDataArray;
    /// <summary>
    /// Per-instance guard so Update calls CheckInAppPurchaseProducts at most once for this scene
    /// object.
    /// </summary>
    private bool m_bCheckInitIapPurchase = false;
    /// <summary>
    /// Static, so the result of the product check lives on across shop instances until Clean clears
    /// it. While it is true, Update skips the check.
    /// </summary>
    static private bool m_bInitIapPurchase = false;
    private string m_strProductID = string.Empty;
    /// <summary>
    /// Raised by OnClickBuyOk just before IAP_WAIT and lowered by IapWaitMode after one start
    /// attempt. This is why the payment is started once even though IapWaitMode runs every frame.
    /// </summary>
    private bool m_bRequestIap = false;
    /// <summary>
    /// Raised when IapWaitMode has a product to buy and lowered by a poller callback that receives
    /// a successful query.
    /// </summary>
    private bool m_bRequestIapBuy = false;
    /// <summary>
    /// Price of the point product being bought. OnClickBuyOk stores it so the poller callbacks can
    /// report it after the payment is confirmed.
    /// </summary>
    private int m_nSOLMELORPointBuyPrice;
    private Tutorial2Scene objectT2scene;

    /// <summary>
    /// Static reset for state that outlives a shop instance. It re-enables SimpleButton and
    /// CoverFlowList input and clears m_bInitIapPurchase, so the next shop instance checks its
    /// products again.
    /// </summary>
    public static void Clean()
    {
        SimpleButton.Enable = true;
        CoverFlowList.Enable = true;
        m_bInitIapPurchase = false;
    }

    /// <summary>
    /// Loads each shop table only when it is empty, so a table already in memory is reused.
    /// OnDestroy resets all three tables when the scene goes away.
    /// </summary>
    private void Awake()
    {
        DebugTool.Log("ShopScene.Awake");

        if (ShopItemContentDataManager.Count == 0)
            ShopItemContentDataManager.Instance.Load();
        if (ShopItemDataManager.Count == 0)
            ShopItemDataManager.Instance.Load();
        if (IapShopItemDataManager.Count == 0)
            IapShopItemDataManager.Instance.Load();

        // カメラのセットアップ
        CameraUtility.setupCamera();

    }
    
    /// <summary>
    /// Builds all five lists up front, so a later tab switch only swaps m_CurCoverFlowList. m_nMode
    /// already starts at INIT, so the first Update runs InitMode without waiting for a switch.
    /// </summary>
    void Start()
    {
        DebugTool.Log("ShopScene.Start");
        SimpleButton.Enable = true;
        CoverFlowList.Enable = true;
        m_strBundleId = "jp.co.miladex.barcodefootballersta.";

        DebugTool.Log("BundleId:" + m_strBundleId);
        GameStateManager.SetUseFullScreen(false);

        // Each Setup call also hides the quantity, pay-type, buy and detail controls and clears
        // the window titles before rebuilding its list.
        SetupItemTab();
        SetupAvaterTab(1);
        SetupEmblemTab();
        SetupSOLMELORItemTab();
        SetupSOLMELORPointTab();
        m_bRequestIap = false;
        ChangeMode(MODE.INIT);
        m_bForceBuyItem = false;
    }

    /// <summary>
    /// Clears SceneDeliveryData first so that SelectMode does not later try to match a delivered
    /// item id against the point list.
    /// </summary>
    private void SetSOLMELORPointTab()
    {
        GameStateManager.SceneDeliveryData = null;
        OnClickSOLMELORPointButton();
    }

    bool m_bForceBuyItem = false;
    /// <summary>
    /// Per frame, in order: the network indicator follows changes of m_bWait, the in-app product
    /// check runs once, the handler of the current mode runs, and finally a requested mode change
    /// is applied.
    /// </summary>
    void Update()
    {
        Android_Core.Android_CheckBackToTopScene();
        // The indicator is touched only on a change of m_bWait. For example, true, true, false
        // over three frames gives one AddNetworkAccess and one SubNetworkAccess.
        if (m_bWait)
        {
            if (m_bLastWait != m_bWait)
            {
                DialogManager.Instance.AddNetworkAccess();
            }
        }
        else
        {
            if (m_bLastWait != m_bWait)
            {
                DialogManager.Instance.SubNetworkAccess();
            }
        }
        m_bLastWait = m_bWait;

        // Runs on the first Update of a shop instance unless an earlier instance already set the
        // static flag. The instance guard is set first, so a failed check is not retried every
        // frame.
        if (!m_bInitIapPurchase && !m_bCheckInitIapPurchase)
        {
            m_bCheckInitIapPurchase = true;
            CheckInAppPurchaseProducts();
        }
        

        // Only one handler runs per frame. A ChangeMode call made inside it does not take effect
        // until ChangeModeProc below.
        switch (m_nMode)
        {
            case MODE.INIT:
                InitMode();
                break;
            case MODE.SELECT:
                SelectMode();
                break;
            case MODE.CONF:
                ConfMode();
                break;
            case MODE.RESULT:
                ResultMode();
                break;
            case MODE.IAP_WAIT:
                IapWaitMode();
                break;
        }
        // Applied last, so a mode requested anywhere during this frame, including from UI
        // callbacks and network callbacks, starts on the next frame with m_nCount at 0.
        ChangeModeProc();
    }

    /// <summary>
    /// Resets the three shop tables loaded in Awake and destroys the avatar preview models.
    /// </summary>
    void OnDestroy()
    {
        DebugTool.Log("ShopScene.OnDestroy");

        if (ShopItemContentDataManager.IsExistInstance)
            ShopItemContentDataManager.Instance.Reset();
        if (ShopItemDataManager.IsExistInstance)
            ShopItemDataManager.Instance.Reset();
        if (IapShopItemDataManager.IsExistInstance)
            IapShopItemDataManager.Instance.Reset();

        foreach (GameObject go in m_PreviewPlayer)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        
        // The indicator was added only if m_bWait was already true in the last Update, which is
        // what m_bLastWait == m_bWait means here. Removing it on that condition keeps
        // DialogManager's count balanced when the scene closes during a wait.
        if (m_bWait)
        {
            if (m_bLastWait == m_bWait)
            {
                if (DialogManager.IsExistInstance)
                {
                    DialogManager.Instance.SubNetworkAccess();
                }
            }
        }
    }

    /// <summary>
    /// Only records the request. Several calls in one frame leave the last value, and
    /// ChangeModeProc applies it at the end of Update.
    /// </summary>
    private void ChangeMode(MODE nMode)
    {
        m_nNextMode = nMode;
    }

    /// <summary>
    /// For example, CONF requested during frame 10 while in SELECT: m_nMode becomes CONF at the end
    /// of frame 10 with m_nCount 0, ConfMode sees 0 in frame 11 and 1 in frame 12. Requesting the
    /// mode that is already active does not reset the counter.
    /// </summary>
    private void ChangeModeProc()
    {
        m_nCount++;
        if (m_nNextMode != m_nMode)
        {
            m_nMode = m_nNextMode;
            m_nCount = 0;
        }
    }

    /// <summary>
    /// Does nothing on the first frame of a mode; on later frames it requests INIT.
    /// </summary>
    private void RecoveryMode()
    {
        if (m_nCount == 0)
        {
            return;
        }
        ChangeMode(MODE.INIT);
    }

    /// <summary>
    /// Always moves to SELECT. When another scene handed over a value in SceneDeliveryData, it also
    /// picks the tab that can show it.
    /// </summary>
    private void InitMode()
    {
        bool bEnd = true;

        // Raised here and cleared on SelectMode's first frame, so Update adds one network-access
        // indicator and removes it again in the following frame.
        m_bWait = true;

        if (bEnd == true)
        {
            ChangeMode(MODE.SELECT);
            // SceneDeliveryData is unboxed as int, so anything else stored there throws
            // InvalidCastException. DELIVERY_FLAG_BUY_SOLMELOR_POINTS (-1) opens the point tab; any
            // other value is read as an item id.
            object data = GameStateManager.SceneDeliveryData;
            if (data != null)
            {
                int scheduled_schedule_id = (int)data;
                if (scheduled_schedule_id == DELIVERY_FLAG_BUY_SOLMELOR_POINTS)
                {   // ガチャからのBFBポイント購入画面への遷移
                    DebugTool.Log("SHOP start direct BuySolmelorPoints\n");
                    GameStateManager.SceneDeliveryData = null;
                    OnClickSOLMELORPointButton();
                }
                else
                {
                    // 指定アイテム表示のモード設定
                    int nItemId = scheduled_schedule_id;
                    // ItemDataManager.Get's result is dereferenced without a check, so the
                    // delivered id must exist. SceneDeliveryData is left in place here so that
                    // SelectMode can find and select the matching shop entry in the tab just
                    // chosen.
                    ItemData itemData = ItemDataManager.Get(nItemId);
                    DebugTool.Log("SHOP start direct item=" + itemData.name + "\n");
                    if (itemData.category_id == ItemCategoryId.AVATAR)
                    {   // アバターセットアイテム
                        OnClickAvaterTab();
                    }
                    else if (itemData.category_id == ItemCategoryId.EMBLEM)
                    {   // エンブレムセットアイテム
                        OnClickEmblemTab();
                    }
                    else
                    {   // 一般アイテム
                        OnClickItemTab();
                    }
                }
            }
            else
            {
                DebugTool.Log("SHOP start standard\n");
            }
        }
    }
    /// <summary>
    /// Handles the list screen. On its first frame it hides the purchase controls and removes any
    /// preview. On every frame it follows the cover-flow selection and refreshes the name and
    /// description labels when the selection changes.
    /// </summary>
    private void SelectMode()
    {
        // Runs only when SELECT was entered from another mode. A tab click while already in SELECT
        // does not reach this block, so the Click...Tab methods do the same hiding themselves.
        if (m_nCount == 0)
        {
            m_bWait = false;
            m_WindowTtileItem.active = false;
            m_WindowTtileAvater.active = false;
            m_WindowTtileEmblem.active = false;
            GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
            GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
            GameStateManager.DeactivateChildren(m_objBuyButton, false);
            GameStateManager.DeactivateChildren(m_objDetailButton, false);
            m_NumSelect.gameObject.SetActiveRecursively(false);
            m_PayTypeSelect.gameObject.SetActiveRecursively(false);
            m_objBuyButton.SetActiveRecursively(false);
            m_objDetailButton.SetActiveRecursively(false);
            DestroyPreviewObj();
        }
        // Entering SELECT with no tab chosen falls back to the SOLMELOR item tab, which is the plain
        // item tab (ClickSOLMELORItemTab forwards to ClickItemTab).
        if (m_CurCoverFlowList == null)
        {
            OnClickSOLMELORItemTab();
        }

        if (m_CurCoverFlowList != null)
        {
            // ガチャからの遷移連動
            object data = GameStateManager.SceneDeliveryData;
            // A delivered item id (from InitMode) is searched for in the current list once the tab
            // is active.
            if (data != null)
            {
                int scheduled_schedule_id = (int)data;
                int nListMax = m_CurCoverFlowList.Length;
                for (int i = 0; i < nListMax; ++i)
                {
                    Hashtable item =
                        (Hashtable)m_CurCoverFlowList.GetItem(i);
                    if (item != null)
                    {
                        int nId = (int)item["Id"];
                        ShopItemData sdata = ShopItemDataManager.Get(nId);

                        // Only single-content entries can match. For example, a delivered id of
                        // 300 selects an entry whose only content has item_id 300, but not a
                        // bundle that also contains 300. SelectItem then moves to CONF, and
                        // m_bForceBuyItem makes the back buttons leave the scene.
                        if (sdata.content.Length == 1 &&
                            scheduled_schedule_id == sdata.content[0].item_id)
                        {
                            m_CurCoverFlowList.SelectIndex = i;
                            SelectItem();
                            m_bForceBuyItem = true;
                            break;
                        }
                    }
                }
                // Cleared whether or not a match was found, so the search runs only once per
                // delivery.
                GameStateManager.SceneDeliveryData = null;
            }
            // The cover flow owns the selection; m_nSelect mirrors it every frame so that changes
            // made by scrolling are detected.
            m_nSelect = m_CurCoverFlowList.SelectIndex;
            // The buy button is shown as soon as the list has entries, even before anything is
            // selected.
            if (m_CurCoverFlowList.Length > 0)
            {
                GameStateManager.DeactivateChildren(m_objBuyButton, true);
                m_objBuyButton.SetActiveRecursively(true);
            }

            // Labels are rebuilt only on a change of selection, not every frame. m_nLastSelect is
            // updated only when the entry data is present.
            if (m_nSelect >= 0 && m_nSelect != m_nLastSelect)
            {
                Hashtable itemData = (Hashtable)m_CurCoverFlowList.SelectItemData;

                if (itemData != null)
                {
                    int nId = (int)itemData["Id"];
                    ShopItemData shopData = null;
                    IapShopItemData iapData = null;
                    m_nLastSelect = m_nSelect;
                    // On the point tab "Id" is an index into m_ProductDataArray, not a shop item
                    // id (see SetupSOLMELORPointTab). Every other tab stores ShopItemData.id.
                    if (m_nSubMode != (int)SUBMODE.BFBPOINT)
                    {
                        shopData = ShopItemDataManager.Get(nId);
                        ShopItemCategoryId nType =
                            (ShopItemCategoryId)(int)itemData["Type"];
                        DebugTool.Log("<color=red>nType = </color>" + nType);
                        // Only the ITEM category shows the quantity selector. Avatar and emblem
                        // sets are bought one at a time, which is why OnClickBuyOk uses a count of
                        // 1 for them.
                        switch (shopData.category_id)
                        {
                        case ShopItemCategoryId.ITEM: // ItemShop
                        	DebugTool.Log("<color=red>ShopItemCategoryId.ITEM</color>");
                            if (
                                m_NumSelect.gameObject.active == false)
                            {
                                GameStateManager.DeactivateChildren(m_NumSelect.
                                                                        gameObject,
                                                                    true);
                                m_NumSelect.gameObject.SetActiveRecursively(
                                    true);
                            }
                            break;
                        default: // AvaterShop,EmblemShop
                            if (
                                m_NumSelect.gameObject.active == true)
                            {
                                GameStateManager.DeactivateChildren(m_NumSelect.
                                                                        gameObject,
                                                                    false);
                                m_NumSelect.gameObject.SetActiveRecursively(
                                    false);
                            }
                            break;
                        }
                        // The first non-zero sale flag picks the currency and locks the selector
                        // (EnableList false): sale_money gives Index 0, sale_game_point Index 1,
                        // sale_invitation_point Index 2. m_nPayType then becomes 1, 2 or 3. With
                        // no flag set, the selector keeps its previous Index.
                        if (shopData.sale_money != 0)
                        {
                            GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
                            m_PayTypeSelect.gameObject.SetActiveRecursively(true);
                            m_PayTypeSelect.EnableList = false;
                            m_PayTypeSelect.Index = 0;
                        }
                        else if (shopData.sale_game_point != 0)
                        {
                            GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
                            m_PayTypeSelect.gameObject.SetActiveRecursively(true);
                            m_PayTypeSelect.EnableList = false;
                            m_PayTypeSelect.Index = 1;
                        }
                        else if (shopData.sale_invitation_point != 0)
                        {
                            GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
                            m_PayTypeSelect.gameObject.SetActiveRecursively(true);
                            m_PayTypeSelect.EnableList = false;
                            m_PayTypeSelect.Index = 2;
                        }
                        m_nPayType = m_PayTypeSelect.Index + 1;
                    }
                    else
                    {
                        // nId is a position in m_ProductDataArray here, so the array must still
                        // match the point list.
                        iapData = m_ProductDataArray[nId];
                        if (m_NumSelect.gameObject.active == true)
                        {
                            GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
                            m_NumSelect.gameObject.SetActiveRecursively(false);
                        }
                    }

                    if (shopData != null)
                    {

                        // Money price: the campaign price is used only while a sale runs and this
                        // id is on the sale list. For example, money_price 100 and
                        // money_price_campaign 80 show 80 during the sale for a listed item and
                        // 100 otherwise.
                        int nPrice = shopData.money_price;
                        if (CampaginSchedulesDataManager.IsSale())
                        {
                            if (CampaginSchedulesDataManager.IsSaleItemId(shopData.id))
                            {
                                nPrice = shopData.money_price_campaign;
                            }
                        }
                        else
                        {
                            nPrice = shopData.money_price;
                        }

                        switch((SUBMODE)m_nSubMode)
                        {
                        case SUBMODE.ITEM:
                        case SUBMODE.AVATER:
                        case SUBMODE.EMBELM:
                            m_labelName.Text = shopData.name;
                            string tmpBuy = TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n";

                            // Only the currency chosen by the first non-zero sale flag is listed.
                            // Game-point and invitation-point prices are shown without campaign
                            // adjustment.
                            if (shopData.sale_money != 0)
                            {
                                tmpBuy += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
                            }
                            else if (shopData.sale_game_point != 0)
                            {
                                tmpBuy += TextDataManager.Change("C_SHOP_TEXT_MONEY") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + shopData.game_point_price + "\n";
                            }
                            else if (shopData.sale_invitation_point != 0)
                            {
                                tmpBuy += TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + shopData.invitation_point_price + "\n";
                            }
                            m_labelDescription1.Text = tmpBuy;

                            break;
                        case SUBMODE.BFBITEM:
                            m_labelName.Text = shopData.name;
                            m_labelDescription1.Text = TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description +
                                "\n" +
                                TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice;
                            break;
                        }
                    }
                    else if (iapData != null)
                    {
                        // Point products show their store price followed by the currency name text
                        // instead of an in-game currency.
                        m_labelName.Text = iapData.name;
                        m_labelDescription1.Text = iapData.description + "\n" +
                                TextDataManager.Change("C_SHOP_LABEL_PRICE") + iapData.price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
                    }
                }
            }
            else if (m_nSelect < 0)
            {
                // With no selection the name and description are blanked. m_nLastSelect keeps its
                // value, so reselecting the same entry does not rebuild them.
                m_labelName.Text = string.Empty;
                m_labelDescription1.Text = string.Empty;
            }


        }
    }

    /// <summary>
    /// Handles the confirmation screen. On its first frame it hides the list controls and, for
    /// avatar and emblem sets, chooses between the buy button and the already-owned label. On every
    /// frame it sets the window title, turns the avatar preview and picks the back button text.
    /// </summary>
    private void ConfMode()
    {
        if (m_nCount == 0)
        {
            m_WindowTtileItem.active = false;
            m_WindowTtileAvater.active = false;
            m_WindowTtileEmblem.active = false;
            GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
            GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
            GameStateManager.DeactivateChildren(m_objBuyButton, false);
            GameStateManager.DeactivateChildren(m_objDetailButton, false);
            GameStateManager.DeactivateChildren(m_labelConfAlreadyHave.gameObject, false);
            m_NumSelect.gameObject.SetActiveRecursively(false);
            m_PayTypeSelect.gameObject.SetActiveRecursively(false);
            m_objBuyButton.SetActiveRecursively(false);
            m_objDetailButton.SetActiveRecursively(false);
            m_labelConfAlreadyHave.gameObject.SetActiveRecursively(false);
            m_bWait = false;

            // An already-owned set hides the confirm buy button and shows m_labelConfAlreadyHave
            // instead. ITEM and point purchases always keep the button, because stacks and points
            // can be bought again.
            if ((SUBMODE)m_nSubMode == SUBMODE.AVATER || (SUBMODE)m_nSubMode == SUBMODE.EMBELM)
            {
                Hashtable itemData = (Hashtable)m_CurCoverFlowList.SelectItemData;
                if (itemData != null)
                {
                    int nId = (int)itemData["Id"];
                    ShopItemData shopData = ShopItemDataManager.Get(nId);
                    bool isAlreadyHave = false;
                    if ((SUBMODE)m_nSubMode == SUBMODE.AVATER)
                    {
                        isAlreadyHave = checkAlreadyHaveAvater(shopData);
                    }
                    else if ((SUBMODE)m_nSubMode == SUBMODE.EMBELM)
                    {
                        isAlreadyHave = checkAlreadyHaveEmblem(shopData);
                    }

                    GameStateManager.DeactivateChildren(m_objBuyButtonConf, !isAlreadyHave);
                    GameStateManager.DeactivateChildren(m_labelConfAlreadyHave.gameObject, isAlreadyHave);
                    m_objBuyButtonConf.SetActiveRecursively(!isAlreadyHave);
                    m_labelConfAlreadyHave.gameObject.SetActiveRecursively(isAlreadyHave);
                }
            }
        }

        // Reapplied every frame, so the title matches m_nSubMode even if other code changed the
        // title objects.
        switch ((SUBMODE)m_nSubMode)
        {
            case SUBMODE.ITEM:
                m_WindowTtileItem.active = true;
                m_WindowTtileAvater.active = false;
                m_WindowTtileEmblem.active = false;
                break;
            case SUBMODE.AVATER:
                m_WindowTtileItem.active = false;
                m_WindowTtileAvater.active = true;
                m_WindowTtileEmblem.active = false;
                // The preview turns at 15 degrees per second around a base yaw of 180. It starts
                // at m_fRotY -45, i.e. yaw 135, and reaches 180 after 3 seconds; after that the
                // value wraps at 360 so it does not grow without bound.
                if (m_PreviewParent != null)
                {
                    m_fRotY += 15 * Time.deltaTime;
                    if (m_fRotY >= 360) m_fRotY -= 360;
                    m_PreviewParent.transform.localRotation =
                        Quaternion.Euler(new Vector3(0, 180 + m_fRotY, 0));
                }
                break;
            case SUBMODE.EMBELM:
                m_WindowTtileItem.active = false;
                m_WindowTtileAvater.active = false;
                m_WindowTtileEmblem.active = true;
                break;
            case SUBMODE.BFBITEM:
                m_WindowTtileItem.active = true;
                m_WindowTtileAvater.active = false;
                m_WindowTtileEmblem.active = false;
                break;
            case SUBMODE.BFBPOINT:
                m_WindowTtileItem.active = true;
                m_WindowTtileAvater.active = false;
                m_WindowTtileEmblem.active = false;
                break;
        }

        // When the shop was opened for a delivered item, the back button returns to the previous
        // scene (see OnClickBuyCancel), so its text changes to match.
        if (!m_bForceBuyItem)
        {
            m_BackButtonText.Text = TextDataManager.Change("C_SHOP_BUTTON_SELECT_OTHER");
        }        
        else
        {
            m_BackButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
        }
    }

    /// <summary>
    /// All work happens on the first frame: it brings in the result panels and fills the labels
    /// from the selected entry, m_nPayType, m_nItemNum and m_bResult.
    /// </summary>
    private void ResultMode()
    {
        if (m_nCount == 0)
        {
            // ウィンドウ表示
            m_bWait = false;
            m_uiPanelManager.BringIn("ResultPanel");
            m_uiTextPanelManager.BringIn("Result");

            Hashtable itemData = (Hashtable)m_CurCoverFlowList.SelectItemData;
            string strResult = string.Empty;
            string strName = string.Empty;
            string strPrice1 = string.Empty;
            string strDecription1 = string.Empty;

            string strButtonOtherItem = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
            string strButtonUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_ITEM");

            // m_bResult was set by the purchase callback or poller that requested RESULT, before
            // this first frame runs.
            if (m_bResult)
            {
                strResult = TextDataManager.Change("C_SHOP_TEXT_BUY_SUCCESS");
            }
            else
            {
                strResult = TextDataManager.Change("C_SHOP_TEXT_BUY_FAILURE");
            }
            if (itemData != null)
            {
                int nId = (int)itemData["Id"];
                ShopItemData shopData = null;
                IapShopItemData iapData = null;
                if (m_nSubMode != (int)SUBMODE.BFBPOINT)
                {
                    shopData = ShopItemDataManager.Get(nId);
                    if (shopData != null)
                    {
                        // After a successful purchase this count already includes the bought
                        // quantity, because the purchase callback adds to the stack before RESULT
                        // is entered.
                        int nHave = GameStateManager.HaveItemStack(shopData.content[0].item_id);
                        strName += shopData.name;
                        strDecription1 += TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n";
                        int nPrice = shopData.money_price;
                        string strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
                        // Same price rule as SelectItem: the campaign money price during a sale
                        // for listed ids, otherwise the price of the currency in m_nPayType.
                        if (m_nPayType == 1)
                        {
                            if (CampaginSchedulesDataManager.IsSale())
                            {
                                if (CampaginSchedulesDataManager.IsSaleItemId(nId))
                                {
                                    nPrice = shopData.money_price_campaign;
                                }
                            }
                            else
                            {
                                nPrice = shopData.money_price;
                            }
                            strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
                        }
                        else if (m_nPayType == 2)
                        {
                            nPrice = shopData.game_point_price;
                            strPriceName = TextDataManager.Change("C_SHOP_TEXT_MONEY");
                        }
                        else if (m_nPayType == 3)
                        {
                            nPrice = shopData.invitation_point_price;
                            strPriceName = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
                        }

                        switch ((SUBMODE)m_nSubMode)
                        {
                            case SUBMODE.ITEM:
                                strDecription1 += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT") + nHave + "\n";
                                strPrice1 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") + nPrice + "\n";
                                // For example, a content quantity of 5 with m_nItemNum 3 shows 15
                                // units, and a unit price of 40 gives a total of 120.
                                strPrice1 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + shopData.content[0].quantity * m_nItemNum + "\n";
                                strPrice1 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE") + m_nItemNum * nPrice + "\n";
                                break;
                            case SUBMODE.AVATER:
                                strPrice1 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
                                strButtonOtherItem = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
                                strButtonUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_AVATER");
                                break;
                            case SUBMODE.EMBELM:
                                strPrice1 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
                                strButtonOtherItem = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_EMBLEM");
                                strButtonUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_EMBLEM");
                                break;
                            case SUBMODE.BFBITEM:
                                strPrice1 += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
                                strPrice1 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + shopData.content[0].quantity * m_nItemNum + "\n";
                                strPrice1 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT") + m_nItemNum * nPrice + "\n";
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // The point tab's entry Id is again read as a position in m_ProductDataArray.
                    iapData = m_ProductDataArray[nId];
                    if (iapData != null)
                    {
                        strName += iapData.name;
                        strDecription1 += TextDataManager.Change("C_SHOP_LABEL_INFO") + iapData.description + "\n";

                        switch ((SUBMODE)m_nSubMode)
                        {
                            case SUBMODE.BFBPOINT:
                                strPrice1 += TextDataManager.Change("C_SHOP_LABEL_PRICE") + iapData.price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
                                strButtonOtherItem = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
                                strButtonUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_BFBPOINT");
                                break;
                        }
                    }
                }
            }
            // The labels are written even when no entry is selected; name, info and price are then
            // left empty.
            m_labelResult.Text = strResult;
            m_labelResTitle.Text = strName;
            m_labelResInfo.Text = strDecription1;
            m_labelResInfo2.Text = strPrice1;

            // A delivered-item purchase replaces the button for buying another item with one that
            // goes back, matching OnClickBuyContinue's return to the previous scene.
            if (!m_bForceBuyItem)
            {
                m_OtherItemButtonText.Text = strButtonOtherItem;
            }
            else
            {
                m_OtherItemButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
            }
            m_UseItemButtonText.Text = strButtonUseItem;
        }
    }

    /// <summary>
    /// Runs every frame while in IAP_WAIT, but starts a payment only once per request because
    /// m_bRequestIap is lowered after the attempt. The mode stays IAP_WAIT until an SDK event, a
    /// poller, or the error path here requests RESULT.
    /// </summary>
    private void IapWaitMode()
    {
        bool bInitCorrectError = false;
        DebugTool.Log("In IapWaitMode\n");
        DebugTool.Log("m_bRequestIap = " + m_bRequestIap + "\n");
        DebugTool.Log("m_bInitIapPurchase = " + m_bInitIapPurchase + "\n");
        DebugTool.Log("m_nItemId = " + m_nItemId + "\n");

        // Channel builds (isChannelSDK not 0) do not need the product check; the default channel
        // needs m_bInitIapPurchase to be set.
        if (Zalrarel.ZalrarelCore.isChannelSDK != 0 || m_bInitIapPurchase)
        {
            if (m_bRequestIap)
            {
                // m_nItemId is the product index that SelectItem stored for the point tab.
                IapShopItemData iapData = m_ProductDataArray[m_nItemId];
                DebugTool.Log("iapData = " + iapData + "\n");
                if (iapData != null)
                {
                    string strProductId = m_strBundleId;
                    strProductId = iapData.product_id;
                    
                    m_bRequestIapBuy = true;
                    // Payment is started here only for channel values outside the listed set,
                    // through Android_PaymentUtils. For the listed values this method starts
                    // nothing and the screen waits for a payment event.
                    switch (Zalrarel.ZalrarelCore.isChannelSDK){
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 7:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            break;
                        default:
                            Android_PaymentUtils.StartPayment(iapData);
                            break;
                    }
                }
                else
                {
                    bInitCorrectError = true;
                }
                m_bRequestIap = false;
            }
        }
        else
        {
            bInitCorrectError = true;
        }

        // A missing product or a failed product check shows a warning and ends on the result
        // screen with failure.
        if (bInitCorrectError)
        {
            DebugTool.Log("error_A");
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"),
                                                    SystemDialog.AppearanceType.Warning,
                                                    SystemDialog.ButtonType.Ok, null);
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
    }
    
    /// <summary>
    /// Keeps the payload from a create-payload reply and returns true when a message was given. A
    /// message of another type makes the cast throw instead of returning false.
    /// </summary>
    public bool callbackMessageCreatePayload(Network.Message pMessage){
        if (pMessage != null)
        {
            Network.MessageCreatePayload message = (Network.MessageCreatePayload)pMessage;
            if (message != null)
            {
                m_strDeveloperPayload = message.getPayload();
                DebugTool.Log("m_strDeveloperPayload = " + m_strDeveloperPayload.ToString());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the item tab with every ITEM-category shop entry, in the order MakeList returns them.
    /// </summary>
    private void SetupItemTab()
    {
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        // カバーフローの再構築
        m_ItemCoverFlowList.Clear();

        ShopItemData[] itemdatas = ShopItemDataManager.MakeList(ShopItemCategoryId.ITEM);
        Hashtable[] datas = new Hashtable[itemdatas.Length];
        int i = 0;
        foreach (var itemdata in itemdatas)
        {
            // Each entry carries Name; Id, the ShopItemData.id that SelectMode, SelectItem and
            // OnClickBuyOk look up; Type; SetItemID; and Image, a resource path made of
            // m_strIconPath and icon_id.
            datas[i] = new Hashtable();
            datas[i].Add("Name", itemdata.name);
            datas[i].Add("Id", itemdata.id);
            datas[i].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
            datas[i].Add("SetItemID", itemdata.id);
            datas[i].Add("Image", (m_strIconPath + itemdata.icon_id));
            i++;
        }
        System.Type type = typeof(CoverFlowListItem);

        m_ItemCoverFlowList.SetItem(type, datas);
    }

    /// <summary>
    /// Unlike the item and emblem setups, this one also clears the avatar list's selection, the
    /// shared selection state and the name and description labels.
    /// </summary>
    private void SetupAvaterTab(int nAvaterType)
    {
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        // カバーフローの再構築
        m_AvaterCoverFlowList.Clear();
        m_AvaterCoverFlowList.SelectIndex = -1;
        m_nSelect = -1;
        m_nLastSelect = -1;

        m_labelName.Text = string.Empty;
        m_labelDescription1.Text = string.Empty;

        ShopItemData[] itemdatas = ShopItemDataManager.MakeList(ShopItemCategoryId.AVATAR_SET);
        Hashtable[] datas = new Hashtable[itemdatas.Length];
        int i = 0;
        foreach (var itemdata in itemdatas)
        {
            datas[i] = new Hashtable();
            datas[i].Add("Name", itemdata.name);
            datas[i].Add("Id", itemdata.id);
            datas[i].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
            datas[i].Add("SetItemID", itemdata.id);
            datas[i].Add("Image", (m_strIconPath + itemdata.icon_id));
            i++;
        }
        System.Type type = typeof(CoverFlowListItem);

        m_AvaterCoverFlowList.SetItem(type, datas);
    }

    private void SetupEmblemTab()
    {
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        // カバーフローの再構築
        m_EmblemCoverFlowList.Clear();

        ShopItemData[] itemdatas = ShopItemDataManager.MakeList(ShopItemCategoryId.EMBLEM);
        Hashtable[] datas = new Hashtable[itemdatas.Length];
        int i = 0;
        foreach (var itemdata in itemdatas)
        {
            datas[i] = new Hashtable();
            datas[i].Add("Name", itemdata.name);
            datas[i].Add("Id", itemdata.id);
            datas[i].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
            datas[i].Add("SetItemID", itemdata.id);
            // Emblem images come from m_strEmblemPath instead of the item icon path.
            datas[i].Add("Image", (m_strEmblemPath + itemdata.icon_id));
            i++;
        }
        System.Type type = typeof(CoverFlowListItem);

        m_EmblemCoverFlowList.SetItem(type, datas);
    }
    
    /// <summary>
    /// Lists every shop entry with a non-zero sale_money, whatever its category. It uses two
    /// passes: one to size the array, one to fill it.
    /// </summary>
    private void SetupSOLMELORItemTab()
    {
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        // カバーフローの再構築
        m_SOLMELORItemCoverFlowList.Clear();

        // For example, 10 shop entries of which 3 have sale_money set give an array of 3, filled
        // in table order through j.
        int ItemDataCount = (int)ShopItemDataManager.Count;
        int nCount = 0;
        ShopItemData[] allDatas = ShopItemDataManager.AllDataToArray;
        for (int i = 0; i < ItemDataCount; i++)
        {
            ShopItemData shopItemData = allDatas[i];
            if (shopItemData.sale_money != 0)
            {
                nCount++;
            }
        }
        Hashtable[] datas = new Hashtable[nCount];
        int j =0;
        for (int i = 0; i < ItemDataCount; i++)
        {
            ShopItemData shopItemData = allDatas[i];
            if (shopItemData.sale_money != 0)
            {
                datas[j] = new Hashtable();
                datas[j].Add("Name", shopItemData.name);
                datas[j].Add("Id", shopItemData.id);
                datas[j].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
                datas[j].Add("SetItemID", shopItemData.id);
                datas[j].Add("Image", (m_strIconPath + shopItemData.icon_id));
                j++;
            }
        }
        System.Type type = typeof(CoverFlowListItem);

        m_SOLMELORItemCoverFlowList.SetItem(type, datas);
    }

    /// <summary>
    /// Builds the point tab and m_ProductDataArray together from the in-app product table, so list
    /// position i and array index i describe the same product.
    /// </summary>
    private void SetupSOLMELORPointTab()
    {
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        m_SOLMELORPointCoverFlowList.Clear();

		// The target ends up as Android, so only Android products are listed.
		IapShopItemData.Target target = IapShopItemData.Target.Iphone;
		target = IapShopItemData.Target.Android;
		IapShopItemData[] itemdatas = IapShopItemDataManager.MakeList(target);
		
        int nApCount = (int)itemdatas.Length;
        Hashtable[] datas = new Hashtable[nApCount];
        m_ProductDataArray = new IapShopItemData[nApCount];

        m_SOLMELORPointCoverFlowList.Clear();

        for (int i = 0; i < nApCount; i++)
        {
            IapShopItemData itemdata = itemdatas[i];

            m_ProductDataArray[i] = itemdata;

            datas[i] = new Hashtable();
            datas[i].Add("Name", itemdata.name);
            // Id is the position i, matching m_ProductDataArray[i], while SetItemID keeps the
            // product's own id. Type marks the entry as an in-app product rather than a shop item.
            datas[i].Add("Id", i);
            datas[i].Add("Type", CoverFlowListItem.LIST_TYPE_IAP);
            datas[i].Add("SetItemID", itemdata.id);
            datas[i].Add("Image", (m_strIconPath + itemdata.image_id));
        }
        System.Type type = typeof(CoverFlowListItem);
        m_SOLMELORPointCoverFlowList.SetItem(type, datas);
    }

    /// <summary>
    /// Sets the static m_bInitIapPurchase when the product table yields a list. Channel builds
    /// return at once and never set the flag; IapWaitMode and OnClickBuyOk let channel builds
    /// through without it.
    /// </summary>
    private void CheckInAppPurchaseProducts()
    {
        if (Zalrarel.ZalrarelCore.isChannelSDK != 0)
        {
            return;
        }
        IapShopItemData[] itemdatas = IapShopItemDataManager.MakeList(IapShopItemData.Target.Both);
        // A missing product list is treated as fatal for the shop: after the warning is dismissed
        // the game returns to login.
        if (itemdatas == null)
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_ERROR_IAP_MAKE_LIST"),
                                                   SystemDialog.AppearanceType.Warning,
                                                   SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) => { GameStateManager.GotoLogin(); });
            return;
        }
        int nAppCount = itemdatas.Length;
        string[] ProductIdentifiers = new string[itemdatas.Length];
        for (int i = 0; i < nAppCount; i++)
        {
            IapShopItemData itemdata = itemdatas[i];
            ProductIdentifiers[i] = itemdata.product_id;
        }
        m_bInitIapPurchase = true;
    }

    /// <summary>
    /// Same list build as SetupSOLMELORPointTab, but over products for both targets. Indices into
    /// m_ProductDataArray change meaning if this replaces the Android-only list.
    /// </summary>
    private void InitInAppPurchase()
    {
        IapShopItemData[] itemdatas = IapShopItemDataManager.MakeList(IapShopItemData.Target.Both);
        if (itemdatas == null)
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_ERROR_IAP_MAKE_LIST"),
                                                   SystemDialog.AppearanceType.Warning,
                                                   SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) => { GameStateManager.GotoLogin(); });
            return;
        }
        int nApCount = itemdatas.Length;
        Hashtable[] datas = new Hashtable[nApCount];
        m_ProductDataArray = new IapShopItemData[nApCount];
        m_SOLMELORPointCoverFlowList.Clear();
        for (int i = 0; i < nApCount; i++)
        {
            IapShopItemData itemdata = itemdatas[i];
            
            m_ProductDataArray[i] = itemdata;
            
            datas[i] = new Hashtable();
            datas[i].Add("Name", itemdata.name);
            datas[i].Add("Id", i);
            datas[i].Add("Type", CoverFlowListItem.LIST_TYPE_IAP);
            datas[i].Add("SetItemID", itemdata.id);
            datas[i].Add("Image", (m_strIconPath + itemdata.image_id));
        }
        System.Type type = typeof(CoverFlowListItem);
        m_SOLMELORPointCoverFlowList.SetItem(type, datas);
    }
    
    /// <summary>
    /// Removes the avatar preview parent and models and hides the flat item preview. It is called
    /// before every tab switch and before a new avatar preview is built.
    /// </summary>
    public void DestroyPreviewObj()
    {
        Destroy(m_PreviewParent);
        foreach (GameObject go in m_PreviewPlayer)
        {
            Destroy(go);
        }
        m_PreviewItemObj.active = false;
    }

    /// <summary>
    /// Keeps m_nPayType in the 1 to 3 range used by the price and balance checks.
    /// </summary>
    public void OnSelPayType()
    {
        m_nPayType = m_PayTypeSelect.Index + 1;
    }

    /// <summary>
    /// Opens the item tab with its selection cleared.
    /// </summary>
    public void OnClickItemTab()
    {
        ClickItemTab(true);
    }
    /// <summary>
    /// Switches to the item list. With clearSelect false the cover flow keeps its current entry,
    /// which is how the cancel and continue buttons return to the item just confirmed.
    /// </summary>
    public void ClickItemTab(bool clearSelect)
    {
        DestroyPreviewObj();

        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;
        
        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);
        
        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        m_labelName.Text = string.Empty;
        m_labelDescription1.Text = string.Empty;

        m_uiPanelManager.BringIn("ItemPanel");
        m_uiTextPanelManager.BringIn("Select");
        m_nSelect = -1;
        m_nLastSelect = -1;

        // When already in SELECT this does not reset m_nCount, so the hiding above stands in for
        // SelectMode's first-frame setup. m_nSubMode and the list are set right after, within the
        // same frame, before SelectMode runs again.
        ChangeMode(MODE.SELECT);
        m_nSubMode = (int)SUBMODE.ITEM;
        m_CurCoverFlowList = m_ItemCoverFlowList;
        if (clearSelect)
        {
            m_CurCoverFlowList.SelectIndex = -1;
        }
    }

    public void OnClickAvaterTab()
    {
        ClickAvaterTab(true);
    }
    /// <summary>
    /// Same switch as ClickItemTab for the avatar list, followed by OnClickShirt.
    /// </summary>
    public void ClickAvaterTab(bool clearSelect)
    {
        DestroyPreviewObj();

        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;

        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);

        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        m_labelName.Text = string.Empty;
        m_labelDescription1.Text = string.Empty;

        m_uiPanelManager.BringIn("AvaterPanel");
        m_uiTextPanelManager.BringIn("Select");
        m_nSelect = -1;
        m_nLastSelect = -1;

        ChangeMode(MODE.SELECT);
        m_nSubMode = (int)SUBMODE.AVATER;
        m_CurCoverFlowList = m_AvaterCoverFlowList;
        if (clearSelect)
        {
            m_CurCoverFlowList.SelectIndex = -1;
        }
        // OnClickShirt only logs, so the avatar list is not filtered by part here.
        OnClickShirt();
    }

    public void OnClickEmblemTab()
    {
        ClickEmblemTab(true);
    }
    /// <summary>
    /// Same switch as ClickItemTab for the emblem list.
    /// </summary>
    public void ClickEmblemTab(bool clearSelect)
    {
        DestroyPreviewObj();

        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;

        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);

        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        m_labelName.Text = string.Empty;
        m_labelDescription1.Text = string.Empty;

        m_uiPanelManager.BringIn("EmblemPanel");
        m_uiTextPanelManager.BringIn("Select");
        m_nSelect = -1;
        m_nLastSelect = -1;

        ChangeMode(MODE.SELECT);
        m_nSubMode = (int)SUBMODE.EMBELM;
        m_CurCoverFlowList = m_EmblemCoverFlowList;
        if (clearSelect)
        {
            m_CurCoverFlowList.SelectIndex = -1;
        }
    }

    public void OnClickSOLMELORItemTab()
    {
        ClickSOLMELORItemTab(true);
    }
    /// <summary>
    /// The SOLMELOR item tab shares the item tab's list and sub-mode, so m_nSubMode is never BFBITEM
    /// after this call.
    /// </summary>
    public void ClickSOLMELORItemTab(bool clearSelect)
    {
        ClickItemTab(clearSelect);
    }

    public void OnClickSOLMELORPointButton()
    {
        ClickSOLMELORPointButton(true);
    }
    /// <summary>
    /// Same switch as ClickItemTab for the point product list, setting the BFBPOINT sub-mode so
    /// entry Ids are read as product indices.
    /// </summary>
    public void ClickSOLMELORPointButton(bool clearSelect)
    {
        DestroyPreviewObj();

        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;

        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);

        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        m_labelName.Text = string.Empty;
        m_labelDescription1.Text = string.Empty;

        m_uiPanelManager.BringIn("SOLMELORPointPanel");
        m_uiTextPanelManager.BringIn("Select");
        m_nSelect = -1;
        m_nLastSelect = -1;

        ChangeMode(MODE.SELECT);
        m_nSubMode = (int)SUBMODE.BFBPOINT;
        m_CurCoverFlowList = m_SOLMELORPointCoverFlowList;
        if (clearSelect)
        {
            m_CurCoverFlowList.SelectIndex = -1;
        }
    }
    
    /// <summary>
    /// Sets the layer on target and, through recursion, on every descendant; for example parent,
    /// child and grandchild all end up on layerName.
    /// </summary>
    private void ChangeTargetLayer(Transform target, string layerName)
    {
        target.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in target)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
            ChangeTargetLayer(child, layerName);
        }
    }

    /// <summary>
    /// Hides the list controls and opens the confirmation through SelectItem; the purchase itself
    /// is made later by OnClickBuyOk. The camera is set up again afterwards.
    /// </summary>
    public void OnClickBuy()
    {   // 選択して購入ボタンを押した

        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;

        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);

        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        if (m_bWait)
            return;
        OnSelectItem();

        CameraUtility.setupCamera();
    }

    /// <summary>
    /// Same path as OnClickBuy, without the camera setup.
    /// </summary>
    public void OnClickDetail()
    {   // 選択して詳細ボタンを押した
        m_WindowTtileItem.active = false;
        m_WindowTtileAvater.active = false;
        m_WindowTtileEmblem.active = false;

        GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
        GameStateManager.DeactivateChildren(m_objBuyButton, false);
        GameStateManager.DeactivateChildren(m_objDetailButton, false);

        m_NumSelect.gameObject.SetActiveRecursively(false);
        m_PayTypeSelect.gameObject.SetActiveRecursively(false);
        m_objBuyButton.SetActiveRecursively(false);
        m_objDetailButton.SetActiveRecursively(false);

        if (m_bWait)
            return;
        OnSelectItem();
    }

    public void OnSelectItem()
    {
        SelectItem();
    }

    /// <summary>
    /// Opens the confirmation screen for the selected entry. It sets m_nItemNum, m_nItemId and
    /// m_nPayType, shows a preview, fills the confirm labels and requests CONF. Nothing happens
    /// while waiting, with no list, or with no selection.
    /// </summary>
    public void SelectItem()
    {
        if (m_bWait)
            return;
        if (m_CurCoverFlowList == null)
        {
            return;
        }
        if (m_CurCoverFlowList.SelectIndex < 0)
        {
            return;
        }

        // Avatar, emblem and point purchases always use a quantity of 1.
        m_nItemNum = 1;
        switch ((SUBMODE)m_nSubMode) {
        case SUBMODE.ITEM:
        case SUBMODE.BFBITEM:
            // Index 0 means one unit, so for example Index 2 buys 3.
            m_nItemNum = m_NumSelect.Index;
            m_nItemNum += 1;
            break;
        }
        
        m_nSelect = m_CurCoverFlowList.SelectIndex;

        Hashtable itemData = (Hashtable)m_CurCoverFlowList.SelectItemData;
        
        Transform item = (Transform)m_CurCoverFlowList.SelectItem;
        
        // CONF is requested only when the list supplies both the entry's transform and its data.
        if (item != null && itemData != null && m_nSelect >= 0)
        {
            CoverFlowListItem cItem = (CoverFlowListItem)item.GetComponent<CoverFlowListItem>();

            ChangeMode(MODE.CONF);

            DebugTool.Log("Select = " + m_CurCoverFlowList.SelectIndex);

            m_uiPanelManager.BringIn("ConfPanel");
            m_uiTextPanelManager.BringIn("Conf");


            int nId = (int)itemData["Id"];
            string strName = string.Empty;
            string strDecription1 = string.Empty;
            string strDecription2 = string.Empty;
            ShopItemData shopData = null;
            IapShopItemData iapData = null;
            // Reset so that an entry yielding neither shop nor product data leaves no stale id for
            // OnClickBuyOk.
            m_nItemId = -1;
            switch ((SUBMODE)m_nSubMode)
            {
                case SUBMODE.ITEM:
                case SUBMODE.EMBELM:
                case SUBMODE.BFBITEM:
                    {
                    shopData = ShopItemDataManager.Get(nId);
                    if(shopData != null)
                    {
                        DebugTool.Log("aaa"+shopData.name);
                    }
                    // ITEM, emblem and BFBITEM entries are previewed as a flat texture taken from
                    // the list item.
                    m_PreviewItemObj.renderer.material.mainTexture =
                            cItem.GetItemTexture();
                        m_PreviewItemObj.active = true;
                    
                    break;
                }
                case SUBMODE.BFBPOINT:
                    // The product index is stored directly because the price block below reads
                    // only shop data.
                    m_nItemId = nId;
                    iapData = m_ProductDataArray[nId];
                    if(iapData != null)
                    {
                        DebugTool.Log("bbb"+iapData.name);
                    }
                    m_PreviewItemObj.renderer.material.mainTexture =   cItem.ItemTexture;
                    m_PreviewItemObj.active = true;
                    break;
                
                case SUBMODE.AVATER:
                
                        {
                            shopData = ShopItemDataManager.Get(nId);

                            if (shopData != null)
                            {
                                UserData userData = GameStateManager.UserData.Value;
                                if (userData != null)
                                {
                                // SetupUniform applies each of the set's content items to the
                                // user's uniforms, so the preview shows the user's outfit with the
                                // set's pieces put in.
                                UniformAvatarInfomation[] uniforms = userData.GetUniforms();
                                    foreach (ShopItemContentData itemData1 in shopData.content)
                                    {
                                        ItemData contentItemData = itemData1.itemData;
                                        contentItemData.SetupUniform(ref uniforms);
                                    }
                                
                                m_PreviewItemObj.active = false;
                                // Removes any earlier preview models before new ones are created
                                // under a fresh parent.
                                DestroyPreviewObj();
                                
                                m_fRotY = -45;
                                    
                                m_PreviewParent = new GameObject("Preview parent");
                                // The parent takes the x and y of m_posPreview at a fixed z of
                                // 550.
                                m_PreviewParent.transform.position =
                                    new Vector3(m_posPreview.transform.position.x, m_posPreview.transform.position.y, 550f);
                                    
                                PlayerAvatar.AvatarInfomation tmpInfo =
                                    new PlayerAvatar.AvatarInfomation();
                                    PlayerAvatarInfomation Data =
                                        new PlayerAvatarInfomation();
                                PlayerAvatarType avatarType =
                                    PlayerAvatarType.FieldPlayer;
                                // Creates one model per PlayerAvatarType below Kind, each dressed
                                // from uniforms at the same index.
                                for (;
                                        avatarType < PlayerAvatarType.Kind;
                                        avatarType++)
                                    {
                                        // The goalkeeper wears number 1, faces yaw 0 and stands 75
                                        // units left of the parent; other types wear 10, face -45
                                        // and stand 75 units right. All are scaled to 140 and
                                        // lowered 145 units.
                                        int number =
                                            avatarType == PlayerAvatarType.GoalKeeper
                                                ? 1
                                                : 10;
                                        float rot =
                                            avatarType == PlayerAvatarType.GoalKeeper
                                                ? 0
                                                : -45;
                                        float tpos =
                                            avatarType == PlayerAvatarType.GoalKeeper
                                                ? -75
                                                : 75;
 

                                        Data.uniform = uniforms[(int)avatarType];
                                        Texture[] textures = null;
                                        Data.number = number;
                                        tmpInfo.SetInfomation(Data, textures);

                                    PlayerAvatar.AvatarController av =
                                        PlayerAvatar.AvatarController.Create(tmpInfo);
                                        
                                    av.name = "Preview " + avatarType.ToString();
                                    av.gameObject.transform.localScale =
                                        new Vector3(140, 140, 140);
                                    av.gameObject.transform.localRotation =
                                        Quaternion.Euler(new Vector3(0, rot, 0));
                                    av.gameObject.transform.localPosition =
                                        m_PreviewParent.transform.position +
                                        new Vector3(tpos, -145, 0);
                                        
                                        // Moves the model and all its children to the Default
                                        // layer so the preview is drawn with the rest of the
                                        // screen.
                                        ChangeTargetLayer(av.gameObject.transform, "Default");
                                        av.PlayAnimation(
                                            PlayerAvatar.AnimationId.C_Select, PlayMode.
                                                StopSameLayer);
                                        // Stored so that DestroyPreviewObj and OnDestroy can
                                        // remove the model later.
                                        m_PreviewPlayer[(int)avatarType] =
                                            av.gameObject;
                                    av.gameObject.transform.parent =
                                        m_PreviewParent.transform;
                                }
                                setAvaterCameraLayerForIPad(m_PreviewParent);
                            }
                        }
                    }
                    break;
            }
            
            // Shop entries fill the confirm labels with info, price and counts.
            if (shopData != null)
            {
                int nHave = GameStateManager.HaveItemStack(shopData.content[0].item_id);
                
                // This shop item id is what OnClickBuyOk sends as shop_item_id.
                m_nItemId = shopData.id;
                strName += shopData.name;
                strDecription1 += TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n";
                
                // Read again from the selector, which SelectMode locked to the item's currency.
                m_nPayType = m_PayTypeSelect.Index + 1;
                
                int nPrice = shopData.money_price;
                string strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
                
                if (m_nPayType == 1)
                {
                    if (CampaginSchedulesDataManager.IsSale())
                    {
                        if (CampaginSchedulesDataManager.IsSaleItemId(nId))
                        {
                            nPrice = shopData.money_price_campaign;
                        }
                    }
                    else
                    {
                        nPrice = shopData.money_price;
                    }
                    strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
                }
                else if (m_nPayType == 2)
                {
                    nPrice = shopData.game_point_price;
                    strPriceName = TextDataManager.Change("C_SHOP_TEXT_MONEY");
                }
                else if (m_nPayType == 3)
                {
                    nPrice = shopData.invitation_point_price;
                    strPriceName = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
                }

                switch ((SUBMODE)m_nSubMode)
                {
                    
                    case SUBMODE.ITEM:
                        
                        // C_SHOP_LIBAO_ID holds comma-separated icon ids. A shop entry whose
                        // icon_id is in that list is shown without a held count and with a buy
                        // count of 1.
                        string[] itemLibaoId = TextDataManager.Change("C_SHOP_LIBAO_ID").Split(new char[]{','});
                        
                        bool Lbao = true;
                        
                        foreach( string libaoId  in itemLibaoId){
                            if(shopData.icon_id == libaoId) {
                                Lbao = false;   
                            }
                        }
                        if (Lbao) { 
                            strDecription1 += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT") +
                                nHave + "\n";
                         }
                        
                        // The unit price uses the same currency rule as SelectMode.
                        strDecription2 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") +
                            nPrice + "\n";
                        if(Lbao) {
                         strDecription2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") +
                            shopData.content[0].quantity * m_nItemNum + "\n";
                            }else{
                              strDecription2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") +
                            1 + "\n";
                            }

                        // The total is m_nItemNum times the unit price for both kinds of entry;
                        // for example 3 × 50 gives 150.
                        strDecription2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE") +
                            m_nItemNum *nPrice + "\n";

                        break;
                    case SUBMODE.AVATER:
                        strDecription2 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") +
                            nPrice + "\n";
                        break;
                    case SUBMODE.EMBELM:
                        strDecription2 += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") +
                            nPrice + "\n";
                        break;
                    case SUBMODE.BFBITEM:
                        strDecription2 += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") +
                            nPrice + "\n";
                        strDecription2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") +
                            shopData.content[0].quantity * m_nItemNum + "\n";
                        strDecription2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT") +
                            m_nItemNum * nPrice + "\n";
                        break;
                    default:
                        break;
                }
            }
            else if (iapData != null)
            {
                // On the point tab m_nItemId keeps the product index for OnClickBuyOk and
                // IapWaitMode.
                m_nItemId = nId;

                strName += iapData.name;
                strDecription1 += TextDataManager.Change("C_SHOP_LABEL_INFO") + iapData.description + "\n";

                strDecription2 += TextDataManager.Change("C_SHOP_LABEL_PRICE") +
                    iapData.price +TextDataManager.Change("C_COMMON_CURRENCY_NAME") + "\n";
            }

            // The labels are set even when neither data object was found; they are then empty.
            m_labelConfTitle.Text = strName;
            m_labelConfInfo.Text = strDecription1;
            m_labelConfInfo2.Text = strDecription2;
        }
    }

    private void setAvaterCameraLayerForIPad(GameObject pGameObject)
    {
    }

    /// <summary>
    /// Confirms a purchase. Shop entries pass limit, ownership and balance checks and are sent as
    /// one purchase message; point products pass a cap check and go to IAP_WAIT. Any failed check
    /// shows a dialog and returns without changing mode.
    /// </summary>
    public void OnClickBuyOk()
    {
        Debug.Log("-------------------------------OnClickBuyOk----------------------------");
        if (m_bWait)
            return;
        if (m_CurCoverFlowList.SelectIndex < 0)
        {
            return;
        }
        
        UserData userData = GameStateManager.UserData.Value;
        if (userData == null) return;
        string strPayType = string.Empty;
        string strMessage = string.Empty;
        DebugTool.Log("m_nSubMode="+m_nSubMode+"  SUBMODE.BFBPOINT="+(int)SUBMODE.BFBPOINT);
        // Every tab except the point tab buys a shop entry with in-game currency.
        if (m_nSubMode != (int)SUBMODE.BFBPOINT)
        {
            bool flag = true;
            int nNum;
            Hashtable itemData = (Hashtable)m_CurCoverFlowList.SelectItemData;
            if (itemData != null)
            {
                int nId = (int)itemData["Id"];
                ShopItemData shopData = ShopItemDataManager.Get(nId);
                if (shopData != null)
                {
                    int nPrice = 0;
                    long nPleysPrice = 0;
                    // The currency follows the item's first non-zero sale flag, overriding the
                    // selector. For example, sale_money 0 and sale_game_point 1 give pay type 2.
                    if (shopData.sale_money != 0)
                    {
                        m_nPayType = 1;
                        strPayType = "BFB金币";
                    }
                    else if (shopData.sale_game_point != 0)
                    {
                        m_nPayType = 2;
                        strPayType = "俱乐部资金";
                    }
                    else if (shopData.sale_invitation_point != 0)
                    {
                        m_nPayType = 3;
                        strPayType = "好友点数";
                    }
                    // ITEM and BFBITEM use the chosen quantity, sets use 1. Any other sub-mode
                    // stops here.
                    switch ((SUBMODE)m_nSubMode)
                    {
                        case SUBMODE.ITEM:
                        case SUBMODE.BFBITEM:
                            nNum = m_nItemNum;
                            break;
                        case SUBMODE.AVATER:
                        case SUBMODE.EMBELM:
                            nNum = 1;
                            break;
                        default:
                            DebugTool.Log("No m_nSubMode error.");
                            return;
                    }

                    switch ((SUBMODE)m_nSubMode)
                    {
                        
                        case SUBMODE.ITEM:
                        case SUBMODE.BFBITEM:
                            strMessage = "BFB金币道具";
                            // 所持最大数に制限引っかかったか？
							GameConstantData gconst = GameConstantDataManager.Get("MAX_ITEM_STACK");
							int nMax = gconst.intValue; // ゲーム側で定義しているアイテムの最大個数
							int nLeft = GameStateManager.HaveItemStack(shopData.content[0].item_id); // 所持数
							int nBuyCount = shopData.content[0].quantity *  nNum;
							// For example, with MAX_ITEM_STACK at 99, holding 95 and buying 1 × 5
							// gives 100, which is over 99, so the purchase is refused before any
							// request is sent.
							int nTotal = nLeft + nBuyCount;

							if (nTotal > nMax) { // 最大所持量を超えるなら通さない
								DialogManager dialog = DialogManager.Instance;
								dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nMax),
									SystemDialog.AppearanceType.Warning,
									SystemDialog.ButtonType.Ok, null);
								return;
							}
                            break;
                        case SUBMODE.AVATER:
                            strMessage = "球衣";
                            // A set the user already owns stops here with the already-have dialog.
                            flag = !checkAlreadyHaveAvater(shopData);
                            break;
                        case SUBMODE.EMBELM:
                            strMessage = "队徽";
                            flag = !checkAlreadyHaveEmblem(shopData);
                            break;
                        default:
                            break;
                    }


                    if (!flag)
                    {
                        DialogManager dialog = DialogManager.Instance;
                        dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_ALREADY_HAVE"),
                            SystemDialog.AppearanceType.Warning,
                            SystemDialog.ButtonType.Ok, null);
                        return;
                    }
                    
                    // Campaign money price during a sale for listed ids, as in SelectItem. It is
                    // applied only to pay type 1 below.
                    int nItemPrice = shopData.money_price;
                    
                    if (CampaginSchedulesDataManager.IsSale())
                    {
                        if (CampaginSchedulesDataManager.IsSaleItemId(shopData.id))
                        {
                            nItemPrice = shopData.money_price_campaign;
                        }
                    }
                    else
                    {
                        nItemPrice = shopData.money_price;
                    }

                    switch ((SUBMODE)m_nSubMode)
                    {
                        
                        case SUBMODE.ITEM:

                            // For example, money 300 against 3 × 120 = 360 makes flag false and
                            // brings up the shortfall dialog below.
                            if (m_nPayType == 1)
                            {
                                nPleysPrice = userData.money;
                                nPrice = nNum * nItemPrice;
                            }
                            else if (m_nPayType == 2)
                            {
                                nPleysPrice = userData.game_point;
                                nPrice = nNum * shopData.game_point_price;
                            }
                            else if (m_nPayType == 3)
                            {
                                nPleysPrice = userData.invitation_point;
                                nPrice = nNum * shopData.invitation_point_price;
                            }
                            if (nPleysPrice < nPrice)
                            {
                                flag = false;
                            }
                            break;
                        case SUBMODE.AVATER:
                        case SUBMODE.EMBELM:
                            if (m_nPayType == 1)
                            {
                                nPleysPrice = userData.money;
                                nPrice = nItemPrice;
                            }
                            else if (m_nPayType == 2)
                            {
                                nPleysPrice = userData.game_point;
                                nPrice = shopData.game_point_price;
                            }
                            else if (m_nPayType == 3)
                            {
                                nPleysPrice = userData.invitation_point;
                                nPrice = shopData.invitation_point_price;
                            }
                            if (nPleysPrice < nPrice)
                            {
                                flag = false;
                            }
                            break;
                        case SUBMODE.BFBITEM:
                            nPrice = nItemPrice;
                            // A point shortfall on the SOLMELOR tab offers to switch to the point tab
                            // (CallbackDialogBeginPurchaseSOLMELORPoint) instead of a plain warning.
                            if (userData.money < nPrice)
                            {
                                flag = false;
                                DialogManager dialogMan = DialogManager.Instance;
                                dialogMan.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"),
                                    SystemDialog.AppearanceType.Confirm,
                                    SystemDialog.ButtonType.YesNo, CallbackDialogBeginPurchaseSOLMELORPoint);
                                return;
                            }
                            break;
                        default:
                            DebugTool.Log("No m_nSubMode error.");
                            return;
                    }
                    
                    // A money shortfall offers to open the point tab through
                    // CallbackDialogBeginPurchaseSOLMELORPoint. The other currencies only warn.
                    if (!flag)
                    {
                        DialogManager dialog = DialogManager.Instance;
                        if (m_nPayType == 1)
                        {
                            dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"),
                                SystemDialog.AppearanceType.Confirm,
                                SystemDialog.ButtonType.YesNo, CallbackDialogBeginPurchaseSOLMELORPoint);
                        }
                        else if (m_nPayType == 2)
                        {
                            dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_MONEY"),
                                SystemDialog.AppearanceType.Warning,
                                SystemDialog.ButtonType.Ok, null);
                        }
                        else if (m_nPayType == 3)
                        {
                            dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_INVITATIONPOINT"),
                                SystemDialog.AppearanceType.Warning,
                                SystemDialog.ButtonType.Ok, null);
                        }
                        return;
                    }
                }
                else
                {
                    DebugTool.Log("Not found item data error.");
                    return;
                }
            }
            else
            {
                DebugTool.Log("No item data error.");
                return;
            }

            // m_nItemId is the ShopItemData.id stored by SelectItem, so the confirmation must have
            // been opened for this same entry.
            int nPayMethod = m_nPayType;
            int nShopItemId = m_nItemId;
            sendParameterPurchaseShopItem.payment_method = nPayMethod;
            sendParameterPurchaseShopItem.shop_item_id = nShopItemId;
            sendParameterPurchaseShopItem.count = nNum;

            // Cleared before sending, so OnClickUseItem cannot act on an earlier purchase if this
            // one fails.
            m_nLastBuyItemId = -1;
            m_nLastBuyShopItemId = -1;

            // The callback replaces all three balances with the server's values and adds the
            // bought stacks locally. It runs asynchronously, after this method has already shown
            // the wait panel.
            new MessagePurchaseShopItemState(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    MessagePurchaseShopItemState resAckMessage = (MessagePurchaseShopItemState)(object)message;
                    if (message.IsSuccess)
                    {
                        UserData userData1 = GameStateManager.UserData.Value;
                        userData1.money = resAckMessage.Money;
                        userData1.game_point = resAckMessage.GamePoint;
                        userData1.invitation_point = resAckMessage.InvitePoint;
                        userData1.AfterSetup();
                        int nItemId = resAckMessage.Parameter.shop_item_id;
                        int nCount = resAckMessage.Parameter.count;
                        ShopItemData sdata = ShopItemDataManager.Get(nItemId);
                        if (sdata != null)
                        {
                            m_nLastBuyShopItemId = nItemId;
                            // Each content item is added as quantity × count; for example quantity
                            // 5 bought 3 times adds 15.
                            foreach (ShopItemContentData content in
                                sdata.content)
                            {
                                int nItem = content.item_id;
                                int nStack = content.quantity * nCount;
                                GameStateManager.IncItemStack(nItem,
                                    nStack);
                                // Only the first content item is remembered; OnClickUseItem opens
                                // the inventory on that item.
                                if (m_nLastBuyItemId == -1)
                                {
                                    m_nLastBuyItemId = nItem;
                                }
                            }
                        }
                        bResult = true;
                    }
                    // RESULT is entered on failure too; m_bResult then stays false and ResultMode
                    // shows the failure text.
                    ChangeMode(MODE.RESULT);
                    m_bResult = bResult;
                    return bResult;
                }, sendParameterPurchaseShopItem).Send();
        }
        else
        {
            // The point cap is MAX_SOLMELOR_POINT. For example, holding 900 points with a 200-point
            // product exceeds a cap of 1000 and is refused before payment starts.
            int nPleysPrice =
                DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_SOLMELOR_POINT").intValue;
            int nItemPrice = GameStateManager.UserData.Value.money;
            // m_nItemId is the product index here, so SelectItem must have run on the point tab.
            int buyQuantity = m_ProductDataArray[m_nItemId].quantity;
            
            
            m_nSOLMELORPointBuyPrice = m_ProductDataArray[m_nItemId].price;
            DebugTool.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
			if (nItemPrice + buyQuantity > nPleysPrice)
			{
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nPleysPrice),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok, null);
				return;
			}
            // The default channel cannot buy points until CheckInAppPurchaseProducts has
            // succeeded.
            if (Zalrarel.ZalrarelCore.isChannelSDK ==0 && !m_bInitIapPurchase)
            {
                DebugTool.Log("error_B");
                DialogManager dialog = DialogManager.Instance;
                dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"),
                                       SystemDialog.AppearanceType.Warning,
                                       SystemDialog.ButtonType.Ok, null);
                return;
            }

            // IapWaitMode picks up the request on its first frame.
            m_bRequestIap = true;
            ChangeMode(MODE.IAP_WAIT);
        }
        // Both purchase paths that pass their checks end here: the wait panel covers the screen
        // and m_bWait blocks further buy clicks until ResultMode clears it.
        m_uiPanelManager.BringIn("WaitPanel");
        m_bWait = true;
    }

    /// <summary>
    /// True only when every content item is held at least once. For example, a set of shirt,
    /// trousers and socks with only the socks missing returns false, so it can still be bought. An
    /// empty content array returns true.
    /// </summary>
    private bool checkAlreadyHaveAvater(ShopItemData itemData)
    {
        bool bAlreadyHave = true;

        // アイテム所持数をチェック
        foreach (var content in itemData.content)
        {
            bAlreadyHave &= (GameStateManager.HaveItemStack(content.item_id) > 0);
        }

        return bAlreadyHave;
    }

    /// <summary>
    /// Looks only at the first content item, so content must not be empty.
    /// </summary>
    private bool checkAlreadyHaveEmblem(ShopItemData itemData)
    {
        bool bAlreadyHave = false;

        // アイテム所持数をチェック
        if (GameStateManager.HaveItemStack(itemData.content[0].item_id) > 0)
        {
            bAlreadyHave = true;
        }

        return bAlreadyHave;
    }

    /// <summary>
    /// A result of 1 switches to the point tab so the user can buy more points. Any other result
    /// does nothing.
    /// </summary>
    public void CallbackDialogBeginPurchaseSOLMELORPoint(Dialog dialog, int result)
    {
        if (result == 1)
        {
            bool bInitCorrect = false;
            bInitCorrect = true;

            if (bInitCorrect)
            {
                OnClickSOLMELORPointButton();
            }
            else
            {
                DebugTool.Log("error_C");
                DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"),
                                                       SystemDialog.AppearanceType.Warning,
                                                       SystemDialog.ButtonType.Ok, null);
            }
        }
    }

    /// <summary>
    /// Tick counter shared by every payment poller below. Each event handler resets it to 0 before
    /// its InvokeRepeating starts, so overlapping pollers would count on the same value.
    /// </summary>
    private int Number;


    /// <summary>
    /// 取消購入
    /// </summary>
    public void OnClickBuyCancel()
    {
        // For a delivered-item purchase the shop leaves for the previous scene instead of
        // returning to a list.
        if (m_bForceBuyItem)
        {
            // ガチャから飛んできて、ディクショナリ画面からの購入は
            // パラメータを厳密に設定していないので、戻ってくる場合も厳密なパラメータを設定しない
            // 他を探しての購入モードに戻すと ↑のセットアップで落ちる
            m_bForceBuyItem = false;
            GameStateManager.GotoPrevScene();
            return;
        }

        // Returns to the current tab with clearSelect false, so the cover flow keeps the entry
        // that was being confirmed. BFBITEM returns to the item list.
        switch ((SUBMODE)m_nSubMode)
        {
            case SUBMODE.ITEM:
                ClickItemTab(false);
                break;
            case SUBMODE.AVATER:
                ClickAvaterTab(false);
                break;
            case SUBMODE.EMBELM:
                ClickEmblemTab(false);
                break;
            case SUBMODE.BFBITEM:
                ClickSOLMELORItemTab(false);
                break;
            case SUBMODE.BFBPOINT:
                ClickSOLMELORPointButton(false);
                break;
        }
    }

    /// <summary>
    /// 続けて購入する
    /// </summary>
    public void OnClickBuyContinue()
    {
        if (m_bForceBuyItem)
        {
            // ガチャから飛んできて、ディクショナリ画面からの購入は
            // パラメータを厳密に設定していないので、戻ってくる場合も厳密なパラメータを設定しない
            // 他を探しての購入モードに戻すと ↑のセットアップで落ちる
            m_bForceBuyItem = false;
            GameStateManager.GotoPrevScene();
            return;
        }

        switch ((SUBMODE)m_nSubMode) {
        case SUBMODE.ITEM:
            ClickItemTab(false);
            break;
        case SUBMODE.AVATER:
            ClickAvaterTab(false);
            break;
        case SUBMODE.EMBELM:
            ClickEmblemTab(false);
            break;
        case SUBMODE.BFBITEM:
            ClickSOLMELORItemTab(false);
            break;
        case SUBMODE.BFBPOINT:
            ClickSOLMELORPointButton(false);
            break;
        }
    }
    
    /// <summary>
    /// Sends the user to use what was just bought. Items and emblems open the inventory, avatar
    /// sets are saved as the worn uniform, and points return to the item tab.
    /// </summary>
    public void OnClickUseItem()
    {
        switch ((SUBMODE)m_nSubMode)
        {
            
            case SUBMODE.ITEM:
            case SUBMODE.EMBELM:
            case SUBMODE.BFBITEM:
                if (m_nLastBuyItemId >= 0)
                {
                    // Stores the scene before the shop, and the inventory opens on the last bought
                    // item.
                    GameStateManager.SceneJumpToShop = GameStateManager.PrevScene;
                    GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory,
                                                          m_nLastBuyItemId);
                }
                break;
            
            case SUBMODE.AVATER:

                if (m_nLastBuyShopItemId >= 0)
                {
                    // The set's items are applied to the object returned by Clone; the live user
                    // data is updated only from the server's reply in the callback.
                    ShopItemData shopData =
                        ShopItemDataManager.Get(m_nLastBuyShopItemId);
                    UserData userData =
                        (UserData)GameStateManager.UserData.Value.Clone();
                    foreach (ShopItemContentData content in shopData.content)
                    {
                        ItemData itemData = content.itemData;
                        userData.SetUniformItem(itemData.id);
                    }
                    // The save message carries the field and keeper uniform item lists of that
                    // object.
                    new Network.MessageSaveUserUniform(
                        (Network.Message message) =>
                        {
                            if (message.IsSuccess)
                            {
                              Network.MessageSaveUserUniform m =
                                (Network.MessageSaveUserUniform)message;
                            GameStateManager.UpdateUserAndTutorial2Data(m.UserData);
                            
                            GameStateManager.UserData.Value.SetUniformItemSets(m.UserData.GetUniformItemSets());
                            
                            GameStateManager.Instance.UpdateUserUniform();
                            // After the save the tutorial clear effect may start, and the screen
                            // returns to the avatar list.
                            StartT2MissionClear();
                            OnClickBuyContinue();
                            return true; // 使いましたで購入モードに戻ろう
                            }
                            return false;
                        }, 0, 
                        userData.field_uniform_items, 
                        userData.keeper_uniform_items).Send();
                }
                break;
            
            case SUBMODE.BFBPOINT:
                OnClickSOLMELORItemTab();
                break;
        }
    }
    /// <summary>
    /// The part buttons only log; all five write the same text.
    /// </summary>
    public void OnClickShirt()
    {
        DebugTool.Log("OnClickShirt()");
    }

    public void OnClickTrousers()
    {
        DebugTool.Log("OnClickShirt()");
    }

    public void OnClickSocks()
    {
        DebugTool.Log("OnClickShirt()");
    }

    public void OnClickShoes()
    {
        DebugTool.Log("OnClickShirt()");
    }

    public void OnClickGrobe()
    {
        DebugTool.Log("OnClickShirt()");
    }
    
    /// <summary>
    /// Failure path for the second UnionSDK event. Unlike ChangeModeMethods it neither clears
    /// m_bResult nor shows a dialog.
    /// </summary>
    private void ChangeModeMethods2()
    {
        Debug.Log("ChangeModeMethods");
        ChangeMode(MODE.RESULT);
    }

    /// <summary>
    /// Hooks every payment event this screen reacts to. Buy-result events start a poller;
    /// ChangeModeEvent handlers move to the failure result.
    /// </summary>
    void OnEnable()
    {
            
         IOS_Test_91.BuyResultEvent += kNdCPBuyResultNotification;
        TBUnity.BuyResultEvent += BuyGoodsSuccess;
        TBUnity.ChangeModeEvent += ChangeModeMethods;
        ASUnity.ChangeModeEvent += ChangeModeMethods;
        PPUnity.BuyResultEvent += PPBuyGoodsSuccess;
        PPUnity.ChangeModeEvent += ChangeModeMethods;
		ZSYSDK.rechargeSuccessEvent +=  rechargeSuccessMethods;
        ZSYSDK.ChangeModeEvent += ChangeModeMethods;
        KYUnity.KYBuyResultEvent += KYBuyResultMethods;
        iToolsUnity.iToolsBuyResultEvent += iToolsBuyResultMethods;
        JG.JGBuyResultEvent += JGBuyResultMethods;
        HMBuild.BuyResultEvent += HMBuyResultMethods;
        XYUnity.XYBuyResultEvent += XYBuyResultMethods;
        ASUnity.ASBuyResultEvent += ASBuyResultMethods;

        Android_PaymentUtils.BuyResultEvent += AndroidBuyGoodsSuccess;
        Android_PaymentUtils.ChangeModeEvent += ChangeModeMethods;
        UnionSDKCallBackClz.UnionSDKBuyResultEvent += UnionSDKChangeModeMethods;
        UnionSDKCallBackClz.ChangeModeEvent += ChangeModeMethods2;
    }
    /// <summary>
    /// Removes each handler added in OnEnable, so a disabled or destroyed shop no longer receives
    /// payment events.
    /// </summary>
    void OnDisable()
    {
           
         IOS_Test_91.BuyResultEvent -= kNdCPBuyResultNotification;
        TBUnity.BuyResultEvent -= BuyGoodsSuccess;
        ASUnity.ChangeModeEvent -= ChangeModeMethods;
        TBUnity.ChangeModeEvent -= ChangeModeMethods;
        PPUnity.BuyResultEvent -= PPBuyGoodsSuccess;
        PPUnity.ChangeModeEvent -= ChangeModeMethods;

		        ZSYSDK.rechargeSuccessEvent -=  rechargeSuccessMethods;
        ZSYSDK.ChangeModeEvent -= ChangeModeMethods;
        KYUnity.KYBuyResultEvent -= KYBuyResultMethods;
        iToolsUnity.iToolsBuyResultEvent -= iToolsBuyResultMethods;
        JG.JGBuyResultEvent -= JGBuyResultMethods;
        HMBuild.BuyResultEvent -= HMBuyResultMethods;
        XYUnity.XYBuyResultEvent -= XYBuyResultMethods;
        ASUnity.ASBuyResultEvent -= ASBuyResultMethods;

        Android_PaymentUtils.BuyResultEvent -= AndroidBuyGoodsSuccess;
        Android_PaymentUtils.ChangeModeEvent -= ChangeModeMethods;
        UnionSDKCallBackClz.UnionSDKBuyResultEvent -= UnionSDKChangeModeMethods;
        UnionSDKCallBackClz.ChangeModeEvent -= ChangeModeMethods2;
    }
    
    //--------------------------购买状态回调--------------------------
    private void PPBuyGoodsSuccess(string _message)
    {
        // Stores the message as the order number, then polls: the first LaunchPPBuyGoodsSuccess
        // call comes after 2 seconds and later ones every 3 seconds.
        Number = 0;
        Zalrarel.ZalrarelCore.PaymentOrder = _message;
        InvokeRepeating("LaunchPPBuyGoodsSuccess", 2f, 3f);
    }

    /// <summary>
    /// Ticks 1 to 4 each send a query. Tick 5, at 2 + 4 × 3 = 14 seconds, stops polling and reports
    /// failure. Replies are asynchronous, so a successful reply cancels the remaining ticks and
    /// moves to RESULT with m_bResult true.
    /// </summary>
    private void LaunchPPBuyGoodsSuccess()
    {
        Number++;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询PP支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
                  + Zalrarel.ZalrarelCore.PaymentOrder + "_" + GameStateManager.UserData.Value.id);

        if (Number >= 5)
        {
            CancelInvoke("LaunchPPBuyGoodsSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            // This order id joins the order, the user id and PaymentServer with underscores; for
            // example order A, user 7 and server S give A_7_S.
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder + "_" + GameStateManager.UserData.Value.id + "_" +
                Zalrarel.ZalrarelCore.PaymentServer;

            // Only logs a receipt left in save data; the receipt itself is not changed here.
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    if (message.IsSuccess)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>PP支付完成" + Number);
                        CancelInvoke("LaunchPPBuyGoodsSuccess");
                        ChangeMode(MODE.RESULT);
                        MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                        UserData userData1 = GameStateManager.UserData.Value;
                        // Only the money balance is refreshed from the reply; points bought with
                        // real payment are credited as money.
                        userData1.money = resAckMessage.Money;
                        userData1.AfterSetup();
                        bResult = true;

                        m_bResult = bResult;

                        Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                        // The stored product price is reported through FoxPlugin only after a
                        // confirmed payment.
                        FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.sendLtv(642);

                    }
                    if (bResult)
                    {
                        // Only a successful reply clears the buy request; a failed reply leaves
                        // polling to the next tick.
                        m_bRequestIapBuy = false;
                    }
                    return bResult;
                }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    
    private void UnionSDKChangeModeMethods(string _message)
    {
        // Starts the same 2 s then 3 s polling as the PP handler.
        Number = 0;
        // The UnionSDK message is ignored; the order id is read from ZalrarelCore.PaymentOrder at
        // each tick.
        InvokeRepeating("LaunchUnionSDKSuccess", 2f, 3f);
    }
    
    /// <summary>
    /// Same five-tick rule as LaunchPPBuyGoodsSuccess, but the order id is PaymentOrder alone,
    /// without user id or server.
    /// </summary>
    private void LaunchUnionSDKSuccess()
    {
        Number++;
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询UnionSDK支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);
        
        if (Number >= 5)
        {
            CancelInvoke("LaunchUnionSDKSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;
            
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>UnionSDK支付完成" + Number);
                    CancelInvoke("LaunchUnionSDKSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    
                    m_bResult = bResult;
                    
                    Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.sendLtv(642);
                    
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    
    private void ASBuyResultMethods(string _message)
    {
        // Polls with LaunchASSuccess; the message is not read, so PaymentOrder must already hold
        // the order number.
        Number = 0;
        InvokeRepeating("LaunchASSuccess", 2f, 3f);
    }
    
    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as LaunchUnionSDKSuccess.
    /// </summary>
    private void LaunchASSuccess()
    {
        Number++;
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询爱思支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);
        
        if (Number >= 5)
        {
            CancelInvoke("LaunchASSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;
            
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>爱思支付完成" + Number);
                    CancelInvoke("LaunchASSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    
                    m_bResult = bResult;
                    
                    Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.sendLtv(642);
                    
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    private void XYBuyResultMethods(string _message)
    {
        // Polls with LaunchXYSuccess, reading PaymentOrder as already set.
        Number = 0;
        InvokeRepeating("LaunchXYSuccess", 2f, 3f);
    }
    
    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchXYSuccess()
    {
        Number++;
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询XY支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);
        
        if (Number >= 5)
        {
            CancelInvoke("LaunchXYSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;
            
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>XY支付完成" + Number);
                    CancelInvoke("LaunchXYSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    
                    m_bResult = bResult;
                    
                    Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.sendLtv(642);
                    
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    private void HMBuyResultMethods(string _message)
    {
        // Polls with LaunchHMSuccess, reading PaymentOrder as already set.
        Number = 0;
        InvokeRepeating("LaunchHMSuccess", 2f, 3f);
    }
    
    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchHMSuccess()
    {
        Number++;
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询海马支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);
        
        if (Number >= 5)
        {
            CancelInvoke("LaunchHMSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;
            
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>海马支付完成" + Number);
                    CancelInvoke("LaunchHMSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    
                    m_bResult = bResult;
                    
                    Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.sendLtv(642);
                    
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    
    private void JGBuyResultMethods(string _message)
    {
        // Polls with LaunchJGSuccess, reading PaymentOrder as already set.
        Number = 0;
        InvokeRepeating("LaunchJGSuccess", 2f, 3f);
    }
    
    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchJGSuccess()
    {
        Number++;
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询坚果支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);
        
        if (Number >= 5)
        {
            CancelInvoke("LaunchJGSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;
            
            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }
            
            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>坚果支付完成" + Number);
                    CancelInvoke("LaunchJGSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    
                    m_bResult = bResult;
                    
                    Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                    FoxPlugin.sendLtv(642);
                    
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }

    private void BuyGoodsSuccess(string _message)
        {
            // Handler for TBUnity's buy-result event; polls with LaunchGoodsSuccess.
            Number = 0;
            InvokeRepeating("LaunchGoodsSuccess", 2f, 3f);
        }
        
        /// <summary>
        /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
        /// </summary>
        private void LaunchGoodsSuccess()
        {
            Number++;
            
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询TB支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
                      + Zalrarel.ZalrarelCore.PaymentOrder);
            
            if (Number >= 5)
            {
                CancelInvoke("LaunchGoodsSuccess");
                ChangeMode(MODE.RESULT);
                m_bResult = false;
            }
            else
            {
                _sendParameterPurchaseShopSOLMELORPoint.order_id =
                    Zalrarel.ZalrarelCore.PaymentOrder;
                
                if (SaveDataManager.Data.shopReceipt != null)
                {
                    Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
                }
                
                new MessageQueryResults(
                    (Network.Message message) =>
                    {
                        bool bResult = false;
                        if (message.IsSuccess)
                        {
                            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>TB支付完成" + Number);
                            CancelInvoke("LaunchGoodsSuccess");
                            ChangeMode(MODE.RESULT);
                            MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                            UserData userData1 = GameStateManager.UserData.Value;
                            userData1.money = resAckMessage.Money;
                            userData1.AfterSetup();
                            bResult = true;

                            m_bResult = bResult;

                            Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                            FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                            FoxPlugin.sendLtv(642);

                        }
                        if (bResult)
                        {
                            m_bRequestIapBuy = false;
                        }
                        return bResult;
                    }, _sendParameterPurchaseShopSOLMELORPoint).Send();
            }
        }
    
    private void kNdCPBuyResultNotification(string _message)
    {
        // The message is parsed as key=value pairs joined by &. Hashtable returns null for a
        // missing key, so a message without CooOrderSerial makes the ToString call throw.
        GetJosn(_message);
        Number = 0;
        Zalrarel.ZalrarelCore.PaymentOrder = dic["CooOrderSerial"].ToString();
        InvokeRepeating("Launch91Success", 2f, 3f);
    }

    /// <summary>
    /// Same five-tick rule as the other pollers, using the CooOrderSerial value stored by
    /// kNdCPBuyResultNotification.
    /// </summary>
    private void Launch91Success()
    {
        Number++;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询91支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
                  + Zalrarel.ZalrarelCore.PaymentOrder);

        if (Number >= 5)
        {
            CancelInvoke("Launch91Success");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;

            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }

            new MessageQueryResults(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    if (message.IsSuccess)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>91支付完成" + Number);
                        CancelInvoke("Launch91Success");
                        ChangeMode(MODE.RESULT);
                        MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                        UserData userData1 = GameStateManager.UserData.Value;
                        userData1.money = resAckMessage.Money;
                        userData1.AfterSetup();
                        bResult = true;

                        m_bResult = bResult;

                        Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.sendLtv(642);

                    }
                    if (bResult)
                    {
                        m_bRequestIapBuy = false;
                    }
                    return bResult;
                }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }


    private void AndroidBuyGoodsSuccess(string _message)
    {
        Number = 0;
        // Polls every 10 seconds after a 2-second delay, so the fifth, failing tick comes at 2 + 4
        // × 10 = 42 seconds.
        InvokeRepeating("LaunchAndroidBuyGoodsSuccess", 2f, 10f);
    }

    /// <summary>
    /// Reports each outcome back through CheckPaymentResult: 0 after a successful query, 1 after
    /// each failed query, and 2 when polling gives up. It neither logs a stored receipt nor reports
    /// the price.
    /// </summary>
    private void LaunchAndroidBuyGoodsSuccess()
    {
        Number++;

        string paymentSpName = Android_PaymentUtils.GetSPName();
        Debug.Log("w4e ====================  开始查询  " + paymentSpName + "  支付结果   订单号 : "
                    + Zalrarel.ZalrarelCore.PaymentOrder + " 用户编号 : " + GameStateManager.UserData.Value.id);

        if (Number >= 5)
        {
            CancelInvoke("LaunchAndroidBuyGoodsSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
            Android_PaymentUtils.CheckPaymentResult(2);
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
            Zalrarel.ZalrarelCore.PaymentOrder;

            new MessageQueryResults(
                (Network.Message message) =>
            {
                bool bResult = false;
                if (message.IsSuccess)
                {
                    CancelInvoke("LaunchAndroidBuyGoodsSuccess");
                    ChangeMode(MODE.RESULT);
                    MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                    UserData userData1 = GameStateManager.UserData.Value;
                    userData1.money = resAckMessage.Money;
                    userData1.AfterSetup();
                    bResult = true;
                    m_bResult = bResult;
                    Android_PaymentUtils.CheckPaymentResult(0);
                }
                else
                {
                    Android_PaymentUtils.CheckPaymentResult(1);
                }
                if (bResult)
                {
                    m_bRequestIapBuy = false;
                }
                return bResult;
            }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }
    
    
    void rechargeSuccessMethods(string msg)
    {
        Debug.Log("=====================================中手游越狱SDK支付查询==============================="+msg);
        // Handler for ZSYSDK's recharge event; polls with LaunchZSYSuccess, reading PaymentOrder
        // as already set.
        Number = 0;
        InvokeRepeating("LaunchZSYSuccess", 2f, 3f);
    }

    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchZSYSuccess()
    {
        Number++;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询KY支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);

        if (Number >= 5)
        {
            CancelInvoke("LaunchZSYSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;

            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }

            new MessageQueryResults(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    if (message.IsSuccess)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>ZSY支付完成" + Number);
                        CancelInvoke("LaunchZSYSuccess");
                        ChangeMode(MODE.RESULT);
                        MessageQueryResults resAckMessage = (MessageQueryResults)(object)message; 
                        UserData userData1 = GameStateManager.UserData.Value;
                        userData1.money = resAckMessage.Money;
                        userData1.AfterSetup();
                        bResult = true;
                        m_bResult = bResult;

                        Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.sendLtv(642);
                    }

                    if (bResult)
                    {
                        m_bRequestIapBuy = false;
                    }
                    return bResult;
                }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }

    private void iToolsBuyResultMethods(string _message)
    {
        // Polls with LaunchiToolsSuccess, reading PaymentOrder as already set.
        Number = 0;
        InvokeRepeating("LaunchiToolsSuccess", 2f, 3f);
    }

    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchiToolsSuccess()
    {
        Number++;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询iTools支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
            + Zalrarel.ZalrarelCore.PaymentOrder);

        if (Number >= 5)
        {
            CancelInvoke("LaunchiToolsSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;

            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }

            new MessageQueryResults(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    if (message.IsSuccess)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>iTools支付完成" + Number);
                        CancelInvoke("LaunchiToolsSuccess");
                        ChangeMode(MODE.RESULT);
                        MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                        UserData userData1 = GameStateManager.UserData.Value;
                        userData1.money = resAckMessage.Money;
                        userData1.AfterSetup();
                        bResult = true;

                        m_bResult = bResult;

                        Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.sendLtv(642);
                    }
                    if (bResult)
                    {
                        m_bRequestIapBuy = false;
                    }
                    return bResult;
                }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }

    private void KYBuyResultMethods(string msg)
    {
        // Polls with LaunchKYSuccess, reading PaymentOrder as already set.
        Number = 0;
        InvokeRepeating("LaunchKYSuccess", 2f, 3f);
    }

    /// <summary>
    /// Same five-tick rule and plain PaymentOrder order id as the other pollers.
    /// </summary>
    private void LaunchKYSuccess()
    {
        Number++;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>查询KY支付结果" + Number + "  Zalrarel.ZalrarelCore.PaymentOrder="
              + Zalrarel.ZalrarelCore.PaymentOrder);

        if (Number >= 5)
        {
            CancelInvoke("LaunchKYSuccess");
            ChangeMode(MODE.RESULT);
            m_bResult = false;
        }
        else
        {
            _sendParameterPurchaseShopSOLMELORPoint.order_id =
                Zalrarel.ZalrarelCore.PaymentOrder;

            if (SaveDataManager.Data.shopReceipt != null)
            {
                Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shopReceipt + "]");
            }

            new MessageQueryResults(
                (Network.Message message) =>
                {
                    bool bResult = false;
                    if (message.IsSuccess)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>KY支付完成" + Number);
                        CancelInvoke("LaunchKYSuccess");
                        ChangeMode(MODE.RESULT);
                        MessageQueryResults resAckMessage = (MessageQueryResults)(object)message;
                        UserData userData1 = GameStateManager.UserData.Value;
                        userData1.money = resAckMessage.Money;
                        userData1.AfterSetup();
                        bResult = true;

                        m_bResult = bResult;

                        Debug.Log("m_nSOLMELORPointBuyPrice = " + m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.addParameter("_price", m_nSOLMELORPointBuyPrice.ToString());
                        FoxPlugin.sendLtv(642);
                    }
                    if (bResult)
                    {
                        m_bRequestIapBuy = false;
                    }
                    return bResult;
                }, _sendParameterPurchaseShopSOLMELORPoint).Send();
        }
    }

    
    
    /// <summary>
    /// Shared failure path for the SDK ChangeModeEvent hooks: it marks the purchase failed,
    /// requests RESULT and shows a purchase error dialog.
    /// </summary>
    private void ChangeModeMethods()
    {
        m_bResult = false;
        ChangeMode(MODE.RESULT);

        restoreTransactionsFailed("支付未完成，请再次尝试以完成支付！");
    }

    /// <summary>
    /// Shows C_SHOP_TEXT_ERROR_PURCHASE followed by the given text. If even the dialog throws, the
    /// application is closed with the error.
    /// </summary>
    void restoreTransactionsFailed(string error)
    {
        Debug.Log("@@@@@ @@@@@restoreTransactionsFailed: " + error);
        try
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_ERROR_PURCHASE") + error,
                SystemDialog.AppearanceType.Warning,
                SystemDialog.ButtonType.Ok, null);
        }catch( System.Exception ex )
        {
            Utility.ApplicationForceQuitWithError("restoreTransactionsFailed", ex);
        }
    }

    /// <summary>
    /// Only logs.
    /// </summary>
    void restoreTransactionsFinished()
    {
        Debug.Log("@@@@@ @@@@@restoreTransactionsFinished");
    }

    
    /// <summary>
    /// チュートリアル2クリアの場合、クリア演出を実行する
    /// </summary>
    /// <returns></returns>
    private bool StartT2MissionClear()
    {
        //　クリアを検知し、演出を実行
        bool ret = false;

        // Plays the tutorial-2 clear effect when the user's tutorial2 progress is 1 and its clear
        // check passes. It returns true only when the effect was started, after which the stored
        // clear status is reset so the effect is not shown again.
        UserData user_d = GameStateManager.UserData.Value;
        if (user_d != null &&
            user_d.tutorial2.progress == 1 && user_d.tutorial2.IsClear())
        {
            // The prefab is instantiated and then found by type, so the Tutorial2Scene component
            // has to be on the loaded prefab.
            Object prefub = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            Object.Instantiate(prefub);
            objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
            if (objectT2scene != null)
            {
                objectT2scene.StartClearActionWithClearBits(
                user_d.tutorial2.clear_status,
                new Tutorial2Scene.Callback(CallbackTutorial2), false);
                user_d.tutorial2.InitializeClearStatus();
                ret = true;
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Called when the clear effect ends: removes the tutorial object and unloads assets that are
    /// no longer referenced.
    /// </summary>
    private void CallbackTutorial2(int _result)
    {
        if (objectT2scene != null)
        {
            Destroy(objectT2scene.gameObject);
            objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }
    }
    
    /// <summary>
    /// Parses text such as "a=1&amp;b=2" into dic, giving a→1 and b→2. dic is replaced on each
    /// call. A pair without "=" adds nothing, and a key that appears twice makes Hashtable.Add
    /// throw, as does a pair such as "a=1=2", which adds key a twice.
    /// </summary>
    void GetJosn(string Msg)
    {
        dic = new Hashtable();
        string[] attrlists = System.Text.RegularExpressions.Regex.Split(Msg, "&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        foreach (string attr in attrlists)
        {
            string pair = attr.ToString();
            string[] kv = System.Text.RegularExpressions.Regex.Split(pair, "="
                                                                     , System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            bool hasKey = false;
            string key = string.Empty;
            string values = string.Empty;
            foreach (string part in kv)
            {
                if (hasKey)
                {
                    values = part.ToString();
                    dic.Add(key, values);
                }
                else
                {
                    hasKey = true;
                    key = part.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Result of the last GetJosn call; kNdCPBuyResultNotification reads its order number from
    /// here.
    /// </summary>
    Hashtable dic = new Hashtable();
}
