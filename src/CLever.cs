/*
 * Drives a pull-lever that starts the skill slot roulette. A drag slides the lever down, squashes
 * the bar, hides the prompt arrow and text, and fires the main GUI start effect. When that tween
 * completes, CompleteHandler(false) tweens everything back and arms the FixedUpdate countdown.
 * When the return tween completes, CompleteHandler(true) starts the roulette, and the countdown
 * later stops it.
 */
using UnityEngine;

public class CLever : MonoBehaviour
{
    public Camera m_guiCamera;
    public LabelButton m_LeverButton;
    public GameObject m_BarObj;
    public SkillSlotCamera m_skillSlot;
    public iTween.EaseType m_easeType = iTween.EaseType.easeInOutCubic;
    /// <summary>
    /// Number of FixedUpdate steps from arming the countdown to stopping the roulette; the wall
    /// time depends on the project's fixed timestep.
    /// </summary>
    public int m_finishCounter = 150;
    public float m_fLeverSpeed = 0.5f;
    public CObjectAnimation m_arrowDown;
    public CObjectAnimation m_stringTextureHiku;
    public CMainSlotGUI m_mainSlotGUI;

    private bool m_isAnimationEnd;
    private int m_counter;
    private float m_defaultPosY = 198f;
    private bool m_start = false;

    void Start()
    {
        // Replaces the field default with the button's real resting height, which the return tween
        // in CompleteHandler goes back to.
        m_defaultPosY = m_LeverButton.transform.position.y;
        m_arrowDown.callAlphaLoopAnimation( 1f, iTween.LoopType.loop );
        m_stringTextureHiku.callAlphaLoopAnimation( 1f, iTween.LoopType.loop );
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        if ( m_start )
        {
            m_counter++;
            if ( m_counter >= m_finishCounter )
            {
                DebugTool.Log( "<color=red>stopRoulette</color>" );
                m_skillSlot.stopRoulette();
                m_counter = 0;
                m_start = false;
            }
        }
    }

    /// <summary>
    /// Runs twice per pull, first with false from the downward tween and then with true from the
    /// return tween; the argument is the value captured when that tween's hash was built.
    /// </summary>
    public void CompleteHandler( bool in_isAnimationEnd )
    {
        DebugTool.Log( "CompleteHandler" );
        if ( !in_isAnimationEnd )
        {
            m_isAnimationEnd = true;
            iTween.MoveTo( m_LeverButton.gameObject, iTween.Hash(
                "y", m_defaultPosY,
                "time", m_fLeverSpeed,
                "oncomplete", "CompleteHandler",
                "oncompletetarget", gameObject,
                "onCompleteparams", m_isAnimationEnd,
                "easetype", m_easeType )
            );
            iTween.MoveTo( m_BarObj, iTween.Hash(
                "x", -39,
                "y", -26,
                "time", m_fLeverSpeed,
                "easetype", m_easeType )
            );
            iTween.ScaleTo( m_BarObj, iTween.Hash(
                "y", 1f,
                "time", m_fLeverSpeed,
                "easetype", m_easeType )
            );
            // Arms the countdown as the return tween begins, so OnDrag is ignored until
            // FixedUpdate stops the roulette.
            m_start = true;
        }
        else
        {
            DebugTool.Log( "<color=yellow>animationEnd</color>" );
            m_skillSlot.startRoulette();
        }
    }

    public void OnDrag()
    {
        if ( m_start )
        {
            return;
        }

        DebugTool.Log( "Drag" );
        // Captured as false in the completion parameter below, so the first CompleteHandler call
        // takes the return branch.
        m_isAnimationEnd = false;
        iTween.MoveTo( m_LeverButton.gameObject, iTween.Hash(
            "y", 50,
            "time", m_fLeverSpeed,
            "oncomplete", "CompleteHandler",
            "oncompletetarget", gameObject,
            "onCompleteparams", m_isAnimationEnd,
            "easetype", m_easeType )
        );
        iTween.MoveTo( m_BarObj, iTween.Hash(
            "x", -45,
            "y", -60,
            "time", m_fLeverSpeed,
            "easetype", m_easeType )
        );
        iTween.ScaleTo( m_BarObj, iTween.Hash(
            "y", 0.58f,
            "time", m_fLeverSpeed,
            "easetype", m_easeType )
        );
            
        m_arrowDown.gameObject.SetActive( false );
        m_stringTextureHiku.gameObject.SetActive( false );

        m_mainSlotGUI.callRouletteStartEffect();
    }
}
