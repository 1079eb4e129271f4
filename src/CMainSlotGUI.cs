/*
 * Plays the main slot screen's effects and shows the captain figure. Start picks schedule data and
 * builds either a 3D captain avatar or a 2D captain object. callRouletteStartEffect starts the
 * red, lamp and blue animations and launches the first of four looping blue effect groups, and
 * Update then starts the other three at intervals of m_maxCount frames. Tween callbacks drive the
 * rest: effectCount retires a group after repeated calls, scaleCheck starts the fade and hides the
 * groups once the blue effect grows past 3.5, and CompleteHandlerMainFinish resets the lamps and
 * opens the screen mask for input.
 */
using System;
using UnityEngine;

[Serializable]
public class CAnimationSpeed
{
    public float m_delay;
    public float m_speed;
}

public class CMainSlotGUI : MonoBehaviour {
    public CObjectAnimation m_cBlueEffectObj;
    public CObjectAnimation m_cBlueFrameObj;
    public CObjectAnimation m_cBlueLampObj;
    public CObjectAnimation m_cGreenLampObj;
    public CObjectAnimation m_cRedLampLeftObj;
    public CObjectAnimation m_cRedLampRightObj;
    public CObjectAnimation m_cRedEffect1Obj;
    public CObjectAnimation m_cRedEffect1_WhiteObj;
    public CObjectAnimation m_cRedEffect2Obj;
    public CObjectAnimation[] m_cBlueEffectGroup;
    public SlotFade  m_fade;
    public CResultSlotGUI m_cResultSlotGUI;
    public CAnimationSpeed[] m_fBlueEffectGroup;
    public CAnimationSpeed m_fBlueEffect;
    public CAnimationSpeed m_fBlueEffectScale;
    public CAnimationSpeed m_fBlueFrame;
    public CAnimationSpeed m_fRedEffect1;
    public CAnimationSpeed m_fRedEffectWhite1;
    public CAnimationSpeed m_fRedEffect2;
    public CAnimationSpeed m_fRedLampLeft;
    public CAnimationSpeed m_fRedLampRight;
    public CAnimationSpeed m_cGreenLamp;
    public CAnimationSpeed m_cBlueLamp;
    public Label m_captainLabel;
    public PlayerAvatar.AvatarController avatar_Award;
    public GameObject m_2dCaptianPrafab;
    GameObject m_2dCaptianObject;
    public GameObject m_screenMask;
	
	/// <summary>
	/// Frames between starting successive blue effect groups; because m_count is an sbyte, a value
	/// above 127 is never reached.
	/// </summary>
	public int m_maxCount = 10;

    /// <summary>
    /// Per-group started flags and callback counts, sized to four in Start, so m_cBlueEffectGroup
    /// and m_fBlueEffectGroup need at least four entries.
    /// </summary>
    private bool[] m_isblueEffectGroupOn;
    private int[] m_blueEffectGroupCount;
    /// <summary>
    /// Frame counter within the current slot and index of the blue effect group that slot belongs
    /// to, advanced by Update.
    /// </summary>
    private sbyte m_count = 0;
    private sbyte m_index = 0;
    private bool m_isStartFlg = false;
    private bool m_isFadeStart = false;

	void OnDestroy()
	{
		DebugTool.Log( "<color=lime> SkillSlotMainGUI Destory </color>" );
		m_isblueEffectGroupOn = null;
		m_blueEffectGroupCount = null;
	}
	
    void Start()
    {
        m_isblueEffectGroupOn = new bool[4];
        m_blueEffectGroupCount = new int[4];
        for ( sbyte i = 0; i < 4; ++i )
        {
            m_isblueEffectGroupOn[i] = false;
            m_blueEffectGroupCount[i] = 0;
        }

        // The screen mask takes no taps until CompleteHandlerMainFinish enables both components
        // again.
        m_screenMask.GetComponent<LabelButton>().enabled = false;
        m_screenMask.GetComponent<BoxCollider>().enabled = false;
        LegendInfo legendinfo = GameStateManager.LegendInfo.Value;
        LegendScheduleData scheduleData = null;
        // The previous schedule is used only if one of its circle results has sloat_flag 1;
        // otherwise the current schedule is used, and with neither, createAvator gets null and
        // only logs a warning.
        if ( legendinfo.previous_legend_schedule_id != 0 && legendinfo.previous_legend_circle_result != null )
        {
            for ( int i = 1; i < legendinfo.previous_legend_circle_result.Count + 1; ++i )
            {
                if ( legendinfo.previous_legend_circle_result[ i ].sloat_flag == 1 )
                {
                    scheduleData = LegendScheduleDataManager.GetData( legendinfo.previous_legend_schedule_id );
                    break;
                }
            }
        }
        if ( scheduleData == null && legendinfo.legend_schedule_id != 0 )
        {
            scheduleData = LegendScheduleDataManager.GetData( legendinfo.legend_schedule_id );
        }
        createAvator( scheduleData );
    }

