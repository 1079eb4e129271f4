/*
 * Shows the cup award screen. StartChange decides once whether there is anything to award. Update
 * then waits, fades a white overlay to full opacity and calls SetData, which fills up to two award
 * slots through SetupAward. These calls share the cup number, the japan cup flag and the fade
 * state. The first StartChange sets isChange and nothing in this class clears it, so later calls
 * are ignored. SetData destroys the white window, which ends the fade loop in Update because that
 * loop needs WhiteWindow. Each slot shows an item icon, shows a footballer avatar with name, stars
 * and position icon, or is emptied.
 */
using UnityEngine;
using PlayerAvatar;

/// <summary>
/// 世界大会報酬獲得ウインドウ
/// </summary>
public class CupAwardsWindow : MonoBehaviour {
	public GameObject ComicWindow;
	public GameObject AwardsWindow;
	public GameObject WhiteWindow;
	public GameObject imgae_AwardBar;
	/// <summary>
	/// Every per-slot array here uses index 0 for the LEFT award and index 1 for the RIGHT award,
	/// as SetData assigns them.
	/// </summary>
	public GameObject[] image_Award;			//報酬イメージ
	public GameObject[] image_Position;			//報酬ポジションイメージ
	public AvatarController[] avatar_Award;		//アバター
	public GuiCameraClipController[] clipCamera;//カメラ
	public Label[] label_Name;					// 選手名
	public Label label_Aword;					//	報酬名称
	public GameObject[] layerTopObjects1;		// 選手の前に表示するもの
	public GameObject[] layerTopObjects2;		// 選手の前に表示するもの
	public GameObject[]	posStar;				// 星の座標
	public GameObject	imageStar;				// 星のプレハブ
	public Texture2D	texStar;				// 星Prefab参照用Texture
	/// <summary>
	/// Rises from 0 to 1 by deltaTime per frame, so the fade takes about one second once the wait
	/// has run out.
	/// </summary>
	private float whiteAlpha;					//	白透過検知用
	private bool isChange;						//	変更中検知用
	private int cup_number;						//	検知した世界大会番号
	private int	japan_cup_flag;					// 世界大会番号
	private float	wait;						// ウェイト：コミック表示待ち
	/// <summary>
	/// Once true, Update hides the award bar every frame, and nothing in this class sets it back to
	/// false.
	/// </summary>
	private bool	bImgae_NotAwardBar;			// Awardバー表示IF

	private CupScheduleData scheduleData;

	void Awake()
	{
	}

	void Start () {
		// The window stays hidden with its children until SetData activates it.
		if( AwardsWindow != null ) {
			GameStateManager.DeactivateChildren( AwardsWindow, false );
			AwardsWindow.SetActiveRecursively( false );
		}
	}

	void Update () {
		// Runs only after StartChange has set isChange, and stops once SetData has destroyed
		// WhiteWindow.
		if( WhiteWindow != null && isChange ) {
			float deltaTime = Time.deltaTime;
			// The wait runs down before the fade starts; with a wait of 0.5 the fade begins after
			// half a second and is full after about 1.5 seconds.
			if( wait > 0.0f ) {
				wait -= deltaTime;
			} else if( whiteAlpha < 1.0f ) {
				whiteAlpha += deltaTime;
				
				// Clamping makes the next frame take the else branch rather than fading again.
				if( whiteAlpha > 1.0f ) {
					whiteAlpha = 1.0f;
				}
				Color col = WhiteWindow.renderer.material.color;
				col.a = whiteAlpha;
				WhiteWindow.renderer.material.color = col;

				// 透過値が最大になったら次へ
			} else {
				// SetData destroys WhiteWindow, so this call happens on one frame only.
				SetData( cup_number );
			}
		}
		// Overrides SetupAward, which reactivates the bar for a footballer in slot 0.
		if( bImgae_NotAwardBar ) {				// アワード表示でリセットかかるまで戻さない
			if( imgae_AwardBar.activeSelf ) {
				imgae_AwardBar.SetActive( false );
			}
		}

	}

