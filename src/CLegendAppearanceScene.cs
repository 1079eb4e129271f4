/*
 * Plays a one-time legend-mission intro: a chain of iTween and CObjectAnimation tweens opens the
 * masks and windows, shows the captain (a 3D avatar or a 2D prefab), then scales in the title
 * texts. Each step hands a method name and this object to the next tween, so control passes from
 * starteEngineRotation through fadeOpen, startFirstRotation, startRotation, engine2Rotation,
 * windowOpen, scaleingStringTexture and nextMissionString to scaleEnd. createLegendPlayerModel
 * must be called before the chain reaches startRotation, because that step reads the stored
 * schedule data without a null check. DestroyObj has effect only after scaleEnd has set the end
 * flag; it then runs the stored callback and destroys this object.
 */
using UnityEngine;
using DataBase;
using System;


public class CLegendAppearanceScene : MonoBehaviour
{
    // オーバーライドメソッドのデリゲート宣言
    public delegate void _callBack(int in_index, LegendScheduleData in_scheduleData = null);


    /// <summary>
    /// Title text that is activated and scaled in by scaleingStringTexture; its shrinking world
    /// scale triggers the mission text.
    /// </summary>
    public CObjectAnimation m_legendStringText;
    /// <summary>
    /// Mission text, shown once the title text has shrunk to a world scale of 1.5 or less.
    /// </summary>
    public CObjectAnimation m_missionStringText;
    /// <summary>
    /// 下部窓オブジェクト
    /// </summary>
    public CObjectAnimation m_windowBellow;
    /// <summary>
    /// 上部窓オブジェクト
    /// </summary>
    public CObjectAnimation m_windowTop;
    /// <summary>
    /// エンジン１番オブジェクト
    /// </summary>
    public CObjectAnimation m_engine1;
    /// <summary>
    /// エンジン２番左オブジェクト
    /// </summary>
    public CObjectAnimation m_engine2Left;
    /// <summary>
    /// エンジン２番右オブジェクト
    /// </summary>
    public CObjectAnimation m_engine2Right;
   
    public Light m_modelLight;
    /// <summary>
    ///窓枠
    /// </summary>
    public GameObject m_windowClose;
    /// <summary>
    /// 窓枠の窓
    /// </summary>
    public GameObject m_windowOpen;
    public GameObject m_windowMissionMessage;
    [SerializeField]
    public PackedSprite m_bg;

    /// <summary>
    /// 枠
    /// </summary>
    public GameObject m_windowBorder;
  
   
    /// <summary>
    /// 選手のアバターの親
    /// </summary>
    public GameObject m_playerAvatorParent;

    public GameObject m_2dCaptianPrafab;
    /// <summary>
    /// Canvasで作ったキャプテン
    /// </summary>
    private GameObject m_2dCaptianObject;

    /// <summary>
    /// 選手の名前を表示
    /// </summary>
    public Label m_legendPlayerLabel;

    /// <summary>
    /// Avatar used when the schedule's manager_flg is 0; fadeOpen activates it before startRotation
    /// generates its model.
    /// </summary>
    public PlayerAvatar.AvatarController m_legendPlayer;

    /// <summary>
    /// Latches nextMissionString so the mission text starts only once per instance, even though the
    /// update callback keeps firing.
    /// </summary>
    private bool m_isCheck;

    /// <summary>
    /// Set by starteEngineRotation, which overwrites it on every call, including with null.
    /// </summary>
    public _callBack m_callBack;

    /// <summary>
    /// 半透明を閉じるマスク
    /// </summary>
    public GameObject m_MaskUpObj;

    /// <summary>
    /// 半透明を閉じるマスク
    /// </summary>
    public GameObject m_MaskDownObj;
    
    /// <summary>
    /// Written by createLegendPlayerModel and read by startRotation, which decides there between
    /// the avatar path and the 2D prefab path.
    /// </summary>
    private LegendScheduleData m_legendScheduleData;

    /// <summary>
    /// Stays false until scaleEnd runs; DestroyObj does nothing while it is false.
    /// </summary>
    private bool m_isEffectEnd;

    // Use this for initialization
    void Awake()
    {
      
    }
    void Start()
    {

    }

    /// <summary>
    ///ライトのオンとオフ
    /// </summary>
    /// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
    public void changeLightActive(bool in_isActive)
    {
        m_modelLight.gameObject.SetActive(in_isActive);

    }

   

	// Update is called once per frame
	void Update ()
    {
        // Releasing the D key restarts the entrance sequence with no callback, so a later
        // DestroyObj will skip the callback.
        if (Input.GetKeyUp(KeyCode.D))
        
        // 入り口回転
        starteEngineRotation();


	}

    /// <summary>
    /// Only stores the data; the model itself is built later in startRotation.
    /// </summary>
    public void createLegendPlayerModel(LegendScheduleData in_legendScheduleData)
    {
        m_legendScheduleData = in_legendScheduleData;

    }



