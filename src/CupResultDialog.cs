/*
 * Plays a cup result screen: an intro animation of the cup name and rank images, then a series of
 * messages driven by clicks, then a callback. StartCupResult loads the schedule and award data
 * through SetState and starts the animation. Update advances the animation each frame through
 * ProcResultAction until the button is shown. Each OnClickButton call then moves resultStep
 * forward: a praise message, one message per award, a next-phase notice, and finally callback(0).
 * The animation and the messages share rank, phase_id, sData and isNextPhase, so SetState must run
 * before either.
 */
using UnityEngine;
using System.Collections;

public class CupResultDialog : MonoBehaviour {

	/// <summary>
	/// Receives 0 when the last message is dismissed.
	/// </summary>
	public delegate void Callback(int _result);

	private Callback callback = null;

	public CupResultNameImage nameImage;
	public CupResultRankImage rankImage;
	public Label labelText;
	public LabelButton button;
	public ParticleEmitter[] actionParticle;
	public GameObject imgAward;
	public Label labelAwardText;
	public GameObject imgGoNext;
	/// <summary>
	/// Shows the footballer of a player award in place of imgAward.
	/// </summary>
	public PlayerAvatar.AvatarController awardAvatar;

	private int cup_number;
	private int phase_id;
	private int rank;
	/// <summary>
	/// Schedule row for the cup and phase. When it is null, messages use a placeholder cup name and
	/// no next-phase notice is shown.
	/// </summary>
	private CupScheduleData sData = null;
	private CupAwardData[] awardList = null;
	/// <summary>
	/// Index of the next award to show in awardList. It only advances when an award message is
	/// actually displayed.
	/// </summary>
	private int awardCnt = 0;
	/// <summary>
	/// True when the rank qualifies for the next phase. It shows imgGoNext at the end of the
	/// animation and keeps the rank image at its position.
	/// </summary>
	private bool isNextPhase = false;

	private bool isShowResult = false;

	/// <summary>
	/// Message stages driven by clicks. BONUS is transient: the same click always leaves it for
	/// COMMENT_B or END.
	/// </summary>
	private enum RESULT_STEP {
		ACTION = 0,
		COMMENT_A,
		BONUS,
		COMMENT_B,
		END,
		NUM,
	}
	private int resultStep = 0;

	// リザルトアクション用
	private readonly float ActionLenStep0 = 1000f;
	/// <summary>
	/// Each Len/Speed pair is a starting offset and a rate per second. For example, the slide-in of
	/// step 0 covers 1000 units at 1800 per second, which takes about 0.56 seconds.
	/// </summary>
	private readonly float ActionSpeedStep0 = 1800f;
	private readonly float ActionLenStep1 = 0.5f;
	private readonly float ActionSpeedStep1 = 1.5f;
	private readonly float ActionLenStep2 = 500f;
	private readonly float ActionSpeedStep2 = 1500f;
	private readonly float ActionLenStep3 = 4f;
	private readonly float ActionSpeedStep3 = 15f;

	private bool isResultAction = false;
	/// <summary>
	/// Animation slots run by ProcResultAction. Each slot starts the next one by setting that
	/// slot's actionStep to 0.
	/// </summary>
	private enum ACTION_STEP {
		START = 0,
		CUP_NAME,
		GRADE,
		RANK,
		RANK2,
		END,
		NUM,
	}
	/// <summary>
	/// State for each slot: -1 idle, 0 start on the next pass, 1 running, 2 done. Between frames,
	/// actionLen keeps the remaining offset and actionVec the base position or scale.
	/// </summary>
	private int[] actionStep = new int[(int)ACTION_STEP.NUM];
	private float[] actionLen = new float[(int)ACTION_STEP.NUM];
	private Vector3[] actionVec = new Vector3[(int)ACTION_STEP.NUM];
	private CupResultNameImage nameActionImage;
	private GameObject gradeActionImage;

	void Awake () {
	}

	void Start () {
	}
	
	void Update () {

		ProcResultAction();
	}