	/// <summary>
	/// 表彰情報生成
	/// </summary>
	/// <param name="_cup_number">Cup_number.</param>
	public void SetData( int _cup_number ) {
		// A zero number means there is nothing to show, so both windows are removed and no lookup
		// is done.
		if( _cup_number == 0 ) {
			Destroy( AwardsWindow );
			AwardsWindow = null;
			Destroy( WhiteWindow );
			WhiteWindow = null;
			return;
		}

		CupScheduleData schedule = null;

		//◆金環
		if( japan_cup_flag == 1 ) {
			schedule = CupScheduleDataManager.GetData( _cup_number, 1 );
		} else {
			schedule = CupScheduleDataManager.GetData( _cup_number, 4 );
		}

		// The window is activated before the slots are filled, so SetupAward works on active
		// objects.
		GameStateManager.DeactivateChildren( AwardsWindow, true );
		AwardsWindow.SetActiveRecursively( true );
		
		Destroy( ComicWindow );
		ComicWindow = null;
		Destroy( WhiteWindow );
		WhiteWindow = null;
		
		if( schedule != null ) {
			label_Aword.text = schedule.GetAwardName();
			CupAwardData[] datas = CupAwardDataManager.GetAwards( schedule.id );
			if( datas != null ) {
				// Bit 0x01 marks slot 0 as filled and bit 0x02 marks slot 1. Only the first LEFT
				// entry and the first RIGHT entry are used. For example, [LEFT item 5, LEFT
				// footballer 9, RIGHT footballer 3] gives slot 0 item 5 and slot 1 footballer 3,
				// and the second LEFT entry is skipped.
				int set = 0;
				for( int i = 0 ; i < datas.Length ; i ++ ) {
					if( datas[i].show_top == CupAwardData.SHOW_TOP.LEFT ) {
						DebugTool.Log("CupAwardData.SHOW_TOP.LEFT");
						if( ( set & 0x01 ) == 0 ) {
							
							// Only the left slot's clip camera gets a new centre here.
							clipCamera[0].UpdateSetting( new GuiCameraClipController.CenterPosition( 46.0f, -298.0f, 599.0f ) );
							clipCamera[0].setUpdateSetting( true );
							DebugTool.Log("SetupAward="+ 0);
							DebugTool.Log("_item_id="+ datas[i].item_id);
							SetupAward( 0, datas[i].item_id, datas[i].footballer_id );
							set = set | 0x01;
						}
						
					} else if( datas[i].show_top == CupAwardData.SHOW_TOP.RIGHT ) {
						DebugTool.Log("CupAwardData.SHOW_TOP.RIGHT");
						if( ( set & 0x02 ) == 0 ) {
							DebugTool.Log("SetupAward="+ 1);
							DebugTool.Log("_item_id="+ datas[i].item_id);
							SetupAward( 1, datas[i].item_id, datas[i].footballer_id );
							set = set | 0x02;
						}
					}
					
				}
				// A slot with no matching entry gets ids 0 and 0, which removes its avatar, camera
				// and item image. When the schedule or its award list is null, both slots keep
				// their prefab content.
				if( ( set & 0x01 ) == 0 ) {
					SetupAward( 0, 0, 0 );
				}
				if( ( set & 0x02 ) == 0 ) {
					SetupAward( 1, 0, 0 );
				}
			}
			
		}
	}

