/*
 * Builds the gacha category menu. Six base slots get "coming soon" placeholders, then each group's
 * banner, icon and labels are placed into the slot given by its 1-based position_id. setup fills
 * the scene's mCategoryItemsMapId and the parallel lists SetMapList and ItemIndexList, which
 * IsMapId, GetMapItemIndex and reSetup read later. initialize must run first. Slots 0-3 use the
 * small banner, icon scale and label layout, and slots 4-5 use the large ones. setup destroys the
 * templates and unused slots at its end, so later label refreshes go through reSetup.
 */
using UnityEngine;

using System.Collections.Generic;
public class GachaCategoryPanel : MonoBehaviour
{
	//! オブジェクトインスペクターで割り付けを行う.
	public GameObject	mBanner				= null;
	public GameObject	mBanner_S			= null;
	/// <summary>
	/// Six slots indexed by 0-based slot number (position_id - 1). Banners are parented here, and
	/// labels are read from these objects.
	/// </summary>
	public GameObject[]	mCategoryItems		= new GameObject[ 6 ];
	/// <summary>
	/// Six base slots that hold the placeholders, whatever groups exist.
	/// </summary>
	public GameObject[]	mCategoryBaseItems	= new GameObject[ 6 ];
	public GameObject	mImage				= null;
	public Color		DescriptionColor_Blue = new Color(0.0f,0.85f,1.0f);
	public Color		DescriptionColor_Red = new Color(1.0f,0.11f,0.11f);

	//! プライベート変数.
	private static readonly float	LABEL1_DEFAULT_Y	= -105.0f;
	private static readonly float	LABEL2_DEFAULT_Y	= -149.0f;
	private static readonly float	LABEL3_DEFAULT_Y	= -126.0f;//payment_id の場所
	private static readonly float	LABEL1_DEFAULT_Y_S	=  -30.0f;
	private static readonly float	LABEL2_DEFAULT_Y_S	=  -56.0f;
	private static readonly float	LABEL3_DEFAULT_Y_S	=  -43.0f;//payment_id の場所
	private GachaScene	mGachaScene		= null;
	private GachaGroupData[]	mGachaGroupDatas	= null;
	/// <summary>
	/// Icon scales for large and small slots.
	/// </summary>
	private Vector3	PANEL_IMAGE_SIZE	= new Vector3( 205, 366, 1 );
	private Vector3	PANEL_IMAGE_SIZE_S	= new Vector3( 203, 177, 1 );
	
	/// <summary>
	/// Both lists are filled together in setup: entry i of SetMapList is a placed position id, and
	/// entry i of ItemIndexList is the group index that placed it.
	/// </summary>
	public List<int> SetMapList = new List<int>();
	public List<int> ItemIndexList = new List<int>();

	public void initialize( GachaScene gachaScene, GachaGroupData[] gachaGroupDatas )
	{
		this.mGachaScene		= gachaScene;
		this.mGachaGroupDatas	= gachaGroupDatas;
	}

