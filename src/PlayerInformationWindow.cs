/*
 * Shows a detail window for one player object picked on the team screen, and gives sub-screens
 * that open from it a way back. UpdateTheInformation reads the FieldPlayer or GoalKeeper component
 * to fill labels, parameter rows, icons and stars, and removes the widgets that do not apply. It
 * also moves the player onto BALL_LAYER and aims avatarCamera at it. The status-setup and
 * helper-info buttons each hide this window and its camera and lend it the shared screen mask; the
 * matching end method restores them. CloseTheWindow undoes the layer and selection changes,
 * reports 0 through the callback and destroys the window.
 */
using UnityEngine;
using System.Collections;
using PlayerAvatar;

public class PlayerInformationWindow : MonoBehaviour
{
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
	public PlayerInformationCamera	avatarCamera;
	public float cameraOffsetX;
	public float cameraOffsetY;
	public float cameraW;
	public float cameraH;
	public Label skill1;
	public Label skill2;
	public Label skill3;
	/// <summary>
	/// Layer the shown player had before UpdateTheInformation moved it; CloseTheWindow puts it
	/// back.
	/// </summary>
	private int oldLayer;
	public GameObject barcodeIcon;
	public GameObject positionIcon;
	public GameObject nationalityIcon;
	public GameObject starPrefab;
	public GameObject screenMaskPrefab;
	/// <summary>
	/// Created in Awake and reparented to whichever sub-screen is open, so the mask stays active
	/// while this window is deactivated.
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
	/// Position of the shown player; values of 15 or more make the player be shown on open and
	/// hidden again on close.
	/// </summary>
	private int positonID;
	private Callback callback;
	/// <summary>
	/// Set by the close, status-setup and affiliation handlers and cleared by the two end
	/// callbacks, so only one of these actions runs at a time.
	/// </summary>
	private bool isPushButton;
	private bool isCleanAvatar;
	/// <summary>
	/// True when TeamManager.ResetReserveAvatar reported so; CloseTheWindow then calls
	/// Resources.UnloadUnusedAssets after destroying the window.
	/// </summary>
	private bool resUnloadFlag;
	public Label labelAnnotation1;
	public Label labelAnnotation2;
	public Label labelBonusType1;
	public Label labelBonusType2;
	private TheGame game;
	public static readonly int BALL_LAYER = 30;

	public void Awake()
	{
		screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
		screenMaskObject.transform.parent = gameObject.transform;
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(game != null)
		{
			DebugTool.Log("<color=red>game.matchType = </color>" + game.matchType);
		}
	}
	
	/// <summary>
	/// Called at most once, with 0, from CloseTheWindow.
	/// </summary>
	public delegate void Callback(int _result);
	