	/// <summary>
	/// 表彰用情報のセット
	/// </summary>
	/// <param name="_index">_index.</param>
	/// <param name="_item_id">_item_id.</param>
	/// <param name="_footballer_id">_footballer_id.</param>
	private void SetupAward( int _index, int _item_id, int _footballer_id ) {
		
		// A non-zero item id wins over the footballer id. For an item, the avatar, clip camera,
		// name label and position image of the slot are destroyed, and the item icon is shown.
		if( _item_id != 0 ) {
			
			// The avatar check guards all four objects, so they are expected to exist together.
			if( avatar_Award[ _index ] != null ) {
				Destroy( avatar_Award[ _index ].gameObject );
				avatar_Award[ _index ] = null;
				Destroy( clipCamera[ _index ].gameObject );
				clipCamera[ _index ] = null;
				Destroy( label_Name[ _index ].gameObject );
				label_Name[ _index ] = null;
				
				Destroy( image_Position[ _index ] );
				image_Position[ _index ] = null;
			}
			ItemData itemData = ItemDataManager.Get( _item_id );
			if( itemData != null ){
				image_Award[ _index ].renderer.material.mainTexture = itemData.LoadIcon();
				// For slot 0 the bar is hidden and the flag keeps Update hiding it.
				if( ( _index == 0 ) && ( imgae_AwardBar != null ) ) {
					bImgae_NotAwardBar = true;
					imgae_AwardBar.SetActive( false );
				}
			}
			
		} else if( _footballer_id != 0 ) {
			// In the footballer branch the item image is removed, because the slot shows the
			// avatar instead.
			if( image_Award[ _index ] != null ) {
				Destroy( image_Award[ _index ] );
				image_Award[ _index ] = null;
			}
			
			UserData userData = GameStateManager.UserData.Value;
			PcFootballerData footballerData = PcFootballerDataManager.Get( _footballer_id );
			if( (footballerData != null) && (userData != null) ) {
				
				UniformAvatarInfomation information;
				Texture[] textures = null;
				// Outfield players get the field uniform and body textures, while goalkeepers get
				// the keeper uniform and textures.
				if( footballerData.position_id != FootballerPositionType.GK ) {
					
					information = userData.field_uniform;
					textures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					
					information = userData.keeper_uniform;
					textures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				// Person data and uniform are both set before Generate builds the avatar.
				avatar_Award[ _index ].Infomation.SetInfomation( footballerData.person );
				avatar_Award[ _index ].Infomation.SetInfomation( information, textures );
				avatar_Award[ _index ].Generate();
				avatar_Award[ _index ].PlayAnimation( AnimationId.C_Select );	// 表彰台

				label_Name[ _index ].Text = footballerData.name;
				if( clipCamera != null ) {
					// Depth-only clearing keeps the colour already drawn by other cameras behind
					// the avatar.
					clipCamera[ _index ].camera.orthographicSize = 60.0f;
					clipCamera[ _index ].camera.clearFlags = CameraClearFlags.Depth;
				}
				
				// One star is created per rarity step, 19 units apart along x from posStar; rarity
				// 3 gives offsets 0, 19 and 38. The stars are parented to AwardsWindow so they
				// move and die with it.
				int starNum = footballerData.rarity_id;
				for( int i = 0 ; i < starNum ; i ++ ) {
					GameObject star = (GameObject)GameObject.Instantiate( imageStar ) as GameObject;
					star.renderer.material.mainTexture = texStar;
					star.transform.position = posStar[ _index ].transform.position + new Vector3( 19.0f * i, 0.0f, 0.0f );
					star.transform.parent = AwardsWindow.transform;
				}
				
				// Slot 0 moves layerTopObjects1 and slot 1 moves layerTopObjects2 by -300 on z and
				// puts them on layer 27.
				if( _index == 0 ) {
					if( layerTopObjects1 != null ) {
						for( int i = 0; i < layerTopObjects1.Length; ++i ) {
							layerTopObjects1[i].transform.position += new Vector3(0, 0, -300);
							layerTopObjects1[i].layer = 27;
						}
					}
				} else {
					if( layerTopObjects2 != null ) {
						for( int i = 0; i < layerTopObjects2.Length; ++i ) {
							layerTopObjects2[i].transform.position += new Vector3(0, 0, -300);
							layerTopObjects2[i].layer = 27; // TOP_ZLAYER
						}
					}
				}
				image_Position[ _index ].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon( footballerData.position_id );
				// The bar is shown here, but Update hides it again if bImgae_NotAwardBar was set
				// before.
				if( ( _index == 0 ) && ( imgae_AwardBar != null ) ) {
					imgae_AwardBar.SetActive( true );
				}
			}

		} else {

			// With neither id, the avatar, camera and item image are removed, while the name label
			// and position image stay.
			if( avatar_Award[ _index ] != null ) {
				Destroy( avatar_Award[ _index ].gameObject );
				avatar_Award[ _index ] = null;
				Destroy( clipCamera[ _index ].gameObject );
				clipCamera[ _index ] = null;
			}
			if( image_Award[ _index ] != null ) {
				Destroy( image_Award[ _index ] );
				image_Award[ _index ] = null;
			}

		}
		
	}
	
	private void SetupNumber( int _number ) {
	}

	/// <summary>
	/// 変更開始
	/// </summary>
	/// <param name="_cup_number">Cup_number.</param>
	/// <param name="_wait">_wait.</param>
	public void StartChange( int _cup_number, float _wait ) {


		DebugTool.Log("StartChange: " + _cup_number);

		// Only the first call acts: every path inside sets isChange to true, and nothing clears
		// it.
		if( !isChange ) {			// 変更中でない

			// A new cup is taken only when none is stored yet. A negative number, or a call after
			// a cup was stored, only sets isChange.
			if( _cup_number > 0 && cup_number == 0 ) {
				bool check = false;
				// The variant 1 lookup supplies japan_cup_flag. If the flag is 0, which is also
				// its default when that lookup returns null, the schedule is looked up again with
				// 4.
				scheduleData = CupScheduleDataManager.GetData( _cup_number, 1 );
				if( scheduleData != null ) japan_cup_flag = scheduleData.japan_cup_flag;
				if( japan_cup_flag == 0 ) {
					scheduleData = CupScheduleDataManager.GetData( _cup_number, 4 );
				}
				if( scheduleData != null ) {
					DebugTool.Log("schedule: " + scheduleData.id);
					CupAwardData[] datas = CupAwardDataManager.GetAwards( scheduleData.id );
					// check becomes true when any award has a display position other than NONE.
					for( int i = 0 ; i < datas.Length ; i ++ ) {
						if( datas[i].show_top != CupAwardData.SHOW_TOP.NONE )	// 報酬ありいち

						{
							check = true;
							break;
						}
						
					}
				}
				DebugTool.Log("check: "+check);
				// With awards, the number is stored and the fade is reset so Update takes over.
				// Without them, SetData(0) removes the windows with no fade.
				if( check ) {
					cup_number = _cup_number;
					whiteAlpha = 0.0f;
					wait = _wait;
				} else {
					SetData( 0 );
				}
			} else if( _cup_number == 0 ) {
				SetData( _cup_number );
			}
			isChange = true;
		}
	}

}