	public void setup( bool[] isSpecialPrices , AssetBundle _bundle)
	{
		if( this.mGachaScene == null ) return;

		this.mGachaScene.judgeSpecialPrice( 0 );
		this.mGachaScene.judgeSpecialPriceCampaigns( 0 );
		DebugTool.LogWarning( "mCategoryItemsMapId.Count" + this.mGachaScene.mCategoryItemsMapId.Length );
		DebugTool.LogWarning( "mGachaGroupDatas.Length" + this.mGachaGroupDatas.Length );

		SetMapList.Clear();
		ItemIndexList.Clear();
		// Only the first six groups write their position into the scene's map.
		for( int groupIndex = 0; ( ( groupIndex < this.mGachaGroupDatas.Length ) && ( groupIndex < 6 ) ); groupIndex++ ) {
			this.mGachaScene.mCategoryItemsMapId[ groupIndex ]	= this.mGachaGroupDatas[ groupIndex ].position_id;
		}

		// Placeholders 0-3 get the small icon and scale and 4-5 the large ones. All of them use
		// the large banner prefab.
		for( int itemIndex = 0; ( itemIndex < 6 ); itemIndex++ ) {
			GachaGroupData	comingSoonData = new GachaGroupData();
			bool	notActive = false;
			if( itemIndex < 4 ) {
				notActive = true;
				comingSoonData.icon = "gacha_comingSoon_S";
			}else{
				comingSoonData.icon = "gacha_comingSoon";
			}

			GameObject	baseCategory = (GameObject)Instantiate( this.mBanner );
			GameObject	baseImage = (GameObject)Instantiate( this.mImage );
			baseImage.renderer.material.mainTexture = comingSoonData.LoadIcon( _bundle );
			
			Transform baseItemTransform = mCategoryBaseItems[ itemIndex ].transform;
			// localPosition is set while the copy has no parent, which puts it at the slot's world
			// position. It is then moved by -1 on local z, and assigning the parent keeps that
			// world position.
			baseCategory.transform.localPosition = baseItemTransform.position;
			baseCategory.transform.Translate( 0.0f, 0.0f, -1.0f );
			baseCategory.transform.parent = baseItemTransform;
			
			baseImage.transform.parent = baseCategory.transform;
			// The icon sits 0.1 further along -z than its banner.
			baseImage.transform.position = baseCategory.transform.position + new Vector3( 0.0f, 0.0f, -0.1f );
			if( notActive )
			{
				baseImage.transform.localScale = PANEL_IMAGE_SIZE_S;
			}else{
				baseImage.transform.localScale = PANEL_IMAGE_SIZE;
			}
			
			baseImage.SetActive(true);
		}


		// Position 0 means no slot, and a repeated position is skipped, so the first group with a
		// given position takes the slot.
		for( int categoryItemIndex = 0; ( ( categoryItemIndex < this.mGachaScene.mCategoryItemsMapId.Length ) && ( categoryItemIndex < this.mGachaGroupDatas.Length ) ); categoryItemIndex++ ) {
			int	itemMapID = this.mGachaScene.mCategoryItemsMapId[ categoryItemIndex ];
			
			if( itemMapID == 0 ){
				continue;
			}
			
			if( IsMapId( itemMapID ) ){
				continue;
			}

			SetMapList.Add( itemMapID );
			ItemIndexList.Add( categoryItemIndex );
			// Converts the 1-based position to a 0-based slot: position 5 becomes slot 4 (large),
			// and position 2 becomes slot 1 (small).
			itemMapID--;//gacahGroupIndex と合わせるため

			bool	notActive		= false;


			if( itemMapID < 4 ){
				notActive = true;
			}

			GachaGroupData	groupData	= this.mGachaGroupDatas[ categoryItemIndex ];

			GameObject baseCategory = null;

			if( notActive )
			{
				baseCategory = (GameObject)Instantiate( this.mBanner_S);
			}else{
				baseCategory = (GameObject)Instantiate( this.mBanner );
			}

			GameObject baseImage = (GameObject)Instantiate( this.mImage );
			
			baseImage.SetActive(true);
			
			baseImage.renderer.material.mainTexture = groupData.LoadIcon( _bundle );
			
			UIButton baseButton = (UIButton)baseCategory.GetComponent( typeof( UIButton ) );
			// The handler name is built from the slot: slot 4 gives "onClick_Category04".
			baseButton.methodToInvoke = "onClick_Category" + "0" + itemMapID.ToString();
			
			Transform itemTransform = mCategoryItems[ itemMapID ].transform;
			baseCategory.transform.localPosition = itemTransform.position;
			baseCategory.transform.Translate( 0.0f, 0.0f, -1.0f );
			baseCategory.transform.parent = itemTransform;
			
			baseImage.transform.parent = baseCategory.transform;
			baseImage.transform.position = baseCategory.transform.position + new Vector3( 0.0f, 0.0f, -0.1f );

			if( notActive )
			{
				baseImage.transform.localScale = PANEL_IMAGE_SIZE_S;
			}else{
				baseImage.transform.localScale = PANEL_IMAGE_SIZE;
			}

			// setText takes the 0-based slot for its target and layout, and the group index for
			// the campaign flag lookup.
			this.setText( groupData, isSpecialPrices[ categoryItemIndex ], itemMapID , categoryItemIndex);

			// The slot holding group id 3 is passed to the scene as the tutorial button.
			if( groupData.id == 3 ) {
				this.mGachaScene.setButtonNameForTutorial(this.mCategoryItems[ itemMapID ].name);
			}
		}
		//表示対象外のオブジェクトを除去.
		for( int itemIndex = 0; ( itemIndex < mCategoryItems.Length ); itemIndex++ ) {
			if( IsMapId( itemIndex + 1 ) ){
				continue;
			}
			GameObject.Destroy( this.mCategoryItems[ itemIndex ] );
		}
		// With the templates gone, setup cannot create banners again on this panel.
		GameObject.Destroy( this.mBanner );
		GameObject.Destroy( this.mBanner_S );
		GameObject.Destroy( this.mImage );

	}