	public void OnClickButton () {

		// Ignored while no result is shown. During ACTION, clicks are also ignored until the
		// animation has finished.
		if( isShowResult ) {
			switch( (RESULT_STEP)resultStep ) {
			case RESULT_STEP.ACTION:
				if( !isResultAction ) {
					nameImage.SetAlpha( 0f, true );
					rankImage.SetAlpha( 0f, true );
					GameStateManager.DeactivateChildren( imgGoNext, false );
					imgGoNext.SetActiveRecursively(false);
					// With no praise text there is nothing to show, so the dialog ends on this
					// same click.
					if( !SetCommentA() ) {
						resultStep = (int)RESULT_STEP.END;

						goto case RESULT_STEP.END;
					}
					resultStep = (int)RESULT_STEP.COMMENT_A;
				}
				break;
			case RESULT_STEP.COMMENT_A:
				// Stays in COMMENT_A while awards remain, so each click shows the next award. With
				// two awards, for example, the second and third clicks show them and the fourth
				// moves on to BONUS within the same click.
				if( !SetCommentAward() ) {
					resultStep = (int)RESULT_STEP.BONUS;
					
					goto case RESULT_STEP.BONUS;
				}
				break;
			case RESULT_STEP.BONUS:
				// A next-phase notice needs one more click before the dialog ends; without a
				// notice the dialog ends now.
				if( !SetCommentB() ) {
					resultStep = (int)RESULT_STEP.END;
					
					goto case RESULT_STEP.END;
				}
				resultStep = (int)RESULT_STEP.COMMENT_B;
				break;
			case RESULT_STEP.COMMENT_B:
			case RESULT_STEP.END:
				// Marks the dialog closed before the callback runs, so a StartCupResult call made
				// from inside the callback is accepted.
				resultStep = (int)RESULT_STEP.END;
				DebugTool.Log( "CupResult End" );
				isShowResult = false;
				if( callback != null ) {
					callback( 0 );
				}
				break;
			}
		}
	}

	/// <summary>
	/// Loads the data for one result and prepares the name and rank images fully transparent for
	/// the animation.
	/// </summary>
	public void SetState( int _cup_number, int _phase_id, int _rank ) {
		cup_number = _cup_number;
		phase_id = _phase_id;
		rank = _rank;
		sData = CupScheduleDataManager.GetData( cup_number, phase_id );
		labelText.Text = string.Empty;
		labelText.UpdateView();
		labelAwardText.Text = string.Empty;
		labelAwardText.UpdateView();
		imgAward.renderer.material.mainTexture = null;

		if( sData != null ) {
			// Japan cup rows override the passed phase, which then selects both the phase texture
			// and the praise text.
			if( sData.japan_cup_flag == 1 ) {
				phase_id = (int)CupPhase.JAPAN;
			}
			nameImage.SetImage( sData.disp_cup_number, phase_id, 0f );
			rankImage.SetImage( rank, 0f );
			awardList = CupAwardDataManager.GetAwards(sData.id, rank);
			if( phase_id != (int)CupPhase.JAPAN ) {
				// Only rank 0 or a rank above next_phase_ranking gives false. With
				// next_phase_ranking 4, rank 3 advances and rank 5 does not. The Japan phase never
				// sets the flag.
				isNextPhase = ( rank == 0 || rank > sData.next_phase_ranking )? false: true;
			}
		}
		if( !isNextPhase ) {
			// Without a next phase, the rank image moves 20 units down on y, relative to wherever
			// it currently is.
			rankImage.gameObject.transform.position += new Vector3( 0f, -20f, 0f );
		}
	}

	public void StartCupResult( int _cup_number, int _phase_id, int _rank, int _now_cup_number, Callback _callback ) {
		DebugTool.Log( "_cup_number=" + _cup_number );
		DebugTool.Log( "_phase_id=" + _phase_id );
		DebugTool.Log( "_rank=" + _rank );
		DebugTool.Log( "_now_cup_number=" + _now_cup_number );
		// A call while a result is already showing is ignored and keeps the current callback.
		if( !isShowResult ) {
			isShowResult = true;
			isNextPhase = false;
			resultStep = (int)RESULT_STEP.ACTION;
			callback = _callback;
			SetState( _cup_number, _phase_id, _rank );
			DebugTool.Log( "awardList: " + (awardList != null) );
			awardCnt = 0;

			// Activates the dialog tree, then hides the labels and the award image until the click
			// stages use them.
			GameStateManager.DeactivateChildren(gameObject, true );
			GameStateManager.DeactivateChildren( labelText.gameObject, false );
			GameStateManager.DeactivateChildren( labelAwardText.gameObject, false );
			GameStateManager.DeactivateChildren( imgAward, false );
			gameObject.SetActiveRecursively(true);
			labelText.gameObject.SetActiveRecursively(false);
			labelAwardText.gameObject.SetActiveRecursively(false);
			imgAward.SetActiveRecursively(false);
			// The button stays hidden until the animation finishes.
			StartResultAction();
		}
	}

