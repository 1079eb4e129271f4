/*
 * Plays a queue of campaign announcement screens, one for each flag bit set in the state given to
 * StartScene, then reports back through a callback. Start loads a local asset bundle, and each
 * screen's START step in Update takes its texture from that bundle, fills its schedule label and
 * hides everything on INVISIBLE_LAYER. Update then raises imageFade's alpha to 1, swaps in the new
 * image and label while covered, lowers the alpha to 0 and blinks imageTouch until OnClickScreen
 * moves the step on. Each END step clears its bit and calls NextState, which picks the next set
 * bit in a fixed order.
 */
using UnityEngine;

public class CampaignInfoDialog : MonoBehaviour
{
    /// <summary>
    /// Stored by StartScene and invoked with 0 by EndScene; a null callback is allowed and simply
    /// skipped.
    /// </summary>
    private Callback callback;
    /// <summary>
    /// Shows the current campaign texture; it is hidden and revealed by changing its layer, not by
    /// deactivating it.
    /// </summary>
    public GameObject imageObject;
    /// <summary>
    /// Cover whose material alpha is animated from 0 to 1 and back, so that the image and labels
    /// are swapped while it is opaque.
    /// </summary>
    public GameObject imageFade;
    /// <summary>
    /// Tap prompt that blinks once a screen has finished fading out; it is switched together with
    /// its children through GameStateManager.DeactivateChildren and SetActiveRecursively.
    /// </summary>
    public GameObject imageTouch;
    /// <summary>
    /// One schedule label per campaign kind; each gets a textId in its screen's START step, except
    /// labelFriendSchedule, which is only made visible on the friend-point screen.
    /// </summary>
    public Label labelExpSchedule;
    public Label labelExpSuppleSchedule;
    public Label labelSilverGachaSchedule;
    public Label labelCupStaminaSchedule;
    public Label labelNightCupSchedule;
    public Label labelFriendSchedule;

    /// <summary>
    /// Bit flags OR-ed into the int passed to StartScene; for example LEVELUP | SILVER_GACHA is 1 |
    /// 8 = 9, which queues two screens.
    /// </summary>
    public enum CAMPAING_INFO_STATE
    {
        NONE			= 0,
        LEVELUP			= 1 << 0,
        FRIENDPOINT		= 1 << 1,
        EXP_SUPPLE		= 1 << 2,
        SILVER_GACHA	= 1 << 3,
        CUP_STAMINA		= 1 << 4,
        NIGHT_CUP		= 1 << 5,
    }

    /// <summary>
    /// Remaining queued flag bits; 0 means idle, which makes Update do nothing and lets StartScene
    /// accept a new request.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Texture names inside the campaign bundle; GACHA_CAMPAIGN_IMAGE_PATH is the one loaded for
    /// the FRIENDPOINT screen.
    /// </summary>
    private static string LEVELUP_CAMPAIGN_IMAGE_PATH = "uiCampaignLevelup";
    private static string EXP_SUPPLE_CAMPAIGN_IMAGE_PATH = "uiCampaignExp2xSupple";
    private static string SILVER_GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignSilverGacha";
    private static string CUP_STAMINA_CAMPAIGN_IMAGE_PATH = "uiCampaignCupStamina";
    private static string NIGHT_CUP_CAMPAIGN_IMAGE_PATH = "uiCampaignNightCup";
    private static string GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignGacha";
    /// <summary>
    /// Name of the bundle that Start loads and that all texture names above are looked up in.
    /// </summary>
    private static string ASSETBUNDLE_FILE = "campaign";
    /// <summary>
    /// Objects are hidden by moving them onto this layer and shown again by restoring the dialog's
    /// own gameObject.layer.
    /// </summary>
    private static int INVISIBLE_LAYER = 28;

    /// <summary>
    /// Each campaign runs START, FADE_IN, FADE_OUT, WAIT, END in that order; Update advances the
    /// first three on its own, WAIT is left only through OnClickScreen, and END hands over to
    /// NextState.
    /// </summary>
    enum STEP
    {
        NONE = 0,
        LEVELUP_START,
        LEVELUP_FADE_IN,
        LEVELUP_FADE_OUT,
        LEVELUP_WAIT,
        LEVELUP_END,
        
        EXP_SUPPLE_START,
        EXP_SUPPLE_FADE_IN,
        EXP_SUPPLE_FADE_OUT,
        EXP_SUPPLE_WAIT,
        EXP_SUPPLE_END,
        
