/*
 * Plays a scripted reveal of a newly obtained player as numbered steps from 0 to END_STEP.
 * StartAction dresses the avatar, builds rarity stars, hides the panels and starts step 1. Steps 2
 * to 6 and 8 are entered only when GoNextStep receives a known name from ActionTrigger or
 * ActionPlayer. Update enters steps 7, 9 and 10 by polling fade alpha, panel position and a timer.
 * Each StartStepN acts only when step equals N-1 and enableSkip is true, so repeated or
 * out-of-order signals do nothing. SkipAction jumps straight to the final layout, and a screen tap
 * at END_STEP runs EndAction, which reports to the caller.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerGetScene : MonoBehaviour
{
	public PlayerAvatarController	playerObject		= null;

	// Ball.
	public GameObject		ballObject			= null;

	// PlayerInfo View.
	public GameObject		playerInfoView		= null;
	public GameObject		messageView			= null;
	public GameObject		shineView			= null;
	public GameObject		maskView			= null;
	public GameObject		positionIcon		= null;
	public GameObject		countryIcon			= null;
	public GameObject		starPos				= null;
	public Label			labelName			= null;

	// Camera Pos.
	public GameObject		cameraPos1			= null;
	public GameObject		cameraPos2			= null;

	public ScreenFadeInOut	fadeScreen			= null;

	public PackedSprite		starPrefab			= null;

	/// <summary>
	/// Stars spawned for the current rarity; StartAction destroys the previous set before making
	/// new ones.
	/// </summary>
	PackedSprite[]			starObject	= null;

	// Camera.
	public Camera			playerCamera		= null;

	// Touch Message.
	public GameObject		touchMessage		= null;
	/// <summary>
	/// Seconds accumulated toward the next one-second blink of touchMessage at END_STEP.
	/// </summary>
	float					touchTime		= 0.0f;

	/// <summary>
	/// Base duration for step 4's tweens, which run for speed / 2 = 1 second.
	/// </summary>
	float					speed			= 2.0f;
	/// <summary>
	/// Current step: 0 right after StartAction, 1 to 9 during the show, END_STEP once it finishes
	/// or is skipped.
	/// </summary>
	int						step			= 0;
	/// <summary>
	/// Countdown in seconds for step 9; StartStep9 sets it to 1.5.
	/// </summary>
	float					wait			= 0.0f;

	/// <summary>
	/// Once false, SkipAction and every StartStepN do nothing. StartStep10 and SkipAction clear it,
	/// and StartAction sets it again.
	/// </summary>
	bool					enableSkip = true;
	/// <summary>
	/// Gates Update; true from StartAction until EndAction.
	/// </summary>
	bool					isExecute = false;
	/// <summary>
	/// Stored by StartAction and invoked by EndAction with result 0.
	/// </summary>
	Callback				callback		= null;

	public LabelButton		skipButton		= null;

	/// <summary>
	/// Star count taken from rarity_id. It also picks the particles: below 3 none, 3 to 5 particles
	/// 1 and 2, 6 or more particles 0 and 2.
	/// </summary>
	int						rarityCnt		= 0;

	/// <summary>
	/// Needs at least three entries whenever a player of rarity 3 or more is shown.
	/// </summary>
	public GameObject[]		particles		= null;

	// Screen Button.
	public LabelButton		screenButton	= null;

	public delegate void Callback(PlayerGetScene _scene, int _result);

	/// <summary>
	/// Indexed by position_id - 1, so position ids 1 to 4 select entries 0 to 3.
	/// </summary>
	static readonly string[] POSITION_ICON_PATH =
	{
		"GUI/Position/uiTeamForward",
		"GUI/Position/uiTeamFieldMidfielder",
		"GUI/Position/uiTeamPositionDefense",
		"GUI/Position/GKButton"
	};

	// ステップの終了番号.
	public static int END_STEP = 10;

	/**
	 * 初期化.
	 */
	public void Awake ()
	{
		DebugTool.Log("PlayerGetScene.Awake()");

		// カメラを準備.
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	public void Start ()
	{
		DebugTool.Log("PlayerGetScene.Start()");

		// プレーンシャドウ初期化.
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("field_ground0");

		// Every particle group starts hidden; StartStep6 or SkipAction turns on the ones the
		// rarity calls for.
		if(particles != null)
		{
			for(int i = 0; i < particles.Length; ++i)
			{
				GameStateManager.DeactivateChildren(particles[i], false);
				particles[i].SetActiveRecursively(false);
			}
		}

		DebugTool.Log("PlayerGetScene.Start() end");
	}

	/**
	 * 更新.
	 */
	public void Update ()
	{
		if (isExecute == false)
		{
			return;
		}

		// Step 6 waits for the fade-out started by StartStep6 to reach full opacity before
		// entering step 7.
		if (step == 6)
		{
			Color color = fadeScreen.gameObject.renderer.material.color;
			if (color.a >= 1.0f)
			{
				StartStep7();
			}
		}
		else if (step == 7)
		{
		}
		else if (step == 8)
		{
			// Step 7 has no polling; GoNextStep("Main Camera") moves it on. Step 8 waits until the
			// info panel, which StartStep8 slides in from x = -700, has passed x = -300.
			if (playerInfoView.transform.position.x >= -300.0f)
			{
				StartStep9();
			}
		}
		else if (step == 9)
		{
			// Counts down the 1.5 seconds set by StartStep9.
			wait -= Time.deltaTime;
			if (wait <= 0.0f)
			{
				StartStep10();
			}
		}
		else if (step == END_STEP)
		{
			// At END_STEP touchMessage toggles every second. Subtracting instead of zeroing keeps
			// the leftover time: 1.25 s leaves 0.25 s toward the next toggle.
			touchTime += Time.deltaTime;
			float waitTime = 1.0f;
			if (touchTime >= waitTime)
			{
				touchTime -= waitTime;
				// Both calls read active before it is flipped, so children and parent get the same
				// new state.
				GameStateManager.DeactivateChildren(touchMessage, !touchMessage.active);
				touchMessage.SetActiveRecursively(!touchMessage.active);
				// The shine plays each time the message hides, so it repeats every two seconds.
				if (!touchMessage.active)
				{
					MessageShine();
				}
			}
		}
	}

	/***
	 * 演出開始.
	 * @param _data 選手データ.
	 * @param _uniform アバターデータ.
	 * @param _bodyTexture ユニフォームに貼り付けるテクスチャ.
	 * @param _callback コールバック.
	 * @return true:処理実行, false:処理なし.
	 */
	public bool StartAction( CommonFootballerData _data, UniformAvatarInfomation _uniform, Texture[] _bodyTextures, Callback _callback )
	{
		DebugTool.Log("PlayerGetScene.StartAction()");

		// Stops tweens still running from an earlier show before the state is reset.
		iTween.Stop();

		// Without data or uniform nothing changes and false is returned; otherwise the show starts
		// and true is returned.
		if (_data == null || _uniform == null)
		{
			return false;
		}

		playerObject.Infomation.SetInfomation( _data.person );
		playerObject.Infomation.SetInfomation( _uniform, _bodyTextures );

		// position_id is 1-based; for example, 4 loads the fourth path.
		positionIcon.renderer.material.mainTexture = Resources.Load(POSITION_ICON_PATH[(int)_data.position_id - 1]) as Texture2D;
		countryIcon.renderer.material.mainTexture = _data.nationalityData.LoadIcon();

		labelName.Text = _data.name;

		// Destroys stars from a previous call so the count matches the new player.
		if (starObject != null)
		{
			for(int i = 0; i < starObject.Length; ++i)
			{
				Destroy( starObject[i].gameObject );
				starObject[i] = null;
			}
			starObject = null;
		}

		float starSize = starPrefab.width;
		rarityCnt = _data.rarity_id;

		starObject = new PackedSprite[ rarityCnt ];
		// Stars are laid out left to right one sprite width apart. With a width of 20, the third
		// star sits 40 units right of starPos.
		for(int i = 0; i < rarityCnt; ++i)
		{
			starObject[i] = Instantiate(starPrefab) as PackedSprite;
			starObject[i].gameObject.transform.parent = starPos.transform;
			starObject[i].gameObject.transform.position = starPos.transform.position + new Vector3( starSize * i, 0.0f, 0.0f );
		}

		playerObject.Generate();

		playerObject.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

		// プレーンシャドウ初期化.
		PlaneShadow.setCaster(playerObject.gameObject, "Underbody");

		GameStateManager.DeactivateChildren(ballObject, false);
		ballObject.SetActiveRecursively(false);
		
		// Panels are parked at x = -700 and hidden; steps 8 and 9 tween them in and show them.
		playerInfoView.transform.position = new Vector3(-700.0f,0.0f,0.0f);
		GameStateManager.DeactivateChildren(playerInfoView, false);
		playerInfoView.SetActiveRecursively(false);
		
		messageView.transform.position = new Vector3(-700.0f,0.0f,0.0f);
		GameStateManager.DeactivateChildren(messageView, false);
		GameStateManager.DeactivateChildren(maskView, false);
		messageView.SetActiveRecursively(false);
		maskView.SetActiveRecursively(false);

		// shineView waits at y = 640, the same spot the GetMessageShine case returns it to.
		shineView.transform.position = new Vector3(0.0f,640.0f,0.0f);
		GameStateManager.DeactivateChildren(shineView, false);
		shineView.SetActiveRecursively(false);

		playerCamera.gameObject.transform.rotation = Quaternion.Euler(0.0f,180.0f,0.0f);

		GameStateManager.DeactivateChildren(touchMessage, false);
		touchMessage.SetActiveRecursively(false);
		
		// Screen Button.
		screenButton.isPlaySeClick = false;

		// Set before StartStep1 so Update begins polling. step and wait are reset so a replay
		// starts from 0.
		isExecute = true;
		callback = _callback;

		step = 0;
		wait = 0.0f;

		Sound.PlayBgmOnce("10_gatya");

		// Must be true before StartStep1, which returns early otherwise.
		enableSkip = true;

		fadeScreen.FadeIn();

		ScreenCover.GetInstance().SetVisible(false);

		// Moves step from 0 to 1 and starts the first run along PPath1.
		StartStep1();

		DebugTool.Log("PlayerGetScene.StartAction() end");
		
		return true;
	}

	/**
	 * アクション終了.
	 */
	public void EndAction()
	{
		DebugTool.Log("EndAction");

		DebugTool.Log("terminate()");
		PlaneShadow.terminate();

		// Stops Update; step is left at END_STEP.
		isExecute = false;

		DebugTool.Log("PlayBgm()");
		Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);

		// Restores the screen cover that StartAction hid.
		ScreenCover.GetInstance().SetVisible(true);

		// The callback gets result 0; a null callback is skipped.
		if (callback != null)
		{
			DebugTool.Log("callback()");
			callback(this, 0);
		}

		DebugTool.Log("end()");
	}

	/// <summary>
	/// Unlike the later steps, this returns true even when step is not 0. Neither GoNextStep nor
	/// Update reads any StartStepN result.
	/// </summary>
	bool StartStep1()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 0)
		{
			DebugTool.Log("StartStep1");

			playerObject.PlayAnimation(AnimationId.F_Fullspeed);

			playerCamera.gameObject.transform.rotation = Quaternion.Euler(0.0f, 180.0f,0.0f) ;

			// Parenting the camera to cameraPos1 keeps it on that anchor until a later step
			// reparents it.
			playerCamera.gameObject.transform.parent = cameraPos1.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;

			// Runs the player along PPath1 over 1.6 seconds. StartStep2 runs only when GoNextStep
			// receives "Trigger1".
			iTween.MoveTo(playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath1"), "time", 1.6f, "easeType", "linear", "movetopath", false, "orienttopath", false));

			step = 1;

			return true;
		}

		return true;
	}

	bool StartStep2()
	{
		if (!enableSkip)
		{
			return true;
		}

		// A repeat of the same trigger name is ignored because step has already moved past 1.
		if (step == 1)
		{
			DebugTool.Log("StartStep2");

			playerCamera.gameObject.transform.parent = cameraPos2.transform;
			playerCamera.gameObject.transform.position = cameraPos2.transform.position;

			iTween.MoveTo(playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath2"), "time", 1.6f, "easeType", "linear", "movetopath", false, "orienttopath", false));

			step++;

			return true;
		}
		return false;
	}

	bool StartStep3()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 2)
		{
			DebugTool.Log("StartStep3");

			playerCamera.gameObject.transform.parent = cameraPos1.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;

			iTween.MoveTo(playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath3"), "time", 1.6f, "easeType", "linear", "movetopath", false, "orienttopath", false));
			step++;

			return true;
		}
		return false;
	}

	bool StartStep4()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 3)
		{
			DebugTool.Log("StartStep4");

			// The camera is reparented to the scene object but placed at cameraPos1, so it no
			// longer follows that anchor.
			playerCamera.gameObject.transform.parent =  gameObject.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;

			// The player and the ball share the same 1-second duration (speed / 2).
			iTween.MoveTo(playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath4"), "time", speed / 2, "easeType", "linear", "movetopath", false, "orienttopath", false));
			
			GameStateManager.DeactivateChildren(ballObject, true);
			ballObject.SetActiveRecursively(true);
			iTween.MoveTo(ballObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("BPath1"), "time", speed / 2, "easeType", "linear", "movetopath", false, "orienttopath", false));

			step++;

			return true;
		}
		return false;
	}

	bool StartStep5()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 4)
		{
			DebugTool.Log("StartStep5");

			// A time of 0 places the camera on CPath4 at once, and then the fixed 270-degree yaw
			// is applied.
			iTween.MoveTo(playerCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("CPath4"), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));
			playerCamera.gameObject.transform.rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
			playerObject.CrossFadeAnimation(AnimationId.F_VolleyshotRight, 0.3f);

			step++;

			return true;
		}
		return false;
	}

	bool StartStep6()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 5)
		{
			DebugTool.Log("StartStep6");

			// Update watches this fade and enters step 7 when its alpha reaches 1.
			fadeScreen.FadeOut();

			// step is raised before the particle choice. Rarity 4, for example, lights particles 1
			// and 2.
			step++;

			if(rarityCnt < 3)
			{
			}
			else if(rarityCnt < 6)
			{
				GameStateManager.DeactivateChildren(particles[1],true);
				GameStateManager.DeactivateChildren(particles[2],true);
				particles[1].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
			else
			{
				GameStateManager.DeactivateChildren(particles[0],true);
				GameStateManager.DeactivateChildren(particles[2],true);
				particles[0].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}

			return true;
		}
		return false;
	}
	
	bool StartStep7()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 6)
		{
			DebugTool.Log("StartStep7");

			// The camera moves along CPath6 for 1.4 s, aimed 1.5 units above the player's current
			// position, and sends OnComplete when done.
			iTween.MoveTo(playerCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("CPath6"), "time", 1.4f, "looktarget", playerObject.gameObject.transform.position + new Vector3(0.0f, 1.5f, 0.0f), "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete"));

			playerObject.PlayAnimation(AnimationId.C_Select);

			GameStateManager.DeactivateChildren(ballObject, false);
			ballObject.SetActiveRecursively(false);

			// Fades back in after the fade-out of step 6.
			fadeScreen.FadeIn();

			step++;

			return true;
		}
		return false;
	}
	
	bool StartStep8()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 7)
		{
			DebugTool.Log("StartStep8");

			// Slides the info panel in over 0.5 s; Update enters step 9 once it passes x = -300.
			iTween.MoveTo(playerInfoView, iTween.Hash("path", iTweenPath.GetPath("WPath1"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));
			
			GameStateManager.DeactivateChildren(playerInfoView, true);
			playerInfoView.SetActiveRecursively(true);
			
			step++;

			return true;
		}
		return false;
	}

	bool StartStep9()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 8)
		{
			DebugTool.Log("StartStep9");

			iTween.MoveTo(messageView, iTween.Hash("path", iTweenPath.GetPath("MPath1"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));

			GameStateManager.DeactivateChildren(messageView, true);
			GameStateManager.DeactivateChildren(maskView, false);
			messageView.SetActiveRecursively(true);
			maskView.SetActiveRecursively(false);

			// Update counts this down and enters step 10 after 1.5 seconds.
			wait = 1.5f; 
			step++;

			return true;
		}
		return false;
	}

	bool StartStep10()
	{
		if (!enableSkip)
		{
			return true;
		}

		if (step == 9)
		{
			DebugTool.Log("StartStep10");

			// Turns every StartStepN and SkipAction into a no-op, and hides the skip button.
			enableSkip = false;
	
			skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren(skipButton.gameObject, false );
			skipButton.gameObject.SetActiveRecursively(false) ;

			// From here Update blinks touchMessage, and a screen tap ends the show.
			step = END_STEP; // ステップ終了.

			// Screen Button.
			screenButton.isPlaySeClick = true;

			GameStateManager.DeactivateChildren(touchMessage, true);
			touchMessage.SetActiveRecursively(true);

			touchTime = 0.0f;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the mask and sends shineView along SPath1 in 0.1 s. The GetMessageShine case of
	/// GoNextStep returns it to (0, 640, 0) and hides it for the next blink.
	/// </summary>
	public void MessageShine()
	{
		if (maskView != null)
		{
			GameStateManager.DeactivateChildren(maskView, true);
			maskView.SetActiveRecursively(true);
		}
		if(shineView != null)
		{
			GameStateManager.DeactivateChildren(shineView, true);
			shineView.SetActiveRecursively(true);
			iTween.MoveTo(shineView, iTween.Hash("path", iTweenPath.GetPath("SPath1"), "time", 0.1f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete"));
		}
	}

	/// <summary>
	/// Maps names reported by ActionTrigger and ActionPlayer to steps. Unknown names do nothing,
	/// and the result is always false.
	/// </summary>
	public bool GoNextStep( string _name )
	{
		switch(_name)
		{
			case "Trigger1":
				StartStep2();
				break;
			case "Trigger2":
				StartStep3();
				break;
			case "Trigger3":
				StartStep4();
				break;
			case "Trigger4":
				StartStep5();
				break;
			case "Trigger5":
				StartStep6();
				break;
			case "Main Camera":
				StartStep8();
				break;
			case "GetMessageShine":
				if(shineView != null)
				{
					shineView.transform.position = new Vector3(0.0f,640.0f,0.0f);
					GameStateManager.DeactivateChildren(shineView, false);
					shineView.SetActiveRecursively(false);
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// Taps before END_STEP are ignored.
	/// </summary>
	public void OnClickScreenButton()
	{
		if (step == END_STEP)
		{
			EndAction();
		}
	}

	/**
	 * スキップ
	 */
	void SkipAction()
	{
		// Runs once: enableSkip is cleared at the end whether or not the body ran.
		if(enableSkip)
		{
			DebugTool.Log("SkipAction");

			skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren(skipButton.gameObject, false );
			skipButton.gameObject.SetActiveRecursively(false);

			// Stops every running tween before the final positions are set with zero-length
			// tweens.
			iTween.Stop();
		
			if (playerObject != null)
			{
				iTween.MoveTo(playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath5"), "time", 0, "easeType", "linear", "movetopath", false, "orienttopath", false));
				playerObject.PlayAnimation(AnimationId.C_Select);
			}
			
			if (playerCamera != null)
			{
				playerCamera.gameObject.transform.parent = this.gameObject.transform;
				
				iTween.MoveTo(playerCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("CPath7"), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));
				playerCamera.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 275.5f, 0f)) ;
			}

			if (ballObject != null)
			{
				GameStateManager.DeactivateChildren(ballObject, false);
				ballObject.SetActiveRecursively(false);
			}

			if (playerInfoView != null)
			{
				iTween.MoveTo(playerInfoView, iTween.Hash("path", iTweenPath.GetPath("WPath2"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));

				GameStateManager.DeactivateChildren(playerInfoView, true);
				playerInfoView.SetActiveRecursively(true);
			}

			// Jumps to the final step, so Update starts the touch-message blink and screen taps
			// can end the show.
			step = END_STEP;	// ステップ終了

			// Screen Button.
			screenButton.isPlaySeClick = true;

			if (messageView != null)
			{
				iTween.MoveTo(messageView, iTween.Hash("path", iTweenPath.GetPath("MPath2"), "time", 0f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false));
				
				GameStateManager.DeactivateChildren(messageView, true);
				messageView.SetActiveRecursively(true);
			}

			if (messageView != null)
			{
				GameStateManager.DeactivateChildren(messageView, true);
				messageView.SetActiveRecursively(true);
			}
			touchTime = 0.0f;
			
			if (fadeScreen != null)
			{
				// Makes the fade screen fully transparent at once, whatever fade was in progress.
				iTween.ColorTo(fadeScreen.gameObject, new Color(0, 0, 0, 0), 0);
			}
			
			// Same rarity rule as StartStep6, so skipping still shows the particles.
			if(rarityCnt < 3)
			{
			}
			else if(rarityCnt < 6)
			{
				GameStateManager.DeactivateChildren(particles[1],true);
				GameStateManager.DeactivateChildren(particles[2],true);
				particles[1].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
			else
			{
				GameStateManager.DeactivateChildren(particles[0],true);
				GameStateManager.DeactivateChildren(particles[2],true);
				particles[0].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
		}
		enableSkip = false;
	}
}