	/**
	 * 順位コメント
	 */
	bool SetCommentA() {
		// Japan cup rows use the Japan praise texts whatever phase was passed in.
		if( sData != null && sData.japan_cup_flag == 1 ) {
			phase_id = (int)CupPhase.JAPAN;
		}
		string sentence = CupPraiseTextsDataManager.GetPraiseText( phase_id, rank );
		// Fills $cup_name, $rank_number, $hometown_name, $area_name and $block_name. The place
		// names come from the user's hometown, then its area, then that area's block.
		if( !string.IsNullOrEmpty(sentence) ) {
			if( sData != null ) {
				sentence = sentence.Replace("$cup_name", sData.GetCupName(false));
			} else {
				sentence = sentence.Replace("$cup_name", "?????");
			}
			sentence = sentence.Replace( "$rank_number", rank.ToString() );
			UserData userData = GameStateManager.UserData.Value;
			HometownData homeData = HometownDataManager.Get(userData.hometown_id);
			AreaData areaData = AreaDataManager.Get(homeData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);
			sentence = sentence.Replace( "$hometown_name", homeData.name );
			sentence = sentence.Replace( "$area_name", areaData.name );
			sentence = sentence.Replace( "$block_name", blockData.name );

			GameStateManager.DeactivateChildren( labelText.gameObject, true );
			labelText.gameObject.SetActiveRecursively(true);
			labelText.Text = sentence;
			return true;
		}
		// When there is no praise text for this phase and rank, the method returns false and
		// leaves the label hidden.
		return false;
	}

	/// <summary>
	/// Builds the award avatar from the footballer and the user's uniform. Goalkeepers get the
	/// keeper uniform and body textures; every other position gets the field ones.
	/// </summary>
	void SetupAwardAvatar(PcFootballerData _data)
	{
		if(_data == null){ return; }

		UserData userData = GameStateManager.UserData.Value;
		if(userData == null){ return; }

		UniformAvatarInfomation uniform_info;
		Texture[] body_texture = null;

		if(_data.position_id != FootballerPositionType.GK)
		{
			uniform_info = userData.field_uniform;
			body_texture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
		}
		else
		{
			uniform_info = userData.keeper_uniform;
			body_texture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
		}
		
		awardAvatar.Infomation.SetInfomation(_data.person);
		awardAvatar.Infomation.SetInfomation(uniform_info, body_texture);
		awardAvatar.Generate();

		awardAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
	}
	
