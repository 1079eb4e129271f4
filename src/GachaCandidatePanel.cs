/*
 * Shows one gacha group's candidate view: its description, price and remaining-count labels, a
 * banner texture, and an avatar preview of the group's players that can be paged. initialize
 * stores the GachaScene and must run first, because setup returns early without it and
 * selectPlayer calls into it. setup builds the gacha list, fills the labels and shows player 0,
 * and callers then page with selectPlayer(offset). Paging alternates between two avatar objects
 * under one control transform, which slides so that the chosen avatar sits at its origin, while
 * mSlideCount and mIsLeftSlided track which object holds the shown player.
 */
using UnityEngine;
using System.Collections;

public class GachaCandidatePanel : MonoBehaviour
{
	//! オブジェクトインスペクターで割り付けを行う.
	public Label			mCandDescription			= null;
	public Label			mCandPriceComment			= null;
	public Label			mCandRestComment			= null;
	public Transform		mAvatarCtrlTranse			= null;
	public GameObject		mLeftAvatarTrans			= null;
	public GameObject		mRightAvatarTrans			= null;
	public Camera			mAvatarCamera				= null;
	/// <summary>
	/// Y offset given to the control transform whenever selectPlayer resets the slide state.
	/// </summary>
	public float			mAvatarCtrlVoffset			= -32.0f;
	public Renderer			mBannerIcon					= null;
	public float			mAvatarCameraOrthSize		= 96.0f;
	public GameObject[]		mButtonArrows				= new GameObject[ 2 ];
	public Label			mCandCaption				= null;
	public Label			mCandAttention				= null;

	/// <summary>
	/// Length of the ease-out slide. slideAvatar advances by Time.fixedDeltaTime per frame, so at
	/// 0.02 a slide takes 18 frames.
	/// </summary>
	public float			mSlideDuration				= 0.35f;

	private GachaScene		mGachaScene					= null;
	private GachaData[]		mGachaDatas					= null;
	/// <summary>
	/// Index into mGachaDatas of the shown player, kept inside the list by the clamp in
	/// selectPlayer.
	/// </summary>
	private int				mSelectedPlayerNo			= 0;
	/// <summary>
	/// Number of slides since the last reset. Its parity tells which avatar object holds the shown
	/// player: even means left, odd means right.
	/// </summary>
	private int				mSlideCount					= 0;
	/// <summary>
	/// True after a step to a higher index, false after a step back or a reset. A change of
	/// direction is detected against this value.
	/// </summary>
	private bool			mIsLeftSlided				= false;

	private GachaGroupData gachaGroupData = null;

	public void initialize( GachaScene gachaScene )
	{
		this.mGachaScene	= gachaScene;
	}

	public void setup( GachaGroupData groupData, int categoryItemIndex, Texture _tex )
	{
		// Nothing is set up before initialize, since the scene supplies the price flags and
		// creates the avatars.
		if( this.mGachaScene == null ) return;

		//技チュートリアル用 カメラ除外調整
		if( this.mAvatarCamera != null )
		{
			GuiCameraClipController cameraClipController = mAvatarCamera. GetComponent<GuiCameraClipController>();
			if( cameraClipController != null )
			{
				// The clip controller's centre is applied only once. The flag set just below stops
				// later setup calls from applying it again.
				if( cameraClipController.getUpdateSetting() == false )
				{
					cameraClipController.UpdateSetting( new GuiCameraClipController.CenterPosition( -250.0f, -440.0f, 400.0f ) );
					DebugTool.Log( "pCameraClipController.UpdateSetting( new GuiCameraClipController.CenterPosition( -250.0f, -440.0f, 400.0f ) );" );
			
				}
				cameraClipController.setUpdateSetting( true );
			}
		}
		gachaGroupData = groupData;

		this.mAvatarCamera.orthographicSize	= this.mAvatarCameraOrthSize;
		// Clearing only depth keeps what earlier cameras drew, so the avatar renders over the
		// panel behind it.
		this.mAvatarCamera.clearFlags		= CameraClearFlags.Depth;

		// ガチャ情報リストを作成する.
		if( groupData.gacha_eleven_id > 0 ) {
			GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData( groupData.gacha_eleven_id );
			mGachaDatas = GachaDataManager.MakeList2( gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low, true );
		}else{
			this.mGachaDatas	= GachaDataManager.MakeList( groupData.id, true );
		}

		// Both flags are looked up by category slot and decide which price setText shows and which
		// count getRest gives.
		bool	isSpecialPrice = this.mGachaScene.judgeSpecialPrice( categoryItemIndex );
		bool	isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns( categoryItemIndex );
		this.setText( groupData, isSpecialPrice, isSpecialPriceCampaigns );

		this.mBannerIcon.material.mainTexture = _tex;

		// The slide state is reset before selectPlayer(0). With mSelectedPlayerNo at 0, an offset
		// of 0 gives nextIndex == current, so the reset branch runs and player 0's avatar is
		// created in the left object.
		this.mSlideCount		= 0;
		this.mIsLeftSlided		= false;
		this.mSelectedPlayerNo	= 0;

		this.selectPlayer( 0 );

		this.mAvatarCamera.transform.position = new Vector3( -230.0f, -65.0f, -400f );
		DebugTool.Log("mAvatarCamera.transform.position = " + this.mAvatarCamera.transform.position);
	
	}