    #region 入り口の回転

    public void starteEngineRotation(_callBack in_callBack = null)
    {
      

        // Stored before the tweens start so that DestroyObj can find it at the end of the chain.
        m_callBack = in_callBack; 

        // 半透明マスクの上を回転
        iTween.MoveTo(m_MaskUpObj, 
            iTween.Hash("y", 160f, 
                        "time", 0.8f,
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "oncomplete", "fadeOpen",
                        "oncompletetarget",gameObject));
       
        // 半透明マスクを下回転
        iTween.MoveTo(m_MaskDownObj, 
            iTween.Hash("y", -160f,
                        "time", 0.8f, 
                        "easetype", iTween.EaseType.easeInOutQuad));
        
    }

   
    #endregion

    #region   全体を表示開始

    /// <summary>
    /// 窓の全開
    /// </summary>
    public void fadeOpen()
    {

        // 入り口の窓
        m_bg.gameObject.SetActive(true);
        // 枠
        m_windowBorder.SetActive(true);

        m_windowTop.gameObject.SetActive(true);
        m_windowBellow.gameObject.SetActive(true);

        m_legendPlayer.gameObject.SetActive(true);
        m_playerAvatorParent.SetActive(true);

        // The 0.6 s delay lets the newly activated windows show before the masks slide to ±480 and
        // startFirstRotation is called.
        iTween.MoveTo(m_MaskUpObj, 
            iTween.Hash("y", 480f,
                        "time", 0.8f,
                        "delay", 0.6f, 
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "oncomplete", "startFirstRotation",
                        "oncompletetarget",gameObject));

        iTween.MoveTo(m_MaskDownObj, 
            iTween.Hash("y", -480f,
                        "time", 0.8f,
                        "delay", 0.6f, 
                        "easetype", iTween.EaseType.easeInOutQuad));
    }