	/**
	 * 優勝ボーナスコメント
	 */
	bool SetCommentAward() {
		PcFootballerData data = null;
		// Shows the award at awardCnt. Returns false without advancing when no award is left or
		// the entry yields no name or icon; OnClickButton takes that as the end of the awards.
		if( awardList != null && awardList.Length > 0 && awardCnt < awardList.Length ) {
			string name = string.Empty;
			string image_id = string.Empty;
			// A footballer id takes precedence over an item id in the same entry.
			if( awardList[awardCnt].footballer_id != 0 ) {
				DebugTool.Log( awardCnt + "footballer_id:" + awardList[awardCnt].footballer_id );

				data = PcFootballerDataManager.Get( awardList[awardCnt].footballer_id );
				if( data != null ) {
					name = data.name;
					// The fixed player icon path also serves as image_id, so the non-empty check
					// below passes for footballers.
					imgAward.renderer.material.mainTexture = Resources.Load( InBoxListItem.PLYAER_ICON_PATH ) as Texture;
					image_id = InBoxListItem.PLYAER_ICON_PATH;
				}
			} else if( awardList[awardCnt].item_id != 0 ) {
				DebugTool.Log( awardCnt + "item_id:" + awardList[awardCnt].item_id );
				
				ItemData item_data = ItemDataManager.Get( awardList[awardCnt].item_id );
				if( item_data != null ) {
					name = item_data.name;
					// Friend points are shown with the 点 unit, other items with a count such as
					// "name x3".
					if( item_data.category_id == ItemCategoryId.FRIEND_POINT )
						name = string.Format("{0} {1}点" ,item_data.name ,awardList[awardCnt].cnt);
					else
						name = string.Format("{0} x{1}" ,item_data.name ,awardList[awardCnt].cnt);
					imgAward.renderer.material.mainTexture = item_data.LoadIcon();
					image_id = item_data.image_id;
				} else {
					DebugTool.Log("NO DATA " + awardList[awardCnt].item_id);
				}
			}

			if( !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(image_id) ) {
				// Hides the rank comment label and shows the award label in its place.
				GameStateManager.DeactivateChildren( labelText.gameObject, false );
				labelText.gameObject.SetActiveRecursively(false);
				GameStateManager.DeactivateChildren( labelAwardText.gameObject, true );
				labelAwardText.gameObject.SetActiveRecursively(true);

				string front = string.Empty;
				if( sData != null ) {
					front = sData.GetCupName(false);
				}
				// Prefix after the cup name: -1 is a win by default, 0 adds no placing, 1 victory,
				// 2 runner-up, and any other positive rank the formatted rank.
				if( rank == -1 ) {
					front	+=	TextDataManager.Change( "C_CUP_WIN_BY_DEFAULT" );
				} else if( rank == 0 ) {
				} else {
					if( rank == 1 ) {
						front += TextDataManager.Change( "C_CUP_LABEL_VICTORY" );
					} else if( rank == 2 ) {
						front += TextDataManager.Change( "C_CUP_LABEL_RUNNER_UP" );
					} else if( rank > 0 ) {
						front += string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), rank);
					}
				}
				front += TextDataManager.Change( "C_CUP_LABEL_PRIZE" );
				front += " " + name;
				labelAwardText.Text = string.Format(TextDataManager.Change("C_CUP_MESSAGE_GET_PRIZE"),front);

				// Items show their icon; footballers show the generated avatar.
				if( data == null ) {
					GameStateManager.DeactivateChildren(awardAvatar.gameObject, false );
					GameStateManager.DeactivateChildren( imgAward, true );
					awardAvatar.gameObject.SetActiveRecursively(false);
					imgAward.SetActiveRecursively(true);
				}else{
					GameStateManager.DeactivateChildren( imgAward, false );
					GameStateManager.DeactivateChildren(awardAvatar.gameObject, true );
					imgAward.SetActiveRecursively(false);
					awardAvatar.gameObject.SetActiveRecursively(true);
					SetupAwardAvatar(data);
				}

				// Advances only after a successful display.
				awardCnt++;
				return true;
			}
		}
		return false;
	}

	/**
	 * 次の大会予告
	 */
	bool SetCommentB() {
		DebugTool.Log( "SetCommentB " + (CupPhase)phase_id );
		bool isComment = false;
		// No notice without schedule data, for RANK_OUT, or when the stored current cup result
		// belongs to another cup number.
		if( sData == null ) return isComment;

		if( rank == CupResultRankImage.RANK_OUT ) return isComment;

		CupInfo cupInfo = GameStateManager.CupInfo.Value;
		if( cupInfo != null && cupInfo.current_cup_result!=null && cupInfo.current_cup_result.cup_number != cup_number ) return isComment;

		// Unlike isNextPhase, rank 0 passes this test; the phase switch below decides what
		// follows.
		if( rank <= sData.next_phase_ranking ) {
			UserData userData = GameStateManager.UserData.Value;
			HometownData homeData = HometownDataManager.Get(userData.hometown_id);
			AreaData areaData = AreaDataManager.Get(homeData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);
			string sentence = string.Empty;

			// Only the hometown, area and block phases announce a next phase. Any other phase,
			// including Japan, leaves isComment false.
			switch( (CupPhase)phase_id ) {
			case CupPhase.HOMETOWN:	// エリア大会へ（出場予定）
				sentence = string.Format( TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_AREA"), areaData.name );
				isComment = true;
				break;
			case CupPhase.AREA:		// ブロック大会へ（出場予定）
				sentence = string.Format( TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_BLOCK"), blockData.name );
				isComment = true;
				break;
			case CupPhase.BLOCK:		// 全国大会へ（出場予定）
				sentence = TextDataManager.Change("C_CUP_MESSAGE_NEXT_PHASE_FINAL");
				isComment = true;
				break;
			}
			if( isComment ) {
				// Swaps the award label and icon back to the plain comment label.
				GameStateManager.DeactivateChildren( labelAwardText.gameObject, false );
				GameStateManager.DeactivateChildren( imgAward, false );
				labelAwardText.gameObject.SetActiveRecursively(false);
				imgAward.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren( labelText.gameObject, true );
				labelText.gameObject.SetActiveRecursively(true);
				labelText.Text = sentence;
			}
		}
		return isComment;
	}

	// リザルトアクション終了判定
	public bool isRsultAction() {
		// True while the intro animation is running; false once END has shown the button.
		return isResultAction;
	}

	// リザルトアクション開始
	public void StartResultAction() {
		// Resets every slot to idle and arms START. A call while the animation is running does
		// nothing.
		if( !isResultAction ) {
			DebugTool.Log( "StartResultAction" );
			GameStateManager.DeactivateChildren( button.gameObject, false );
			button.gameObject.SetActiveRecursively(false);
			isResultAction = true;
			for( int i = 0; i < actionStep.Length; i++ ) {
				actionStep[i] = -1;
				actionVec[i] = Vector3.zero;
			}
			actionStep[(int)ACTION_STEP.START] = 0;
			nameImage.SetAlpha( 0f, true );
			rankImage.SetAlpha( 0f, true );
		}
	}
	// リザルトアクション
	public void ProcResultAction() {
		if( !isResultAction ) return;

		float dt = Time.deltaTime;
		
		// Slots are processed in enum order and each writes its state back at the end of its pass,
		// so a slot armed by an earlier one begins in the same frame.
		for( int i = 0; i < actionStep.Length; i++ ) {
			int step = actionStep[i];
			float val = actionLen[i];
			Vector3 vec = actionVec[i];
			
			switch( (ACTION_STEP)i ) {
			case ACTION_STEP.START:	// 開始
				if( step == 0 ) {
					// A copy of the name image slides in from the left while the original slides
					// in from the right, both meeting at the original position. The copy is
					// destroyed once they meet.
					nameActionImage = Instantiate(nameImage) as CupResultNameImage;
					vec = nameImage.gameObject.transform.position;
					val = ActionLenStep0;
					nameImage.gameObject.transform.position = vec + new Vector3( val, 0f, 0f );
					nameActionImage.gameObject.transform.position = vec - new Vector3( val, 0f, 0f );
					nameImage.SetAlpha( 0.25f, true );
					nameActionImage.SetAlpha( 0.25f, true );
					rankImage.SetAlpha( 0f, false );
					step = 1;
				} else if( step == 1 ) {
					val -= ActionSpeedStep0 * dt;
					// Clamping to exactly 0 lets the == 0 checks below detect the end.
					if( val <= 0f ) {
						val = 0f;
					}
					nameImage.gameObject.transform.position = vec + new Vector3( val, 0f, 0f );
					nameActionImage.gameObject.transform.position = vec - new Vector3( val, 0f, 0f );
					if( val == 0f ) {
						actionStep[(int)ACTION_STEP.CUP_NAME] = 0;
						Destroy(nameActionImage.gameObject);
						nameActionImage = null;
						step = 2;
					}
				}
				break;
			case ACTION_STEP.CUP_NAME:	// カップ名酔い
				if( step == 0 ) {
					// The name starts 0.5 larger on each axis and shrinks back while its alpha
					// rises from 0.5 to 1.
					vec = nameImage.gameObject.transform.localScale;
					val = ActionLenStep1;
					nameImage.gameObject.transform.localScale = vec + new Vector3( val, val, val );
					step = 1;
				} else if( step == 1 ) {
					val -= ActionSpeedStep1 * dt;
					if( val <= 0f ) {
						val = 0f;
					}
					nameImage.gameObject.transform.localScale = vec + new Vector3( val, val, val );
					nameImage.SetAlpha( 1f-val, false );
					// GRADE is armed once 60% of the shrink is done (below 0.2 of the 0.5), so the
					// two stages overlap.
					if( val < ActionLenStep1*0.4f && actionStep[(int)ACTION_STEP.GRADE] < 0 ) {
						actionStep[(int)ACTION_STEP.GRADE] = 0;
					}
					if( val == 0f ) {
						step = 2;
					}
				}
				break;
			case ACTION_STEP.GRADE:	// ランク段位描画
				if( step == 0 ) {
					// Only positive ranks get a grade object; otherwise the rank stage starts
					// directly.
					if( rank > 0 ) {
						gradeActionImage = rankImage.GetGradeObject() as GameObject;
						// The grade object is reparented to the dialog while it moves, and END
						// gives it back to the rank image.
						gradeActionImage.transform.parent = gameObject.transform;
						vec = gradeActionImage.gameObject.transform.position;
						val = ActionLenStep2;
						gradeActionImage.gameObject.transform.position = vec + new Vector3( val, 0f, 0f );
						Color col = gradeActionImage.renderer.material.color;
						gradeActionImage.renderer.material.color = new Color( col.r, col.g, col.b, 0f );
						step = 1;
					} else {
						actionStep[(int)ACTION_STEP.RANK] = 0;
						step = 2;
					}
				} else if( step == 1 ) {
					val -= ActionSpeedStep2 * dt;
					if( val <= 0f ) {
						val = 0f;
					}
					gradeActionImage.gameObject.transform.position = vec + new Vector3( val, 0f, 0f );
					Color col = gradeActionImage.renderer.material.color;
					// Alpha rises linearly, from 0 at 500 units remaining to 1 at 0.
					float alpha = 1f-val/ActionLenStep2;
					gradeActionImage.renderer.material.color = new Color( col.r, col.g, col.b, alpha );
					// RANK starts when less than 200 of the 500 units remain.
					if( val < ActionLenStep2*0.4f && actionStep[(int)ACTION_STEP.RANK] < 0 ) {
						actionStep[(int)ACTION_STEP.RANK] = 0;
					}
					if( val == 0f ) {
						step = 2;
					}
				}
				break;
			case ACTION_STEP.RANK:
				if( step == 0 ) {
					// The rank image starts 4 larger on each axis and shrinks back at 15 per
					// second, which takes about 0.27 seconds.
					vec = rankImage.gameObject.transform.localScale;
					val = ActionLenStep3;
					rankImage.gameObject.transform.localScale = vec + new Vector3( val, val, val );
					rankImage.SetAlpha( 1f, false );
					step = 1;
				} else if( step == 1 ) {
					val -= ActionSpeedStep3 * dt;
					if( val <= 0f ) {
						val = 0f;
					}
					rankImage.gameObject.transform.localScale = vec + new Vector3( val, val, val );
					if( val == 0f ) {
						actionStep[(int)ACTION_STEP.RANK2] = 0;
						step = 2;
					}
				}
				break;
			case ACTION_STEP.RANK2:
				if( step == 0 ) {
					rankImage.StartEffect();
					step = 1;
					// Waits 1 second after the effect starts before arming END.
					val = 1f;
					if( rank > 0 ) {
						StartCoroutine( StartParticle() );
					}
				} else if( step == 1 ) {
					val -= dt;
					if( val <= 0f ) {
						val = 0f;
					}
					if( val == 0f ) {
						actionStep[(int)ACTION_STEP.END] = 0;
						step = 2;
					}
				}
				break;
			case ACTION_STEP.END:
				if( step == 0 ) {
					DebugTool.Log( "action end" );
					if( rank > 0 ) {
						// Matches the reparenting done in GRADE, which only ran for positive
						// ranks.
						gradeActionImage.transform.parent = rankImage.gameObject.transform;
					}
					if( isNextPhase ) {
						GameStateManager.DeactivateChildren( imgGoNext, true );
						imgGoNext.SetActiveRecursively(true);
						Utility.SetLayerRecursively( imgGoNext, gameObject.layer );
					}
					// Clearing the flag here lets OnClickButton leave the ACTION stage.
					isResultAction = false;
					GameStateManager.DeactivateChildren( button.gameObject, true );
					button.gameObject.SetActiveRecursively(true);
					step = 2;
				}
				break;
			}
			actionStep[i] = step;
			actionLen[i] = val;
			actionVec[i] = vec;
		}
	}

	IEnumerator StartParticle() {
		// Starts each emitter in turn, waiting 30% of its minEnergy before the next; no wait
		// follows the last one.
		for( int i = 0 ; i < actionParticle.Length; i++ ) {
			StartCoroutine(StartParticle(actionParticle[i]));
			if( i < actionParticle.Length-1 ) {
				yield return new WaitForSeconds(actionParticle[i].minEnergy*0.3f);
			}
		}
	}
	
	IEnumerator StartParticle(ParticleEmitter _particle) {
		// Emitters that are already emitting are left alone; the others emit for minEnergy seconds
		// and then stop.
		if( _particle != null && !_particle.emit ) {
			_particle.emit = true;
			yield return new WaitForSeconds(_particle.minEnergy);
			_particle.emit = false;
		}
	}
}
