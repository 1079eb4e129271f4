/*
 * Shows a night cup reward in one of two forms: an item icon, or a generated footballer avatar
 * with a name and rarity stars. startChange loads the award table, accepts the first positive cup
 * number whose schedule has an award with a non-zero show_top, and passes it to setData. setData
 * takes the first award marked LEFT, moves the clip camera and calls setupAward, which shows one
 * form and destroys the objects of the other. Objects destroyed there are set to null and are not
 * recreated by this class.
 */
using UnityEngine;

/// <summary>
/// プレイヤー入手可能画像表示ウィンドウ制御クラス
/// </summary>
public class NightAwardWindow : MonoBehaviour
{
    /// <summary>
    /// アイテム用画像
    /// </summary>
    public GameObject m_imageAward;

    /// <summary>
    /// 選手表示場所画像
    /// </summary>
    public GameObject m_imagePosition;

    /// <summary>
    /// アバター情報
    /// </summary>
    public PlayerAvatar.AvatarController m_avatar_Award;

    /// <summary>
    /// カメラの幕
    /// </summary>
    public GuiCameraClipController m_clipCamera;

    /// <summary>
    /// 名前
    /// </summary>
    public Label m_labelName;

    /// <summary>
    /// 星
    /// </summary>
    public GameObject[] posStar;

    /// <summary>
    /// ナイトカップの番号
    /// </summary>
    private int m_cupNumber = 0;

    private NightCupScheduleData nigntSchedule;