    /// <summary>
    /// The upper window names startRotation as its next step; the lower window moves to -158 with
    /// no follow-up, so it does not drive the chain.
    /// </summary>
    public void startFirstRotation()
    {
        // 上部窓０から１６０に移動
        m_windowTop.callPositionMoveTo(this.gameObject, "startRotation", 160f, EUSE_POSITION.POS_Y, 0f, 0f,
            iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
        // 下部窓０から-１６０に移動
        m_windowBellow.callPositionMoveTo(-158f, EUSE_POSITION.POS_Y, 0f, 0f, iTween.LoopType.none, iTween.EaseType.easeInOutQuad);



    }
    public void startRotation()
    {
        // A manager_flg of 0 builds a 3D avatar of the captain; any other value shows the 2D
        // captain prefab with the manager name.
        if (m_legendScheduleData.manager_flg == 0)
        {
            // 主人公データを取得
            var userData = GameStateManager.UserData.Value;

            // If no footballer has this captain_id, or no user data is loaded, no model is built
            // and the label keeps its previous text, but the engine rotation below still runs.
            PcFootballerData legendData = PcFootballerDataManager.Get(m_legendScheduleData.captain_id);

            if (legendData != null && userData != null)
            {
                // Goalkeepers wear the keeper uniform and every other position wears the field
                // uniform.
                UniformAvatarInfomation aiAvatarInfo = legendData.position_id != FootballerPositionType.GK ? m_legendScheduleData.field_uniform : m_legendScheduleData.keeper_uniform;

                // 選手のモデルをつける
                m_legendPlayer.Infomation.SetInfomation(legendData.person);
                // The person data is applied first and the uniform second, and only then is
                // Generate called.
                m_legendPlayer.Infomation.SetInfomation(aiAvatarInfo, null);
                m_legendPlayer.Generate();
                // アニメーション表示
                m_legendPlayer.PlayAnimation(PlayerAvatar.AnimationId.C_Select, UnityEngine.PlayMode.StopSameLayer);

                // 表示所得
                m_legendPlayerLabel.Text = String.Format(LegendTextDataManager.Change("LEGEND_MISSION_START_NAME"), legendData.name);
                

            }
         }
         else
         {
            // オブジェクトの生成
            m_2dCaptianObject = Instantiate(m_2dCaptianPrafab) as GameObject;

           
            if (m_2dCaptianObject == null)
               DebugTool.LogError("Create Miss 2d Captain");

            // Parented under this object so that it is placed in local space with the fixed offset
            // and scale below.
            m_2dCaptianObject.transform.parent = this.transform;
            m_2dCaptianObject.transform.localPosition = new Vector3(-21.0f, -20.0f, -145.0f);
            m_2dCaptianObject.transform.localScale = new Vector3(430f, 600f, 1f);
            m_2dCaptianObject.layer = LayerMask.NameToLayer("GUI-Dialog");

            // 表示所得
            m_legendPlayerLabel.Text = String.Format(LegendTextDataManager.Change("LEGEND_MISSION_START_NAME"), m_legendScheduleData.manager_name);

          



         }


        // 上部の回転
        // ドリルの回転
        m_engine1.callRotationAnim(this.gameObject, "engine2Rotation", 120f, EUSE_POSITION.POS_Z, 0.8f, 0f,
            iTween.LoopType.none, iTween.EaseType.easeInOutQuad);

    }
    #endregion


    #region 入り口を扉に変換する

    /// <summary>
    /// 二つの回転するドリルと窓枠が出現。
    /// </summary>
    public void engine2Rotation()
    {
       
        // 窓枠が消える
        m_windowClose.SetActive(false);
        // 窓が見える
        m_windowOpen.SetActive(true);
        // ドリルの窓が左に移動
        m_engine2Left.callRotationAnim(this.gameObject, "windowOpen", -180, EUSE_POSITION.POS_Z, 0.8f, 0f, 
            iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
        // The right half turns the opposite way to the left half, with no follow-up; only the left
        // half continues to windowOpen.
        m_engine2Right.callRotationAnim(180, EUSE_POSITION.POS_Z, 0.8f, 0f, iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
    }
    /// <summary>
    /// すんなり入る回転を元に回す
    /// </summary>
    public void engine2RotationReverse()
    {
        // ドリルの窓が左に移動
        m_engine2Left.callRotationAnim(this.gameObject, "windowOpen", 0, EUSE_POSITION.POS_Z, 0.8f, 0f, 
            iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
        // Turns both halves back to 0 but still names windowOpen as the next step, like the
        // forward rotation.
        m_engine2Right.callRotationAnim(0, EUSE_POSITION.POS_Z, 0.8f, 0f, iTween.LoopType.none, iTween.EaseType.easeInOutQuad);

    }
    
    /// <summary>
    /// 上部と下部窓が扉の形になる動くする
    /// </summary>
    public  void windowOpen()
    {
        // 上部窓１６０から７００に移動
        m_windowTop.callPositionMoveTo(this.gameObject,"scaleingStringTexture",  700f, EUSE_POSITION.POS_Y, 1f, 0f, 
            iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
        // 下部窓-１６０から-４８０に移動
        m_windowBellow.callPositionMoveTo(-480, EUSE_POSITION.POS_Y, 1f, 0f, iTween.LoopType.none, iTween.EaseType.easeInOutQuad);
    }
    #endregion

    /// <summary>
    /// 主人公名を出現後に拡縮する
    /// </summary>
    public void scaleingStringTexture()
    {
        m_legendStringText.gameObject.SetActive(true);

        // Uses the update variant, so nextMissionString is called repeatedly with a float while
        // the spring scale plays.
        m_legendStringText.callScaleAnimationStartUpdate(this.gameObject, "nextMissionString", 1.25f, 2f, 0f, iTween.EaseType.spring);
    }

    /// <summary>
    /// ホールド画面を開始する
    /// </summary>
    public void nextMissionString(float in_value)
    {
        // 最初の表示が大きいのでLossyScaleを使う
        if (m_legendStringText.transform.lossyScale.x <= 1.5f && !m_isCheck)
        {
            // Reached at most once, because m_isCheck is set on the next line and never cleared in
            // this class.
            DebugTool.Log("<color=lime>" + m_legendStringText.transform.lossyScale.ToString() + "</color>");
            m_isCheck = true;
            m_missionStringText.gameObject.SetActive(true);
          
            // The mission text's animation ends in scaleEnd, which marks the whole effect as
            // finished.
            m_missionStringText.callScaleAnimationStart(this.gameObject, "scaleEnd", 1.25f, 2f, 0f, iTween.EaseType.spring);
            m_windowMissionMessage.gameObject.SetActive(true);
        }
    }
    public void scaleEnd()
    {
        // ここでエフェクト終了

        // 終了フラグを初期化
        m_isEffectEnd = true;

        DebugTool.Log("animation End");
    }

    /// <summary>
    /// このエフェクを終了させる
    /// </summary>
    public void DestroyObj()
    {
        // Calls made before scaleEnd neither destroy the object nor run the callback.
        if (m_isEffectEnd)
        {
            // 次の画面を表示
            if (m_callBack != null)
            {
                // The schedule passed back comes from the current legend info, not from the data
                // given to createLegendPlayerModel.
                LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
                if (legendInfo == null)
                {
                    DebugTool.LogError("Null Legend Info");
                }

                LegendScheduleData scheduleData =　LegendScheduleDataManager.GetData(legendInfo.legend_schedule_id);

                m_callBack(0, scheduleData);
            }

            // The object is destroyed even when no callback was registered.
            Destroy(gameObject);
        }
    }
}