    void Update()
    {
        if ( m_isStartFlg )
        {
            // A group starts only on the first frame of its slot and only once; after all four are
            // on, the index keeps cycling but nothing restarts. With m_maxCount 10, group 0 starts
            // in callRouletteStartEffect and groups 1, 2 and 3 follow about 10, 20 and 30 frames
            // later.
            if ( m_count == 0 && m_isblueEffectGroupOn[m_index] == false )
            {

                m_cBlueEffectGroup[m_index].callITweenPathMoveTo( gameObject, "effectCount", m_index, "BlueEffectGroupPath", m_fBlueEffectGroup[m_index].m_speed, m_fBlueEffectGroup[m_index].m_delay, iTween.LoopType.loop, iTween.EaseType.linear );
                m_isblueEffectGroupOn[m_index] = true;
            }
            ++m_count;


			if ( m_count >= m_maxCount)
            {
                m_count = 0;
                ++m_index;
                if (m_index >= 4)
                {
                    m_index = 0;
                }
            }
        }
    }

    public void callRouletteStartEffect()
    {
        // Red effect 1 reports back through CompleteHandler, which runs its second phase.
        m_cRedEffect1Obj.callAlphaAndColorAnimationStart( gameObject, "CompleteHandler", EUSE_COLOR.ALPHA, m_fRedEffect1.m_speed, m_fRedEffect1.m_delay );
        m_cRedEffect2Obj.callAlphaAnimationStart( 1f, m_fRedEffect2.m_speed, m_fRedEffect2.m_delay );

        m_cRedLampLeftObj.callAlphaAnimationStart( 1f, m_fRedLampLeft.m_speed, m_fRedLampLeft.m_delay );
        m_cRedLampRightObj.callAlphaAnimationStart( 1f, m_fRedLampRight.m_speed, m_fRedLampRight.m_delay );
        m_cGreenLampObj.callAlphaAnimationStart( 1f, m_cGreenLamp.m_speed, m_cGreenLamp.m_delay );
        m_cBlueLampObj.callAlphaAnimationStart( 1f, m_cBlueLamp.m_speed, m_cBlueLamp.m_delay );
        m_cBlueFrameObj.callAlphaAndColorAnimationStart( EUSE_COLOR.ALPHA, m_fBlueFrame.m_speed, 0.0f );
        m_cBlueEffectObj.callAlphaAndColorAnimationStart( EUSE_COLOR.ALPHA, m_fBlueEffect.m_speed, 0.0f );
        m_cBlueEffectObj.callScaleAnimationStart( gameObject, 8f, m_fBlueEffectScale.m_speed, 0.0f );
        m_isStartFlg = true;
        // Counting this call as the slot's first frame, together with the flag set below, keeps
        // Update from starting group 0 a second time.
        ++m_count;
        m_cBlueEffectGroup[m_index].callITweenPathMoveTo( gameObject, "effectCount", m_index, "BlueEffectGroupPath", m_fBlueEffectGroup[m_index].m_speed, m_fBlueEffectGroup[m_index].m_delay, iTween.LoopType.loop, iTween.EaseType.linear );
        m_isblueEffectGroupOn[m_index] = true;
    }

    /// <summary>
    /// Second phase of red effect 1: it fades from mid grey while the white overlay fades in, each
    /// with its own speed and delay pair.
    /// </summary>
    void CompleteHandler()
    {
        DebugTool.Log( "<color=lime>" + gameObject.name + "</color>" );
        m_cRedEffect1Obj.callAlphaAndColorAnimationStart( new Color( 0.5f, 0.5f, 0.5f, 0.0f ), EUSE_COLOR.ALPHA, m_fRedEffect1.m_speed, m_fRedEffect1.m_delay );
        m_cRedEffect1_WhiteObj.callAlphaAndColorAnimationStart( Color.white, EUSE_COLOR.ALPHA, m_fRedEffectWhite1.m_speed, m_fRedEffectWhite1.m_delay );
    }