	// Use this for initialization
	void Start () {

        // The item image stays hidden until setupAward assigns it an icon.
        m_imageAward.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// データのセット
    /// </summary>
    /// <param name="in_cupNumber">ナイトカップの番号</param>
    public void setData(int in_cupNumber)
    {
        // A cup number of 0 returns at once and leaves the display untouched.
        if (in_cupNumber == 0)
            return;

        //スケジュールデータの番号取得
        NightCupScheduleData templeData =
            NightCupScheduleDataManager.GetData(in_cupNumber, 4);

        // The schedule is looked up here with 4 as its second argument, while startChange uses 0
        // for its check.
        if (templeData != null)
        {
            NightCupAwardData[] awardArray =
                NightCupAwardDataManager.GetAwards(templeData.id, 1);

            if (awardArray != null)
            {
                // Bit 0 of torp_bit records that a LEFT award has been set up, so only the first
                // LEFT entry is used and later ones are skipped.
                int torp_bit = 0;
                for (int i = 0; i < awardArray.Length; ++i)
                {
                    //左の表示情報なら
                    if (awardArray[i].show_top == NightCupAwardData.SHOW_TOP.LEFT)
                    {
                        //左の表示がなければ
                        if ((torp_bit & 1) == 0)
                        { 
                            // The clip camera is moved before the award is built.
                            m_clipCamera.UpdateSetting(new GuiCameraClipController.CenterPosition(-46f, -298f, 599f));
                            m_clipCamera.setUpdateSetting(true);

                            //表示させるための情報
                            setupAward(awardArray[i].item_id, awardArray[i].footballer_id);

							torp_bit |= 1;
                        }
                    }
                }

				//左表示がなければ
				if ((torp_bit & 1) == 0)
				{
					// With no LEFT award in the list, setupAward(0, 0) clears both forms.
					setupAward(0, 0);
				}
            }
        }
    }

    /// <summary>
    /// アイテム情報と選手情報のセット
    /// </summary>
    /// <param name="in_itemId">アイテムID</param>
    /// <param name="in_footballerId">選手ID</param>
    private void setupAward(int in_itemId, int in_footballerId)
    {
        //アイテム情報(index=0)
        if (in_itemId != 0)
        {
            // An item award removes the avatar, its clip camera, the name label and the position
            // image and hides all seven stars; this runs only while the avatar still exists.
            if (m_avatar_Award != null)
            {
                Destroy(m_avatar_Award.gameObject);
                m_avatar_Award = null;
                Destroy(m_clipCamera.gameObject);
                m_clipCamera = null;
                Destroy(m_labelName.gameObject);
                m_labelName = null;
                Destroy(m_imagePosition.gameObject);
                m_imagePosition = null;
                //星の非表示
                for (sbyte i = 0; i < 7; ++i)
                {
                    if (posStar[i].activeSelf)
                    {
                        posStar[i].SetActive(false);
                    }
                    
                }
            }
            //アイテム情報の取得
            ItemData itemInfo = ItemDataManager.Get(in_itemId);
            // A missing item record leaves the image as it was.
            if (itemInfo != null)
            {
                {
                    //表示
                    m_imageAward.renderer.material.mainTexture = itemInfo.LoadIcon();
                    m_imageAward.SetActive(true);
                }
            }
        }
        else if (in_footballerId != 0)//(index=1)
        {
            // A footballer award removes only the item image; the avatar, camera, label and stars
            // are reused.
            if (m_imageAward != null)
            {
                GameObject.Destroy(m_imageAward);
                m_imageAward = null;
            }
            //選手情報の取得
            UserData userData = GameStateManager.UserData.Value;

            PcFootballerData footInfo = PcFootballerDataManager.Get(in_footballerId);

            if (footInfo != null && userData != null)
            {
                //ユニホーム情報
                UniformAvatarInfomation unform;
                //テクスチャ情報
                Texture[] textureBody = null;

                //ポジションキーパーかフィールドキーパーか紐解き
                if (footInfo.position_id != FootballerPositionType.GK)
                {
                    // Goalkeepers get the keeper uniform and body textures; every other position
                    // gets the field ones.
                    unform = userData.field_uniform;
                    textureBody = GameStateManager.Instance.GetFeildPlayerBodyTexture();
                }
                else
                {
                    unform = userData.keeper_uniform;
                    textureBody = GameStateManager.Instance.GetGoalKeeperBodyTexture();
                }


                // The person data goes in first, then the uniform and textures, before Generate
                // builds the model and the select animation plays.
                m_avatar_Award.Infomation.SetInfomation(footInfo.person);
                m_avatar_Award.Infomation.SetInfomation(unform, textureBody);
                m_avatar_Award.Generate();
                m_avatar_Award.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
                //名前変更
                m_labelName.Text = footInfo.name;

                //位置調整
                if (m_clipCamera != null)
                {
                    // An orthographic size of 45 with a depth-only clear draws the avatar over
                    // what is already on screen.
                    m_clipCamera.camera.orthographicSize = 45f;
                    m_clipCamera.camera.clearFlags = CameraClearFlags.Depth;
                    
                }

                //星の表示
                int star = footInfo.rarity_id;
                // posStar needs at least seven entries; stars below rarity_id are shown, so rarity
                // 3 lights stars 0 to 2 and hides 3 to 6.
                for (sbyte i = 0; i < 7; ++i)
                {
                    if ( i < star)
                    {
                        posStar[i].SetActive(true);
                    }
                    else
                    {
                        posStar[i].SetActive(false);
                    }

                }

            }
        }else
        {
            // With neither id set, the avatar, clip camera and item image are destroyed and the
            // stars hidden; the name label and position image are left in place.
            if (m_avatar_Award != null)
            {
                GameObject.Destroy(m_avatar_Award.gameObject);
                m_avatar_Award = null;
                GameObject.Destroy(m_clipCamera.gameObject);
                m_clipCamera = null;

                //星の非表示
                for (sbyte i = 0; i < 7; ++i)
                {
                    if (posStar[i].activeSelf)
                    {
                        posStar[i].SetActive(false);
                    }
                }
            }

            if (m_imageAward != null)
            {
                GameObject.Destroy(m_imageAward);
                m_imageAward = null;
            }
        }
    }

    /// <summary>
    /// 変更の為の初期処理の受け取り
    /// </summary>
    /// <param name="in_cupNumber">ナイトカップの番号</param>
    public void startChange(int in_cupNumber)
    {
        // Award data is loaded on every call, before any lookup.
        NightCupAwardDataManager.Instance.Load();

        // Only the first accepted positive cup number is kept, and once m_cupNumber is set later
        // positive numbers are ignored. If no award has a non-zero show_top, m_cupNumber stays 0,
        // setData(0) changes nothing and a later call can try again.
        if (in_cupNumber > 0 && m_cupNumber == 0)
        {
            //左表示ができるかどうか
            bool istest = false;
            nigntSchedule =
                NightCupScheduleDataManager.GetData(in_cupNumber, 0);

            if (nigntSchedule!=null)
            {
                NightCupAwardData[] aws = NightCupAwardDataManager.GetAwards(nigntSchedule.id, 1);
                for (short i = 0; i < aws.Length; ++i)
                {
                    if ((int)aws[i].show_top != 0)
                    {
                        istest = true;
                        break;
                    }
                }
            }

            if (istest)
            {
                m_cupNumber = in_cupNumber;
                setData(m_cupNumber);

            }
            else
            {
                setData(0);
            }
        }
        else if (in_cupNumber == 0)
        {
            setData(in_cupNumber);

        }
    }
}
