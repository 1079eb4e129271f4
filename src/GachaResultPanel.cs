/*
 * Fills the gacha result screen with the price and remaining-count captions, the drawn
 * footballer's parameter labels and an avatar. After initialize supplies the scene, setup builds
 * the same gacha data list that GachaMessenger indexed, from either the eleven pool or the single
 * group. It then looks up the footballer at selectedPlayerNo, writes the captions through setText,
 * creates the avatar through selectPlayer, and hides the arrow, caption and attention objects.
 * setup also resets the avatar camera's clip settings. Update then waits for the clip controller
 * to report its settings and moves the camera once to a fixed offset from its parent.
 */
using UnityEngine;

public class GachaResultPanel : MonoBehaviour
{
    public Label[] mPlayerParams = new Label[12];
    public GameObject[] mKeeperParams = new GameObject[2];
    public Label[] mPlayerSkills = new Label[3];
    public Label mCandPriceComment = null;
    public Label mCandRestComment = null;
    public Transform mAvatarCtrlTranse = null;
    //  ダイアログディレクターからのアバター表示位置調整用
    public GameObject mLeftAvatarTrans = null;
    public GameObject mRightAvatarTrans = null;
    /// <summary>
    /// Local Y position that selectPlayer gives mAvatarCtrlTranse.
    /// </summary>
    public float mAvatarCtrlVoffset = -32;
    public float mAvatarCameraOrthSize = 96;
    public Camera mAvatarCamera;
    public GameObject mDeactiveArrows = null;
    public GameObject mDeactiveCaption = null;
    public GameObject mDeactiveAttention = null;

    private GachaScene mGachaScene = null;
    private GachaData[] mGachaDatas = null;
    private PcFootballerData mSelectedPcFootballerData = null;
    private GuiCameraClipController m_pCameraClipController = null;
    /// <summary>
    /// True once Update has placed the camera. setup clears it so the placement runs again after
    /// each setup.
    /// </summary>
    private bool m_bForceSetting = false;

    public void initialize(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    public void Update()
    {
        // The controller is fetched lazily, so Update does nothing until mAvatarCamera is
        // assigned.
        if (m_pCameraClipController == null && mAvatarCamera != null)
        {
            m_pCameraClipController = mAvatarCamera.GetComponent<GuiCameraClipController>();
        }

        if (m_bForceSetting == false && m_pCameraClipController != null && m_pCameraClipController.getUpdateSetting())
        {
                // Places the camera at its parent's position offset by -230, -65 and -400.
                mAvatarCamera.gameObject.transform.position =
                    new Vector3(mAvatarCamera.gameObject.transform.parent.transform.position.x - 230,
                                mAvatarCamera.gameObject.transform.parent.transform.position.y - 65,
                                mAvatarCamera.gameObject.transform.parent.transform.position.z - 400);
                m_bForceSetting = true;
        }

    }

    public void setup(GachaGroupData groupData, int categoryItemIndex, int selectedPlayerNo)
    {

        // Nothing is shown until initialize has supplied the scene.
        if (mGachaScene == null)
        {
            return;
        }

        //  ダイアログディレクターからのアバター情報初期化
        if (null != mAvatarCamera)
        {
            GuiCameraClipController clip = mAvatarCamera.GetComponent<GuiCameraClipController>();
            if( null!=clip )
            {
                clip.UpdateSetting( new GuiCameraClipController.CenterPosition( -250, -440, 400 ) );
                clip.setUpdateSetting( true );

                m_bForceSetting = false;
            }            
        }

        mAvatarCamera.orthographicSize = mAvatarCameraOrthSize;
        mAvatarCamera.clearFlags = CameraClearFlags.Depth;

        // A positive gacha_eleven_id selects the combined high/low list used by the eleven draw,
        // otherwise the group's own list. This matches how GachaMessenger found selectedPlayerNo.
        if (groupData.gacha_eleven_id > 0)
        {
            GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData(groupData.gacha_eleven_id);
            mGachaDatas = GachaDataManager.MakeList2(gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low);
        }
        else
        {
            mGachaDatas = GachaDataManager.MakeList(groupData.id);
        }

        bool _isSpecialPrice = mGachaScene.judgeSpecialPrice(categoryItemIndex, true);
        bool isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns(categoryItemIndex, true);
        bool isSpecialPriceCampaignsNow = mGachaScene.judgeSpecialPriceCampaignsNow(categoryItemIndex);
        // Must be set before setText and selectPlayer, which both read it.
        mSelectedPcFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(mGachaDatas[selectedPlayerNo].pc_footballer_id);
        setText(groupData, _isSpecialPrice, isSpecialPriceCampaigns, isSpecialPriceCampaignsNow);
        selectPlayer(selectedPlayerNo);

        GameStateManager.DeactivateChildren(mDeactiveArrows, false);
        GameStateManager.DeactivateChildren(mDeactiveCaption, false);
        GameStateManager.DeactivateChildren(mDeactiveAttention, false);

        // Children are deactivated first, then the objects themselves, recursively.
        mDeactiveArrows.SetActiveRecursively(false);
        mDeactiveCaption.SetActiveRecursively(false);
        mDeactiveAttention.SetActiveRecursively(false);

    }

    private void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns, bool isSpecialPriceCampaignsNow)
    {
        string text = null;
        int price = groupData.price;
        // An init-price campaign swaps in init_price_campaign only when the special price does not
        // apply. Without one, both campaign flags are cleared so getRest ignores them.
        if (CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id) == true)
        {
            if ((false == isSpecialPrice) && (true == isSpecialPriceCampaigns))
            {
                price = groupData.init_price_campaign;
            }
        }
        else
        {
            isSpecialPriceCampaignsNow = false;
            isSpecialPriceCampaigns = false;
        }

