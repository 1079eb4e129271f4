/*
 * Shows one selected player's stats, skills and icons in a window with a close-up camera, and lets
 * the user apply a SKILL_BALL or SKILL_SPOIT item to that player. UpdateTheInformation fills the
 * window, moves the player onto layer 9 and aims avatarCamera at it; for a clean avatar,
 * LoadAvatar finishes the camera offset on a later frame. The setup button works in two presses:
 * the first shows a preview (the slot picker panel feeding chengeSkillLabel, or the spoit's base
 * skills), and a press while the preview is shown sends the give- or delete-skill request.
 * CloseTheWindow and the two network callbacks share one teardown: restore the layer, hand the
 * camera back, deselect the player, destroy the window and report to callback. isPushButton,
 * m_isSkillBallUseWindowDraw and m_isSpoitWindow are the shared state that decides which branch
 * each button press takes.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemTabPanelChildItemSkillBall : MonoBehaviour
{
	/// <summary>
	/// Receives 0 when CloseTheWindow tears the window down and 1 after a successful give-skill or
	/// delete-skill response.
	/// </summary>
	public delegate void Callback(int _result);
	
	public static readonly int BALL_LAYER = 30;

    public GameObject thisPlayer;
    public OwnedFootballerData playerData;
    public PlayerNameLabel theName;
    public PlayerParameterRenderer[] FieldPlayerParameters;
    public PlayerParameterRenderer[] GoalKeeperParameters;
    public PlayerParameterRenderer parametersLevel;
    public PlayerParameterRenderer exp;
    public PlayerParameterTextLabel labelsL;
    public PlayerParameterTextLabel labelsR;
    public PlayerParameterTextLabel labelsGK;
    public PlayerParameterTextLabel labelsLevel;
    public PlayerParameterTextLabel labelsEXP;
    public PlayerParameterTextLabel labelsLvMax;
    public Label labelsNotPresent;
    public PlayerParameterRenderer allocatablePt;
    public GameObject affiliationBase;
    public Label affiliationName;
    public PlayerInformationCamera avatarCamera;
    public float cameraOffsetX;
    public float cameraOffsetY;
    public float cameraW;
    public float cameraH;
    public Label skill1;
    public Label skill2;
    public Label skill3;
    /// <summary>
    /// Layer the player had before UpdateTheInformation moved its tree to layer 9; every teardown
    /// path passes it back to SetLayer.
    /// </summary>
    private int oldLayer;
    public GameObject barcodeIcon;
    public GameObject positionIcon;
    public GameObject nationalityIcon;
    public GameObject starPrefab;
    public GameObject screenMaskPrefab;
    /// <summary>
    /// Created in Awake, parented under the user detail view while that view is open, and moved
    /// back under this window when it ends.
    /// </summary>
    private GameObject screenMaskObject;
    public PlayerStatusSetup playerStatussSetupPrefab;
    private PlayerStatusSetup playerStatussSetupObject;
    public FD_UserDetailedInfoView userDetailedInfoViewPrefab;
    private FD_UserDetailedInfoView userDetailedInfoViewObject;
    public Light playerLight;
    public GameObject allocateButton;
    public GameObject affiliationButton;
    /// <summary>
    /// Copied from the selected player; a value of 15 or more makes the window force the player
    /// visible on open and hide it again on teardown.
    /// </summary>
    private int positonID;
    public ItemTabPanelChildItemSkillBallUse m_panelSkillBallUsePrefub;
    /// <summary>
    /// Holds the slot picker while it exists; CloseTheWindow and OnClickStatusSetupButton return at
    /// once in that state, because Unity's null check treats a destroyed panel as null.
    /// </summary>
    private ItemTabPanelChildItemSkillBallUse m_panelSkilBallUse;
    /// <summary>
    /// True once a preview is shown (a slot picked in chengeSkillLabel, or the spoit's base
    /// skills). While true, the setup button sends the request and the close button undoes the
    /// preview instead of closing.
    /// </summary>
    private bool m_isSkillBallUseWindowDraw;
    public Label m_checkLabel;
    private int m_skillBallItemId;
    public ItemCategoryId m_eItemCategoryId;
    /// <summary>
    /// Guards the spoit preview so a second first-press does nothing until checkSkillBallSlot or a
    /// callback resets it.
    /// </summary>
    public bool m_isSpoitWindow;
    /// <summary>
    /// Slot for the give-skill request. Awake sets -1; chengeSkillLabel stores index + 1, so picker
    /// slots 0, 1 and 2 become 1, 2 and 3, and index -1 becomes 0.
    /// </summary>
    public int selectCheckBoxId;
    private Callback callback;
    public ItemData useItemData;

    /// <summary>
    /// Debounce flag shared by the close and affiliation buttons. It is cleared by
    /// chengeSkillLabel, OnPlayerStatusSetupEnd, OnUserDetailedInfoViewEnd and the preview branch
    /// of CloseTheWindow.
    /// </summary>
    private bool isPushButton;
    /// <summary>
    /// Set from IsClean on open; when true, the animation offset is computed in LoadAvatar rather
    /// than in UpdateTheInformation.
    /// </summary>
    private bool isCleanAvatar;
    /// <summary>
    /// Result of TeamManager.ResetReserveAvatar; when true, each teardown path calls
    /// Resources.UnloadUnusedAssets after destroying the window.
    /// </summary>
    private bool resUnloadFlag;

    public int SkillBallId
    {
        get
        {
            return m_skillBallItemId;
        }
        set
        {
            m_skillBallItemId = value;
        }
    }

    /// <summary>
    /// Runs before UpdateTheInformation, so the screen mask exists for the sub-views, the check
    /// label starts hidden and no slot is selected.
    /// </summary>
    public void Awake()
    {
        screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
        screenMaskObject.transform.parent = base.gameObject.transform;
        m_checkLabel.gameObject.SetActive(false);
        selectCheckBoxId = -1;
    }

    /// <summary>
    /// Fills the window for one player. It derives the camera offset from the avatar's current
    /// animation, keeps either the field player or the goalkeeper widgets and destroys the other
    /// set, and reads playerData from the owned list only for the user's own non-helper players, so
    /// playerData stays null for opponents and helpers. An object with neither component makes the
    /// window destroy itself and return early.
    /// </summary>
    public void UpdateTheInformation(GameObject player, ItemData in_itemData, bool isOpponent, Callback _callback = null)
	{
        DebugTool.Log("UpdateTheInformation() Opponent:" + isOpponent);
        thisPlayer = player;
        useItemData = in_itemData;
        oldLayer = thisPlayer.layer;
        // Moves the player tree to layer 9; oldLayer keeps the previous value so the teardown
        // paths can restore it.
        SetLayer(thisPlayer, 9);
		callback = _callback;
        cameraOffsetX = 0f;
        // Base vertical offset that the animation checks below add to. Example: F_Halfspeed gives
        // 64 + 15 - 10 = 69.
        cameraOffsetY = 64f;
		PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if( avatarController != null )
		{
            // A clean avatar is generated later in LoadAvatar, which applies its own animation
            // offsets; the reserve avatar reset decides whether unused assets are unloaded on
            // close.
            isCleanAvatar = avatarController.IsClean();
            if (isCleanAvatar)
            {
				TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
				if( teamManager != null )
					resUnloadFlag = teamManager.ResetReserveAvatar();

                StartCoroutine(LoadAvatar());
                DebugTool.Log("**************StartCoroutine(LoadAvatar());************");
            }
            else
            {
                // Each moving state adds its own bump minus 10 and parents the camera to the
                // player so it follows the player; C_Select adds 40 in total and leaves the camera
                // where it is. Example: F_Fullspeed gives 64 - 10 = 54, and F_Walk gives 64 + 22 -
                // 10 = 76.
                float offset = -10f;
                if (avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Fullspeed))
                {
                    DebugTool.Log("F_Fullspeed");

                    cameraOffsetY += offset;
                    DebugTool.Log("player.transform.position.y =" + player.transform.position.y);
                    DebugTool.Log("cameraOffsetY=" + cameraOffsetY);
                    avatarCamera.transform.parent = player.transform;
                }
                else if (avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Halfspeed))
                {
                    DebugTool.Log("F_Halfspeed");

                    cameraOffsetY += 15f + offset;
                    avatarCamera.transform.parent = player.transform;
                }
                else if (avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Walk))
                {
                    DebugTool.Log("F_Walk");

                    cameraOffsetY += 22f + offset;
                    avatarCamera.transform.parent = player.transform;
                }
                else if (avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Decline))
                {
                    DebugTool.Log("F_Decline");

                    cameraOffsetY += 20f + offset;
                    avatarCamera.transform.parent = player.transform;
                }
                else if (avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.C_Select))
                {
                    DebugTool.Log("C_Select");

                    cameraOffsetY += 50f + offset;
                }
                else
                {
                    DebugTool.Log("not found");
                }
            }
		}

        avatarCamera.transform.position = base.transform.position;
        // The camera takes the player's x and y plus the offsets but keeps this window's z.
        avatarCamera.transform.position = new Vector3(player.transform.position.x + cameraOffsetX, player.transform.position.y + cameraOffsetY, base.transform.position.z);

        // A window at exactly y == 40 shifts the camera's pos_y by 40; any other height enlarges
        // area_y by 20. UpdateSetting applies whichever change was made.
        if (base.gameObject.transform.position.y == 40f)
        {
            avatarCamera.pos_y += 40f;
        }
        else
        {
            avatarCamera.pos_y = avatarCamera.pos_y;
            avatarCamera.area_y += 20f;
        }
        avatarCamera.UpdateSetting();

		PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );

        // Set while the window is open; every teardown path sets it back to false.
        PlayerDragAndDrop.windowOn = true;
        FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
        if (fieldPlayer)
        {
            fieldPlayer.Selected();

            if (!isOpponent && !fieldPlayer.IsHelper)
            {
                // The owned list is indexed by NumberInTheClub. Opponents and helpers skip this,
                // which leaves playerData unset for them.
                playerData = GameStateManager.OwnedFootballerData.Value[fieldPlayer.NumberInTheClub];
            }
            skill1.Text = fieldPlayer.GetSkillNameByIndex(0);
            skill2.Text = fieldPlayer.GetSkillNameByIndex(1);
            skill3.Text = fieldPlayer.GetSkillNameByIndex(2);
            DebugTool.Log("positionID:" + fieldPlayer.positionID);
            DebugTool.Log("UpdateTheInformation() Positioning");
            fieldPlayer.Positioning();
			// Parameters are read again after Positioning, just before the field renderers draw
			// their numbers.
			PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );
			foreach (PlayerParameterRenderer render in FieldPlayerParameters)
			{
				if (render)
				{
                    render.ShowTheNumber();
				}
			}

            // The goalkeeper widgets are destroyed, not hidden, so one window instance can only
            // ever show one player type.
            foreach (PlayerParameterRenderer render in GoalKeeperParameters)
            {
                if (render)
                {
                    Destroy(render.gameObject);
                }
            }
            Destroy(labelsGK.gameObject);

            // Opponents get no allocatable points and no allocate button.
            if (isOpponent)
            {
                Destroy(allocatablePt.gameObject);
                Destroy(allocateButton);
            }
            labelsL.ShowTheLabel(player);
            labelsR.ShowTheLabel(player);
            SetupIcons(fieldPlayer);
            positonID = fieldPlayer.positionID;
        }
        else
        {
            GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();
            if (goalKeeper)
            {
                goalKeeper.Selected();

                if (!isOpponent && !goalKeeper.IsHelper)
                {
                    playerData = GameStateManager.OwnedFootballerData.Value[goalKeeper.NumberInTheClub];
                }
                skill1.Text = goalKeeper.GetSkillNameByIndex(0);
                skill2.Text = goalKeeper.GetSkillNameByIndex(1);
                skill3.Text = goalKeeper.GetSkillNameByIndex(2);

                foreach (PlayerParameterRenderer render in GoalKeeperParameters)
                {
                    if (render)
                    {
                        render.ShowTheNumber();
                    }
                }

                foreach (PlayerParameterRenderer render in FieldPlayerParameters)
                {
                    if (render)
                    {
                        Destroy(render.gameObject);
                    }
                }
                Destroy(labelsL.gameObject);
                Destroy(labelsR.gameObject);

                SetupIcons(goalKeeper);

                positonID = goalKeeper.positionID;
            }
            else
            {
                // Neither a field player nor a goalkeeper: the window removes itself and nothing
                // below runs.
                Destroy(base.gameObject);
                return;
            }
            if (isOpponent)
            {
                Destroy(allocatablePt.gameObject);
                Destroy(allocateButton);
            }
            labelsGK.ShowTheLabel(player);
        }

        theName.UpdatePlayerName(player);
        parametersLevel.ShowTheNumber();
        exp.ShowTheNumber();
        labelsLevel.ShowTheLabel(player);
        // The EXP or Lv max label appears only for the user's own player; when playerData is null,
        // isLevelMax stays false and the EXP label is used.
        if (!isOpponent)
        {
            bool isLevelMax = false;

            // LevelMax表示の判定
            if (playerData != null)
            {
                isLevelMax = (playerData.level >= playerData.levelMax);
            }

            if (isLevelMax)
            {
                labelsLvMax.ShowTheLabel(player);
            }
            else
            {
                labelsEXP.ShowTheLabel(player);
            }
        }

		if( playerData != null )
		{
			// Starts as not giftable. A PC player becomes giftable only when both pcData.can_gift
			// and playerData.can_gift are non-zero, a barcode player when barcodeData.can_gift is
			// non-zero, and any other type stays not giftable. Only the not-giftable case writes
			// the label.
			bool isNotPresent = true;
			
			if( playerData.footballer_type == OwnedFootballerType.Pc )
			{
				// PCならば譲渡不可を考慮する
				if( playerData.pcData.can_gift != 0 )
				{
					// 譲渡済みでなければ
					isNotPresent = false;
					
					// 元のユーザーが譲渡不可であれば
					if( playerData.can_gift == 0 )
					{
						// 強制的に送信不可にする
						isNotPresent = true;
					}
				}
			}
			else if( playerData.footballer_type == OwnedFootballerType.Barcode )
			{
				// バーコードならば譲渡不可を考慮する
				if( playerData.barcodeData.can_gift != 0 )
				{
					// 譲渡済みでなければ
					isNotPresent = false;
				}
			}
			
			if( isNotPresent == true )
			{
				// 送信不可
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		}

        SetUpBarcodeIcon();

        allocatablePt.ShowTheNumber();

        // Uses the same threshold of 15 as the teardown paths, which hide the player again.
        if (positonID >= 15)
        {
            PlayerShowOrHide(thisPlayer, true);
        }

        // A helper shows its owner's club name and loses its allocation controls; for every other
        // player the affiliation widgets and button are destroyed.
        Player p = player.GetComponent<Player>();
        if (p != null && p.IsHelper)
        {
            Destroy(allocatablePt.gameObject);
            Destroy(allocateButton);
            affiliationName.Text = p.helperData.user.club_name;
        }
        else
        {
            Destroy(affiliationBase.gameObject);
            Destroy(affiliationName.gameObject);
            Destroy(affiliationButton);
        }

        // Moves the player to z = 780 and keeps its x and y.
        thisPlayer.transform.position = new Vector3(thisPlayer.transform.position.x, thisPlayer.transform.position.y, 780.0f);
        // checkSkillBallSlot reads playerData without a null check, so it is called only when
        // playerData is set.
        if (playerData != null)
        {
            checkSkillBallSlot();
        }
    }

    /// <summary>
    /// Shows barcodeIcon for barcode players and for PC players whose id passes
    /// Utility.IsBarcodeAwards, and hides it for all others. It does nothing when thisPlayer is
    /// null or has no Player component. It is called on open and again when either sub-view
    /// returns.
    /// </summary>
    private void SetUpBarcodeIcon()
    {
        if (thisPlayer == null)
        {
            return;
        }

        Player p = thisPlayer.GetComponent<Player>();
        if (p != null)
        {
            //PCフィールド、バーコード
            bool isBarcode = false;
            if (p.footballer_type == OwnedFootballerType.Pc)
            {
                if (Utility.IsBarcodeAwards(p.id))
                {
                    isBarcode = true;
                }
            }
            else if (p.footballer_type == OwnedFootballerType.Barcode)
            {
                isBarcode = true;
            }
            if (isBarcode == true)
            {
                GameStateManager.DeactivateChildren(barcodeIcon, true);
                barcodeIcon.SetActiveRecursively(true);
            }
            else
            {
                GameStateManager.DeactivateChildren(barcodeIcon, false);
                barcodeIcon.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Coroutine for a clean avatar. It waits one frame, generates the avatar, starts its running
    /// animation, then applies the same animation table as UpdateTheInformation but with +8.7 in
    /// place of -10, on top of the base 64. Example: F_Fullspeed gives 64 + 8.7 = 72.7.
    /// </summary>
    IEnumerator LoadAvatar()
    {
        DebugTool.Log("LoadAvatar");
        // The first yield returns control, so UpdateTheInformation finishes filling the window
        // before the avatar is generated.
        yield return true;

        PlayerAvatar.AvatarController controller = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();

        if (controller != null)
        {
            float offset = 8.7f;
            controller.Generate();

            Player p = thisPlayer.GetComponent(typeof(Player)) as Player;
            p.StartRunningAnimation();

            if (controller.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Fullspeed))
            {
                cameraOffsetY += offset;
                DebugTool.Log("thisPlayer.transform.position.y =" + thisPlayer.transform.position.y);
                DebugTool.Log("cameraOffsetY =" + cameraOffsetY);
                avatarCamera.transform.parent = thisPlayer.transform;
            }
            else if (controller.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Halfspeed))
            {
                cameraOffsetY += 15f + offset;
                avatarCamera.transform.parent = thisPlayer.transform;
            }
            else if (controller.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Walk))
            {
                cameraOffsetY += 22f + offset;
                avatarCamera.transform.parent = thisPlayer.transform;
            }
            else if (controller.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Decline))
            {
                cameraOffsetY += 20f + offset;
                avatarCamera.transform.parent = thisPlayer.transform;
            }
            else if (controller.IsPlayingAnimation(PlayerAvatar.AnimationId.C_Select))
            {
                cameraOffsetY += 50f + offset;
            }
            else
            {
                DebugTool.Log("not found");
            }

            // Repositions the camera with the offset that now includes the animation bump.
            avatarCamera.transform.position = new Vector3(thisPlayer.transform.position.x + cameraOffsetX, thisPlayer.transform.position.y + cameraOffsetY, base.transform.position.z);
            DebugTool.Log("************AavaterCameraEnd************");
        }
        DebugTool.Log("end");
        yield return true;
    }
 
    /// <summary>
    /// Close button with three outcomes. Presses are ignored while the picker exists or another
    /// press is pending. While a preview is shown, it undoes the preview: skill ball reopens the
    /// picker, and spoit restores the current skill labels through checkSkillBallSlot. Otherwise it
    /// tears the window down and reports 0.
    /// </summary>
    public void CloseTheWindow()
    {
        if (m_panelSkilBallUse != null)
        {
            return;
        }
        if (isPushButton) return;
        isPushButton = true;
        if (m_isSkillBallUseWindowDraw)
        {
            // The preview branch keeps the window, so the debounce is released at once and the
            // next press is accepted.
            isPushButton = false;
            if (m_eItemCategoryId == ItemCategoryId.SKILL_BALL)
            {
                createSkillBallPanel();
            }
            else if (m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT)
            {
                checkSkillBallSlot();
            }
        }
        else
        {
            // Teardown shared with both network callbacks: restore the layer, hand the camera back
            // to the window, hide a player at position 15 or more, release drag-and-drop, and
            // deselect the player by its tag.
            if (thisPlayer != null)
            {
                SetLayer(thisPlayer, oldLayer);
                avatarCamera.transform.parent = base.gameObject.transform;
                if (positonID >= 15)
                {
                    PlayerShowOrHide(thisPlayer, false);
                }
                PlayerDragAndDrop.windowOn = false;
                if (thisPlayer.tag == "Goal Keeper")
                {
                    thisPlayer.GetComponent<GoalKeeper>().NotSelected();
                }
                else if (thisPlayer.tag == "Field Player")
                {
                    thisPlayer.GetComponent<FieldPlayer>().NotSelected();
                }
            }
            // Unity defers Destroy to the end of the frame, so the unload, the callback and the
            // resets below still run.
            Destroy(base.gameObject);
            if (resUnloadFlag)
                Resources.UnloadUnusedAssets();

            if (callback != null)
                callback(0);
        }
        // Runs on both branches; after the preview branch the window is back in its non-preview
        // state.
        m_checkLabel.gameObject.SetActive(false);
        m_isSkillBallUseWindowDraw = false;
    }

    /// <summary>
    /// Loads the position icon texture by path, and the nationality icon when that nationality
    /// exists. It then spawns one star per rarityCount in a row starting at offset (-315, 170, -2),
    /// 30 units apart. Example: rarity 3 places stars at x offsets -315, -285 and -255.
    /// </summary>
    private void SetupIcons(Player _player)
    {
        positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D)) as Texture2D;
        NationalityData nationality = NationalityDataManager.Get(_player.nationalityID);
        if (nationality != null)
        {
            nationalityIcon.renderer.material.mainTexture = nationality.LoadIcon();
        }
        int star = _player.rarityCount;
        Vector3 position = new Vector3(-315, 170, -2);
        for (int i = 0; i < star; i++)
        {
            GameObject obj = Instantiate(starPrefab) as GameObject;
            obj.transform.parent = base.transform;
            obj.transform.position = base.transform.position + position;
            obj.layer = base.gameObject.layer;
            position.x += 30;
        }
    }

    /// <summary>
    /// Anything without a FieldPlayer is treated as a GoalKeeper; UpdateTheInformation only gets
    /// this far for one of the two.
    /// </summary>
    private void PlayerShowOrHide(GameObject player, bool flag)
    {
        FieldPlayer fp = player.GetComponent<FieldPlayer>();
        if (fp)
        {
            fp.ShowOrHide(flag);
        }
        else
        {
            player.GetComponent<GoalKeeper>().ShowOrHide(flag);
        }
    }

    //SKILL_BALL用プレハブ生成
    private void createSkillBallPanel()
    {
        m_panelSkilBallUse = Instantiate(m_panelSkillBallUsePrefub) as ItemTabPanelChildItemSkillBallUse;
        if (m_panelSkilBallUse != null)
        {
            m_panelSkilBallUse.gameObject.SetActive(true);
            m_panelSkilBallUse.setCallBack(chengeSkillLabel);
            FieldPlayer fieldPlayer = thisPlayer.GetComponent<FieldPlayer>();
            if (fieldPlayer != null)
            {
                m_panelSkilBallUse.setSkillData(fieldPlayer, PlayerAvatarType.FieldPlayer, m_skillBallItemId, playerData.skill_slot_number);
            }
            else
            {
                GoalKeeper goalKeeper = thisPlayer.GetComponent<GoalKeeper>();
                if (goalKeeper != null)
                {
                    m_panelSkilBallUse.setSkillData(goalKeeper, PlayerAvatarType.GoalKeeper, m_skillBallItemId, playerData.skill_slot_number);
                }
                else
                {
                    DebugTool.LogError("Miss Null Refarence : Player");
                }
            }
        }
        else
        {
            DebugTool.LogError("Miss Null Refarence : m_panelSkilBallUse");
        }        
    }

    /// <summary>
    /// Two-step confirm button. On the first press, skill ball opens the picker and spoit shows the
    /// base skills with the check label. A press while a preview is shown sends the request, and
    /// the window closes in the matching callback only on success.
    /// </summary>
    public void OnClickStatusSetupButton()
    {
        if (m_panelSkilBallUse != null)
        {
            return;
        }
        if (m_isSkillBallUseWindowDraw == false && m_eItemCategoryId == ItemCategoryId.SKILL_BALL)
        {
            createSkillBallPanel();
        }
        else if (m_isSkillBallUseWindowDraw == false && m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT)
        {            
            if (m_isSpoitWindow == false)
            {
                m_isSpoitWindow = true;
                checkSkillBallSlot(true);
                m_isSkillBallUseWindowDraw = true;                
            }
        }
        else
        {
            if (m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT)
            {
                // The delete-skill request carries only the player's id and the used item's id.
                new Network.MessageUseItemFootballerDelSkill(
                    new Network.Message.Callback(checkSkillSpoitCallback),
                    playerData.id,
                    useItemData.id,
                    null
                ).Send();
            }
            else
            {
                // The give-skill request carries the skill ball id and the 1-based slot from
                // chengeSkillLabel; with no slot picked, selectCheckBoxId would still be -1.
                new Network.MessageUseItemFootballerGiveSkill(
                    new Network.Message.Callback(checkCallback),
                    playerData.id,
                    SkillBallId,
                    selectCheckBoxId,
                    (Network.Message.CallbackErrorDialog)null
                ).Send();
            }
        }
    }

    /// <summary>
    /// On failure it returns false and leaves the window open with its preview. On success it
    /// stores the returned team and footballer data in GameStateManager, then runs the same
    /// teardown as CloseTheWindow but reports 1.
    /// </summary>
    public bool checkSkillSpoitCallback(Network.Message in_message)
    {
        if (!in_message.IsSuccess)
        {
            return false;
        }
        Network.MessageUseItemFootballerDelSkill messageJumpBall = in_message as Network.MessageUseItemFootballerDelSkill;

        GameStateManager.TeamData.UpdateData(messageJumpBall.TeamData);
        GameStateManager.OwnedFootballerData.UpdateData(messageJumpBall.OwnedFootballers);
        if (thisPlayer != null)
        {
            SetLayer(thisPlayer, oldLayer);
            avatarCamera.transform.parent = base.gameObject.transform;
            if (positonID >= 15)
            {
                PlayerShowOrHide(thisPlayer, false);
            }
            PlayerDragAndDrop.windowOn = false;
            if (thisPlayer.tag == "Goal Keeper")
            {
                thisPlayer.GetComponent<GoalKeeper>().NotSelected();
            }
            else if (thisPlayer.tag == "Field Player")
            {
                thisPlayer.GetComponent<FieldPlayer>().NotSelected();
            }
        }
        Destroy(base.gameObject);
        if (resUnloadFlag)
            Resources.UnloadUnusedAssets();

        if (callback != null) callback(1);

        m_checkLabel.gameObject.SetActive(false);
        m_isSkillBallUseWindowDraw = false;
        m_isSpoitWindow = false;
        return true;
    }

    /// <summary>
    /// Handles the give-skill response the same way checkSkillSpoitCallback handles the
    /// delete-skill one; only the message type differs.
    /// </summary>
    public bool checkCallback(Network.Message in_message)
    {
        if (!in_message.IsSuccess)
        {
            return false;
        }       
        Network.MessageUseItemFootballerGiveSkill messageJumpBall = in_message as Network.MessageUseItemFootballerGiveSkill;

        GameStateManager.TeamData.UpdateData( messageJumpBall.TeamData );
        GameStateManager.OwnedFootballerData.UpdateData( messageJumpBall.OwnedFootballers );
        if (thisPlayer != null)
        {
            SetLayer(thisPlayer, oldLayer);
            avatarCamera.transform.parent = base.gameObject.transform;
            if (positonID >= 15)
            {
                PlayerShowOrHide(thisPlayer, false);
            }
            PlayerDragAndDrop.windowOn = false;
            if (thisPlayer.tag == "Goal Keeper")
            {
                thisPlayer.GetComponent<GoalKeeper>().NotSelected();
            }
            else if (thisPlayer.tag == "Field Player")
            {
                thisPlayer.GetComponent<FieldPlayer>().NotSelected();
            }
        }
        Destroy(base.gameObject);
        if (resUnloadFlag)
            Resources.UnloadUnusedAssets();
        
        if (callback != null)
            callback(1);

        m_checkLabel.gameObject.SetActive(false);
        m_isSkillBallUseWindowDraw = false;
        m_isSpoitWindow = false;
        return true;
    }

    /// <summary>
    /// Has two modes. By default it shows the current skills from playerData, paints the label at
    /// 1-based skill_slot_number green and clears the preview flags; a label whose id is 0 and is
    /// not the slot keeps its previous text. With true, PC players show their pcData base skills in
    /// white, other types get three blank labels, and the check label appears.
    /// </summary>
    private void checkSkillBallSlot(bool in_isTextColorWhite = false)
    {
        Label[] labels = new Label[3] { skill1, skill2, skill3 };
        if (in_isTextColorWhite == false)
        {
            int[] ids = new int[3] {
                playerData.skill_id1,
                playerData.skill_id2,
                playerData.skill_id3
            };
            for (sbyte i = 0; i < 3; i++)
            {
                // Example: skill_slot_number 2 paints labels[1] green; a value of 0 matches no
                // label, so every non-empty skill is white.
                if (playerData.skill_slot_number == i + 1)
                {
                    labels[i].textColor = new Color(0.5f, 1, 0);
                    labels[i].Text = SkillDataManager.Get(ids[i]).name;
                }
                else if (ids[i] != 0)
                {
                    labels[i].textColor = Color.white;
                    labels[i].Text = SkillDataManager.Get(ids[i]).name;
                }
            }
            m_checkLabel.gameObject.SetActive(false);
            m_isSkillBallUseWindowDraw = false;
            m_isSpoitWindow = false;
        }
        else
        {

            if (playerData.footballer_type == OwnedFootballerType.Pc) 
            {
                int[] ids = new int[3] {
                    playerData.pcData.skill_id1,
                    playerData.pcData.skill_id2,
                    playerData.pcData.skill_id3
                };
                for (sbyte i = 0; i < 3; i++)
                {
                    labels[i].textColor = Color.white;
                    if (ids[i] != 0)
                    {
                        labels[i].Text = SkillDataManager.Get(ids[i]).name;
                    }
                    else
                    {
                        labels[i].Text = string.Empty;
                    }
                }
            }
            else
            {
                for (sbyte i = 0; i < 3; i++)
                {
                    labels[i].textColor = Color.white;
                    labels[i].Text = string.Empty;
                }
            }
            m_checkLabel.gameObject.SetActive(true);
        }                
    }

    /// <summary>
    /// Looks the skill up by m_skillBallItemId through SkillDataManager.GetSkill, whereas the other
    /// lookups in this class use Get.
    /// </summary>
    private string getSkillName(int in_skillBallId, int in_selectSkillSlotIndex)
    {
        SkillData skillData = SkillDataManager.GetSkill(m_skillBallItemId);
        return skillData.name;
    }

    /// <summary>
    /// Picker callback. Index 0 to 2 shows the skill ball's name in that slot in green and the
    /// other two in white. skillId holds the base skills (pcData for PC, barcodeData otherwise) and
    /// skillSlotId the current skills; a neighbouring label shows its current skill only when the
    /// base skill at that index is positive. Example: index 1 with base skills {5, 0, 7} shows
    /// current skill 1, the ball, then current skill 3.
    /// </summary>
    public void chengeSkillLabel(int in_index)
    {
        selectCheckBoxId = in_index + 1;
        int[] skillId = null;
        int[] skillSlotId = null;
        if (playerData.footballer_type == OwnedFootballerType.Pc)
        {
            skillId = new int[] {
            playerData.pcData.skill_id1,
            playerData.pcData.skill_id2,
            playerData.pcData.skill_id3           
            };

            skillSlotId = new int[3] { 
                playerData.skill_id1,
                playerData.skill_id2,
                playerData.skill_id3
            };
        }
        else
        {
            skillId = new int[] {
            playerData.barcodeData.skill_id1,
            playerData.barcodeData.skill_id2,
            playerData.barcodeData.skill_id3
            };

            skillSlotId = new int[3] {
                playerData.skill_id1,
                playerData.skill_id2,
                playerData.skill_id3
            };
        }

        Label[] labels = new Label[3] { skill1, skill2, skill3 };
        m_checkLabel.gameObject.SetActive(true);
        switch (in_index)
        {
            case 0:
                skill1.textColor = new Color(0.5f, 1, 0);
                skill2.textColor = Color.white;
                skill3.textColor = Color.white;
                skill1.Text = getSkillName(m_skillBallItemId, in_index);
                if (skillId[1] > 0)
                {
                    skill2.Text = SkillDataManager.Get(skillSlotId[1]).name;

                }
                else
                {
                    skill2.Text = string.Empty;
                }
                if (skillId[2] > 0)
                {
                    skill3.Text = SkillDataManager.Get(skillSlotId[2]).name;
                }
                else
                {
                    skill3.Text = string.Empty;
                }
                m_isSkillBallUseWindowDraw = true;
                break;
            case 1:
                skill1.textColor = Color.white;
                skill2.textColor = new Color(0.5f, 1, 0);
                skill3.textColor = Color.white;
                skill2.Text = getSkillName(m_skillBallItemId, in_index);
                if (skillId[0] > 0)
                {
                    skill1.Text = SkillDataManager.Get(skillSlotId[0]).name;
                }
                else
                {
                    skill1.Text = string.Empty;
                }
                if (skillId[2] > 0)
                {
                    skill3.Text = SkillDataManager.Get(skillSlotId[2]).name;
                }
                else
                {
                    skill3.Text = string.Empty;
                }
                m_isSkillBallUseWindowDraw = true;
                break;
            case 2:
                skill1.textColor = Color.white;
                skill2.textColor = Color.white;
                skill3.textColor = new Color(0.5f, 1, 0);
                skill3.Text = getSkillName(m_skillBallItemId, in_index);
                if (skillId[0] > 0)
                {
                    skill1.Text = SkillDataManager.Get(skillSlotId[0]).name;

                }
                else
                {
                    skill1.Text = string.Empty;
                }
                if (skillId[1] > 0)
                {
                    skill2.Text = SkillDataManager.Get(skillSlotId[1]).name;
                }
                else
                {
                    skill2.Text = string.Empty;
                }
                m_isSkillBallUseWindowDraw = true;
                break;
            default:
                // Index -1 restores the layout and hides the check label: the slot at
                // skill_slot_number shows its current skill in green, and every other slot shows
                // its base skill in white. Any other out-of-range index leaves the labels and
                // leaves the check label shown.
                if (in_index == (-1))
                {
                    m_checkLabel.gameObject.SetActive(false);
                    for (int i = 0; i < skillId.Length; i++)
                    {
                        if (playerData.skill_slot_number > 0 && playerData.skill_slot_number == i + 1)
                        {
                            labels[i].textColor = new Color(0.5f, 1, 0);
                            if (skillSlotId[i] != 0)
                            {
                                labels[i].Text = SkillDataManager.Get(skillSlotId[i]).name;
                            }
                            else
                            {
                                labels[i].Text = string.Empty;
                            }
                        }
                        else
                        {
                            labels[i].textColor = Color.white;
                            if (skillId[i] != 0)
                            {
                                labels[i].Text = SkillDataManager.Get(skillId[i]).name;
                            }
                            else
                            {
                                labels[i].Text = string.Empty;
                            }
                        }
                    }
                }
                break;
        }
        // Runs for every index, which releases the close button after the picker reports.
        isPushButton = false;
    }

    /// <summary>
    /// Return path from the status setup view. It moves the mask back, destroys the view,
    /// reactivates this window and its camera, and copies the refreshed dynamicData stats and bonus
    /// points from the owned list onto the player component before redrawing. The allocate button
    /// is destroyed once no bonus points remain.
    /// </summary>
    public void OnPlayerStatusSetupEnd()
    {
        DebugTool.Log("OnPlayerStatusSetupEnd");
        screenMaskObject.transform.parent = base.gameObject.transform;
        Destroy(playerStatussSetupObject.gameObject);
        playerStatussSetupObject = null;
        GameStateManager.DeactivateChildren(base.gameObject, true);
        base.gameObject.SetActiveRecursively(true);
        avatarCamera.camera.enabled = true;
        // Stays -1 when thisPlayer is null or has neither component, so the allocate button is
        // kept in that case.
        int bonusPoint = -1;

        DebugTool.Log(thisPlayer != null);
        if (thisPlayer != null)
        {
            FieldPlayer fp = thisPlayer.GetComponent<FieldPlayer>();
            if (fp)
            {
                playerData = GameStateManager.OwnedFootballerData.Value[fp.NumberInTheClub];
                fp.ShotPower = playerData.dynamicData.kick;
                fp.Header = playerData.dynamicData.heading;
                fp.Speed = playerData.dynamicData.speed;
                fp.Toughness = playerData.dynamicData.toughness;
                fp.Stamina = playerData.dynamicData.stamina;
                fp.Agility = playerData.dynamicData.finish;
                fp.Assist = playerData.dynamicData.assist;
                fp.Control = playerData.dynamicData.control;
                fp.Defense = playerData.dynamicData.defense;
                fp.Tactics = playerData.dynamicData.strategy;
                fp.AllocatablePt = playerData.bonus_point;
                bonusPoint = playerData.bonus_point;
                DebugTool.Log("Positioning");
                fp.Positioning();
                PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
                foreach (PlayerParameterRenderer render in FieldPlayerParameters)
                {
                    if (render)
                    {
                        render.ShowTheNumber();
                    }
                }
            }
            else
            {
                GoalKeeper gk = thisPlayer.GetComponent<GoalKeeper>();
                if (gk)
                {
                    playerData = GameStateManager.OwnedFootballerData.Value[gk.NumberInTheClub];
                    gk.Jump = playerData.dynamicData.jump;
                    gk.Saving = playerData.dynamicData.saving;
                    gk.Toughness = playerData.dynamicData.toughness;
                    gk.Stamina = playerData.dynamicData.stamina;
                    gk.Defense = playerData.dynamicData.defense;
                    gk.AllocatablePt = playerData.bonus_point;
                    bonusPoint = playerData.bonus_point;
                    // After a goalkeeper change, every shown field player is repositioned and the
                    // team total is recomputed.
                    TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                    if (teamManager != null)
                    {
                        for (int i = 0; i < teamManager.nowShowing.fieldPlayers.Length; i++)
                        {
                            FieldPlayer fieldPlayer = teamManager.nowShowing.fieldPlayers[i].GetComponent<FieldPlayer>();
                            fieldPlayer.Positioning();
                        }
                        teamManager.UpdateTheTotal(teamManager.nowShowing);
                    }

                    PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
                    foreach (PlayerParameterRenderer render in GoalKeeperParameters)
                    {
                        if (render)
                        {
                            render.ShowTheNumber();
                        }
                    }
                }
            }

            // The player list is refreshed for either player type.
            TeamManager teamManager2 = FindObjectOfType(typeof(TeamManager)) as TeamManager;
            if (teamManager2 != null)
            {
                teamManager2.UpdatePlayerList();
            }
        }
        else
        {
            DebugTool.Log("null");
        }

        allocatablePt.ShowTheNumber();

        // バーコード更新
        SetUpBarcodeIcon();

        if (bonusPoint == 0)
        {
            Destroy(allocateButton);
        }

        isPushButton = false;
    }

	/// <summary>
	/// Opens the helper owner's detail view as an NPC view. It hides this window and its camera,
	/// moves the screen mask under the new view, and builds a FriendData from helperData.user.
	/// isPushButton stays set until OnUserDetailedInfoViewEnd clears it.
	/// </summary>
	public void OnClickAffiliationButton()
	{		
        if (isPushButton == false)
        {
            isPushButton = true;
            DebugTool.Log("OnClickAffiliationButton");
            avatarCamera.camera.enabled = false;
            userDetailedInfoViewObject = Instantiate(userDetailedInfoViewPrefab) as FD_UserDetailedInfoView;
            userDetailedInfoViewObject.gameObject.transform.position = base.transform.position;
            screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
            GameStateManager.DeactivateChildren(base.gameObject, false);
            base.gameObject.SetActiveRecursively(false);
            Player p = thisPlayer.GetComponent<Player>();
            UserData user = p.helperData.user;
            FriendData data = new FriendData(user, FriendData.STATE.STATUS_CUP, null, false);
            userDetailedInfoViewObject.SetUserData(data);
            userDetailedInfoViewObject.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd);
        }
	}
	
	/// <summary>
	/// Undoes OnClickAffiliationButton whatever the result, then refreshes the barcode icon.
	/// </summary>
	public void OnUserDetailedInfoViewEnd(FriendData _data,FD_UserDetailedInfoView.RESULT _result)
	{
		DebugTool.Log("OnUserDetailedInfoViewEnd");
		screenMaskObject.transform.parent = base.gameObject.transform;
        Destroy(userDetailedInfoViewObject.gameObject);
        userDetailedInfoViewObject = null;
        GameStateManager.DeactivateChildren(base.gameObject,true);
		base.gameObject.SetActiveRecursively( true );
        avatarCamera.camera.enabled = true;

        // バーコード更新
        SetUpBarcodeIcon();

        isPushButton = false;
    }

    /// <summary>
    /// Sets the layer on the object and on all its descendants. Objects tagged Stadium or named
    /// LabelBase(Clone) keep their own layer, but their children are still visited. A null object
    /// does nothing.
    /// </summary>
    public void SetLayer(GameObject _obj, int _layer)
    {
        if (_obj == null)
        {
            return;
        }
        if (_obj.tag != "Stadium")
        {
            if (!_obj.name.Equals("LabelBase(Clone)"))
            {
                _obj.layer = _layer;
            }
        }
        int childCount = _obj.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject obj = _obj.transform.GetChild(i).gameObject;
            SetLayer(obj, _layer);
        }
    }
}