	/// <summary>
	/// Linear search over the 1-based position ids placed by setup.
	/// </summary>
	public bool IsMapId(int id){

		if( SetMapList.Count == 0 ){
			return false;
		}

		for( int len = 0 ; len < SetMapList.Count ; len++ ) {
			if( id == SetMapList[len] ){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Maps a 0-based slot back to the index in mCategoryItemsMapId whose position equals slot+1,
	/// so slot 4 matches an entry of 5. It returns 0 when nothing was placed or nothing matches,
	/// the same value as a match at index 0.
	/// </summary>
	public int GetMapItemIndex( int id ){
		
		if( SetMapList.Count == 0 ){
			return 0;
		}
		
		for( int len = 0 ; len < mGachaScene.mCategoryItemsMapId.Length ; len++ ) {
			if( id == (mGachaScene.mCategoryItemsMapId[len] - 1 ) ){
				return len;
			}
		}
		return 0;
	}


	/// <summary>
	/// Refreshes only the labels of slots placed by setup, using the stored lists. isSpecialPrices
	/// is indexed by group index, as in setup.
	/// </summary>
	public void reSetup( bool[] isSpecialPrices )
	{
		if( this.mGachaScene == null ) return;


		this.mGachaScene.judgeSpecialPrice( 0 );
		this.mGachaScene.judgeSpecialPriceCampaigns( 0 );


		int categoryItemIndex = 0;
		for( int i = 0 ; i < SetMapList.Count; ++i ){

			categoryItemIndex = ItemIndexList[i];
			setText(this.mGachaGroupDatas[categoryItemIndex] , isSpecialPrices[categoryItemIndex],SetMapList[i] - 1, categoryItemIndex );

		}
	}

	//! Labelに表示情報を設定する処理.
	private void setText( GachaGroupData groupData, bool isSpecialPrice, int itemNo , int itemIndex)
	{
		// Group 3's labels are left as they are while the short tutorial runs.
		if( ShortTutorialManager.IsExec() && groupData.id == 3 ){
			return;
		}
		// Inactive children are included, so the hidden second-price label is found too. Only the
		// first three labels are examined below.
		Label[]		items	= this.mCategoryItems[ itemNo ].GetComponentsInChildren<Label>(true);
		UserData	userData	= GameStateManager.UserData.Value;

		bool	invalidPrice	= false;
		string	label1			= null;
		string	label2			= null;
		string  label3			= null;
		bool	paymentItem		= false;
		int		price			= groupData.price;
		// init_price holds the regular group price, shown on the second-price line.
		// init_campaign_price starts from init_price and is the first-price value.
		int		init_price		= groupData.price;

		int		init_campaign_price = groupData.init_price;

		bool	isSpecialPriceCampaigns = mGachaScene.GetIsSpecialPricesCampaigns( itemIndex );


		if( CampaginSchedulesDataManager.IsGachaPrice( groupData.id ) ){
			price = groupData.price_campaign;
		}
		// Same campaign rule as the candidate panel: the campaign initial price applies only
		// without the special price, and outside the campaign the campaign flag is cleared.
		if( CampaginSchedulesDataManager.IsGachaInitPrice( groupData.id ) ){
				DebugTool.Log("IsGachaInitPrice=" + groupData.id );
				DebugTool.Log("isSpecialPriceCampaigns=" + isSpecialPriceCampaigns );
				if( !isSpecialPrice  && isSpecialPriceCampaigns){
					init_campaign_price = groupData.init_price_campaign;
				}
			}else{
				isSpecialPriceCampaigns = false;
				
			}
		

		switch( (GachaScene.Category)( groupData.category_id ) ) {
		// フレンド.
		case GachaScene.Category.FRIEND:

			if( isSpecialPrice ) {
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_1TIME_FREE, 0 );
				label2			= TextDataManager.Change( "C_GACHA_LABEL_PLAY_FREE_GACHA" );
			} else {
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_FRIEND_POINT, price );
				label2			= string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), userData.greeting_point);
				// A holding of zero or less makes the holdings line red. The free play never sets
				// it.
				invalidPrice	= ( userData.greeting_point <= 0 );
			}
			break;
		case GachaScene.Category.ELEVEN:
			if( isSpecialPrice ) {
				label1			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT, init_campaign_price);
				label3 			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT, init_price);
				// Special price and initial-price campaign both show two prices, first-time and
				// regular (label3), and switch to the payment layout.
				paymentItem = true;
			} else if( isSpecialPriceCampaigns ){
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT_CAMPAIGN, init_campaign_price );
				label3 			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT_CAMPAIGN, init_price );
				paymentItem = true;
			} else {
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_SOLMELOR_POINT, price );
			}
			label2			= string.Format( TextDataManager.Change( "C_GACHA_LABEL_OWN_POINT" ), userData.money );
			// Paid-point categories test the user's money. Club money and friend points test their
			// own balances.
			invalidPrice	= ( userData.money <= 0 );
			break;
		//プレミアム.
		case GachaScene.Category.PREMIUM:
			if( isSpecialPrice ) {
				label1			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT, init_campaign_price);
				label3 			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT, init_price);
				paymentItem = true;
			} else if( isSpecialPriceCampaigns ){
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT_CAMPAIGN, init_campaign_price );
				label3 			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT_CAMPAIGN, init_price );
				paymentItem = true;
			} else {
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_SOLMELOR_POINT, price );
			}
			label2			= string.Format( TextDataManager.Change( "C_GACHA_LABEL_OWN_POINT" ), userData.money );
			invalidPrice	= ( userData.money <= 0 );
			break;
		//ワールドヒーロー.
		case GachaScene.Category.OLYMPIC:
			if( isSpecialPrice ) {
				label1			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT, init_campaign_price);
				label3 			= GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT, init_price);
				paymentItem = true;
			} else if( isSpecialPriceCampaigns ){
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_1ST_SOLMELOR_POINT_CAMPAIGN, init_campaign_price );
				label3 			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_2ND_SOLMELOR_POINT_CAMPAIGN, init_price );
				paymentItem = true;
			} else {
				label1			= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_SOLMELOR_POINT, price );
			}
			label2			= string.Format( TextDataManager.Change( "C_GACHA_LABEL_OWN_POINT" ), userData.money );
			invalidPrice	= ( userData.money <= 0 );
			break;

		// クラブマネー.
		case GachaScene.Category.SILVER:
			if( isSpecialPrice ) {
				label1		= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY_INIT, init_campaign_price );
			} else {
				label1		= GachaScene.getFormatedText<int>( GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY, price );
			}
			label2			= string.Format( TextDataManager.Change( "C_GACHA_LABEL_OWN_CLUBMONEY" ), userData.game_point );
			invalidPrice	= ( userData.game_point <= 0 );
			break;
		// ガチャチケット.
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:

			string			gachaTicketItemId	= null;
			int				gachaTicketItemIntId= 0;
			bool			gachaGold		= false;

			if( groupData.category_id == 100 ){
				gachaTicketItemId = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
			}else if( groupData.category_id == 104 ){
				gachaTicketItemId = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
			}else if( groupData.category_id  == 102 ){
				gachaTicketItemId = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
				gachaGold = true;
			}else if( groupData.category_id  == 200 ){
				gachaTicketItemId = string.Empty;
				gachaTicketItemIntId = groupData.payment_item_id; 
			}

			if( gachaTicketItemId != null ) {
				if( gachaTicketItemIntId == 0 ){
					gachaTicketItemIntId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( gachaTicketItemId ).intValue;
				}
				ItemData		itemData		= DataBase.ManagerBase<ItemDataManager, ItemData>.Get( gachaTicketItemIntId );
				if( itemData != null ) {
					string ticket = TextDataManager.Change( "C_GACHA_CATEGORY_TICKET");
					// The ticket line combines the shared ticket word with the price.
					label1	= string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_GACHA_TICKET), ticket, price );

					int	gachaTicketItemNum	= GameStateManager.HaveItemStack( itemData.id );
					int gachaTicketItemNum2 = 0;
					if( gachaGold )
					{
						gachaTicketItemIntId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID ).intValue;

						gachaTicketItemNum2 = GameStateManager.HaveItemStack( gachaTicketItemIntId );
						// Gold counts both items: 2 of the gold ticket item plus 1 of the own gold
						// ticket gives 3, and the line turns red only when the sum is 0 or less.
						gachaTicketItemNum += gachaTicketItemNum2;
						label2 = string.Format( TextDataManager.Change( "C_GACHA_LABEL_OWN_GOLD_TICKET" ), gachaTicketItemNum , System.String.Empty);
					}else{
						label2	= string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_TICKET"), gachaTicketItemNum );
					}

					invalidPrice			= ( gachaTicketItemNum  <= 0 );
				}
			}
			break;

		}

		// invalidPrice only colours the holdings line.
		Color	color	= invalidPrice ? DescriptionColor_Red : DescriptionColor_Blue;

		Label	label0 = null;
		Label	label1_	= null;
		Label	label2_		= null;
		// Labels are matched by name, whatever their child order.
		for( int labelIndex = 0; ( labelIndex < 3 ); labelIndex++ ) {
			if( items[ labelIndex ].name.Equals( "Description" ) ){
				label0 = items[ labelIndex ];
			} else if( items[ labelIndex ].name.Equals( "Description2" ) ){
				label1_ = items[ labelIndex ];
			} else if( items[ labelIndex ].name.Equals( "Description3" ) ){
				label2_ = items[ labelIndex ];
			}
		}


		label0.Text		= label1;
		label1_.Text		= label2;
		label1_.textColor = color;
		DebugTool.Log( "GachaCategoryPanel label1.Text " + label1 );

		Vector3	pos = new Vector3( );

		float label3y = LABEL3_DEFAULT_Y;
		float label1y = LABEL1_DEFAULT_Y;
		float label2y = LABEL2_DEFAULT_Y;
		// Small slots use the _S set. Large slots without a second price move the first line down
		// by 6, from -105 to -111.
		if( itemNo < 4 ){
			label3y	= LABEL3_DEFAULT_Y_S;
			label1y = LABEL1_DEFAULT_Y_S;
			label2y = LABEL2_DEFAULT_Y_S;
		}
		else if( paymentItem == false ){
			label1y-=6;
		}

		if( paymentItem ){

			// With a second price, the first line sits above label3 by half of each text size. On
			// a large slot with both sizes 20: -126 + 10 + 10 = -106.
			label1y = label3y + label2_.textSize/2 + label0.textSize/2;

			label2_.Text	= label3;

			pos = new Vector3(
				label2_.transform.localPosition.x,
				label3y,
				label2_.transform.localPosition.z
			);

			label2_.transform.localPosition	= pos;

		}

		// The second-price label is active only with a payment item.
		GameStateManager.DeactivateChildren( label2_.gameObject, paymentItem );
		label2_.gameObject.SetActiveRecursively( paymentItem );
		pos = new Vector3(
			label0.transform.localPosition.x,
			label1y,
			label0.transform.localPosition.z
		);
		label0.transform.localPosition = pos;

		if( paymentItem ){

			// The holdings line sits below label3. With both sizes 20: -126 - 10 - 10 - 4 = -150.
			label2y = label3y - label2_.textSize/2 - label1_.textSize/2 - 4 ; //イレギュラーの処理：フォントサイズは拡張いなので、補正を入れる
		}


		pos = new Vector3(
			label1_.transform.localPosition.x,
			label2y,
			label1_.transform.localPosition.z
		);
		label1_.transform.localPosition	= pos;
	}
}
