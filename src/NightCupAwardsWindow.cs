/*
 * Shows the end-of-cup award screen after a white fade. StartChange takes effect only once: for a
 * cup whose START schedule has an award marked for top display it stores the cup number and delay,
 * and otherwise, or for cup 0, it tears the screen down via SetData(0). Update then counts down
 * the delay, fades WhiteWindow's alpha to 1 and calls SetData. SetData shows AwardsWindow, removes
 * the comic and white windows and fills the left and right award slots through SetupAward. Once
 * WhiteWindow is gone, Update only keeps the award bar hidden while bImgae_NotAwardBar is set.
 */
using UnityEngine;

using DataBase;

public class NightCupAwardsWindow : MonoBehaviour 
{
    #region 外部参照オブジェクト

    public GameObject ComicWindow = null;   // コミック画面.
	public GameObject AwardsWindow = null;  // 受賞画面.
    public GameObject WhiteWindow = null;   // 白窓.

    public GameObject imgae_AwardBar = null;            // 画像：アワードバー
    public GameObject[] image_Award = null;             // 画像：アワード
    public GameObject[] image_Position = null;          // 画像：ポジション
    public PlayerAvatar.AvatarController[] avatar_Award = null; // アバター：アワード
    public GuiCameraClipController[] clipCamera = null; // カメラ切り取り
    public Label[] label_Name = null;                   // ラベル：名前
    public Label label_Aword = null;                    // ラベル：アワード

    public GameObject[] layerTopObjects1 = null;        // 最前面表示リスト1
    public GameObject[] layerTopObjects2 = null;        // 最前面表示リスト2

    public GameObject[] posStar = null;                 // ポジション：星
    public GameObject imageStar = null;                 // 星
    public Texture2D texStar = null;                    // テクスチャー：星
    #endregion

    /// <summary>
    /// Rises from 0 by Time.deltaTime per frame, so the fade to fully white takes about one second
    /// whatever the frame rate.
    /// </summary>
    private float whiteAlpha = 0.0f;    // 白窓のアルファ.
    /// <summary>
    /// Set by the first StartChange and never cleared, so later StartChange calls are ignored.
    /// </summary>
    private bool isChange = false;      // 交代中.
    private int cup_number = 0;         // カップ番号.
    /// <summary>
    /// Seconds left before the fade begins.
    /// </summary>
    private float wait = 0.0f;          // 待機時間.
    /// <summary>
    /// While true, Update turns the award bar off in any frame where it is active, so the bar stays
    /// hidden once an item icon fills the left slot.
    /// </summary>
    private bool bImgae_NotAwardBar = false;

    private NightCupScheduleData scheduleData = null;   // スケジュールデータ

	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// 開始.
	/// </summary>
    void Start()
    {
		if (AwardsWindow != null)
        {
			// 受賞行動を非表示
            GameStateManager.DeactivateChildren(AwardsWindow, false);
            // Hidden at start so no part of the award screen shows during the comic and the fade.
            AwardsWindow.SetActiveRecursively(false);
        }
    }

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		// 白窓管理
        if (WhiteWindow != null)
        {
            // Runs only until SetData destroys WhiteWindow; after that this block is skipped.
            if (isChange)
            {
                float dt = Time.deltaTime;

                // Example: StartChange(3, 0.5f) waits 0.5 s, fades for about 1 s, then sets up cup
                // 3.
                if (wait > 0.0f)
                {
                    wait -= dt;
                }
                else if (whiteAlpha < 1.0f)
                {
                    whiteAlpha += dt;

					// Clamped so the last step lands exactly on 1; the next frame takes the else
					// branch.
					if (whiteAlpha > 1.0f)
                    {
                        whiteAlpha = 1.0f;
                    }

                    Color c = WhiteWindow.renderer.material.color;
                    c.a = whiteAlpha;
                    WhiteWindow.renderer.material.color = c;
                }
                else
                {
                    // Called the frame after alpha reaches 1; SetData destroys WhiteWindow, so
                    // this runs once.
                    SetData(cup_number);
                }
            }
        }

