/*
 * Plays a three-cut level-up animation as a state machine. step picks the state in UpdateView, and
 * timer counts seconds within the current step. Cut 1 (steps 10–11) scrolls two background strips
 * and spins the ball. Cut 2 (20–22) grows the ball and slides the goalkeeper. Cut 3 (30–37) slides
 * in a background, pulses the level-up image and flings six stars. A mask fades in between cuts;
 * at step 50 a touch prompt blinks until OnClickImage moves on to 51, which hides the screen and
 * calls the callback.
 */
using UnityEngine;

/// <summary>
/// レベルアッププレビュー画面.
/// </summary>
public class ImageScreenForLevelUp : MonoBehaviour {
	/// <summary>
	/// Receives the screen that finished playing.
	/// </summary>
	public delegate void Callback( ImageScreenForLevelUp instance );
	
	public GameObject	imageBall;
	public GameObject	imageMask;
	public GameObject	imageTouch;
	public LabelButton	screenButton;
	
	public GameObject	cut1_root;
	public GameObject	cut1_imageBackT1;
	public GameObject	cut1_imageBackT2;
	
	public GameObject	cut2_root;
	public GameObject	cut2_imageBack;
	public GameObject	cut2_Players;
	public GameObject	cut2_imageGK;

	public GameObject	cut3_root;
	public GameObject	cut3_imageBackT;
	public GameObject	cut3_imageLevelUpT;
	public GameObject	cut3_imageStarL1;
	public GameObject	cut3_imageStarL2;
	public GameObject	cut3_imageStarL3;
	public GameObject	cut3_imageStarR1;
	public GameObject	cut3_imageStarR2;
	public GameObject	cut3_imageStarR3;

	//------------------------------
	private Callback	callback	= null;

	/// <summary>
	/// Only values handled by the switch in UpdateView do anything; any other value leaves the
	/// screen idle.
	/// </summary>
	private int			step		= 0;
	/// <summary>
	/// Update adds Time.deltaTime before UpdateView runs, and a step sets it back to 0 when it
	/// moves on.
	/// </summary>
	private float		timer		= 0;
	
	private LevelUpReport reporter = null;

	/// <summary>
	/// Used by UpdateCut1 to wrap the background strips.
	/// </summary>
	readonly float		SCREEN_W	= 960f;
	
	/// <summary>
	/// Stars in order L1–L3, then R1–R3, so indexes below 3 are the left group. avecStar holds each
	/// star's velocity in local units per second.
	/// </summary>
	private GameObject[] aoStars = new GameObject[ 6 ];
	private Vector3[]    avecStar = new Vector3[ 6 ];

	/// <summary>
	/// Native size of the ball image. Dividing a target size by it gives a scale; example: 232 /
	/// 442 ≈ 0.525 for cut 1.
	/// </summary>
	static readonly float BALL_W = 442f;
	static readonly float BALL_H = 443f;

	/// <summary>
	/// The touch prompt switches visibility after each full interval of this many seconds.
	/// </summary>
	static readonly float WAIT_TOUCH_BLINK		= 1f;

	static readonly float CUT1_DISP_TIME		= 1.5f;
	static readonly float CUT1_SCROLL_SPEED		= 1200f;
	static readonly float CUT1_BALL_SIZE		= 232f;
	static readonly float CUT1_BALL_ROT_SPEED	= -1800f;
	static readonly float CUT1_BALL_OX			= 200f;
	static readonly float CUT1_FADEOUT_TIME		= 0.3f;

	static readonly float CUT2_DISP_TIME		= 0.5f;
	static readonly float CUT2_BALL_INIT_SIZE	= 48f;
	static readonly float CUT2_BALL_INIT_X		= 64f;
	static readonly float CUT2_BALL_INIT_Y		= -64f;
	static readonly float CUT2_BALL_SCL_SPEED	= 1.5f;
	static readonly float CUT2_BALL_ROT_SPEED	= -72f;
	static readonly float CUT2_GL_INIT_X		= -480f;
	static readonly float CUT2_GL_INIT_Y		= -270f;
	static readonly float CUT2_GL_ADD_X			= 504f;
	static readonly float CUT2_GL_ADD_Y			= 336f;
	static readonly float CUT2_FADEOUT_TIME		= 0.5f;

