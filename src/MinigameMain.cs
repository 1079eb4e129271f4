/*
 * Runs a timed tap-the-ball minigame as a Unity frame loop. Each Update dispatches on m_nMode, and
 * ChangeModeProc then commits any mode requested through ChangeMode. Static properties hold
 * session data set before the scene loads, such as the transaction id, player, level and training
 * data. Main mode runs a countdown, then play, where StartBall launches balls and BallProc moves
 * them, judges taps and scores them, then a finish screen. Send-data mode turns the score into
 * experience and saves it, and the reply updates cached user and footballer data and fills
 * gameresult. End mode hands gameresult on and loads the SelfTraining scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// ミニゲームメイン.
/// </summary>
//====================================================
// class MinigameMain
//====================================================
public class MinigameMain : MonoBehaviour
{

	/////////////////////////////////////////////////////////////////////////////////////////////
    // 定数、列挙や構造体など
    // Data
    /////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 状態管理
    /// </summary>
    private const int MODE_NONE					= -1;
    /// <summary>
    /// Values for m_nMode and m_nNextMode, used by MiniGameMainProc. A requested mode only takes
    /// effect at the end of the frame that asked for it.
    /// </summary>
    private const int MODE_INIT_DATA			= 0;
    private const int MODE_PREPARE				= 1;
    private const int MODE_MAIN					= 2;
    private const int MODE_RESULT				= 3;
    private const int MODE_SEND_DATA			= 4;
    private const int MODE_END					= 5;

    /// <summary>
    /// Per-slot values in m_nBallState. NONE marks a free slot that StartBall may fill. BALL and
    /// OJAMA balls are flying and can be tapped. HIT and MISS balls are already judged and only fly
    /// out until BallProc frees the slot.
    /// </summary>
    private const int BALL_ST_NONE				= -1;
    private const int BALL_ST_BALL				= 0;
    private const int BALL_ST_OJAMA				= 1;
    private const int BALL_ST_HIT				= 2;
    private const int BALL_ST_MISS				= 3;

    /// <summary>
    /// Length in seconds of the window over which CheckFps counts frames before it restarts the
    /// count.
    /// </summary>
    private const float s_fINTERVAL = 0.5f;									// 送信間隔

    CallbackSendAfter callbackSendAfter;

    /// <summary>
    /// These static send parameters outlive the scene and are shared by every instance of the
    /// component.
    /// </summary>
    static MessageMiniGameTransactionState.SendParameter sendParameterTransaction;
    public static MessageMiniGameTransactionState.SendParameter SendParameterTransaction
    {
        set
        {
            sendParameterTransaction = value;
        }
        get
        {
            return sendParameterTransaction;
        }
    }

    public static MessageMiniGameStartState.SendParameter sendParameterStart;
    public static MessageMiniGameStartState.SendParameter SendParameterStart
    {
        set
        {
            sendParameterStart = value;
        }
        get
        {
            return sendParameterStart;
        }
    }

    /// <summary>
    /// MinigameSendDataMode fills this object and sends it. After a successful save it is replaced
    /// with a fresh object, so the next session starts from empty fields.
    /// </summary>
    static MessageMiniGameSaveState.SendParameter sendParameterSave;
    public static MessageMiniGameSaveState.SendParameter SendParameterSave
    {
        set
        {
            sendParameterSave = value;
        }
        get
        {
            return sendParameterSave;
        }
    }
    
    private delegate void CallbackSendAfter();

    /////////////////////////////////////////////////////////////////////////////////////////////
    // データベースAPI用プロパティ
    /////////////////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 選手ID.
    /// </summary>
    public static int PlayerId
    {
        set { s_nPlayerId = value; }
        get { return s_nPlayerId; }
    }

    /// <summary>
    /// トランザクションID.
    /// </summary>
    static string s_strTransactionId;
    public static string TransactionId
    {
        set { s_strTransactionId = value; }
        get { return s_strTransactionId; }
    }
    /// <summary>
    /// -1 is also the value Clean restores. PlayerId is sent as user_footballer_id when saving.
    /// </summary>
    public static int s_nPlayerId = -1;

    /// <summary>
    /// チームレベル.
    /// </summary>
    public static int PlayerLevel
    {
        set { s_nPlayerLevel = value; }
        get { return s_nPlayerLevel; }
    }
    /// <summary>
    /// The level before play. After saving, the returned level minus this value gives
    /// gameresult.levelupCnt.
    /// </summary>
    public static int s_nPlayerLevel = 1;

    /// <summary>
    /// 経験値.
    /// </summary>

    public static int CurExp
    {
        set { s_nUserParamCurExp = value; }
        get { return s_nUserParamCurExp; }
    }

    public static int s_nUserParamCurExp = 0;

    public static int NextExp
    {
        set { s_nUserParamNextExp = value; }
        get { return s_nUserParamNextExp; }
    }
    /// <summary>
    /// The initializer gives 100, but Clean sets this to 0.
    /// </summary>
    public static int s_nUserParamNextExp = 100;

	/// <summary>
	/// プレイヤーデータ.
	/// </summary>
	public static OwnedFootballerData Player
	{
		set { m_Player = value; }
		get { return m_Player; }
	}
	public static OwnedFootballerData m_Player;

	/// <summary>
	/// 獲得経験値(訓練:最小値).
	/// </summary>
	public static int GetExpMin
	{
		set { s_nGetExpMin = value; }
		get { return s_nGetExpMin; }
	}
	public static int s_nGetExpMin;

	/// <summary>
	/// 獲得経験値(訓練:最大値).
	/// </summary>
	public static int GetExpMax
	{
		set { s_nGetExpMax = value; }
		get { return s_nGetExpMax; }
	}
	public static int s_nGetExpMax;

	/// <summary>
	/// 経験値倍率.
	/// </summary>
	public static float CoefficientExp
	{
		set { s_nCoefficientExp = value; }
		get { return s_nCoefficientExp; }
	}
	/// <summary>
	/// In GetMiniGameExp this multiplies TrainingData.exp_per_save.
	/// </summary>
	public static float s_nCoefficientExp;

	/// <summary>
	/// When set, this supplies the time limit and base ball speed on entry to main mode.
	/// GetMiniGameExp dereferences it without a null check, so it must be set before a session
	/// reaches MODE_SEND_DATA.
	/// </summary>
	public static IndividualTrainingData s_TrainingData;
	public static IndividualTrainingData TrainingData
	{
		set { s_TrainingData = value; }
		get { return s_TrainingData; }
	}

    /// <summary>
    /// Resets the static session state between sessions. The ball count and time limit written here
    /// only reach instances constructed afterwards, because the instance field initializers below
    /// read them at construction.
    /// </summary>
    public static void Clean()
    {
        s_strTransactionId = null;
        s_nPlayerId = -1;
        s_nPlayerLevel = 1;
        s_nUserParamCurExp = 0;
        s_nUserParamNextExp = 0;
		m_Player = null;
        s_nInitBallNum = 2;
        s_nInitTimeLimit = 30.0f;
        SimpleButton.Enable = true;
        CoverFlowList.Enable = true;
        Sound.AudioListner = false;
    }

	public UIPanelManager m_uiPanelManager;
	/// <summary>
	/// Read once per instance: the per-ball arrays are sized from it, and m_nBallNum copies it so
	/// every slot loop stays inside those arrays.
	/// </summary>
	static int s_nInitBallNum = 2;
	static float s_nInitTimeLimit = 120.0f;
	int m_nBallNum = s_nInitBallNum; //ボールの数
	int[] m_nBallState = new int[s_nInitBallNum]; //ボールの状態
	int[] m_nBallCount = new int[s_nInitBallNum]; //ボールのカウンタ
	/// <summary>
	/// Per slot: the speed holds x, y and z in world units per second. The rotation holds an axis
	/// (x, y, z) and an angle in degrees that BallProc keeps increasing.
	/// </summary>
	float[,] m_fBallSpeed = new float[s_nInitBallNum, 3];	//ボールの速度
	float[,] m_fBallRot = new float[s_nInitBallNum, 4]; //ボールの回転
	GameObject[] m_objBall = new GameObject[s_nInitBallNum];	//ボールのオブジェクト

	/// <summary>
	/// Start overwrites this with 4. It scales launch speeds and post-hit speeds, and in StartBall
	/// also the frame lifetime.
	/// </summary>
	float m_fGameSpeed = 10.0f;
	/// <summary>
	/// The slot the next StartBall call tries. It advances on every call, wrapping to 0, even when
	/// that slot was busy and no ball was launched.
	/// </summary>
	int m_nBallIndex = 0;
	int m_nHitBallCount = 0;
	int m_nFlyBallCount = 0;
	GameObject m_objBallPoint = null;
	
	private enum REQ_BALL_POINT
	{
		NONE = 0,
		EX,
		GOOD,
		MISS,
	}
	/// <summary>
	/// A single judgement shared by all balls. It is set when a ball is tapped, read when a judged
	/// ball leaves the field to pick the popup, and cleared when the popup expires.
	/// </summary>
	REQ_BALL_POINT m_nRequestBallPoint = REQ_BALL_POINT.NONE;
	/// <summary>
	/// Frames left before the current popup is destroyed and the next ball launched.
	/// </summary>
	int m_nCurDispBallPointCount = 0;	
	
	/// <summary>
	/// Range for the shot target at depth m_fTargetZ. StartBall picks its x on the opposite half
	/// from the ball's start x.
	/// </summary>
	public readonly float m_fTargetMinX = -1200.0f;
	public readonly float m_fTargetMaxX = 1200.0f;
	public readonly float m_fTargetMinY = -100.0f;
	public readonly float m_fTargetMaxY = 100.0f;
	public readonly float m_fTargetZ = 6200.0f;
	
	/// <summary>
	/// Field rectangle at the ball depth. Top is the negative y edge. Once a ball's lifetime has
	/// run down, it is removed when it leaves this rectangle.
	/// </summary>
	public readonly float m_fLeft = -1500.0f;
	public readonly float m_fTop = -800.0f;
	public readonly float m_fRight = 1500.0f;
	public readonly float m_fBottom = 800.0f;
	
	public GameObject	m_objTarget;
	public Renderer m_GoalTouchArea;
	Bounds m_GoalBounds;
	Vector3	m_vTargetPos;
	
	public GameObject	m_objTabWindowPrefub;
	public GameObject	m_objProgressBar;
	public Label m_objResultScoreText;
	public Label m_objExpText;
	public GameObject	m_objHelpPrefub;
	public GameObject	m_objScreenShotPrefub;
	public GameObject	m_objBallPrefub;
	public GameObject	m_objOjamaPrefub;
	public GameObject	m_objHitPerticlePrefub;
	public GameObject	m_objExcellentPerticlePrefub;
	public GameObject	m_objGoodPerticlePrefub;
	public GameObject	m_objGoodPrefub;
	public GameObject	m_objExcellentPrefub;
	public GameObject	m_objMissPrefub;
	public GameObject	m_objCount3;
	public GameObject	m_objCount2;
	public GameObject	m_objCount1;
	public GameObject	m_objStart;
	public GameObject	m_objFinish;
	public GameObject	m_objLevelup;
	public GameObject	m_objLevelupArrow;
	/// <summary>
	/// The popup lasts 30 frames. Excellent adds 10 points and good adds 2. The three radii are
	/// squared before use, so excellent is within 150, good within 250 and miss within 300 world
	/// units of the tap.
	/// </summary>
	public readonly int m_nDispBallPointCount = 30;
	public readonly int m_nExcellentPoint = 10;
	public readonly int m_nGoodPoint = 2;
	public readonly float m_fExcellentDist = 150.0f;
	public readonly float m_fGoodDist = 250.0f;
	public readonly float m_fBadDist = 300.0f;
	/// <summary>
	/// Radius around m_objTarget that the tap, projected to target depth, must fall within for an
	/// excellent.
	/// </summary>
	public readonly float m_fInTargetDist = 600.0f;

	public UnityEngine.Camera m_camGui;
	public UnityEngine.Camera m_camDef;
	MinigameResult gameresult = new MinigameResult();

	/// <summary>
	/// スコア.
	/// </summary>
	int scoreP, scorePR;
	/// <summary>
	/// The score is stored XORed with a random key that changes on every write. Example: setting 12
	/// with key k stores 12^k, and the getter returns (12^k)^k = 12. A += reads through the getter,
	/// then stores under a new key.
	/// </summary>
	private int m_nScorePoint
	{
		set { scoreP = value; scorePR = Random.Range(int.MinValue, int.MaxValue); scoreP ^= scorePR; }
		get { return scoreP ^ scorePR; }
	}

	/// <summary>
	/// 獲得経験値.
	/// </summary>
	int resultP, resultPR;
	/// <summary>
	/// Same masking as m_nScorePoint, for the experience earned.
	/// </summary>
	private int m_nResultPoint
	{
		set { resultP = value; resultPR = Random.Range(int.MinValue, int.MaxValue); resultP ^= resultPR; }
		get { return resultP ^ resultPR; }
	}
	
	int m_nMode = MODE_NONE;
	int m_nNextMode = MODE_NONE;
	int m_nSubMode = MODE_NONE;
	/// <summary>
	/// Frames since the current mode began. It is 0 on a mode's first frame, which each mode
	/// handler uses for one-time setup. m_nSubCount does the same for m_nSubMode.
	/// </summary>
	int m_nCount = 0;
	int m_nSubCount = 0;
	/// <summary>
	/// Remaining play time in milliseconds.
	/// </summary>
	float m_fTimer = 0.0f;
	float m_fOldTime;

	/// <summary>
	/// Set when a frame's tap lands in m_GoalBounds and cleared on any frame without a tap. A good
	/// judgement needs it set.
	/// </summary>
	bool m_bGaolTouch = false;

    // BGM
    private readonly string BGM_READY_GAME = "03_shiai_jyunbi";
    private readonly string BGM_MINIGAME = "02_shiai_tyu";

    // SE
    private readonly string SE_SHOOT = "22_shoot";
    private readonly string SE_COUNT_DOWN = "23_countdown";
    private readonly string SE_START = "24_start";
    private readonly string SE_EXCELLENT = "30_excellent";
    private readonly string SE_GOOD = "31_good";
    private readonly string SE_MISS = "25_miss";

	public float m_fUserParamBallStart = 2.0f;
	public float m_fUserParamBallT = 2.0f;
	public float m_fUserParamOjamaRate = 30.0f;
	/// <summary>
	/// Depth plane where balls are launched and tap-to-ball distances are measured. It also sets
	/// the perspective factor in StartBall.
	/// </summary>
	float m_fBallZ = 750.0f;
	/// <summary>
	/// Initialised from s_nInitTimeLimit at construction. Main mode replaces it with
	/// TrainingData.timelimit when that is set.
	/// </summary>
	public float m_fUserParamTimeLimit = s_nInitTimeLimit;
	
	public GameObject m_posProgress;
	
	float m_fOldFpsTime = 0.0f;
	int m_nFrame = 0;
	
	/// <summary>
	/// Records the start time on the first call, then counts frames and restarts the count each
	/// time s_fINTERVAL seconds of real time have passed.
	/// </summary>
	private void CheckFps()
	{
		if (m_fOldFpsTime == 0.0f)
		{
			m_fOldFpsTime = Time.realtimeSinceStartup;
		}
		else
		{
			m_nFrame++;
			
			float	fDt = Time.realtimeSinceStartup - m_fOldFpsTime;
			if (fDt >= s_fINTERVAL)
			{
				m_fOldFpsTime = Time.realtimeSinceStartup;
				m_nFrame = 0;
			}
		}
	}
	
	/// <summary>
	/// Digit renderers: timeObject holds four and scoreObject indexes up to four. Each digit 0 to 9
	/// selects an element of the texture arrays.
	/// </summary>
	public GameObject[]	timeObject;
	public Texture2D[]	timeCountTexture;
	
	public GameObject[]	scoreObject;
	public Texture2D[]	scoreCountTexture;

	/// <summary>
	/// SendDataMode copies the excellent and good counts into gameresult.
	/// </summary>
	int excellentCnt = 0;
	int goodCnt = 0;
	int missCnt = 0;

	/// <summary>
	/// Runs before Start: it switches to full screen and sets up the camera.
	/// </summary>
	void Awake()
	{
		Debug.Log("Minigame#Awake");
		GameStateManager.SetUseFullScreen(true);
        CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start()
	{
		Debug.Log("Minigame#Start");

        // シーン遷移時のイベントを仕込む
        GameStateManager.OnChangeScene = delegate(GameScene next) {
            Sound.AudioListner = false;
            Sound.StopBgm();
            Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
            return true;
        };

        SimpleButton.Enable = true;
        CoverFlowList.Enable = true;
        // The goal bounds are read once here, in world space. Later movement of the goal renderer
        // is not reflected in tap checks.
        m_GoalBounds = m_GoalTouchArea.bounds;
        m_fGameSpeed = 4.0f;

		Sound.AudioListner = false;
		
		m_uiPanelManager.BringIn(0);

		// Mode and next mode are set equal with m_nCount at 0, so the first Update runs
		// MinigameInitMode's setup without a pending change.
		m_nMode = MODE_INIT_DATA;
		m_nNextMode = MODE_INIT_DATA;
		
		m_nCount = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		CheckFps();
		
		MiniGameMainProc();
	}
	
	/// <summary>
	/// Runs the current mode's handler and then commits any mode change, so a change requested
	/// during a handler starts on the next frame.
	/// </summary>
	void MiniGameMainProc()
	{
		switch (m_nMode)
		{
			case MODE_INIT_DATA:
				MinigameInitMode();
				break;
				
			case MODE_PREPARE:
				MinigamePrepareMode();
				break;
				
			case MODE_MAIN:
				MinigameMainMode();
				break;
			
			case MODE_RESULT:
				MinigameResultMode();
				break;
	
			case MODE_SEND_DATA:
				MinigameSendDataMode();
				break;
	
			case MODE_END:
				MinigameEndMode();
				break;
		}
	
		ChangeModeProc();
	}
	
	void ChangeMode(int nMode)
	{
		m_nNextMode = nMode;
	}
	
	/// <summary>
	/// Counts frames in the current mode and resets the count when switching. Example: if main mode
	/// calls ChangeMode(MODE_SEND_DATA) on frame N, then on frame N+1 MinigameSendDataMode sees
	/// m_nCount == 0 and does its one-time work.
	/// </summary>
	void ChangeModeProc()
	{
		m_nCount++;
		if (m_nNextMode != m_nMode)
		{
			m_nMode = m_nNextMode;
			m_nCount = 0;
		}
	}
	
	/// <summary>
	/// Stores launch timing, flight time, obstacle rate and time limit, and restarts slot selection
	/// at 0.
	/// </summary>
	void InitMinigame(float fBallStartTiming, float fBallFlyingTime, float fOjamaPercent, float fTimeLimit)
	{
		m_fUserParamBallStart = fBallStartTiming;
		m_fUserParamBallT = fBallFlyingTime;	//飛んでる（描かれてる）時間
		m_fUserParamOjamaRate = fOjamaPercent;
		m_fUserParamTimeLimit = fTimeLimit;
		m_nBallIndex = 0;
	}
	
	/// <summary>
	/// On its first frame this shows panel 0, clears any balls, starts the preparation BGM and
	/// requests main mode for the next frame.
	/// </summary>
	void MinigameInitMode()
	{
		if (m_nCount == 0)
		{
			m_uiPanelManager.BringIn(0);
			
			InitBall();

            // ゲーム準備BGM再生
			Sound.PlayBgm(BGM_READY_GAME);
			ChangeMode(MODE_MAIN);
		}
	}

	/// <summary>
	/// Requests main mode from outside the frame loop. It takes effect at the next ChangeModeProc.
	/// </summary>
	public void PushMinigameStart()
	{
		ChangeMode(MODE_MAIN);
	}
	
	/// <summary>
	/// On its first frame this clears the balls, plays the preparation BGM and shows panel 1.
	/// </summary>
	void MinigamePrepareMode()
	{
		if (m_nCount == 0)
		{
			InitBall();
			
			Sound.PlayBgm(BGM_READY_GAME);
			
			m_uiPanelManager.BringIn(1);
		}
	}
	
	/// <summary>
	/// Frees every slot and resets its frame counter, destroying the ball objects and the current
	/// popup.
	/// </summary>
	void InitBall()
	{
		for (int i = 0; i < m_nBallNum; i++)
		{
			m_nBallCount[i] = 0;
			m_nBallState[i] = BALL_ST_NONE;
			UnityEngine.Object.Destroy(m_objBall[i]);
		}
		
		UnityEngine.Object.Destroy(m_objBallPoint);
	}
	
	/// <summary>
	/// Set on entry to main mode, either 100 or TrainingData.speed. StartBall scales it into launch
	/// speed.
	/// </summary>
	int baseSpeed;
	float wait;
	
	/// <summary>
	/// Fills slot m_nBallIndex if it is free. The ball starts on a field edge, aims at a point
	/// derived from a random target, and gets a frame lifetime, velocity and spin. The call then
	/// moves m_nBallIndex to the next slot.
	/// </summary>
	void StartBall()
	{
		int	nBallIndex = m_nBallIndex;
		
		if (m_nBallState[nBallIndex] == BALL_ST_NONE)
		{
			m_nBallCount[nBallIndex] = 0;
			m_nBallState[nBallIndex] = BALL_ST_NONE;


			// With m_fUserParamBallT 2 and game speed 4, this gives 8 to 16, so the lifetime is 9
			// to 17. BallProc decrements it once per frame.
			float	fFlyingTime = Random.Range(m_fUserParamBallT, m_fUserParamBallT * 2f)*m_fGameSpeed;
			m_nBallCount[nBallIndex] = (int)(fFlyingTime + 1);
			if(fFlyingTime<=0.1f){
				fFlyingTime = 0.1f;
			}

			// Truncation gives 0 to 3, one case each for the top, bottom, left and right start
			// edges.
			int nBallPos = (int)Random.Range(0.0f, 3.9f);
			
			
			float fTx = 0.0f;
			float fTy = 0.0f;
			float fSx = 0.0f;
			float fSy = 0.0f;
			float fEx = 0.0f;
			float fEy = 0.0f;
			
			//ゴールを狙いやすいように、開始地点を放物線に沿わせる
			float vvv = (m_fLeft + m_fRight) * 0.5f;
			
			switch (nBallPos)
			{
				case 0:
				default:
					fSx = Random.Range(m_fLeft, m_fRight);
					fSy = m_fTop;
					fEx = Random.Range(m_fLeft, m_fRight);
					fEy = m_fBottom;
					break;
				
				case 1:
					fSx = Random.Range(m_fLeft, m_fRight);
					fSy = m_fBottom;
					fEx = Random.Range(m_fLeft, m_fRight);
					fEy = m_fTop;
					break;
				
				case 2:
					fSx = m_fLeft;
					fSy = Random.Range(m_fTop, m_fBottom);
					fEx = m_fRight;
					fEy = Random.Range(m_fTop, m_fBottom);
					break;
				
				case 3:
					fSx = m_fRight;
					fSy = Random.Range(m_fTop, m_fBottom);
					fEx = m_fLeft;
					fEy = Random.Range(m_fTop, m_fBottom);
					break;
			}
			
			// The midpoint of the field width is 0. A ball starting left of it gets a target x in
			// [0, 1200], and otherwise in [-1200, 0], so shots cross the field.
			if (fSx < vvv)
			{
				fTx = 	Random.Range(vvv, m_fTargetMaxX);
			}
			else
			{
				fTx = 	Random.Range(m_fTargetMinX, vvv);
			}

			// The aim point is the target scaled down to ball depth. 750/6200 is about 0.121, so a
			// target x of 1200 gives an aim x of about 145.2, and the aim y is always 0. This
			// replaces the edge end point chosen above.
			float	fBallTime = m_fBallZ;
			float	fDist = fBallTime / m_fTargetZ;
			fEx = fTx * fDist;
			fEy = fTy * fDist;
			
			
			m_vTargetPos.x = fTx;
			m_vTargetPos.y = Random.Range(m_fTargetMinY, m_fTargetMaxY);
			m_vTargetPos.z = m_fTargetZ;
			
			float	fVecX = fEx - fSx;
			float	fVecY = fEy - fSy;
			// Never zero: the top and bottom starts have y = ±800 against an aim y of 0, and the
			// side starts have |x| = 1500 against an aim |x| of at most about 145.2.
			float	fVecL = Mathf.Sqrt(fVecX * fVecX + fVecY * fVecY);
			// Example: a baseSpeed of 100 and game speed 4 give 300 to 400 units per second along
			// the direction to the aim point.
			float	fSpeedL = baseSpeed * Random.Range(0.75f, 1.0f);
			
			m_fBallSpeed[nBallIndex, 0] =  (fVecX / fVecL) * fSpeedL * m_fGameSpeed;
			m_fBallSpeed[nBallIndex, 1] =  (fVecY / fVecL) * fSpeedL * m_fGameSpeed;
			m_fBallSpeed[nBallIndex, 2] =  0.0f;
		
			Debug.Log("ballSpeed:"+fSpeedL+"__"+baseSpeed);
			Debug.Log("X:"+
			          fVecX+" "+fVecL+" "+m_fBallSpeed[nBallIndex, 0]);
			Debug.Log("Y:"+
			          fVecY+" "+fVecL+" "+m_fBallSpeed[nBallIndex, 1]);
			
			// A random axis with components in 0 to 90 and a random starting angle. BallProc keeps
			// this axis and increases the angle.
			m_fBallRot[nBallIndex, 0] =  Random.Range(0.0f, 90.0f);
			m_fBallRot[nBallIndex, 1] =  Random.Range(0.0f, 90.0f);
			m_fBallRot[nBallIndex, 2] =  Random.Range(0.0f, 90.0f);
			m_fBallRot[nBallIndex, 3] =  Random.Range(0.0f, 90.0f);
			Quaternion	q1 = Quaternion.AngleAxis(m_fBallRot[nBallIndex, 3], new Vector3(m_fBallRot[nBallIndex, 0], m_fBallRot[nBallIndex, 1], m_fBallRot[nBallIndex, 2]));
			
			m_nBallState[nBallIndex] = BALL_ST_BALL;
			m_objBall[nBallIndex] = (GameObject)UnityEngine.Object.Instantiate(
				m_objBallPrefub,
				new Vector3(fSx, fSy, m_fBallZ),
				q1);
			
			m_nFlyBallCount++;
		}
		
		//次の球は別のところに出す
		nBallIndex++;
		// The next call targets the following slot, wrapping after the last one.
		if (nBallIndex >= m_nBallNum)
		{
			nBallIndex = 0;
		}
		
		m_nBallIndex = nBallIndex;
	}
	
	/// <summary>
	/// Runs once per play frame. It tests the tap, then moves, judges and retires each active ball,
	/// keeps the target visible while any ball exists, and runs the popup countdown that launches
	/// the next ball.
	/// </summary>
	void BallProc(Vector3 vTouch, bool bTouch)
	{
		vTouch.z = m_fBallZ;
		Vector3 vTouchedPosition = vTouch;
		Vector3	vPos = m_objTarget.transform.position;
		bool bAllBallOut = false;
		bool bInTarget = false;
		
		if (bTouch == true)
		{
			// The tap is projected twice: first at target depth, for the target-radius and
			// goal-bounds checks, and then at ball depth, for distances to balls.
			vTouch.z = m_fTargetZ;
			vTouchedPosition = m_camDef.ScreenToWorldPoint(vTouch);

			float	fDx = vPos.x - vTouchedPosition.x;
			float	fDy = vPos.y - vTouchedPosition.y;
			float	fDist = fDx * fDx + fDy * fDy;
			float	fInDist = m_fInTargetDist * m_fInTargetDist;
			// Squared distances avoid a square root. For example, 600 becomes 360000.
			if (fDist < fInDist)
			{
				bInTarget = true;
				Debug.Log("Now, touching target !!!!!!");
			}
			if (m_GoalBounds.Contains(vTouchedPosition) == true)
			{
				m_bGaolTouch = true;
			}
			
			
			vTouch.z = m_fBallZ;
			vTouchedPosition = m_camDef.ScreenToWorldPoint(vTouch);
		}
		else
		{
			// Without a tap this frame, an earlier goal touch no longer counts.
			m_bGaolTouch = false;
		}
		
		for (int i = 0; i < m_nBallNum; i++)
		{
			if (m_nBallState[i] != BALL_ST_NONE)
			{
				if (m_objBall[i])
				{
					// Set when any ball object exists this frame. It decides whether the target is
					// shown below.
					bAllBallOut = true;
					
					Vector3	vMove = m_objBall[i].transform.position;
					float	fRotSpeed = 2.0f;
					
					vMove.x += m_fBallSpeed[i, 0] * Time.deltaTime;
					vMove.y += m_fBallSpeed[i, 1] * Time.deltaTime;
					
					// A judged hit ball keeps the velocity set at judging, including z, so it
					// flies toward the goal and spins fast.
					if (m_nBallState[i] == BALL_ST_HIT)
					{
						fRotSpeed = 30.0f;
						vMove.z += m_fBallSpeed[i, 2] * Time.deltaTime;
					}
					else if (m_nBallState[i] == BALL_ST_MISS)
					{
						// A missed ball drifts 1 unit deeper per frame, and its x and y speed
						// grows 5% per frame until it leaves the field.
						fRotSpeed = 30.0f;
						vMove.z += 1.0f;
						m_fBallSpeed[i, 0] *= 1.05f;
						m_fBallSpeed[i, 1] *= 1.05f;
					}
					else if (bTouch == true)
					{
						float	fDx = vMove.x - vTouchedPosition.x;
						float	fDy = vMove.y - vTouchedPosition.y;
						float	fDist = fDx * fDx + fDy * fDy;
						float	fGoodDist = m_fGoodDist * m_fGoodDist;
						float	fExDist = m_fExcellentDist * m_fExcellentDist;
						float	fBadDist = m_fBadDist * m_fBadDist;
						bool	bHit = false;
						
						// Checks run in order: excellent needs the tap both near the ball and
						// inside the target radius, good needs it near the ball and on the goal,
						// and a wider radius alone counts as a miss. A tapped obstacle ball is
						// always recorded as a miss request.
						if ((fDist < fExDist) && (bInTarget == true))
						{
							if (m_nBallState[i] == BALL_ST_BALL)
							{
								m_nRequestBallPoint = REQ_BALL_POINT.EX;
								bHit = true;
							}
							else if (m_nBallState[i] == BALL_ST_OJAMA)
							{
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							
							float	fFlyingTime = m_fUserParamBallT;
							
							// The velocity is proportional to the target position. Example: a
							// target of (600, 50, 6200) with flight time 2 and speed 4 gives
							// (1200, 100, 12400) per second.
							m_fBallSpeed[i, 0] = m_vTargetPos.x / fFlyingTime * m_fGameSpeed;
							m_fBallSpeed[i, 1] = m_vTargetPos.y / fFlyingTime * m_fGameSpeed;
							m_fBallSpeed[i, 2] = m_vTargetPos.z / fFlyingTime * m_fGameSpeed;
						}
						else if ((fDist < fGoodDist) && (m_bGaolTouch == true))
						{
							if (m_nBallState[i] == BALL_ST_BALL)
							{
								m_nRequestBallPoint = REQ_BALL_POINT.GOOD;
								bHit = true;
							}
							else if (m_nBallState[i] == BALL_ST_OJAMA)
							{
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							
							// Picks a point on a circle of radius x, between 400 and 800, then
							// offsets it by the target. ly starts as x² − lx² and becomes its root
							// with a random sign.
							float	x = Random.Range(400.0f, 800.0f);
							float	lx = Random.Range(-x, x);
							float	ly = x * x - lx * lx;
							
							if (ly > 0)
							{
								// The integer range gives -10 to 9, so 11 of the 20 values make ly
								// negative.
								int	nSign = Random.Range(-10, 10);
								ly = Mathf.Sqrt(ly);
								if (nSign <= 0)
								{
									ly = -ly;
								}
							}

							lx += m_vTargetPos.x;
							ly += m_vTargetPos.y;
							
							float	fFlyingTime = m_fUserParamBallT;
							
							m_fBallSpeed[i, 0] =  lx / fFlyingTime * m_fGameSpeed;
							m_fBallSpeed[i, 1] =  ly / fFlyingTime * m_fGameSpeed;
							m_fBallSpeed[i, 2] =  m_vTargetPos.z / fFlyingTime * m_fGameSpeed;
						}
						else if (fDist < fBadDist)
						{
							// The x and y speeds are swapped and the new y is made non-negative,
							// so the ball heads toward m_fBottom while the miss branch above
							// speeds it up.
							m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							m_nBallState[i] = BALL_ST_MISS;
							
							float	y = m_fBallSpeed[i, 0];
							m_fBallSpeed[i, 0] = m_fBallSpeed[i, 1];
							if (y < 0)
							{
								y = -y;
							}
							m_fBallSpeed[i, 1] = y;
						}
						
						// The hit particle and shoot sound play only for a normal ball judged
						// excellent or good.
						if (bHit == true)
						{
							UnityEngine.Object.Instantiate(
								m_objHitPerticlePrefub,
								m_objBall[i].transform.position,
								Quaternion.identity);
							
							Sound.PlaySe(SE_SHOOT);
						}
					}
						
					m_objBall[i].transform.position = vMove;
					
					m_fBallRot[i, 3] += fRotSpeed;
					m_objBall[i].transform.rotation = Quaternion.AngleAxis(m_fBallRot[i, 3], new Vector3(m_fBallRot[i, 0], m_fBallRot[i, 1], m_fBallRot[i, 2]));
				}
				
				// Decremented every frame for an active slot, whether or not it was tapped.
				m_nBallCount[i]--;
				
				Vector3	vBall = m_objBall[i].transform.position;
				
				// Removal is checked only once the lifetime falls below half the flight time. With
				// a flight time of 2, a lifetime of 9 needs 9 frames to reach 0.
				if (m_nBallCount[i] < m_fUserParamBallT * 0.5f)
				{
					if ((vBall.x < m_fLeft)
					||	(vBall.x > m_fRight)
					||	(vBall.y < m_fTop)
					||	(vBall.y > m_fBottom)
					||	(vBall.z >= m_fTargetZ - 1000.0f))
					{
						// A judged ball leaving the field replaces any popup with one for the
						// stored judgement. Excellent and good add score and hit counts and show a
						// particle near the goal; a miss only counts.
						if ((m_nBallState[i] == BALL_ST_HIT)
						||	(m_nBallState[i] == BALL_ST_MISS))
						{
							UnityEngine.Object.DestroyObject(m_objBallPoint);
							
							Quaternion	q1 = Quaternion.AngleAxis(90.0f, new Vector3(1.0f, 0.0f, 0.0f));
							Quaternion	q2 = Quaternion.AngleAxis(180.0f, new Vector3(0.0f, 0.0f, 1.0f));
							Vector3	vPos1 = new Vector3(0.0f, 0.0f, 1.0f);
							
							// The next ball launches only after these frames pass, in the
							// countdown at the end of this method.
							m_nCurDispBallPointCount = m_nDispBallPointCount;
						
							if (m_nRequestBallPoint == REQ_BALL_POINT.EX)
							{
								m_objBallPoint = (GameObject)UnityEngine.Object.Instantiate(
									m_objExcellentPrefub,
									vPos1,
									q1 * q2);
								
								m_nScorePoint += m_nExcellentPoint;
								m_nHitBallCount++;
								excellentCnt++; // 読み込み用 
								Debug.Log("x:"+vBall.x+" y:"+vBall.y+" z:"+vBall.z);
								UnityEngine.Object.Instantiate(
									m_objExcellentPerticlePrefub,
									new Vector3(vBall.x, vBall.y, m_fTargetZ-500.0f),
									Quaternion.identity);
								Sound.PlaySe(SE_EXCELLENT);
							}
							else if (m_nRequestBallPoint == REQ_BALL_POINT.GOOD)
							{
								m_objBallPoint = (GameObject)UnityEngine.Object.Instantiate(
									m_objGoodPrefub,
									vPos1,
									q1 * q2);
								m_nScorePoint += m_nGoodPoint;
								m_nHitBallCount++;
								goodCnt++; // 読み込み用 
								Debug.Log("x:"+vBall.x+" y:"+vBall.y+" z:"+vBall.z);
								UnityEngine.Object.Instantiate(
									m_objGoodPerticlePrefub,
									new Vector3(vBall.x, vBall.y, m_fTargetZ-500.0f),
									Quaternion.identity);							
								Sound.PlaySe(SE_GOOD);
							}
							else if (m_nRequestBallPoint == REQ_BALL_POINT.MISS)
							{
								m_objBallPoint = (GameObject)UnityEngine.Object.Instantiate(
									m_objMissPrefub,
									vPos1,
									q1 * q2);
								missCnt++; // 読み込み用 
								Sound.PlaySe(SE_MISS);
							}
						}
						else
						{
							// A ball that leaves the field without being judged is relaunched at
							// once instead of waiting for a popup.
							StartBall();
						}
						
						m_nBallState[i] = BALL_ST_NONE;
						UnityEngine.Object.Destroy(m_objBall[i]);
					}
				}
			}
		}
		
		// The target is shown at the current target position while any ball object exists, and
		// hidden otherwise.
		if (bAllBallOut == true)
		{
			m_objTarget.active = true;
			m_objTarget.transform.localPosition = m_vTargetPos;
		}
		else
		{
			m_objTarget.active = false;
		}
		
		// When the popup frames run out, the popup is destroyed, the judgement cleared and the
		// next ball launched.
		if (m_nCurDispBallPointCount > 0)
		{
			m_nCurDispBallPointCount--;
			
			if (m_nCurDispBallPointCount <= 0)
			{
				UnityEngine.Object.DestroyObject(m_objBallPoint);
				m_nRequestBallPoint = REQ_BALL_POINT.NONE;
				
				StartBall();
			}
		}
	}
	
	/// <summary>
	/// Main play mode. The first frame resets the counters and reads the training data. Sub-modes 0
	/// to 3 show 3, 2, 1 and start for one second each, 4 is play until the timer runs out, and 5
	/// shows finish for five seconds before sending data.
	/// </summary>
	void MinigameMainMode()
	{
		if (m_nCount == 0)
		{
			m_nHitBallCount = 0;
			m_nFlyBallCount = 0;
			GameStateManager.SetUseFullScreen(true);
			
			Sound.PlayBgm(BGM_MINIGAME);
			
			m_uiPanelManager.BringIn(2);
			
			m_nCount = 0;
			m_nSubMode = 0;
			m_nSubCount = 0;

			// The default launch speed, replaced by the training data's speed when that is
			// present.
			baseSpeed = 100;
            if (TrainingData != null)
            {
                m_fUserParamTimeLimit = TrainingData.timelimit;
				baseSpeed = TrainingData.speed;
            }


			// The limit is in seconds and the timer in milliseconds. For example, 30 becomes
			// 30000.
			m_fTimer = m_fUserParamTimeLimit*1000;
			
			m_objCount3.active = false;
			m_objCount2.active = false;
			m_objCount1.active = false;
			m_objStart.active = false;
			m_objFinish.active = false;
			wait = 0;
		}
		
		int		nSubMode = m_nSubMode;
		
		switch (nSubMode)
		{
		////////////////////////////////////////////////////
		case 0:  //STANBY  カウントダウン
		case 1:
		case 2:
		case 3:
			// Each countdown sub-mode shows its image and plays its sound on its first frame only.
			if (m_nSubCount == 0)
			{
				if (nSubMode==0)
				{
					m_objCount3.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				}
				else if (nSubMode==1)
				{
					m_objCount2.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				}
				else if (nSubMode==2)
				{
					m_objCount1.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				}
				else if (nSubMode==3)
				{
					m_objStart.active = true;
					
					Sound.PlaySe(SE_START);
				}
			}
			
			// Each countdown step lasts one second of frame time. Leaving the start step launches
			// the first ball.
			wait += Time.deltaTime;
			if (wait > 1.0f)
			{
				if (nSubMode==0)
				{
					m_objCount3.active = false;
				}
				if (nSubMode==1)
				{
					m_objCount2.active = false;
				}
				if (nSubMode==2)
				{
					m_objCount1.active = false;
				}
				if (nSubMode==3)
				{
					m_objStart.active = false;
					StartBall();
				}
				
				nSubMode++;
				wait = 0;
			}
			break;
		
		////////////////////////////////////////////////////
		case 4:  //START
			if (m_nSubCount == 0)
			{
				m_fOldTime = Time.realtimeSinceStartup;
			}
			
			Vector3	pos = new Vector3(0.0f, 0.0f, 0.0f);
			bool bTouched = false;
			// A mouse press takes priority. Otherwise the first touch that began this frame is
			// used, and only one tap per frame is judged.
			if (Input.GetMouseButtonDown(0))
			{
				pos = Input.mousePosition;
				bTouched = true;
			}
			else
			{
				int	nTouchCount = Input.touchCount;
				
				for (int i = 0; i < nTouchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began)
					{
						pos = touch.position;
						bTouched = true;
						break;
					}
				}
			}
			
			BallProc(pos, bTouched);
			
			// The timer uses real time rather than frame time.
			float	fNow = Time.realtimeSinceStartup;
			float	fDt = (fNow - m_fOldTime) * 1000.0f;
			m_fOldTime = fNow;
			
			// A gap of 5 seconds or more between frames is not charged to the timer.
			if (fDt < 5000.0f)
			{
				m_fTimer -= fDt;
			}
			
			// At zero the balls are cleared and play moves to the finish sub-mode.
			if (m_fTimer <= 0.0f)
			{
				m_fTimer = 0.0f;
				
				InitBall();
				nSubMode++;
				
				Sound.PlaySe(SE_START);
			}
			break;
		
		////////////////////////////////////////////////////
		case 5:  //FINISH
			// On finish, all ball objects and the popup are destroyed once, and the wait restarts
			// for the five-second finish display.
			if (m_nSubCount == 0)
			{
				m_objFinish.active = true;

				for (int i = 0; i < m_nBallNum; i++)
				{
					UnityEngine.Object.Destroy(m_objBall[i]);
				}
				
				UnityEngine.Object.Destroy(m_objBallPoint);
								
				wait = 0;
			}
			wait += Time.deltaTime;
			
			if (wait > 5.0f) {
				ChangeMode(MODE_SEND_DATA);
			}
			break;
		}
		////////////////////////////////////////////////////
		
		SetScoreWindow(m_nScorePoint);
		SetTimerWindow((int)m_fTimer);
		
		// m_nSubCount goes back to 0 when the sub-mode changes, so the new sub-mode's first-frame
		// actions run on the next frame.
		if (m_nSubMode == nSubMode)
		{
			m_nSubCount++;
		}
		else
		{
			m_nSubCount = 0;
		}
		m_nSubMode = nSubMode;
	}

	/// <summary>
	/// Shows milliseconds as SS.CC. Example: 65432 gives seconds 65, shown as digits 6 and 5, and
	/// 6543 % 100 = 43, shown as 4 and 3. The tens-of-seconds digit is not clamped, so 100 seconds
	/// or more yields a texture index of 10 or higher.
	/// </summary>
	void SetTimerWindow(int _time)
	{
		int	nT = _time / 1000;
		int	nM = (_time / 10) % 100;
		int	nCount=0;

		nCount = nT/10;
		timeObject[0].renderer.material.mainTexture = timeCountTexture[nCount];
		nCount = nT%10;
		timeObject[1].renderer.material.mainTexture = timeCountTexture[nCount];
		nCount = nM/10;
		timeObject[2].renderer.material.mainTexture = timeCountTexture[nCount];
		nCount = nM%10;
		timeObject[3].renderer.material.mainTexture = timeCountTexture[nCount];
	}

	/// <summary>
	/// The ones digit always shows, and each higher digit only once the score reaches 10, 100 or
	/// 1000. Example: 305 shows 3, 0 and 5 with the fourth digit hidden. Only the last four digits
	/// are ever drawn.
	/// </summary>
	void SetScoreWindow(int _score)
	{
		int nCount=_score;

		scoreObject[0].renderer.material.mainTexture = scoreCountTexture[nCount%10];

		if(_score >= 10)
		{
			nCount = nCount/10;
			scoreObject[1].renderer.enabled = true;
			scoreObject[1].renderer.material.mainTexture = scoreCountTexture[nCount%10];
		}
		else
		{
			scoreObject[1].renderer.enabled = false;
		}

		if(_score >= 100)
		{
			nCount = nCount/10;
			scoreObject[2].renderer.enabled = true;
			scoreObject[2].renderer.material.mainTexture = scoreCountTexture[nCount%10];
		}
		else
		{
			scoreObject[2].renderer.enabled = false;
		}

		if(_score >= 1000)
		{
			nCount = nCount/10;
			scoreObject[3].renderer.enabled = true;
			scoreObject[3].renderer.material.mainTexture = scoreCountTexture[nCount%10];
		}
		else
		{
			scoreObject[3].renderer.enabled = false;
		}
	}

	void MinigameResultMode()
	{
	}
	
	/// <summary>
	/// Runs its work on the first frame only. The mode then stays here until the save reply calls
	/// ChangeMode(MODE_END), or moves on at once when there is no transaction id.
	/// </summary>
	void MinigameSendDataMode()
	{
		Debug.Log( "MinigameSendDataMode" );
		if (m_nCount == 0)
		{
			// The experience is computed before sending, so the server receives the base value
			// without any campaign multiplier.
			m_nResultPoint = GetMiniGameExp();

			if (TransactionId != null)
			{
				sendParameterSave.transaction_id = TransactionId;
				sendParameterSave.user_footballer_id = PlayerId;
				sendParameterSave.experience = m_nResultPoint;

	            new MessageMiniGameSaveState(
					sendParameterSave,
					delegate (Network.Message message) {
						MessageMiniGameSaveState messageSave = (MessageMiniGameSaveState)message;
						
						if (message.IsSuccess)
						{
							// After a successful save, the next session starts from fresh send
							// parameters.
							sendParameterSave = new MessageMiniGameSaveState.SendParameter();
							
							UserData userData = GameStateManager.UserData.Value;
							//ホームUI更新のためにユーザー情報を上書きする
							if (userData != null && messageSave.MyData != null)
							{
								//チュートリアルトースト表示状態は上書きしないように一時保存し、上書き後に復帰する
								Tutorial2State saveTutorial = userData.tutorial2;
								// The existing tutorial2 object takes the server's values through
								// CopyFrom. It is reassigned after UpdateData, so the user data
								// keeps that same instance.
								userData.tutorial2.CopyFrom(messageSave.MyData.tutorial2);
								
								GameStateManager.UserData.UpdateData(messageSave.MyData);
								GameStateManager.UserData.Value.tutorial2 = saveTutorial;
							}
							
							//所持サッカー選手情報を更新
							OwnedFootballerData owner = messageSave.OwnedFootballer;
							// Only the cached footballer with the matching id is updated. Its
							// level data is set up again so the new level and bonus points take
							// effect.
							long id = owner.id;
							Dictionary<long, OwnedFootballerData> ownedData = GameStateManager.OwnedFootballerData.Value;
							if (ownedData != null)
							{
								foreach (KeyValuePair<long, OwnedFootballerData> pair in ownedData)
								{
									OwnedFootballerData footballerData = pair.Value;
									if (footballerData.id == id)
									{
										footballerData.bonus_point = owner.bonus_point;
										footballerData.level = owner.level;
										footballerData.level_experience = owner.level_experience;
										
										//セットアップやり直し＆レベルボーナスポイントAP反映
										footballerData.SetupMyTeam();
										footballerData.levelData.AfterSetup();
										
										// levelupCnt is the returned level minus the pre-game
										// level; for example, 5 to 7 gives 2.
										gameresult.ownedData = owner;
										
										//スコア
				                        gameresult.levelupCnt = footballerData.level-s_nPlayerLevel;
				                        // スコア保存
				                        gameresult.score = m_nScorePoint;

				                        // 獲得経験値保存
				                        gameresult.getExp = m_nResultPoint;
										// During a double-experience campaign, only the displayed
										// gameresult.getExp is multiplied by the schedule's
										// target_id.
										if(GameStateManager.UserData.Value.IsCompletedTutorial() && CampaginSchedulesDataManager.IsExpDouble( System.DateTime.Now ) )
										{	
											int type = ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
										CampaginSchedulesData scheduleData = CampaginSchedulesDataManager.GetSchduleData( System.DateTime.Now , type );
										if(scheduleData != null) 
										{
											gameresult.getExp = m_nResultPoint * scheduleData.target_id;
											Debug.Log("EXP*="+scheduleData.target_id);
										}
									}
				                        gameresult.excellentCnt = excellentCnt;
				                        gameresult.goodCnt = goodCnt;
				                        
				                        // 終了モード
										ChangeMode(MODE_END);
				                        // Without a matching footballer, or when the save fails,
				                        // the callback returns false and the mode does not change.
				                        return true;
									}
								}
							}
						}
						else if (messageSave.IsInvalidTransaction == true)
						{
						}
			
						return false;
					},
					OnCallbackErrorDialog
				).Send();			
			}
			else
			{
				// Without a transaction id nothing is sent, and gameresult keeps its initial
				// contents.
				ChangeMode(MODE_END);
			}
		}
	}
	
	/// <summary>
	/// A connection error resends the same message and returns true. Any other error returns false.
	/// </summary>
	bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// エラー時にダイアログで「再試行」を選択された場合に処理を継続する
		if (Network.ErrorType.Connect == error)
		{
			message.Send();
			return true;	// 呼び出し元にダイアログ消去の許可を与える
		}
		return false;
	}

	/// <summary>
	/// On its first frame this passes gameresult to the next scene and returns to self training.
	/// </summary>
	void MinigameEndMode()
	{
		if (m_nCount == 0)
		{
	        GameStateManager.SceneDeliveryData = gameresult;
			ReturnSelfTrainingScene();
		}
	}

	/// <summary>
	/// Experience equals score × exp_per_save × CoefficientExp, truncated to an int, and is 0 when
	/// no ball was hit. Example: 2 × 1.5 = 3, and with a score of 14 the result is 42.
	/// </summary>
	private int GetMiniGameExp()
	{
		int result = 0;
		float exp_per_save = TrainingData.exp_per_save * CoefficientExp;
		if(m_nHitBallCount > 0) result = (int) (m_nScorePoint * exp_per_save);
		Debug.Log(result+" = "+m_nScorePoint+" * "+exp_per_save );

		return result;
	}

	/// <summary>
	/// Restores the default audio state before loading the SelfTraining scene.
	/// </summary>
	private void ReturnSelfTrainingScene()
	{
		Sound.AudioListner = false;
		Sound.StopBgm();
		Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
		GameStateManager.LoadLevelAndEffect("SelfTraining");
	}
}