		// アワードバー非表示処理
		if (bImgae_NotAwardBar)
        {
			if (imgae_AwardBar.activeSelf)
			{
				imgae_AwardBar.SetActive(false);
			}
        }
	}

	/// <summary>
	/// データ設定.
	/// </summary>
	/// <param name="_cup_number">カップ番号.</param>
    public void SetData(int _cup_number)
    {
        // Cup 0 means no awards to show: the award and white windows are destroyed and nothing
        // else changes.
        if (_cup_number == 0)
        {
            Destroy(AwardsWindow);
            AwardsWindow = null;

            Destroy(WhiteWindow);
            WhiteWindow = null;
        }
        else
        {
			// スケジュールデータ
			NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(_cup_number, NightCupScheduleData.STEP.END);

			// 受賞行動を表示
			GameStateManager.DeactivateChildren(AwardsWindow, true);
            AwardsWindow.SetActiveRecursively(true);

			// コミック画面を削除
            Destroy(ComicWindow);
            ComicWindow = null;

			// 白窓を削除
			Destroy(WhiteWindow);
            WhiteWindow = null;

            // This lookup uses the END step, while StartChange checked the START step.
            if (scheduleData != null)
            {
                label_Aword.text = scheduleData.GetAwardName(false);

                //アワードアイコンチェック
                NightCupAwardData[] objs = NightCupAwardDataManager.GetAwards(scheduleData.id, 1);
                // Slot 0 takes the first LEFT award and slot 1 the first RIGHT one, with bits 1
                // and 2 of isSet marking filled slots. For example RIGHT, LEFT, RIGHT fills slot 1
                // from the first entry and slot 0 from the second, skips the third, and leaves
                // isSet at 3.
                if (objs != null)
                {
                    int isSet = 0;
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].show_top == NightCupAwardData.SHOW_TOP.LEFT)
                        {
                            DebugTool.Log("CupAwardData.SHOW_TOP.LEFT");

                            if ((isSet & 1) == 0)
                            {
                                // Only the left slot's clip camera is re-centred before its award
                                // is built.
                                clipCamera[0].UpdateSetting(new GuiCameraClipController.CenterPosition(46.0f, -298.0f, 599.0f));
                                clipCamera[0].setUpdateSetting(true);

                                DebugTool.Log("SetupAward=" + 0);
                                DebugTool.Log("_item_id=" + objs[i].item_id);
                                SetupAward(0, objs[i].item_id, objs[i].footballer_id);
                                isSet |= 1;
                            }
                        }
                        else if (objs[i].show_top == NightCupAwardData.SHOW_TOP.RIGHT)
                        {
                            DebugTool.Log("CupAwardData.SHOW_TOP.RIGHT");

							if ((isSet & 2) == 0)
                            {
                                DebugTool.Log("SetupAward=" + 1);
                                DebugTool.Log("_item_id=" + objs[i].item_id);
                                SetupAward(1, objs[i].item_id, objs[i].footballer_id);
                                isSet |= 2;
                            }
                        }
                    }

					// A slot with no matching award is emptied by the all-zero branch of
					// SetupAward.
					if ((isSet & 1) == 0)
					{
						SetupAward(0, 0, 0);
					}

					if ((isSet & 2) == 0)
					{
						SetupAward(1, 0, 0);
					}
                }
            }
        }
    }

	/// <summary>
	/// アワード設定.
	/// </summary>
	/// <param name="_index">インデックス.</param>
	/// <param name="_item_id">アイテムID.</param>
	/// <param name="_footballer_id">フットボーラーID.</param>
    private void SetupAward(int _index, int _item_id, int _footballer_id)
    {
        // Item awards take priority: a non-zero item id shows the item icon, otherwise a non-zero
        // footballer id builds an avatar, and with both zero the slot is emptied.
        if (_item_id != 0)
        {
            // An item award has no avatar, so the slot's avatar, camera, name label and position
            // icon are destroyed.
            if (avatar_Award[_index] != null)
            {
                Destroy(avatar_Award[_index].gameObject);
                avatar_Award[_index] = null;

                Destroy(clipCamera[_index].gameObject);
                clipCamera[_index] = null;

                Destroy(label_Name[_index].gameObject);
                label_Name[_index] = null;

                Destroy(image_Position[_index]);
                image_Position[_index] = null;
            }

            ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_item_id);
            if (itemData != null)
            {
                image_Award[_index].renderer.material.mainTexture = itemData.LoadIcon();

				// アワードバーを非表示にする
				if (_index == 0 && imgae_AwardBar != null)
				{
					// Setting the flag makes Update keep the bar hidden from now on.
					bImgae_NotAwardBar = true;
					imgae_AwardBar.SetActive(false);
				}
            }
        }
        else if (_footballer_id != 0)
        {
            if (image_Award[_index] != null)
            {
                Destroy(image_Award[_index]);
                image_Award[_index] = null;
            }

            UserData userData = GameStateManager.UserData.Value;
            PcFootballerData footballerData = PcFootballerDataManager.Get(_footballer_id);

            if (footballerData != null && userData != null)
            {
				UniformAvatarInfomation uniform;
				Texture[] texture = null;
				// Goalkeepers wear the user's keeper uniform and body textures; every other
				// position uses the field set.
				if (footballerData.position_id != FootballerPositionType.GK)
				{
					uniform = userData.field_uniform;
					texture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniform = userData.keeper_uniform;
					texture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

                avatar_Award[_index].Infomation.SetInfomation(footballerData.person);
                avatar_Award[_index].Infomation.SetInfomation(uniform, texture);

                // The avatar is built from the person and uniform data set just above, then plays
                // the select animation.
                avatar_Award[_index].Generate();
                avatar_Award[_index].PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);

                label_Name[_index].Text = footballerData.name;

				// カメラ設定
				if (clipCamera != null)
				{
                    clipCamera[_index].camera.orthographicSize = 60.0f;
					// Clears only depth, so the avatar is drawn over what is already rendered
					// behind it.
					clipCamera[_index].camera.clearFlags = CameraClearFlags.Depth;
				}

                //スター処理
                int star = footballerData.rarity_id;
                // One star per rarity level, spaced 19 units along x from the slot's star anchor:
                // rarity 3 puts stars at +0, +19 and +38. They are parented to AwardsWindow, so
                // they are destroyed with it.
                for (int i = 0; i < star; i++)
                {
                    GameObject obj = Instantiate(imageStar) as GameObject;
                    obj.renderer.material.mainTexture = texStar;
                    obj.transform.position = posStar[_index].transform.position + new Vector3(19.0f * i,0,0);
                    obj.transform.parent = AwardsWindow.transform;
                }

                // 最前面レイヤー処理
                if (_index == 0)
                {
					// Each call moves these objects a further 300 units towards negative z and
					// onto layer 27, so a second call for the same slot would shift them again.
					if (layerTopObjects1 != null)
					{
						for (int i = 0; i < layerTopObjects1.Length; i++)
						{
							// 手前に移動
							layerTopObjects1[i].transform.position += new Vector3(0, 0, -300.0f);

							// 最前面レイヤーに入れる
							layerTopObjects1[i].layer = 27;
						}
					}
                }
                else
                {
					if (layerTopObjects2 != null)
					{
						for (int i = 0; i < layerTopObjects2.Length; i++)
						{
							// 手前に移動
							layerTopObjects2[i].transform.position += new Vector3(0, 0, -300.0f);

							// 最前面レイヤーに入れる
							layerTopObjects2[i].layer = 27;
						}
					}
                }

                // ポジション設定
                image_Position[_index].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(footballerData.position_id);

				// アワードバーを表示にする
				if (_index == 0 && imgae_AwardBar != null)
				{
					// Clearing the flag stops Update from hiding the bar.
					bImgae_NotAwardBar = false;
					imgae_AwardBar.SetActive(true);
				}
            }
        }
        else
        {
            // With neither id set, any avatar, camera and item image for the slot are removed; the
            // name label and position icon stay in place.
            if (avatar_Award[_index] != null)
            {
                Destroy(avatar_Award[_index].gameObject);
                avatar_Award[_index] = null;

                Destroy(clipCamera[_index].gameObject);
                clipCamera[_index] = null;
            }

            if (image_Award[_index] != null)
            {
                Destroy(image_Award[_index]);
                image_Award[_index] = null;
            }
        }
    }

	/// <summary>
	/// ナンバー設定.
	/// </summary>
	/// <param name="_number">ナンバー.</param>
    private void SetupNumber(int _number)
    {
    }

	/// <summary>
	/// 変更開始.
	/// </summary>
	/// <param name="_cup_number">カップ番号.</param>
	/// <param name="_wait">待機時間.</param>
    public void StartChange(int _cup_number, float _wait)
    {
        DebugTool.Log("StartChange: " + _cup_number);

        if (!isChange)
        {
            // A new cup is accepted only while no cup is stored yet; negative cup numbers match
            // neither branch and only mark the change as started.
            if (_cup_number > 0 && cup_number == 0)
            {
                // 表示データ取得
                bool isSet = false;
				scheduleData = NightCupScheduleDataManager.GetData(_cup_number, NightCupScheduleData.STEP.START);

				if (scheduleData != null)
                {
                    DebugTool.Log("schedule: " + scheduleData.id);

                    NightCupAwardData[] objs = NightCupAwardDataManager.GetAwards(scheduleData.id, 1);
                    // The screen is shown only if at least one award has a display side other than
                    // NONE.
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].show_top != NightCupAwardData.SHOW_TOP.NONE)
                        {
                            isSet = true;
                            break;
                        }
                    }
                }

                // 終了画面データ設定
                if (isSet)
                {
                    this.cup_number = _cup_number;
                    whiteAlpha = 0.0f;
                    wait = _wait;
                }
                else
                {
                    SetData(0);
                }
            }
            else if (_cup_number == 0)
            {
                SetData(_cup_number);
            }

            // Set even when SetData(0) already tore the screen down, so StartChange acts only on
            // its first call.
            isChange = true;
        }
    }
}