    /// <summary>
    /// Sets the lamps and blue effect to zero alpha, stops the blue effect tween, resets the fade
    /// material and opens the screen mask that Start disabled.
    /// </summary>
    public void CompleteHandlerMainFinish()
    {
        m_cResultSlotGUI.callOnMaskActive();
        m_cBlueLampObj.resetColor( EUSE_COLOR.ALPHA, 0 );
        m_cGreenLampObj.resetColor( EUSE_COLOR.ALPHA, 0 );
        m_cRedLampLeftObj.resetColor( EUSE_COLOR.ALPHA, 0 );
        m_cRedLampRightObj.resetColor( EUSE_COLOR.ALPHA, 0 );
        iTween.Stop( m_cBlueEffectObj.gameObject );
        m_cBlueEffectObj.resetColor( EUSE_COLOR.ALPHA, 0 );
        m_fade.materialReset();
        m_screenMask.GetComponent<LabelButton>().enabled = true;
        m_screenMask.GetComponent<BoxCollider>().enabled = true;
    }

    void scaleCheck( float in_value )
    {
        // m_isFadeStart makes this run once, the first time the blue effect's x scale reaches 3.5
        // during its scale tween toward 8; all four groups are stopped and hidden then.
        if ( m_cBlueEffectObj.transform.localScale.x >= 3.5f && m_isFadeStart == false )
        {
            m_isFadeStart = true;
            m_fade.callFadeStart( gameObject );
            for ( sbyte i = 0; i < 4; ++i )
            {
                m_cBlueEffectGroup[i].resetColor( EUSE_COLOR.ALPHA, 0f );
                iTween.Stop( m_cBlueEffectGroup[i].gameObject );
            }
        }

    }

    void effectCount( int in_index )
    {
        // Each call for a group adds one to its count until it reaches 8, so the ninth call stops
        // and hides the group, as does every later call.
        if ( m_blueEffectGroupCount[in_index] >= 8 )
        {
            iTween.Stop( m_cBlueEffectGroup[in_index].gameObject );
            m_cBlueEffectGroup[in_index].resetColor( EUSE_COLOR.ALPHA, 0f );
        }
        else
        {
            ++m_blueEffectGroupCount[in_index];
        }
    }
    void createAvator( LegendScheduleData in_scheduleData )
    {

        if ( in_scheduleData == null )
        {
            DebugTool.LogWarning( "Non Schedule Data" );
            return;
        }
        // manager_flg 0 shows the captain footballer as a 3D avatar, in the keeper uniform for a
        // goalkeeper and the field uniform otherwise; any other value shows the 2D prefab labelled
        // with the manager name.
        if ( in_scheduleData.manager_flg == 0 )
        {
            PcFootballerData captain_pcfootball = PcFootballerDataManager.Get( in_scheduleData.captain_id );
                
            UniformAvatarInfomation field_uniform = ( captain_pcfootball.position_id != FootballerPositionType.GK ) ?
                in_scheduleData.field_uniform :
                in_scheduleData.keeper_uniform;
            m_captainLabel.Text = String.Format(
                LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"),
                captain_pcfootball.name
            ); 
            avatar_Award.Infomation.SetInfomation( captain_pcfootball.person);
            avatar_Award.Infomation.SetInfomation(field_uniform, null);
            avatar_Award.Generate();
            avatar_Award.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);

        }else
        {
            m_2dCaptianObject = Instantiate( m_2dCaptianPrafab ) as GameObject;
            if ( m_2dCaptianObject == null )
            {
                DebugTool.LogError("Create Miss 2d Captain");
            }
            
            m_captainLabel.Text = String.Format(
                LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"),
                in_scheduleData.manager_name
            );

            // Parented under this GUI so the local position and scale below are relative to it.
            m_2dCaptianObject.transform.parent = transform;
            m_2dCaptianObject.transform.localPosition = new Vector3( -419, -130, -130 );
            m_2dCaptianObject.transform.localScale = new Vector3( 278, 388, 1 );
            m_2dCaptianObject.layer = LayerMask.NameToLayer( "GUI-Standard" );
        }
    }
}