	//! 次のプレーヤー表示に切り替える処理.
	public int selectPlayer( int offset )
	{
		if( this.mGachaDatas == null ) return 0;

		int		endIndex = ( this.mGachaDatas.Length - 1 );
		// Clamping means a step past either end returns the current index and falls into the reset
		// branch. For example, offset -1 at index 0 gives nextIndex 0.
		int		nextIndex = Mathf.Clamp( ( this.mSelectedPlayerNo + offset ), 0, endIndex );
		PcFootballerData	pcFootballerData	= DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( this.mGachaDatas[ nextIndex ].pc_footballer_id );
		this.mGachaScene.setPlayerDisplayInfo( 0, pcFootballerData );

		GameObject	createAvatarObject	= null;
		GameObject	slideAvatarObject	= null;
		// Same index: the control returns to its rest position, the left object is put back left
		// of the right one, the slide history is cleared and the avatar is created in the left
		// object.
		if( nextIndex == this.mSelectedPlayerNo ) {
			createAvatarObject = this.mLeftAvatarTrans;
			this.mAvatarCtrlTranse.localPosition = new Vector3( 0.0f, this.mAvatarCtrlVoffset, 0.0f );
			Transform	leftAvatarTrans		= this.mLeftAvatarTrans.transform;
			Transform	rightAvatarTrans	= this.mRightAvatarTrans.transform;
			if( leftAvatarTrans.localPosition.x > rightAvatarTrans.localPosition.x ) {
				this.swapPosition( leftAvatarTrans, rightAvatarTrans );
			}
			this.mSlideCount = 0;
			this.mIsLeftSlided = false;
		} else {
			createAvatarObject = this.mLeftAvatarTrans;
			slideAvatarObject  = this.mRightAvatarTrans;
			// Both flags describe the state before this slide, because mSlideCount is raised right
			// after.
			bool	isSlided		= ( this.mSlideCount != 0 );
			bool	isMod2Slided	= ( ( this.mSlideCount & 1 ) != 0 );
			bool	isRejection		= false;
			this.mSlideCount++;
			// A step back right after a step forward is a reversal. Odd parity means the right
			// object shows the current player, so the roles swap and the slide runs from right to
			// left.
			if( nextIndex < this.mSelectedPlayerNo ) {
				if( this.mIsLeftSlided == true ) {
					this.mIsLeftSlided = false;
					isRejection		= true;
				    if( isMod2Slided ) {
						createAvatarObject = this.mRightAvatarTrans;
						slideAvatarObject  = this.mLeftAvatarTrans;
				    }
				}
			} else {
				// A forward step after a step back or a reset. The first slide after a reset is
				// not a reversal, because the isSlided check below clears the flag.
				if( this.mIsLeftSlided == false ) {
					this.mIsLeftSlided = true;
					isRejection		= true;
					if( isSlided && isMod2Slided ) {
						createAvatarObject = this.mRightAvatarTrans;
						slideAvatarObject  = this.mLeftAvatarTrans;
					}
				}
				if( isSlided == false ) isRejection = false;
			}

			Transform	trans1	= createAvatarObject.transform;
			Transform	trans2	= slideAvatarObject.transform;
			// On a reversal no avatar is created. The slide returns to the other object, which
			// still holds the avatar it had before the last slide, since each call creates into
			// only one object.
			if( isRejection ) {
				createAvatarObject = null;
			} else {
				// Otherwise the two objects swap positions so that the one showing the player sits
				// at the slide's start, and the new avatar goes into the other one at the target.
				// Trace: at count 1 (right shown) they swap, the slide runs right to left and the
				// avatar is created in left; at count 2 they swap back, the slide runs left to
				// right and the avatar is created in right.
				if( isSlided ) {
					this.swapPosition( trans1, trans2 );
				}
				if( isMod2Slided ) {
					Transform	_swapTrans	= trans1;
					trans1 = trans2;
					trans2 = _swapTrans;
				} else {
					createAvatarObject = this.mRightAvatarTrans;
				}
			}
			// Slides the control from -trans1.x to -trans2.x for both reversals and normal steps.
			this.startSlideAvatar( this.mAvatarCtrlTranse, trans1, trans2 );
		}

		if( createAvatarObject != null ) {
			this.mGachaScene.createAvatar( createAvatarObject, pcFootballerData );
		}

		// Arrow 0 is hidden at the first player and arrow 1 at the last. With 3 players at index
		// 2, only arrow 0 stays active.
		for( int arrowIndex = 0; arrowIndex < 2; arrowIndex++ ) {
			bool	enabled = true;
			if(      ( arrowIndex == 0 ) && ( nextIndex == 0 ) ) {
				enabled = false;
			} else if( ( arrowIndex == 1 ) && ( nextIndex >= endIndex ) ) {
				enabled = false;
			}

			GameStateManager.DeactivateChildren( this.mButtonArrows[ arrowIndex ], enabled );
			this.mButtonArrows[ arrowIndex ].SetActiveRecursively( enabled );
		}

		// Stores the clamped index and returns it.
		return ( this.mSelectedPlayerNo = nextIndex );
	}