        SILVER_GACHA_START,
        SILVER_GACHA_FADE_IN,
        SILVER_GACHA_FADE_OUT,
        SILVER_GACHA_WAIT,
        SILVER_GACHA_END,

        CUP_STAMINA_START,
        CUP_STAMINA_FADE_IN,
        CUP_STAMINA_FADE_OUT,
        CUP_STAMINA_WAIT,
        CUP_STAMINA_END,
        
        NIGHT_CUP_START,
        NIGHT_CUP_FADE_IN,
        NIGHT_CUP_FADE_OUT,
        NIGHT_CUP_WAIT,
        NIGHT_CUP_END,

        FRIENDPOINT_START,
        FRIENDPOINT_FADE_IN,
        FRIENDPOINT_FADE_OUT,
        FRIENDPOINT_WAIT,
        FRIENDPOINT_END,

        END,
    }

    STEP step = STEP.NONE;

    /// <summary>
    /// Set once a screen has fully faded out; OnClickScreen ignores taps until then and clears it
    /// after taking one, so a single tap ends a single screen.
    /// </summary>
    bool isWait = false;
    /// <summary>
    /// Current alpha of imageFade, clamped to the range 0 to 1.
    /// </summary>
    float fade = 0;
    /// <summary>
    /// Seconds left before the next toggle of imageTouch during a WAIT step.
    /// </summary>
    float wait = 0;
    /// <summary>
    /// Fade-out rate: fade-in moves 1 unit per second and lasts 1 second, fade-out moves 1.5 units
    /// per second and lasts about 0.67 seconds.
    /// </summary>
    float speed = 1.5f;
    /// <summary>
    /// Set by Start, read by every START step and released in OnDestroy.
    /// </summary>
    AssetBundle bundle = null;

    public void Awake()
    {
    }

    public void OnDestroy()
    {
        // Detach the texture first so the material no longer references it when unused assets are
        // unloaded below.
        if (imageObject != null)
        {
            imageObject.renderer.material.mainTexture = null;
        }
        // Unloading runs only when Start obtained a bundle; it goes through AssetBundleLoader's
        // current bundle, and the field itself is just cleared.
        if (bundle != null)
        {
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            bundle = null;
            Resources.UnloadUnusedAssets();
            MemoryUtility.SystemGC();
        }
    }

    /// <summary>
    /// Unity calls Start before this object's first Update, so the bundle is in place before any
    /// START step loads a texture from it.
    /// </summary>
    public void Start()
    {
        bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(ASSETBUNDLE_FILE);
    }

    public void Update()
    {
        // Nothing advances until StartScene has set a non-zero state.
        if (state == 0)
        {
            return;
        }
        // Frame time drives both fades and the blink timer, so their durations are in seconds
        // whatever the frame rate.
        float delta = Time.deltaTime;
        Color color;
        switch (step)
        {
            case STEP.NONE:
                break;
            case STEP.LEVELUP_START:
                // Hide the image, all six schedule labels and the tap prompt before the texture
                // changes, so nothing from the previous screen shows during the fade-in.
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

                imageTouch.layer = INVISIBLE_LAYER;
                // The as-cast yields null if the named asset is not a Texture2D.
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, LEVELUP_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;

                //----- キャンペーンの説明分の取得 -----
                if (labelExpSchedule != null)
                {
                    // The constant table supplies the campaign type id, and the schedule lookup
                    // for the current local time turns it into a text id for the label.
                    int campaignTypes = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP").intValue;
                    labelExpSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, (int)campaignTypes);
                    DebugTool.LogWarning("labelExpSchedule.Text=" + labelExpSchedule.text);
                }

                // Restart the cover from fully transparent.
                this.fade = 0;
                step = STEP.LEVELUP_FADE_IN;
                break;
            case STEP.LEVELUP_FADE_IN:
                // Clamping keeps the alpha at exactly 1 so the completion check below fires; with
                // 0.4 s frames fade goes 0.4, 0.8, then 1.2 clamped to 1.
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                // Color is a struct, so it is copied, changed and written back to the material.
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                // Only when fully covered are the image and this screen's label moved back to the
                // dialog's layer, so the swap happens behind the cover.
                if (fade >= 1)
                {
                    imageObject.layer = gameObject.layer;
                    labelExpSchedule.gameObject.layer = gameObject.layer;
                    labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                    step = STEP.LEVELUP_FADE_OUT;
                }
                break;
            case STEP.LEVELUP_FADE_OUT:
                // Starting from 1 at 1.5 units per second, the alpha reaches 0 after about 0.67
                // seconds.
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                // Once fully revealed, wait 2 seconds with the tap prompt hidden, and accept taps
                // from now on.
                if (fade <= 0)
                {
                    step = STEP.LEVELUP_WAIT;
                    wait = 2;

                    // The prompt and its children start hidden, so the first toggle after the wait
                    // turns them on.
                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.LEVELUP_WAIT:
                // The first toggle comes after 2 seconds and later ones every second; the step
                // stays here until OnClickScreen changes it.
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    // Restore the prompt's layer, which the START step set to INVISIBLE_LAYER.
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }

                break;
            case STEP.LEVELUP_END:
                // XOR clears the bit because NextState only picks a step whose bit is set; for
                // example state 9 becomes 8, and NextState then selects SILVER_GACHA_START.
                state = state ^ (int)CAMPAING_INFO_STATE.LEVELUP;
                NextState();
                break;
            // Same five-step sequence as LEVELUP, using the EXP_SUPPLE texture, constant key and
            // label.
            case STEP.EXP_SUPPLE_START:
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

                imageTouch.layer = INVISIBLE_LAYER;
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, EXP_SUPPLE_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;

                //----- キャンペーンの説明分の取得 -----
                if (labelExpSuppleSchedule != null)
                {
                    // Same schedule lookup as the level-up screen; only the constant key differs.
                    int campaignTypes = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE").intValue;
                    labelExpSuppleSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, (int)campaignTypes);
                    DebugTool.LogWarning("labelExpSchedule.Text=" + labelExpSuppleSchedule.text);
                }