	static readonly float CUT3_BG_INIT_X		= 320f;
	static readonly float CUT3_BG_SPEED			= -1024f;
	static readonly float CUT3_LEVELUP_SCL_SPEED= 6f;
	static readonly float CUT3_LEVELUP_SCL_INIT	= 0.5f;
	static readonly float CUT3_LEVELUP_SCL_MAX	= 1.6f;

	static readonly float CUT3_STAR_INIT_LX_MIN	= -320f;
	static readonly float CUT3_STAR_INIT_LX_MAX	= -256f;
	static readonly float CUT3_STAR_INIT_RX_MIN	= 256f;
	static readonly float CUT3_STAR_INIT_RX_MAX	= 320f;
	static readonly float CUT3_STAR_INIT_Y_MIN	= -80f;
	static readonly float CUT3_STAR_INIT_Y_MAX	= -48f;
	static readonly float CUT3_STAR_ADD_X_MIN	= 64f;
	static readonly float CUT3_STAR_ADD_X_MAX	= 192f;
	static readonly float CUT3_STAR_ADD_Y_MIN	= -128f;
	static readonly float CUT3_STAR_ADD_Y_MAX	= -160f;
	/// <summary>
	/// Added to every star's vertical velocity once per frame in step 36, which bends the paths
	/// downward.
	/// </summary>
	static readonly float CUT3_STAR_ADD_ADD_Y	= -2f;
	static readonly float CUT3_STAR_DISP_TIME	= 0.3f;
	static readonly float CUT3_FADEOUT_TIME		= 0.2f;

	/// <summary>
	/// UnityEngine.MonoBehaviour.Awake() の definition.
	/// </summary>
	public void Awake()
	{
		// 子の無効化
		GameStateManager.DeactivateChildren( this.gameObject, false );
		// The screen starts hidden; SetStart makes it visible again through step 0.
		this.gameObject.SetActiveRecursively( false );
		
		// Filled here so cut 3 can loop over the stars by index.
		aoStars[ 0 ] = cut3_imageStarL1;
		aoStars[ 1 ] = cut3_imageStarL2;
		aoStars[ 2 ] = cut3_imageStarL3;
		aoStars[ 3 ] = cut3_imageStarR1;
		aoStars[ 4 ] = cut3_imageStarR2;
		aoStars[ 5 ] = cut3_imageStarR3;
	}