        int rest = GachaScene.getRest(groupData, false, isSpecialPriceCampaignsNow);

        // A running price campaign overrides any price chosen above.
        if (CampaginSchedulesDataManager.IsGachaPrice(groupData.id) == true)
        {
            price = groupData.price_campaign;
        }

        string restText = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_REST, rest);

        switch ((GachaScene.Category)groupData.category_id)
        {
            case GachaScene.Category.FRIEND:
                if (isSpecialPrice == true)
                {
                    text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_RESULT_FRIEND_POINT_FREE, price);
                }
                else
                {
                    text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_RESULT_FRIEND_POINT, price);
                }
                break;
            case GachaScene.Category.ELEVEN:
                restText = string.Empty;
                // Shows 11 and the number of draws missing from ElevenResultDataList, with no rest
                // text.
                text = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_RESULT_ELEVEN),11, 11 - GachaScene.ElevenResultDataList.Count);
                break;
            case GachaScene.Category.PREMIUM:
            case GachaScene.Category.OLYMPIC:
                if (isSpecialPrice == true)
                {
                    price = groupData.init_price;
                }
                text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_RESULT_SOLMELOR_POINT, price);
                break;
            case GachaScene.Category.SILVER:
                if (isSpecialPrice == true)
                {
                    price = groupData.init_price;
                }
                text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_RESULT_CLUB_MONEY, price);
                break;
            case GachaScene.Category.BRONZE:
            case GachaScene.Category.GOLD:
            case GachaScene.Category.CAMPAIGN:
                // Ticket categories show the ticket item name and the price. CAMPAIGN sets an
                // empty key so the check below still passes, and it uses groupData.payment_item_id
                // instead of a game constant.
                string itemConstId = null;
                int customItemId = 0;
                bool isItemConstGold = false;
                if (groupData.category_id == (int)GachaScene.Category.BRONZE)
                {
                    itemConstId = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
                }
                else if (groupData.category_id == (int)GachaScene.Category.SILVER)
                {
                    itemConstId = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
                }
                else if (groupData.category_id == (int)GachaScene.Category.GOLD)
                {
                    itemConstId = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
                    isItemConstGold = true;
                }
                else if (groupData.category_id == (int)GachaScene.Category.CAMPAIGN)
                {
                    itemConstId = string.Empty;
                    customItemId = groupData.payment_item_id;
                }
                if (itemConstId != null)
                {
                    if (customItemId == 0)
                    {
                        customItemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(itemConstId).intValue;
                    }
                    ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(customItemId);
                    // If the item is not found, the price text stays null.
                    if (itemData != null)
                    {
                        // For GOLD, the rest text also shows how many of the player's own gold
                        // tickets are held.
                        if (isItemConstGold == true)
                        {                                
                          int customItemId_gold = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
                          int item_num = GameStateManager.HaveItemStack(customItemId_gold);
                          restText = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_GOLD_REST),rest,item_num);
                       }

                        text = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_RESULT_GACHA_TICKET), itemData.name, price);
                    }
                }
                break;
        }

        mCandPriceComment.Text = text;
        mCandRestComment.Text = restText;

        ItemTabPanelChildPlayerDetail.setPlayerParamsLabel(mSelectedPcFootballerData, mPlayerParams, mKeeperParams, mPlayerSkills);
    }

    /*!
      @brief チュートリアルガチャ実行中に残数を強制的に上書きする
     */
    public void OverwriteTextAtShortTutorial()
    {
        // Outside the short tutorial, the text set by setText is kept.
        if (false == ShortTutorialManager.IsExec())
        {
            // チュートリアルガチャでない
            return;
        }
        
        // TUTORIALが変わるたびに現在の値を取ってくる
        int getRest = ShortTutorialManager.GetGachaRestCountForProgressStatus();
        mCandRestComment.Text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_REST, getRest);
    }

    public void selectPlayer(int index)
    {
        // The info panel shows mSelectedPcFootballerData from setup, while the avatar is built
        // from the list entry at index.
        mGachaScene.setPlayerDisplayInfo((int)GachaScene.ResultPanelType.AVATAR_VIEW_INFO, mSelectedPcFootballerData);
        mAvatarCtrlTranse.localPosition = new Vector3(0, mAvatarCtrlVoffset, 0);
        mGachaScene.createAvatar(mLeftAvatarTrans, DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(mGachaDatas[index].pc_footballer_id));
    }
}