	//! Labelに表示情報を設定する処理.
	private void setText( GachaGroupData groupData, bool isSpecialPrice , bool isSpecialPriceCampaigns)
	{
		string	midildeComment	= null;

		// The price starts as the group price and becomes the campaign price while IsGachaPrice
		// holds for the group.
		int	price = groupData.price;
		if( CampaginSchedulesDataManager.IsGachaPrice( groupData.id ) ){
			price = groupData.price_campaign;
		}

		// In an initial-price campaign, the campaign initial price applies only when the special
		// price does not. Outside such a campaign the campaign flag is cleared, so getRest
		// receives false.
		if( CampaginSchedulesDataManager.IsGachaInitPrice( groupData.id ) ){
			if( !isSpecialPrice && isSpecialPriceCampaigns ){
				price = groupData.init_price_campaign;
			}

		}else{
			isSpecialPriceCampaigns = false;
		}

		// The rest label is set here and may be rewritten below for gold tickets.
		int		rest	= GachaScene.getRest( groupData, isSpecialPrice , isSpecialPriceCampaigns);
		this.mCandRestComment.Text = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_REST, rest );

		switch( (GachaScene.Category)( groupData.category_id ) ) {
		// フレンド.
		case GachaScene.Category.FRIEND:
			if( isSpecialPrice ) {
				midildeComment = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_FRIEND_POINT_FREE, price );
			} else {
				midildeComment = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_FRIEND_POINT, price );
			}
			break;
		// プレミアム.
		case GachaScene.Category.PREMIUM:
		case GachaScene.Category.ELEVEN:
		case GachaScene.Category.OLYMPIC:
			// With the special price these categories show init_price, which replaces any campaign
			// price chosen above.
			if( isSpecialPrice ) {
				price = groupData.init_price;
			}
			midildeComment = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_SOLMELOR_POINT, price );
			break;
		// クラブマネー.
		case GachaScene.Category.SILVER:
			if( isSpecialPrice ) {
				price = groupData.init_price;
			}
			midildeComment = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_START_CLUB_MONEY, price );
			break;
		// ガチャチケット
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
			string			gachaTicketItemId	= null;
			int				gachaTicketItemIntId= 0;
			bool			gachaGold			= false;

			// Each ticket category id selects a game-constant key for its ticket item. Category
			// 200 takes the item id straight from payment_item_id, and the non-null string only
			// marks that a ticket was found. Any other id leaves it null, and no price text is
			// set.
			if( groupData.category_id == 100 ){
				gachaTicketItemId = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
			}else if( groupData.category_id == 104 ){
				gachaTicketItemId = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
			}else if( groupData.category_id == 102 ){
				gachaTicketItemId = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
				gachaGold = true;
			}else if( groupData.category_id == 200  ){
				gachaTicketItemId = string.Empty;
				gachaTicketItemIntId = groupData.payment_item_id; 
			}

			if( gachaTicketItemId != null ) {
				if( gachaTicketItemIntId == 0 ){
					gachaTicketItemIntId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( gachaTicketItemId ).intValue;
				}

				ItemData		itemData		= DataBase.ManagerBase<ItemDataManager, ItemData>.Get( gachaTicketItemIntId );
				// For an unknown item the price comment stays null.
				if( itemData != null ) {
					if( gachaGold )
					{
						// For gold, the rest label is rewritten to also show how many of the
						// player's own gold ticket item, found through a second constant, are
						// held.
						gachaTicketItemIntId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID ).intValue;

						int gachaTicketItemNum = GameStateManager.HaveItemStack( gachaTicketItemIntId );
						this.mCandRestComment.Text = string.Format( TextDataManager.Change( GachaScene.GACHA_LABEL_GOLD_REST ), rest , gachaTicketItemNum);
					}
					midildeComment = string.Format( TextDataManager.Change( GachaScene.GACHA_LABEL_START_GACHA_TICKET ), itemData.name, price );
				}
			}
			break;
		}

		this.mCandDescription.Text		= groupData.description;
		this.mCandPriceComment.Text		= midildeComment;
		// Caption and attention use fixed text keys, each given the argument 0.
		this.mCandCaption.Text			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_CAND_CAPTION, 0 );
		this.mCandAttention.Text		= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_CAND_ATTENTION, 0 );
	}

	public void OverwriteTextAtShortTutorial()
	{
		// Runs only during the short tutorial. It overwrites labels that setText writes, so it has
		// to be called after setup.
		if( !ShortTutorialManager.IsExec() ){
			return;
		}

		this.mCandPriceComment.Text = TextDataManager.Change( "C_SHORT_TUTORIAL_MESSAGE_GACHA_PRICE_EXPLAIN" );
		int rest = ShortTutorialManager.GetGachaRestCountForProgressStatus();
		this.mCandRestComment.Text = GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_REST, rest );
	}	

	//! 表示プレーヤー切り替え時に、左右のアバターの位置情報を交換する処理.
	private void swapPosition( Transform currTrans, Transform nextTrans )
	{
		// Only local positions are exchanged. Parents and rotations are left as they are.
		Vector3	swapPos = currTrans.localPosition;
		currTrans.localPosition = nextTrans.localPosition;
		nextTrans.localPosition = swapPos;
	}

	//! アバタースライドコルーチンを実行中であれば中断して実行し直す処理.
	private void startSlideAvatar( Transform ctrlTrans, Transform currTrans, Transform nextTrans )
	{
		this.StopCoroutine( "slideAvatar" );
		this.StartCoroutine( this.slideAvatar( ctrlTrans, currTrans, nextTrans ) );
	}

	//! アバターをスライドさせるコルーチン処理.
	private IEnumerator slideAvatar( Transform ctrlTrans, Transform currTrans, Transform nextTrans )
	{
		//!< スライド中はページ送りボタンを無効にする.
		this.buttonArrowsEnabled( false );

		// コントロールトランスフォームのローカル座標を取得する.
		float	startValue	    = -currTrans.localPosition.x;
		// The x values are negated because moving the control by minus an avatar's x puts that
		// avatar at the control's origin. Avatars at 0 and 200 slide the control from 0 to -200.
		float	targetValue		= -nextTrans.localPosition.x;

		// スライドを継続するフレーム数分繰り返し続ける.
		float		currentTime = 0.0f;
		Vector3	position    = ctrlTrans.localPosition;
		while( currentTime < this.mSlideDuration ) {
			// 指定した時間で目的値に向かって移動させる.
			position.x           = easeOut( startValue, targetValue, this.mSlideDuration, currentTime += Time.fixedDeltaTime );
			ctrlTrans.localPosition = position;

			yield return 0;
		}
		Resources.UnloadUnusedAssets ();
		//!< スライド終了によりページ送りボタンを元に戻す.
		this.buttonArrowsEnabled( true );
	}

	//! ページ送りボタンの有効無効制御をする処理.
	private void buttonArrowsEnabled( bool isEnabled )
	{
		// The same state goes to every arrow. Whether each arrow is active is set separately by
		// the loop in selectPlayer.
		UIButton.CONTROL_STATE	state	= isEnabled ? UIButton.CONTROL_STATE.NORMAL
													: UIButton.CONTROL_STATE.DISABLED;
		foreach( GameObject buttonArrow in this.mButtonArrows ) {
			UIButton	uiButton = (UIButton)buttonArrow.GetComponent( typeof( UIButton ) );
			uiButton.SetControlState( state );
		}
	}

	//! スライドに動きをつける処理.
	private static float easeOut( float startValue, float targetValue, float duration, float timeSinceStart )
	{
		float		nextValue       = startValue;
		// Before the start this returns startValue and after the duration it returns targetValue.
		// In between it follows a quadratic ease-out, so halfway (ratio 0.5) gives 0.75 of the
		// distance.
		if( ( timeSinceStart > 0 ) && ( timeSinceStart < duration ) ) {
			float	distance    = ( targetValue - startValue );
			float	currRatio   = ( timeSinceStart / duration );
			nextValue = ( calcEaseOut( currRatio, 1.0f ) * distance + startValue );
		} else if( timeSinceStart >= duration ) {
			nextValue = targetValue;
		}

		return nextValue;
	}

	private static float calcEaseOut( float ratio, float factor )
	{
		// With factor 1 both formulas equal 1-(1-r)^2, and the product avoids Pow. Only 1.0 is
		// passed here.
		if( factor == 1 ) {
			return 1 - ( 1 - ratio ) * ( 1 - ratio );
		}
		return 1 - Mathf.Pow( 1 - ratio, factor * 2f );
	}
}