	/// <summary>
	/// UnityEngine.MonoBehaviour.Update() の definition.
	/// </summary>
	public void Update()
	{
		float	fElapseTime	= Time.deltaTime;
		timer += fElapseTime;		
	
		// アップデート
		UpdateView();
	}
	private void UpdateView() {
		
		float	fElapseTime = Time.deltaTime;
	
		switch( step ) {
		case 0:	// start
			// Hides everything, then re-enables the root, the button and the three cut roots;
			// their images stay hidden until each cut turns them on.
			timer = 0;

			// 無効化
			GameStateManager.DeactivateChildren( this.gameObject, false );
			this.gameObject.SetActiveRecursively( false );
			// SetActiveRecursively(false) also switched off this object, and it must be active for
			// Update to keep driving the steps.
			this.gameObject.active = true;
			
			// ボタン初期化
			GameStateManager.DeactivateChildren( screenButton.gameObject, true );
			screenButton.gameObject.SetActiveRecursively( true );

			// カットシーン1　初期化
			cut1_root.SetActive( true );

			// カットシーン2　初期化
			cut2_root.SetActive( true );

			// カットシーン3　初期化
			cut3_root.SetActive( true );

			step = 10;

			break;

		// カットシーン1
		case 10:	// メイン1 ボール中央 現状維持1.5秒
			{
				// The transition check comes before the drawing, so the last frame of step 10
				// still draws cut 1.
				if( timer > CUT1_DISP_TIME ) {
					timer = 0;
					step ++;
				}
				
	
				// マスク
				GameStateManager.DeactivateChildren( imageMask, false );
				imageMask.SetActiveRecursively( false );

				// 背景表示
				GameStateManager.DeactivateChildren( cut1_imageBackT1, true );
				GameStateManager.DeactivateChildren( cut1_imageBackT2, true );
				cut1_imageBackT1.SetActiveRecursively( true );
				cut1_imageBackT2.SetActiveRecursively( true );

				// ボール初期化
				{
					// Position and scale are reset every frame of step 10, but rotation is not, so
					// the spin from UpdateCut1 builds up.
					float scl_x = CUT1_BALL_SIZE / BALL_W;
					float scl_y = CUT1_BALL_SIZE / BALL_H;

					GameStateManager.DeactivateChildren( imageBall, true );
					imageBall.SetActiveRecursively( true );
					Vector3	vecLocalPos = imageBall.transform.localPosition;
					imageBall.transform.localPosition = new Vector3( CUT1_BALL_OX, 0, vecLocalPos.z );
					imageBall.transform.localScale = new Vector3( scl_x, scl_y, 1 );
				}

				UpdateCut1();
			}
			break;
		case 11:	// メイン1～2フェードアウト
			{
				float fade_time = CUT1_FADEOUT_TIME;
				// Mask alpha rises linearly from 0 to 1 while cut 1 keeps moving underneath.
				// Example: 0.15 s of 0.3 s gives 0.5.
				float fade = timer / fade_time;
				if( fade >= 1 ) {
					fade = 1;
					step = 20;
					timer = 0;
				}
				Color col = imageMask.renderer.material.color;
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color(col.r, col.g, col.b, fade );
				UpdateCut1();
			}
			break;
		// カットシーン2
		case 20:	// メイン2 初期化
			{
				// マスク
				GameStateManager.DeactivateChildren( imageMask, false );
				imageMask.SetActiveRecursively( false );

				// 背景
				GameStateManager.DeactivateChildren( cut1_imageBackT1, false );
				GameStateManager.DeactivateChildren( cut1_imageBackT2, false );
				cut1_imageBackT1.SetActiveRecursively( false );
				cut1_imageBackT2.SetActiveRecursively( false );
				GameStateManager.DeactivateChildren( cut2_imageBack, true );
				GameStateManager.DeactivateChildren( cut2_Players, true );
				cut2_imageBack.SetActiveRecursively( true );
				cut2_Players.SetActiveRecursively( true );
				
				// ボール
				GameStateManager.DeactivateChildren( imageBall, true );
				imageBall.SetActiveRecursively( true );
				// The body runs once and breaks, resetting the ball to (64, -64), with no rotation
				// and a scale of 48/442 by 48/443.
				for( int i = 0;; i ++ ) {
					// 初期化
				 	Vector3 vecLocalPos = imageBall.transform.localPosition;
				 	imageBall.transform.localPosition = new Vector3( CUT2_BALL_INIT_X, CUT2_BALL_INIT_Y, vecLocalPos.z );
					imageBall.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
					float scl_x = CUT2_BALL_INIT_SIZE / BALL_W;
					float scl_y = CUT2_BALL_INIT_SIZE / BALL_H;
					imageBall.transform.localScale = new Vector3( scl_x, scl_y, 1 );
					break;
				}
				
				// ゴールキーパー
				for( int i = 0;; i ++ ) {
					// 初期化
				 	Vector3 vecLocalPos = cut2_imageGK.transform.localPosition;
				 	cut2_imageGK.transform.localPosition = new Vector3( CUT2_GL_INIT_X, CUT2_GL_INIT_Y, vecLocalPos.z );
					break;
				}

				// Step 20 draws one frame of cut 2 and then moves on at once.
				UpdateCut2();

				// 登場最終判定
				timer = 0;
				step ++;

			}
			break;
		case 21:		// メイン2 現状維持0.5秒
			{
				if( timer > CUT2_DISP_TIME ) {
					step ++;
					timer = 0;
				}
				
				UpdateCut2();
			}
			break;
		case 22:
			{
				float fade_time = CUT2_FADEOUT_TIME;
				// Same fade as step 11, but over CUT2_FADEOUT_TIME; the mask is fully opaque going
				// into cut 3.
				float fade = timer / fade_time;
				if( fade >= 1 ) {
					fade = 1;
					step = 30;
					timer = 0;
				}
				Color col = imageMask.renderer.material.color;
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color(col.r, col.g, col.b, fade );

				UpdateCut2();
			}
			break;
		// カットシーン3
		case 30:
			{
				// マスク
				{
					Vector3 vecLocalPos = imageMask.transform.localPosition;
					// The mask's z is set to 1 for the background slide and set back to -4 when
					// the slide ends.
					imageMask.transform.localPosition = new Vector3( vecLocalPos.x, vecLocalPos.y, 1 );
				}

				GameStateManager.DeactivateChildren( imageBall, false );
				GameStateManager.DeactivateChildren( cut2_imageBack, false );
				GameStateManager.DeactivateChildren( cut2_Players, false );
				imageBall.SetActiveRecursively( false );
				cut2_imageBack.SetActiveRecursively( false );
				cut2_Players.SetActiveRecursively( false );
				
				GameStateManager.DeactivateChildren( cut3_imageBackT, true );
				cut3_imageBackT.SetActiveRecursively( true );
				Vector3 vecBgLocalPos = cut3_imageBackT.transform.localPosition;
				cut3_imageBackT.transform.localPosition = new Vector3( CUT3_BG_INIT_X, vecBgLocalPos.y, vecBgLocalPos.z );
				
				step ++;
			}
			break;
		case 31:	// 背景流れる
			{
				Vector3 vecBgLocalPos = cut3_imageBackT.transform.localPosition;
				float next_x = vecBgLocalPos.x;
				// The background moves left at 1024 units per second from x 320 and stops at 0,
				// about 0.31 s later; the mask is hidden then.
				next_x += CUT3_BG_SPEED * fElapseTime;
				if( next_x <= 0 ) {
					next_x = 0;
				
					Vector3 vecMaskLocalPos = imageMask.transform.localPosition;
					imageMask.transform.localPosition = new Vector3( vecMaskLocalPos.x, vecMaskLocalPos.y, -4 );
					GameStateManager.DeactivateChildren( imageMask, false );
					imageMask.SetActiveRecursively( false );
					
					step ++;
				}
				cut3_imageBackT.transform.localPosition = new Vector3( next_x, vecBgLocalPos.y, vecBgLocalPos.z );
			}
			break;
		case 32:
			{
				// The level-up image starts at half scale.
				float in_s = CUT3_LEVELUP_SCL_INIT;
				GameStateManager.DeactivateChildren( cut3_imageLevelUpT, true );
				cut3_imageLevelUpT.SetActiveRecursively( true );
				cut3_imageLevelUpT.transform.localScale = new Vector3( in_s, in_s, 1 );
				
				step ++;
			}
			break;
		case 33:
			{
				float in_s = cut3_imageLevelUpT.transform.localScale.x;
				// Grows by 6 per second up to 1.6, then step 34 shrinks it at the same rate to
				// 1.0; example: 0.5 to 1.6 takes about 0.18 s.
				if( in_s >= CUT3_LEVELUP_SCL_MAX ) {
					
					in_s = CUT3_LEVELUP_SCL_MAX;
					step ++;
					timer = 0;
				}
				else {
					in_s += CUT3_LEVELUP_SCL_SPEED * fElapseTime;
				}
				cut3_imageLevelUpT.transform.localScale = new Vector3( in_s, in_s, 1 );
			}
			break;
		case 34:
			{
				float in_s = cut3_imageLevelUpT.transform.localScale.x;
				if( in_s <= 1.0f ) {
					
					in_s = 1.0f;
					step ++;
					timer = 0;
				}
				else {
					in_s -= CUT3_LEVELUP_SCL_SPEED * fElapseTime;
				}
				cut3_imageLevelUpT.transform.localScale = new Vector3( in_s, in_s, 1 );
			}
			break;
		case 35:
			{
				// Stars 0–2 start between x -320 and -256 and move left; stars 3–5 start between
				// 256 and 320 and move right. All start with y between -80 and -48 and a downward
				// speed.
				for( int i = 0; i < aoStars.Length; i ++ ) {
					GameObject star = aoStars[ i ];
					
					GameStateManager.DeactivateChildren( star, true );
					star.SetActiveRecursively( true );
					Vector3		vecStarPos = star.transform.localPosition;
					float		x;
					float		y;
					if( i < 3 ) {
						x = Random.Range( CUT3_STAR_INIT_LX_MIN, CUT3_STAR_INIT_LX_MAX );
						avecStar[ i ] = new Vector3( Random.Range( -CUT3_STAR_ADD_X_MIN, -CUT3_STAR_ADD_X_MAX ), 
													 Random.Range( CUT3_STAR_ADD_Y_MIN, CUT3_STAR_ADD_Y_MAX ), 
													 0 );
					}
					else {
						x = Random.Range( CUT3_STAR_INIT_RX_MIN, CUT3_STAR_INIT_RX_MAX );
						avecStar[ i ] = new Vector3( Random.Range( CUT3_STAR_ADD_X_MIN, CUT3_STAR_ADD_X_MAX ),
													 Random.Range( CUT3_STAR_ADD_Y_MIN, CUT3_STAR_ADD_Y_MAX ),
													 0 );
					}

					y = Random.Range( CUT3_STAR_INIT_Y_MIN, CUT3_STAR_INIT_Y_MAX );
					star.transform.localPosition = new Vector3( x, y, vecStarPos.z );
				}
				step ++;
				timer = 0;
			}
			break;
		case 36:	// 星を移動
			{
				// The stars keep moving for 0.3 s before step 37 hides them.
				if( timer > CUT3_STAR_DISP_TIME ) {
					step ++;
					timer = 0;
				}

				for( int i = 0; i < aoStars.Length; i ++ ) {
					GameObject star = aoStars[ i ];

					Vector3 vecStarPos = star.transform.localPosition;
					float lx;
					float ly;

					lx = vecStarPos.x + avecStar[ i ].x * fElapseTime;
					ly = vecStarPos.y + avecStar[ i ].y * fElapseTime;
					star.transform.localPosition = new Vector3( lx, ly, vecStarPos.z );

					avecStar[ i ].y += CUT3_STAR_ADD_ADD_Y;
				}
			
			}
			break;
		case 37:	// フェードアウトして終了
			{
				float fade_time = CUT3_FADEOUT_TIME;
				float fade = timer / fade_time;
				// Alpha is scaled to stop at 0.7 rather than 1. Example: 0.1 s of 0.2 s gives
				// 0.35.
				fade *= 0.7f;
				if( fade >= 0.7f ) {
					fade = 0.7f;
					step = 50;
					timer = 0;
				}

				foreach( GameObject star in aoStars ) {
					GameStateManager.DeactivateChildren( star, false );
					star.SetActiveRecursively( false );
				}
				
				Color col = imageMask.renderer.material.color;
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color(col.r, col.g, col.b, fade );

			}
			break;
		case 50: // タッチ誘導
			GameStateManager.DeactivateChildren( imageTouch.gameObject, true );
			imageTouch.gameObject.SetActiveRecursively( true );
			// The renderer is shown while the whole-second count of timer is even; example: timer
			// 2.4 gives 2, so it is visible.
			imageTouch.gameObject.renderer.enabled = ( (int)( timer / WAIT_TOUCH_BLINK ) ) % 2 == 0;
			break;
		case 51:
			{	// Callback
				// Hiding the whole object stops Unity from calling Update, so the steps do not run
				// again until SetStart.
				GameStateManager.DeactivateChildren( this.gameObject, false );
				this.gameObject.SetActiveRecursively( false );
				if( callback != null ) {
					callback( this );
				}
			}
			break;
		}
	}
	/// <summary>
	/// our custom cut1 update.
	/// </summary>
	void UpdateCut1() {
		float fElapseTime = Time.deltaTime;
	
		// 背景スクロール
		Vector3 vecT1LocalPos = cut1_imageBackT1.transform.localPosition;
		// A strip that passes -960 jumps ahead by two screen widths, so the two strips take turns.
		float next_x1 = vecT1LocalPos.x - CUT1_SCROLL_SPEED * fElapseTime;
		if( next_x1 < -SCREEN_W ) {
			next_x1 += SCREEN_W * 2;
		}
		cut1_imageBackT1.transform.localPosition = new Vector3( next_x1, vecT1LocalPos.y, vecT1LocalPos.z );

		Vector3 vecT2LocalPos = cut1_imageBackT2.transform.localPosition;
		float next_x2 = vecT2LocalPos.x - CUT1_SCROLL_SPEED * fElapseTime;
		if( next_x2 < -SCREEN_W ) {
			next_x2 += SCREEN_W * 2;
		}
		cut1_imageBackT2.transform.localPosition = new Vector3( next_x2, vecT2LocalPos.y, vecT2LocalPos.z );

		// ボール回転
		float deltaDeg = CUT1_BALL_ROT_SPEED * fElapseTime;
		imageBall.transform.Rotate( 0, 0, deltaDeg, Space.World );
	}