                this.fade = 0;
                step = STEP.EXP_SUPPLE_FADE_IN;
                break;
            case STEP.EXP_SUPPLE_FADE_IN:
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                if (fade >= 1)
                {
                    imageObject.layer = gameObject.layer;
                    labelExpSuppleSchedule.gameObject.layer = gameObject.layer;
                    // Keep the friend label hidden on every screen but the friend-point one.
                    labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                    step = STEP.EXP_SUPPLE_FADE_OUT;
                }
                break;
            case STEP.EXP_SUPPLE_FADE_OUT:
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                if (fade <= 0)
                {
                    step = STEP.EXP_SUPPLE_WAIT;
                    wait = 2;

                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.EXP_SUPPLE_WAIT:
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }
                break;
            case STEP.EXP_SUPPLE_END:
                state = state ^ (int)CAMPAING_INFO_STATE.EXP_SUPPLE;
                NextState();
                break;
            // Same sequence again, using the silver gacha texture, constant key and label.
            case STEP.SILVER_GACHA_START:
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

                imageTouch.layer = INVISIBLE_LAYER;
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, SILVER_GACHA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;

                //----- キャンペーンの説明分の取得 -----
                if (labelSilverGachaSchedule != null)
                {
                    int campaignTypes = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_SILVER_GACHA").intValue;
                    labelSilverGachaSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, (int)campaignTypes);
                    DebugTool.LogWarning("labelSilverGachaSchedule.Text=" + labelSilverGachaSchedule.text);
                }

                this.fade = 0;
                step = STEP.SILVER_GACHA_FADE_IN;
                break;
            case STEP.SILVER_GACHA_FADE_IN:
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                if (fade >= 1)
                {
                    imageObject.layer = gameObject.layer;
                    labelSilverGachaSchedule.gameObject.layer = gameObject.layer;
                    labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                    step = STEP.SILVER_GACHA_FADE_OUT;
                }
                break;
            case STEP.SILVER_GACHA_FADE_OUT:
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                if (fade <= 0)
                {
                    step = STEP.SILVER_GACHA_WAIT;
                    wait = 2;

                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.SILVER_GACHA_WAIT:
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }
                break;
            case STEP.SILVER_GACHA_END:
                state = state ^ (int)CAMPAING_INFO_STATE.SILVER_GACHA;
                NextState();
                break;
            // Same sequence again, using the cup stamina texture, constant key and label.
            case STEP.CUP_STAMINA_START:
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

                imageTouch.layer = INVISIBLE_LAYER;
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, CUP_STAMINA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;

                //----- キャンペーンの説明分の取得 -----
                if (labelCupStaminaSchedule != null)
                {
                    int campaignTypes = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_CUP_STAMINA").intValue;
                    labelCupStaminaSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, (int)campaignTypes);
                    DebugTool.LogWarning("labelCupStaminaSchedule.Text=" + labelCupStaminaSchedule.text);
                }

                this.fade = 0;
                step = STEP.CUP_STAMINA_FADE_IN;
                break;
            case STEP.CUP_STAMINA_FADE_IN:
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                if (fade >= 1)
                {
                    imageObject.layer = gameObject.layer;
                    labelCupStaminaSchedule.gameObject.layer = gameObject.layer;
                    labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                    step = STEP.CUP_STAMINA_FADE_OUT;
                }
                break;
            case STEP.CUP_STAMINA_FADE_OUT:
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                if (fade <= 0)
                {
                    step = STEP.CUP_STAMINA_WAIT;
                    wait = 2;

                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.CUP_STAMINA_WAIT:
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }
                break;
            case STEP.CUP_STAMINA_END:
                state = state ^ (int)CAMPAING_INFO_STATE.CUP_STAMINA;
                NextState();
                break;
            // Same sequence again, using the night cup texture, constant key and label.
            case STEP.NIGHT_CUP_START:
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;

                imageTouch.layer = INVISIBLE_LAYER;
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, NIGHT_CUP_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;

                //----- キャンペーンの説明分の取得 -----
                if (labelCupStaminaSchedule != null)
                {
                    // The type id comes from the night cup constant and the text id goes to
                    // labelNightCupSchedule.
                    int campaignTypes = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_NIGHT_CUP").intValue;
                    labelNightCupSchedule.textId = CampaginSchedulesDataManager.GetExpCampaignTime(System.DateTime.Now, (int)campaignTypes);
                    DebugTool.LogWarning("labelNightCupSchedule.Text=" + labelNightCupSchedule.text);
                }

                this.fade = 0;
                step = STEP.NIGHT_CUP_FADE_IN;
                break;
            case STEP.NIGHT_CUP_FADE_IN:
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                if (fade >= 1)
                {
                    imageObject.layer = gameObject.layer;
                    labelNightCupSchedule.gameObject.layer = gameObject.layer;
                    labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                    step = STEP.NIGHT_CUP_FADE_OUT;
                }
                break;
            case STEP.NIGHT_CUP_FADE_OUT:
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                if (fade <= 0)
                {
                    step = STEP.NIGHT_CUP_WAIT;
                    wait = 2;

                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.NIGHT_CUP_WAIT:
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }
                break;
            case STEP.NIGHT_CUP_END:
                state = state ^ (int)CAMPAING_INFO_STATE.NIGHT_CUP;
                NextState();
                break;
            // The friend-point screen loads the gacha texture, fetches no schedule text and clears
            // isWait before fading in.
            case STEP.FRIENDPOINT_START:
                imageObject.layer = INVISIBLE_LAYER;
                labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
                labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
                imageTouch.layer = INVISIBLE_LAYER;
                imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, GACHA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
                this.fade = 0;
                isWait = false;
                step = STEP.FRIENDPOINT_FADE_IN;
                break;
            case STEP.FRIENDPOINT_FADE_IN:
                fade += delta;
                if (fade > 1)
                {
                    fade = 1;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;

                if (fade >= 1)
                {
                    // Unlike the other screens, this one reveals labelFriendSchedule and hides
                    // labelExpSchedule.
                    imageObject.layer = gameObject.layer;
                    labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
                    labelFriendSchedule.gameObject.layer = gameObject.layer;
                    step = STEP.FRIENDPOINT_FADE_OUT;
                }
                break;
            case STEP.FRIENDPOINT_FADE_OUT:
                fade -= delta * speed;
                if (fade < 0)
                {
                    fade = 0;
                }
                color = imageFade.renderer.material.color;
                color.a = fade;
                imageFade.renderer.material.color = color;
                if (fade <= 0)
                {
                    step = STEP.FRIENDPOINT_WAIT;
                    wait = 2;

                    GameStateManager.DeactivateChildren(imageTouch, false);
                    imageTouch.SetActiveRecursively(false);
                    isWait = true;
                }
                break;
            case STEP.FRIENDPOINT_WAIT:
                wait -= delta;

                if (wait <= 0)
                {
                    GameStateManager.DeactivateChildren(imageTouch, !imageTouch.active);
                    imageTouch.SetActiveRecursively(!imageTouch.active);
                    imageTouch.layer = gameObject.layer;
                    wait = 1;
                }
                break;
            // NextState selects FRIENDPOINT only when no other bit is set, so nothing else is
            // queued and the sequence goes straight to END; EndScene then zeroes state,
            // FRIENDPOINT bit included.
            case STEP.FRIENDPOINT_END:
                step = STEP.END;
                break;
            // Runs EndScene, which reports back through the callback and returns to idle.
            case STEP.END:
                EndScene();
                break;
        }
    }

    /// <summary>
    /// Checks bits in the fixed order LEVELUP, EXP_SUPPLE, CUP_STAMINA, SILVER_GACHA, NIGHT_CUP,
    /// FRIENDPOINT, which differs from the flag values; for example state 24 (SILVER_GACHA 8 |
    /// CUP_STAMINA 16) selects CUP_STAMINA_START first. With no bits left it sets END.
    /// </summary>
    public void NextState()
    {
        DebugTool.Log("NextState=" + state);
        if ((state & (int)CAMPAING_INFO_STATE.LEVELUP) != 0)
        {
            step = STEP.LEVELUP_START;
        }
        else if ((state & (int)CAMPAING_INFO_STATE.EXP_SUPPLE) != 0)
        {
            step = STEP.EXP_SUPPLE_START;
        }
        else if ((state & (int)CAMPAING_INFO_STATE.CUP_STAMINA) != 0)
        {
            step = STEP.CUP_STAMINA_START;
        }
        else if ((state & (int)CAMPAING_INFO_STATE.SILVER_GACHA) != 0)
        {
            step = STEP.SILVER_GACHA_START;
        }
        else if ((state & (int)CAMPAING_INFO_STATE.NIGHT_CUP) != 0)
        {
            step = STEP.NIGHT_CUP_START;
        }
        else if ((state & (int)CAMPAING_INFO_STATE.FRIENDPOINT) != 0)
        {
            step = STEP.FRIENDPOINT_START;
        }
        else
        {
            step = STEP.END;
        }
    }

    /// <summary>
    /// Receives the result code; EndScene passes 0.
    /// </summary>
    public delegate void Callback(int _result);
    /// <summary>
    /// Accepts a request only while idle and only with at least one flag; otherwise it returns
    /// false and leaves any running sequence and its callback untouched. On success it stores flags
    /// and callback and selects the first screen.
    /// </summary>
    public bool StartScene(int _state, Callback _callback)
    {
        DebugTool.Log("StartScene");
        if (state == 0 && _state != 0)
        {
            state = _state;
            callback = _callback;
            NextState();
            return true;
        }
        return false;
    }


    /// <summary>
    /// The callback runs before the reset, so state is still non-zero while it runs and a
    /// StartScene call made from inside it returns false.
    /// </summary>
    private void EndScene()
    {
        if (callback != null)
        {
            callback(0);
        }

        state = 0;
        step = STEP.NONE;
    }


    /// <summary>
    /// Acts only once isWait is set, moving the current WAIT step to its END step, which Update
    /// handles on the next frame; isWait is cleared after any tap it takes, so further taps are
    /// ignored until the next screen has faded out.
    /// </summary>
    private void OnClickScreen()
    {
        if (isWait)
        {
            if (step == STEP.LEVELUP_WAIT)
            {
                DebugTool.Log("push LEVELUP_WAIT");
                step = STEP.LEVELUP_END;
            }
            else if (step == STEP.EXP_SUPPLE_WAIT)
            {
                DebugTool.Log("push EXP_SUPPLE_WAIT");
                step = STEP.EXP_SUPPLE_END;
            }
            else if (step == STEP.SILVER_GACHA_WAIT)
            {
                DebugTool.Log("push SILVER_GACHA_WAIT");
                step = STEP.SILVER_GACHA_END;
            }
            else if (step == STEP.CUP_STAMINA_WAIT)
            {
                DebugTool.Log("push CUP_STAMINA_WAIT");
                step = STEP.CUP_STAMINA_END;
            }
            else if (step == STEP.NIGHT_CUP_WAIT)
            {
                DebugTool.Log("push NIGHT_CUP_END");
                step = STEP.NIGHT_CUP_END;
            }
            else if (step == STEP.FRIENDPOINT_WAIT)
            {
                DebugTool.Log("push FRIENDPOINT_WAIT");
                step = STEP.FRIENDPOINT_END;
            }
            isWait = false;
        }
    }
}