	/// <summary>
	/// Builds the window for one player and destroys the rows, buttons and panels that do not
	/// apply, so the window is set up for that player only. Awake must have run first because later
	/// handlers reparent screenMaskObject.
	/// </summary>
	public void UpdateTheInformation(GameObject player,bool isOpponent,Callback _callback = null)
	{
		DebugTool.Log("UpdateTheInformation() Opponent:" + isOpponent);

		thisPlayer = player;
		int BonusID = -1;
		string strCharaName = string.Empty;

		// Saved before SetLayer overwrites it, so the layer can be restored on close.
		oldLayer = thisPlayer.layer;
		SetLayer(thisPlayer,BALL_LAYER);
		callback = _callback;
		// Offsets are reset on every call; the animation checks below and LoadAvatar add to the
		// base Y of 64.
		cameraOffsetX = 0;
		cameraOffsetY = 64.0f;
		
		PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if(avatarController!=null)
		{
			isCleanAvatar = avatarController.IsClean();
			
			// A clean avatar has nothing generated yet, so LoadAvatar builds it a frame later and
			// adds its own offsets then.
			if(isCleanAvatar)
			{
				TeamManager teamManagerObj = FindObjectOfType(typeof(TeamManager)) as TeamManager;
				if(teamManagerObj != null)
				{
					resUnloadFlag = teamManagerObj.ResetReserveAvatar();
				}
				StartCoroutine(LoadAvatar());
				DebugTool.Log("**************StartCoroutine(LoadAvatar());************");
			}
			else//取得済み
			{
				// Worked example: with F_Walk playing, cameraOffsetY becomes 64 + 22 - 10 = 76;
				// with F_Fullspeed it is 54; with C_Select it is 104.
				float offset = -10.0f; //下に落ちるので下げる
				if(avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Fullspeed))	//フワリ回転
				{
					DebugTool.Log("F_Fullspeed");
					cameraOffsetY += offset;
					DebugTool.Log("player.transform.position.y =" + player.transform.position.y);
					DebugTool.Log("cameraOffsetY=" + cameraOffsetY);
					// Parenting the camera to the player makes it follow the player's transform;
					// the C_Select branch leaves the camera unparented.
					avatarCamera.transform.parent = player.transform;
				}
				else if(avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Halfspeed))	//右向く（左足立ち）身長189以上
				{
					DebugTool.Log("F_Halfspeed");
					cameraOffsetY += (15.0f + offset);
					avatarCamera.transform.parent = player.transform;
				}
				else if(avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Walk))	//左足立ち　正面
				{
					DebugTool.Log("F_Walk");
					cameraOffsetY += (22.0f + offset);
					avatarCamera.transform.parent = player.transform;
				}
				else if(avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Decline))	//右足立ち／顔傾き
				{
					DebugTool.Log("F_Decline");
					cameraOffsetY += (20.0f + offset);
					avatarCamera.transform.parent = player.transform;
				}
				else if(avatarController.IsPlayingAnimation(PlayerAvatar.AnimationId.C_Select))	//ノミネーション
				{
					DebugTool.Log("C_Select");
					cameraOffsetY += (50.0f + offset);
				}
				else
				{
					DebugTool.Log("not found");
				}
			}
		}

		avatarCamera.transform.position = transform.position;
		// X and Y come from the player plus the offsets, while Z is kept at the window's Z.
		avatarCamera.transform.position = new Vector3(player.transform.position.x +cameraOffsetX,player.transform.position.y + cameraOffsetY,transform.position.z);
		
		// Exact float comparison: only a window placed at Y 40 shifts pos_y by 40; any other
		// height widens area_y by 20 instead.
		if(gameObject.transform.position.y == 40.0f)
		{
			avatarCamera.pos_y += 40.0f;
		}
		else
		{
			avatarCamera.pos_y = avatarCamera.pos_y;
			avatarCamera.area_y += 20.0f;
		}
		
		// Applies the pos_y and area_y changes made just above.
		avatarCamera.UpdateSetting();
		
		PlayerParameterRenderer.GetPlayerParameters(player,isOpponent);

		PlayerDragAndDrop.windowOn = true;
		
		FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
		if (fieldPlayer)
		{
			fieldPlayer.Selected ();
			if(!isOpponent)
			{
				// Helpers have no entry in the owned footballer list, so playerData is not set for
				// them or for opponents; the later null checks cover this case.
				if(!(fieldPlayer.IsHelper || fieldPlayer.IsLegendHelper))
					playerData = GameStateManager.OwnedFootballerData.Value[fieldPlayer.NumberInTheClub];
			}

			skill1.Text = fieldPlayer.GetSkillNameByIndex(0);
			skill2.Text = fieldPlayer.GetSkillNameByIndex(1);
			skill3.Text = fieldPlayer.GetSkillNameByIndex(2);

			DebugTool.Log("positionID:" + fieldPlayer.positionID);
			
			DebugTool.Log("UpdateTheInformation() Positioning");
			fieldPlayer.Positioning();
			// Read again after Positioning, so the rows shown next reflect the positioned player.
			PlayerParameterRenderer.GetPlayerParameters(player,isOpponent);

			foreach (PlayerParameterRenderer r in FieldPlayerParameters)
			{
				if (r)
				{
					r.ShowTheNumber ();
				}
			}
			
			// A field player keeps only the field rows; the goalkeeper rows and their label are
			// destroyed.
			foreach (PlayerParameterRenderer r in GoalKeeperParameters)
			{
				if (r)
				{
					Destroy (r.gameObject);
				}
			}
			
			Destroy (labelsGK.gameObject);
			
			// Opponents lose both the point counter and the allocate button; own players keep the
			// counter but lose the button when no points are left.
			if(isOpponent)
			{
				Destroy(allocatablePt.gameObject);
				Destroy (allocateButton);
			}
			else
			{
				if(fieldPlayer.AllocatablePt==0)
				{
					Destroy (allocateButton);
				}
			}
			
			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);

			SetupIcons(fieldPlayer);
			positonID = fieldPlayer.positionID;
			// BonusID stays -1 for goalkeepers, which hides the bonus labels further down.
			BonusID = fieldPlayer.GetPositionBonusID(positonID);
			if(positonID < 10)
			{
				strCharaName = fieldPlayer.Name;
			}
		}
		else
		{
			// The goalkeeper path mirrors the field-player path, with the row sets swapped.
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();
			if(goalKeeper)
			{
					goalKeeper.Selected ();
					if(!isOpponent)
					{
						if(!(goalKeeper.IsHelper || goalKeeper.IsLegendHelper))
							playerData = GameStateManager.OwnedFootballerData.Value[goalKeeper.NumberInTheClub];
					}
					skill1.Text = goalKeeper.GetSkillNameByIndex(0);
					skill2.Text = goalKeeper.GetSkillNameByIndex(1);
					skill3.Text = goalKeeper.GetSkillNameByIndex(2);
					foreach (PlayerParameterRenderer r in GoalKeeperParameters)
					{
						if (r)
						{
							r.ShowTheNumber ();
						}
					}
					
					foreach (PlayerParameterRenderer r in FieldPlayerParameters)
					{
						if (r)
						{
							Destroy (r.gameObject);
						}
					}
					
					Destroy (labelsL.gameObject);
					Destroy (labelsR.gameObject);
			
					SetupIcons(goalKeeper);
					positonID = goalKeeper.positionID;
			}
			else//ここに来る場合　フィールド・ゴールキーパーのスクリプトに当たらなかった場合
			{				
				// Neither component was found, so the window removes itself and the rest of the
				// setup is skipped.
				Destroy(gameObject);
				return;
			}
			if(isOpponent)
			{
				Destroy(allocatablePt.gameObject);
				Destroy (allocateButton);
			}
			else
			{
				if(goalKeeper.AllocatablePt==0)
				{
					Destroy (allocateButton);
				}
			}
			labelsGK.ShowTheLabel(player);
		}
		
		theName.UpdatePlayerName(player);
		parametersLevel.ShowTheNumber();
		exp.ShowTheNumber();
		labelsLevel.ShowTheLabel(player);
		
		// Own players get either the level-max label or the EXP label; when playerData is null,
		// isLevelMax stays false and EXP is shown.
		if(!isOpponent)
		{
			bool isLevelMax = false;
			if(playerData != null)
			{
				isLevelMax = (playerData.level >= playerData.levelMax);
			}
			//メガ　レベルマックス ビジュアル表示
			if(isLevelMax)
			{
				labelsLvMax.ShowTheLabel(player);
			}
			else
			{
				labelsEXP.ShowTheLabel(player);
			}
		}
		
		if(playerData != null)
		{
			// For PC players, a nonzero pcData.can_gift makes the player gettable only when
			// playerData.can_gift is 0. For barcode players, a nonzero barcodeData.can_gift blocks
			// it. Example: pcData.can_gift 1 and can_gift 0 gives true, and the text is set.
			bool bGettable = true;
			if( playerData.footballer_type == OwnedFootballerType.Pc )
			{
				if( playerData.pcData.can_gift != 0 )
				{
					bGettable = false;
					if( playerData.can_gift == 0 )
					{
						bGettable = true;
					}
				}
			}
			else if( playerData.footballer_type == OwnedFootballerType.Barcode )
			{
				if( playerData.barcodeData.can_gift != 0 )
				{
					bGettable = false;
				}

			}

			if(bGettable)
			{
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		}
		SetUpBarcodeIcon();
		
		allocatablePt.ShowTheNumber();
	
		// The bonus panel appears only for own field players whose position has a bonus id; the
		// annotation labels are hidden in both branches.
		if(!isOpponent && BonusID >= 0)
		{
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = true;
			labelBonusType2.enabled = true;
			labelBonusType2.Text = DataBase.ManagerBase<PositionBonusDataManager,PositionBonusData>.Get(BonusID).description;
			labelBonusType2.transform.localPosition = new Vector3(418.0f,labelBonusType2.transform.localPosition.y,labelBonusType2.transform.localPosition.z);
		}
		else
		{
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = false;
			labelBonusType2.enabled = false;
		}
		
		// Paired with the same check in CloseTheWindow, which hides the player again.
		if(positonID >= 15)
		{
			PlayerShowOrHide(thisPlayer, true);
		}
		
		// Helpers and legend helpers show their club name and lose point allocation. All other
		// players lose the whole affiliation panel and button, so OnClickAffiliationButton can
		// only be reached for helpers.
		Player playerClass = player.GetComponent<Player>();
		if(playerClass != null && playerClass.IsHelper)
		{
			Destroy(allocatablePt.gameObject);
			Destroy (allocateButton);
			affiliationName.Text = playerClass.helperData.user.club_name;
		}
		else if(playerClass != null && playerClass.IsLegendHelper)
		{
			Destroy(allocatablePt.gameObject);
			Destroy (allocateButton);
			affiliationName.Text = playerClass.legend_helperData.user.club_name;
		}
		else
		{
			Destroy(affiliationBase.gameObject);
			Destroy(affiliationName.gameObject);
			Destroy(affiliationButton);
			
		}

		// チュートリアル
		UserData user = GameStateManager.UserData.Value;
		if( user != null )
		{
			// While tutorial2.status is 15, the mask is reset and the object named ButtonAllocate
			// is highlighted with a push icon.
			if( user.tutorial2.status == 15 )
			{
				GameObject tutotialArrow = GameObject.Find("ButtonAllocate");
				
				ShortTutorialManager shortTutorialManager = ShortTutorialManager.GetInstance();
				shortTutorialManager.ResetMask();
				shortTutorialManager.MaskScreen(tutotialArrow, false);
				shortTutorialManager.SetPushIcon(tutotialArrow, false);
		}
		}
		// チュートリアル終了
	}

	/// <summary>
	/// Shows the barcode icon for barcode players and for PC players accepted by
	/// Utility.IsBarcodeAwards, and hides it otherwise. It is re-run after sub-screens close,
	/// because reactivating the window recursively turns the icon back on.
	/// </summary>
	private void SetUpBarcodeIcon()
	{
		if(thisPlayer == null)
		{
			return;
		}

		Player playerObj = thisPlayer.GetComponent<Player>();
		if(playerObj != null)
		{
			bool bIsBarcode = false;
			if(playerObj.footballer_type == OwnedFootballerType.Pc)
			{
				if(Utility.IsBarcodeAwards(playerObj.id))
				{
					bIsBarcode = true;
				}
			}
			else if(playerObj.footballer_type == OwnedFootballerType.Barcode)
			{
				bIsBarcode = true;
			}

			if(bIsBarcode)
			{
				GameStateManager.DeactivateChildren (barcodeIcon, true);
				barcodeIcon.SetActiveRecursively(true);

			}
			else
			{
				GameStateManager.DeactivateChildren (barcodeIcon, false);
				barcodeIcon.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// The first yield delays generation by one frame. The offsets here add +8.7 instead of -10 on
	/// top of the base set by UpdateTheInformation; for example, F_Walk gives 64 + 22 + 8.7 = 94.7.
	/// </summary>
	private IEnumerator LoadAvatar ()
	{
		DebugTool.Log("LoadAvatar");
		yield return true;
		
		PlayerAvatar.AvatarController controller = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if(controller != null)
		{
			float offset = 8.7f;
			controller.Generate();

			Player player = thisPlayer.GetComponent(typeof(Player)) as Player;
			// Starts the running animation right after generation; the animation checks below then
			// read its state.
			player.StartRunningAnimation();

			if(controller.IsPlayingAnimation(AnimationId.F_Fullspeed))	//フワリ回転
			{
				cameraOffsetY += offset;
				DebugTool.Log("thisPlayer.transform.position.y =" + thisPlayer.transform.position.y);
				DebugTool.Log("cameraOffsetY =" + cameraOffsetY);
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if(controller.IsPlayingAnimation(AnimationId.F_Halfspeed))	//右向く（左足立ち）身長189以上
			{
				cameraOffsetY += (15.0f + offset);
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if (controller.IsPlayingAnimation(AnimationId.F_Walk))	//左足立ち　正面
			{
				cameraOffsetY += (22.0f + offset);
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if(controller.IsPlayingAnimation(AnimationId.F_Decline))	//右足立ち／顔傾き
			{
				cameraOffsetY += (20.0f + offset);
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if(controller.IsPlayingAnimation(AnimationId.C_Select))	//ノミネーション
			{
				cameraOffsetY += (50.0f + offset);
			}
			else
			{
				DebugTool.Log("not found");
			}
			// Repeats the camera placement from UpdateTheInformation, now using the offset that
			// includes this avatar's animation.
			avatarCamera.transform.position = new Vector3(thisPlayer.transform.position.x +cameraOffsetX,thisPlayer.transform.position.y + cameraOffsetY,transform.position.z);
			DebugTool.Log("************AavaterCameraEnd************");
		}
		DebugTool.Log("end");
		yield return true;

	}
	
	public void CloseTheWindow()
	{
		// The isPushButton check ignores repeated close clicks, as well as a close while a
		// sub-screen is open.
		if(isPushButton == false)
		{
			isPushButton = true;
			if(thisPlayer != null)
			{
				SetLayer(thisPlayer,oldLayer);
				// Moving the camera back under the window means Destroy(gameObject) removes it
				// too, instead of leaving it under the player.
				avatarCamera.transform.parent = gameObject.transform;
				if(positonID >= 15)
				{
					PlayerShowOrHide(thisPlayer, false);
				}
				
				PlayerDragAndDrop.windowOn = false;
				// The component to deselect is chosen by tag string, so the tags must be exactly
				// "Goal Keeper" or "Field Player".
				if(thisPlayer.tag=="Goal Keeper")
				{
					thisPlayer.GetComponent<GoalKeeper>().NotSelected();
				}
				else if(thisPlayer.tag=="Field Player")
				{
					thisPlayer.GetComponent<FieldPlayer>().NotSelected();
				}
			}
			if(callback != null)
			{
				// The callback runs before the window is destroyed.
				callback(0);
			}
			Destroy(gameObject);
			if(resUnloadFlag)
			{
			Resources.UnloadUnusedAssets();
		}
		}
	}
	
	
	/// <summary>
	/// Loads the position and nationality textures; the nationality icon is left unchanged when no
	/// NationalityData exists for the id.
	/// </summary>
	private void SetupIcons (Player _player)
	{
		positionIcon.renderer.material.mainTexture = Resources.Load (PlayerPositionIcon.GetIconPath (_player.positionCategory, true), typeof(Texture2D)) as Texture2D;

		NationalityData data = DataBase.ManagerBase<NationalityDataManager,NationalityData>.Get(_player.nationalityID);
		if(data != null)
		{
			nationalityIcon.renderer.material.mainTexture = data.LoadIcon();
		}

		int starNum = _player.rarityCount;
		Vector3 startPosition = new Vector3 (-315.0f,170.0f, -2.0f);
		// Places one star per rarity count, 30 units apart from the window's offset (-315, 170,
		// -2); rarityCount 3 gives X offsets -315, -285 and -255. Each star takes the window's
		// layer.
		for (int i = 0; i < starNum; i++)
		{
			GameObject star = Instantiate (starPrefab) as GameObject;
			star.transform.parent = transform;
			star.transform.position = transform.position + startPosition;
			star.layer = gameObject.layer;
			startPosition.x += 30.0f;
		}
	}
	
	/// <summary>
	/// Expects the object to carry either FieldPlayer or GoalKeeper; the goalkeeper branch is used
	/// whenever FieldPlayer is missing.
	/// </summary>
	private void PlayerShowOrHide (GameObject player, bool flag)
	{
		FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
		if(fieldPlayer)
		{
			fieldPlayer.ShowOrHide (flag);
		}
		else
		{
			player.GetComponent<GoalKeeper>().ShowOrHide (flag);
		}
	}

	/// <summary>
	/// Hides the camera and this window, and moves the mask under the new setup screen, which is
	/// given this window as the object to call back. OnPlayerStatusSetupEnd undoes these steps.
	/// </summary>
	public void OnClickStatusSetupButton()
	{
		if(isPushButton == false)
		{
			isPushButton = true;
			avatarCamera.camera.enabled = false;
			playerStatussSetupObject = Instantiate(playerStatussSetupPrefab) as PlayerStatusSetup;
			playerStatussSetupObject.gameObject.transform.position = transform.position;
			screenMaskObject.transform.parent = playerStatussSetupObject.gameObject.transform;
			Utility.SetLayerRecursively(playerStatussSetupObject.gameObject, gameObject.layer);
			GameStateManager.DeactivateChildren (gameObject,false);
			gameObject.SetActiveRecursively(false);
			playerStatussSetupObject.scriptWithMethodToInvoke = this;
			playerStatussSetupObject.UpdateSelectPlayer (playerData);
		}
	}
	
	/// <summary>
	/// Restores the window, then copies the stats saved by the setup screen from GameStateManager
	/// back into the player component, so later reads use the new values.
	/// </summary>
	public void OnPlayerStatusSetupEnd()
	{
		DebugTool.Log("OnPlayerStatusSetupEnd");
		screenMaskObject.transform.parent = gameObject.transform;
		
		Destroy(playerStatussSetupObject.gameObject);
		playerStatussSetupObject = null;
		GameStateManager.DeactivateChildren (gameObject,true);
		gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;
		
		int BonusID = -1;
		
		DebugTool.Log (thisPlayer != null);
		
		if (thisPlayer != null)
		{
			FieldPlayer fieldPlayer = thisPlayer.GetComponent<FieldPlayer>();
			if (fieldPlayer)
			{
				playerData = GameStateManager.OwnedFootballerData.Value[fieldPlayer.NumberInTheClub];
				fieldPlayer.ShotPower = playerData.dynamicData.kick;
				fieldPlayer.Header    = playerData.dynamicData.heading;
				fieldPlayer.Speed     = playerData.dynamicData.speed;
				fieldPlayer.Toughness = playerData.dynamicData.toughness;
				fieldPlayer.Stamina   = playerData.dynamicData.stamina;
				fieldPlayer.Agility   = playerData.dynamicData.finish;
				fieldPlayer.Assist    = playerData.dynamicData.assist;
				fieldPlayer.Control   = playerData.dynamicData.control;
				fieldPlayer.Defense   = playerData.dynamicData.defense;
				fieldPlayer.Tactics   = playerData.dynamicData.strategy;
				fieldPlayer.AllocatablePt = playerData.bonus_point;
				// Here BonusID holds the remaining bonus points; zero removes the allocate button
				// at the end.
				BonusID = playerData.bonus_point;
				
				DebugTool.Log("Positioning");
				fieldPlayer.Positioning();
				PlayerParameterRenderer.GetPlayerParameters(thisPlayer,false);
				
				foreach (PlayerParameterRenderer r in FieldPlayerParameters)
				{
					if (r)
					{
						r.ShowTheNumber ();
					}
				}
			}
			else
			{
				GoalKeeper goalKeeper = thisPlayer.GetComponent<GoalKeeper>();
				if (goalKeeper)
				{
					playerData = GameStateManager.OwnedFootballerData.Value[goalKeeper.NumberInTheClub];
					goalKeeper.Jump      = playerData.dynamicData.jump;
					goalKeeper.Saving    = playerData.dynamicData.saving;
					goalKeeper.Toughness = playerData.dynamicData.toughness;
					goalKeeper.Stamina   = playerData.dynamicData.stamina;
					goalKeeper.Defense   = playerData.dynamicData.defense;
					goalKeeper.AllocatablePt = playerData.bonus_point;
					BonusID = playerData.bonus_point;
					TeamManager teamManagerObject = FindObjectOfType(typeof(TeamManager)) as TeamManager;
					if (teamManagerObject != null)
					{
						// After a goalkeeper change, every field player in nowShowing is
						// repositioned and the team totals are recomputed.
						for (int i = 0; i < teamManagerObject.nowShowing.fieldPlayers.Length; i++)
						{
							FieldPlayer teamFieldPlayer = teamManagerObject.nowShowing.fieldPlayers[i].GetComponent<FieldPlayer> ();
							teamFieldPlayer.Positioning ();
						}
						teamManagerObject.UpdateTheTotal(teamManagerObject.nowShowing);
					}
					
					PlayerParameterRenderer.GetPlayerParameters(thisPlayer,false);
					
					foreach (PlayerParameterRenderer r in GoalKeeperParameters)
					{
						if (r)
						{
							r.ShowTheNumber ();
						}
					}
				}
			}
			// Refreshes the team list for both player kinds after the stats change.
			TeamManager teamManagerObj = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			if(teamManagerObj != null)
			teamManagerObj.UpdatePlayerList();
		}
		else
		{
			DebugTool.Log ("null");
		}
		
		allocatablePt.ShowTheNumber();
		
		SetUpBarcodeIcon();
	
		if(BonusID == 0)
		{
			Destroy (allocateButton);
		}
		
		// Cleared last, so no other button acts until the refresh above is done.
		isPushButton = false;
	}

	/// <summary>
	/// Same hide-and-lend-mask steps as the status setup button. The shown user comes from
	/// legend_helperData in LegendMission matches, and from helperData otherwise, including when no
	/// TheGame exists.
	/// </summary>
	public void OnClickAffiliationButton()
	{
		if(isPushButton == false)
		{
			isPushButton = true;
			DebugTool.Log("OnClickAffiliationButton");
			avatarCamera.camera.enabled = false;
			userDetailedInfoViewObject = Instantiate(userDetailedInfoViewPrefab) as FD_UserDetailedInfoView;
			userDetailedInfoViewObject.gameObject.transform.position = transform.position;
			screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
			GameStateManager.DeactivateChildren (gameObject,false);
			gameObject.SetActiveRecursively(false);
			Player playerClass = thisPlayer.GetComponent<Player>();
			UserData userData;
			if(game != null)
			{
				if(game.matchType == TheGame.MatchType.LegendMission)
				{
					DebugTool.Log("<color=lime>TheGame.MatchType.LegendMission</color>");
					userData = playerClass.legend_helperData.user;
				}
				else
				{
					userData = playerClass.helperData.user;
				}
			}
			else
			{
				userData = playerClass.helperData.user;
			}
			
			FriendData data = new FriendData(userData, FriendData.STATE.STATUS_CUP, null, false);
			userDetailedInfoViewObject.SetUserData(data);
			// The view is opened in NPC mode and hands control back through
			// OnUserDetailedInfoViewEnd.
			userDetailedInfoViewObject.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd);
		}
	}
	
	/// <summary>
	/// Reverses OnClickAffiliationButton: the mask returns to this window, the view is destroyed,
	/// and the window and camera come back.
	/// </summary>
	public void OnUserDetailedInfoViewEnd(FriendData _data, FD_UserDetailedInfoView.RESULT _result)
	{
		DebugTool.Log("OnUserDetailedInfoViewEnd");
		screenMaskObject.transform.parent = gameObject.transform;
		
		Destroy(userDetailedInfoViewObject.gameObject);
		userDetailedInfoViewObject = null;
		GameStateManager.DeactivateChildren (gameObject,true);
		gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;
		SetUpBarcodeIcon();

		isPushButton = false;
	}
	
	/// <summary>
	/// Walks the hierarchy depth-first, setting the layer on each object. Objects tagged Stadium or
	/// named LabelBase(Clone) keep their own layer, but their children are still visited; null
	/// input does nothing.
	/// </summary>
	public void SetLayer(GameObject _obj,int _layer)
	{
		if(_obj == null)
		{
			return;
		}
		
		if(_obj.tag != "Stadium" && _obj.name.Equals("LabelBase(Clone)") == false)
		{
			_obj.layer = _layer;
		}
		int nCount = _obj.transform.childCount;
		for(int i = 0; i < nCount; ++i)
		{
			GameObject child = _obj.transform.GetChild(i).gameObject;
			SetLayer(child,_layer);
		}
	}
}