	/// <summary>
	/// our custom cut2 update.
	/// </summary>
	void UpdateCut2() {
		float fElapseTime = Time.deltaTime;
	
		// Ball
		Vector3 vecBallLoacalScale = imageBall.transform.localScale;
		float scl = vecBallLoacalScale.x;
		// The y scale is set from x, so the small x/y difference from step 20 disappears on the
		// first update; both then grow by 1.5 per second.
		scl += CUT2_BALL_SCL_SPEED * fElapseTime;
		imageBall.transform.localScale = new Vector3( scl, scl, vecBallLoacalScale.z );
		
		float deltaDeg = CUT2_BALL_ROT_SPEED * fElapseTime;
		imageBall.transform.Rotate( 0, 0, deltaDeg, Space.World );

		// ゴールキーパー
	 	Vector3 gkLocalPos = cut2_imageGK.transform.localPosition;
	 	// The goalkeeper moves up and right at 504 by 336 units per second from (-480, -270).
	 	float next_x = gkLocalPos.x + CUT2_GL_ADD_X * fElapseTime;
	 	float next_y = gkLocalPos.y + CUT2_GL_ADD_Y * fElapseTime;
	 	cut2_imageGK.transform.localPosition = new Vector3( next_x, next_y, gkLocalPos.z );
	} 

	/// <summary>
	/// enter begin state.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void SetStart( Callback callback ) {
		// Runs one pass right away, so step 0 activates the screen and zeroes timer without
		// waiting for a frame.
		this.callback = callback;
		step = 0;
		UpdateView();
	}
	
	/// <summary>
	/// クリック通知
	/// </summary>
	private void OnClickImage() {
		// Clicks do nothing until the blinking prompt is showing.
		if( step != 50 ) { // 到達していない
			return;
		}
		
		// 効果音
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );

		// 次へ
		step ++;
		timer = 0;
	}

	public LevelUpReport GetReporter() {
		return reporter;
	}
	public void SetReporter( LevelUpReport in_reporter ) {
		reporter = in_reporter;
	}
}
