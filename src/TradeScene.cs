/*
 * Runs the footballer trade screen between friends, using three panels switched through
 * panelManager: a friend panel, a player-selection panel and a confirmation panel. Setup is a
 * chain of server messages, each started from the previous one's callback. The chain fetches trade
 * notifications, then the active trade (which sets currentConfirmType from the trade's stage and
 * this user's side), then the partner's team and barcode footballers, then this user's own team,
 * and last the friend list. Pending notifications are then shown one dialog at a time. Choosing a
 * friend fetches the gift list to build the selectable players, and the checked players feed the
 * confirmation panel, whose buttons send propose, accept or cancel messages. The isPushButton
 * flag, shared by most click handlers, blocks input while a window or request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PlayerAvatar;
using Network;

public class TradeScene : MonoBehaviour
{
	/// <summary>
	/// The values are cast to int and passed to panelManager.BringIn, so their order has to match
	/// the panel indices that the UIPanelManager holds.
	/// </summary>
	public enum PANEL_TYPE
	{
		PANEL_FRIEND = 0,
		PANEL_PLAYER,
		PANEL_CONFIRM,
	}
	
	/// <summary>
	/// The stage of the active trade as this user sees it. CallGetTradeInfo sets REQUEST_CHECK and
	/// DECI for the proposing side and REPLY and REPLY_CHECK for the receiving side.
	/// onClickPlayerDeci sets REQUEST and REPLY_STANBY locally once players are chosen.
	/// </summary>
	public enum CONFIRM_TYPE
	{
		NON = -1,
		REQUEST = 0,	 //申請中
		REQUEST_CHECK,   //申請内容確認中
		REPLY,			 //応答中
		REPLY_STANBY,	 //返事待ち
		REPLY_CHECK,	 //応答内容確認中
		DECI,			 //応募完了
		COMPLETE,	     //トレード交代完了
	}
	
	/// <summary>
	/// Chosen in gotoConfirm from currentConfirmType. It decides which list is treated as "mine" in
	/// the club-money calculation and which club names go to GetLabel and ReleaseLabel.
	/// </summary>
	public enum PLAYER_WINDOW_TYPE
	{
		LEFT_MINE_RIGHT_OTHER = 0,
		LEFT_OTHER_RIGHT_MINE,	
	}
	
	/// <summary>
	/// A flat copy of a PC footballer's base stats, built by SetUpParamData; jump and saving are
	/// the goalkeeper-only stats.
	/// </summary>
	public class ParamFootBallerData
	{
		public int id = 0;
		public int kick = 0;
		public int heading = 0;
		public int speed = 0;
		public int toughness = 0;
		public int finish = 0;
		public int assist = 0;
		public int control = 0;
		public int defense = 0;
		public int strategy = 0;
		public int stamina = 0;

		//non field players
		public int jump = 0;
		public int saving = 0;
	}
	
	/// <summary>
	/// The user's footballers that can be offered. collectItems rebuilds it from the gift list, and
	/// SetupPlayerList then reorders it by position and rarity before it is handed to the player
	/// list.
	/// </summary>
	private List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();
	/// <summary>
	/// The working stage. onClickPlayerDeci and onClickExit can move it ahead of or back from the
	/// server's state, and ChangePanel overwrites it with ConfirmTypeBuf whenever the friend panel
	/// is brought in.
	/// </summary>
	public CONFIRM_TYPE currentConfirmType = CONFIRM_TYPE.NON;
	/// <summary>
	/// A snapshot of the stage as last derived from the server in CallGetTradeInfo, used to undo
	/// local stage changes when returning to the friend panel.
	/// </summary>
	public CONFIRM_TYPE ConfirmTypeBuf = CONFIRM_TYPE.NON;
	
	public UIPanelManager panelManager	= null;
	
	/// <summary>
	/// Owned records on this user's side of the trade, filled from userFootBallerList by
	/// SetUserFootBallerList or from the checked panels by onClickPlayerDeci.
	/// </summary>
	private List<OwnedFootballerData> tradefootBallerList = new List<OwnedFootballerData>();
	/// <summary>
	/// Owned records on the partner's side, resolved against the partner's team in
	/// CallGetTargetTeam.
	/// </summary>
	private List<OwnedFootballerData> tradefootBallerList2 = new List<OwnedFootballerData>();
	
	private List<ParamFootBallerData> paramFootBallerList = new List<ParamFootBallerData>();
	/// <summary>
	/// Owned-record ids of this user's footballers in the active trade. After the swap in
	/// CallGetTradeInfo it holds this user's ids whichever side proposed, and userFootBallerList2
	/// holds the partner's.
	/// </summary>
	public List<long> userFootBallerList = new List<long>();	
	public List<long> userFootBallerList2 = new List<long>();

	public ScrollList friendList = null;
	public ScrollList playerList = null;
	public ScrollList tradeList1 = null;
	public ScrollList tradeList2 = null;

	public GameObject objectNoFriendMessage = null;
	
	private PANEL_TYPE currentPanelType	= PANEL_TYPE.PANEL_FRIEND;
	
	/// <summary>
	/// The count passed to sendGetGifts when the selectable players are fetched.
	/// </summary>
	const int mPresentCountPerRequest = 100;
	string clubName = "";
	
	public GameObject checkMarkPrefab = null;
	
	public LabelButton searchLevelButton = null;
	/// <summary>
	/// Grows by the frame time in Update; nothing in this class resets it.
	/// </summary>
	public float flashTimer = 0;
	/// <summary>
	/// A re-entry guard. It is set when an action opens a window or starts a request, and cleared
	/// by the matching callback or on a "No" answer; handlers that check it return at once while it
	/// is true.
	/// </summary>
	bool isPushButton = false;
	/// <summary>
	/// The success text prepared before a propose, cancel or accept message is sent, shown by that
	/// message's callback once the server accepts.
	/// </summary>
	private string ShowDialogStr = string.Empty;
	
	public GameResultScreen resultPrefab = null;
	public bool isOpenResult	  = false;
	public int gameCost           = 0;
	
	private PresentMessenger    mPresentMessenger;
	private Dictionary<int,MessageGetGifts.ItemGift>.ValueCollection      mItemGift;
	
	/// <summary>
	/// The 3D avatar shown in the information window; CallbackCloseWindow destroys it.
	/// </summary>
	private AvatarController			 avaterObjct		= null;
	public PlayerInformationWindow		 infoViewPrefab 	= null;
	private PlayerInformationWindow		 infoView 			= null;
	
	/// <summary>
	/// The most players one side may offer, read in Awake from the MAX_TRADE_FOOTBALLER constant.
	/// </summary>
	private int PLAYER_SELECT_MAX		= 0;
	
	/// <summary>
	/// The partner in the active trade. It stays 0 when there is none, and GetTradePlayerData then
	/// skips the partner-team request.
	/// </summary>
	private int target_user_id			= 0;
	private UserData target_UserData	= null;
	
	/// <summary>
	/// Scroll positions reapplied after a list is rebuilt; both are clamped to the 0..1 range that
	/// ScrollListTo is given.
	/// </summary>
	private float friendScrollPos		= 0;
	private float playerScrollPos		= 0;
	
	public Label tradeMoneyLabel1		= null;
	public Label tradeMoneyLabel2		= null;
	public Label clubMoneyLabel1		= null;
	public Label clubMoneyLabel2		= null;
	public Label descriptionLabel1		= null;
	
	/// <summary>
	/// The club money shown under each side on the confirmation panel, computed in gotoConfirm from
	/// the two lists' costs.
	/// </summary>
	private int clubMoneyCost1			= 0;
	private int clubMoneyCost2			= 0;
	
	public LabelButton playerDeciButton	= null;
	public LabelButton playerNoneButton	= null;
	
	public Label GetLabel				= null;
	public Label ReleaseLabel			= null;
	public Label BottomLabel			= null;
	public Label FriendTitleLabel		= null;
	
	public LabelButton confirmOkButton		= null;
	public LabelButton confirmCancelButton	= null;
	
	private PLAYER_WINDOW_TYPE currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER;
	
	public LabelButton ExitButton		= null;
	
	/// <summary>
	/// The id of the active trade, which cancel and accept messages send; CallTradeNotify resets it
	/// to 0 and CallGetTradeInfo sets it when a live trade exists.
	/// </summary>
	private int trade_id				= 0;
	/// <summary>
	/// Set to 1 when the server reports a live trade count above 0. It decides the trade icon once
	/// the last notification has been handled.
	/// </summary>
	private int trade_alive				= 0;
	
	public Label labelNotTrade			= null;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	// ---------------------------------------------------
	// Awake
	// ---------------------------------------------------
	private void Awake()
	{
		DebugTool.Log( "TradeScene#Awake" );
		
		// Runs a memory collection before the scene builds its lists and avatars.
		MemoryUtility.SystemGC();
		
		GameStateManager.SetUseFullScreen( false );
		
		CameraUtility.setupCamera();

		// 友達マッチデータがない場合にはロード
		if( FriendMatchDataManager.Count == 0 )
		{
			FriendMatchDataManager.Instance.Load();
		}

		// Replaces the static default calculator addresses with the ones UrlWebViewDataManager
		// holds.
		SetUpUrl();
		
		mPresentMessenger   = new PresentMessenger( null );
		
		// Read here, before Start, so that the selection limit is known before any checkbox is
		// evaluated.
		PLAYER_SELECT_MAX  = GameConstantDataManager.Get("MAX_TRADE_FOOTBALLER").intValue;
	}
	
	public void OnDestroy()
	{
		DebugTool.Log( "OnDestroy" );
		
		// The check means Reset runs only on an instance that already exists.
		if( FriendMatchDataManager.IsExistInstance )
			FriendMatchDataManager.Instance.Reset();
	}
	
	
	// ---------------------------------------------------
	// Start
	// ---------------------------------------------------
	private void Start()
	{
		// Loads the player-information texts before any information window can be opened.
		PlayerInformationText.SetTextData();
		
		UserData userdata = GameStateManager.UserData.Value;
		int totalLoginDay = GameStateManager.TotalLoginData.Value[0];
		int limitLoginDay = GameConstantDataManager.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
		
		int limitClupLevel = GameConstantDataManager.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
		
		int clupLevel = userdata.level;
		
		labelNotTrade.Text = string.Empty;
		
		// Both limits must be met. For example, with a limit of 7 login days and a login total of
		// 5, trading stays locked even at a high club level. When locked, the limit message
		// replaces the friend panel's content and SetUp is never called, so no trade message is
		// sent.
		if(totalLoginDay < limitLoginDay || clupLevel < limitClupLevel)
		{
			string message = string.Format(TextDataManager.Change("C_TRADE_LABEL_REQUEST_LIMIT_MESSAGE"), limitLoginDay, limitClupLevel );
			labelNotTrade.Text = message;
			GameStateManager.DeactivateChildren(objectNoFriendMessage, false);
			objectNoFriendMessage.SetActiveRecursively(false);
			FriendTitleLabel.Text = string.Empty;
		}
		else
		{
			SetUp();
		}
	}
	
	
	/// <summary>
	/// A coroutine that yields once per frame until isOpenResult turns false, then yields true.
	/// </summary>
	IEnumerator WaitingForResultClosed()
	{
		while (isOpenResult)
		{
			yield return null;
		}

		yield return true;
	}

	
	private static string TRADE_URL = "https://information.example/news/trade/index.htm";
	private static string TRADE_URL_STA = "https://staging-information.example/news/trade/index.htm";
	private static string TRADE_URL_DEV = "https://staging-information.example/news/trade/index.htm";
	
	/// <summary>
	/// The production address comes from GetTrade(false), while both the staging and the
	/// development addresses come from GetTrade(true).
	/// </summary>
	public void SetUpUrl()
	{
		TRADE_URL 		= UrlWebViewDataManager.GetTrade(false);
		TRADE_URL_STA 	= UrlWebViewDataManager.GetTrade(true);
		TRADE_URL_DEV 	= UrlWebViewDataManager.GetTrade(true);
	}
	
	/// <summary>
	/// Clears the input guard and starts the server chain that ends in GetFriendList and
	/// notification handling.
	/// </summary>
	private void SetUp()
	{
		isPushButton = false;
		GetTradeInfo();
	}
	
	/// <summary>
	/// Only advances flashTimer; the scene's flow is driven by callbacks, not by frames.
	/// </summary>
	void Update()
	{
		flashTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Returns true only when the panel really changed, and callers use that result to decide
	/// whether to reload or play a sound. Bringing in the friend panel restores ConfirmTypeBuf,
	/// dropping local stages such as REQUEST or REPLY_STANBY. Bringing in the player panel resets
	/// the buttons to the "nothing selected" state.
	/// </summary>
	private bool ChangePanel( PANEL_TYPE _type )
	{
		if (currentPanelType != _type)
		{
			currentPanelType = _type;
			panelManager.BringIn((int)currentPanelType);
			if(currentPanelType == PANEL_TYPE.PANEL_FRIEND)
			{
				currentConfirmType = ConfirmTypeBuf;
				GameStateManager.DeactivateChildren(objectNoFriendMessage, friendList.Count == 0);
				objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
			}
			else if (currentPanelType == PANEL_TYPE.PANEL_PLAYER)
			{
				GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
				GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
				playerDeciButton.gameObject.SetActiveRecursively(false);
				playerNoneButton.gameObject.SetActiveRecursively(true);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Filled either with every friend's trade status or, during an active trade, with a single
	/// entry for the partner; the friend list's row index is used as an index into it.
	/// </summary>
	public List<TradeFriendData> friendDataList = new List<TradeFriendData>();
	
	/// <summary>
	/// isfriend is true when the list is empty, and it shows the no-friend message. The message is
	/// switched only while the friend panel is showing, so a rebuild from another panel leaves it
	/// alone.
	/// </summary>
	private void SetupFriendList()
	{
		if(friendDataList != null)
		{
			bool isfriend = (friendDataList.ToArray().Length == 0);
			
			if(currentPanelType == PANEL_TYPE.PANEL_FRIEND)
			{
				GameStateManager.DeactivateChildren(objectNoFriendMessage, isfriend);
				objectNoFriendMessage.SetActiveRecursively(isfriend);
			}
			
			TradeListGenerator gen = friendList.GetComponent<TradeListGenerator>();
			gen.SetFriendList(friendDataList.ToArray(), CallBackClickShortCutButton);
			if( friendScrollPos < 0 ) {
				friendScrollPos = 0;
			}
			else if( friendScrollPos > 1 ) {
				friendScrollPos = 1;
			}
			friendList.ScrollListTo( friendScrollPos );
		}
	}
	
	public void HideFriendList()
	{
	}
	
	/// <summary>
	/// A null or empty list leaves the ScrollList as it was, so gotoConfirm clears both trade lists
	/// before calling this.
	/// </summary>
	public void SetupTradeList(ScrollList tradeList,List<OwnedFootballerData> _tradefootBallerList)
	{
		if( _tradefootBallerList != null && _tradefootBallerList.Count > 0)
		{
			TradePlayerFixListGenerator gen = tradeList.GetComponent<TradePlayerFixListGenerator>();
			gen.SetList(_tradefootBallerList.ToArray(), CallbackPlayerFixListShortCut);
		}
	}
	
	/// <summary>
	/// An in-place bubble sort, highest rarity_id first; only strictly smaller neighbours swap, so
	/// equal rarities keep their order. For example, rarities [2,5,3] become [5,2,3] after the
	/// first pass and [5,3,2] after the second.
	/// </summary>
	void BubSort(List<OwnedFootballerData> _list)
	{
		int i = 0, j = 0;
		int cnt = _list.Count;
		for( i = 0; i < cnt - 1; i++ ) {
			for( j = cnt - 1; j > i; j-- ) {
				if( _list[j - 1].commonData.rarity_id < _list[j].commonData.rarity_id ) {
					OwnedFootballerData tmp = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = tmp;
				}
			}
		}
	}
	
	/// <summary>
	/// Regroups the list as FW, then MF, then DF, then GK, each group sorted by rarity. A
	/// footballer whose position matches none of the four is dropped, because the list is cleared
	/// and rebuilt only from the four groups.
	/// </summary>
	public void SetupPlayerList()
	{
		if(footBallerList != null)
		{
			int i;
			List<OwnedFootballerData> fw = new List<OwnedFootballerData>();
			List<OwnedFootballerData> mf = new List<OwnedFootballerData>();
			List<OwnedFootballerData> df = new List<OwnedFootballerData>();
			List<OwnedFootballerData> gk = new List<OwnedFootballerData>();
			
			List<int> arryb = new List<int>();
			OwnedFootballerData temp = null;
			
			for (i = 0; i < footBallerList.Count; i++) {
				temp = footBallerList[i];
				if (temp.commonData.position_id == FootballerPositionType.FW) {
					fw.Add(temp);
				} else if (temp.commonData.position_id == FootballerPositionType.MF) {
					mf.Add(temp);
				} else if (temp.commonData.position_id == FootballerPositionType.DF) {
					df.Add(temp);
				} else if (temp.commonData.position_id == FootballerPositionType.GK) {
					gk.Add(temp);
				}	
			}
			
			// The four group lists now hold every kept entry, so clearing here is needed to avoid
			// listing each footballer twice.
			footBallerList.Clear();
			
			if (fw.Count > 0) {
				BubSort(fw);
				for (i = 0; i < fw.Count; i++) {
					footBallerList.Add(fw[i]);
				}
			}
			
			if (mf.Count > 0) {
				BubSort(mf);
				for (i = 0; i < mf.Count; i++) {
					footBallerList.Add(mf[i]);
				}
			}
			
			if (df.Count > 0) {
				BubSort(df);
				for (i = 0; i < df.Count; i++) {
					footBallerList.Add(df[i]);
				}
			}
			
			if (gk.Count > 0) {
				BubSort(gk);
				for (i = 0; i < gk.Count; i++) {
					footBallerList.Add(gk[i]);
				}
			}
			
			
			
			// The row callback gets a result code; CallbackPlayerListShortCut treats 1 as "open
			// the details window" and any other value as a checkbox change.
			TradePlayerListGenerator gen = playerList.GetComponent<TradePlayerListGenerator>();
			gen.SetList(footBallerList.ToArray(), CallbackPlayerListShortCut);
			if( playerScrollPos < 0 ) {
				playerScrollPos = 0;
			}
			else if( playerScrollPos > 1 ) {
				playerScrollPos = 1;
			}
			playerList.ScrollListTo( playerScrollPos );
		}
	}
	
	/// <summary>
	/// Passing null to the generator empties the list for the given panel; the confirmation panel
	/// type does nothing here.
	/// </summary>
	public void ResetList(PANEL_TYPE _type)
	{
		if(_type == PANEL_TYPE.PANEL_FRIEND)
		{
			TradeListGenerator gen = friendList.GetComponent<TradeListGenerator>();
			if(gen != null)
			{
				gen.SetFriendList(null, null);
			}			
		}
		else if(_type == PANEL_TYPE.PANEL_PLAYER)
		{
			TradePlayerListGenerator gen = playerList.GetComponent<TradePlayerListGenerator>();
			if(gen != null)
			{
				gen.SetList(null, null);
			}
		}
	}
	
	/// <summary>
	/// The tab sound plays only when ChangePanel reports a real switch.
	/// </summary>
	private void ClickFriendTab()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}
	
	
	/// <summary>
	/// Acts only on the player panel, where a tap on a row toggles that row's checkbox; every other
	/// panel returns.
	/// </summary>
	private void ClickListPanel()
	{
		DebugTool.Log( isShortCut + " ClickListPanel " + isOpenDetailed );
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		IUIListObject data = null;
		int selectIndex = -1;
		
		DebugTool.Log("ClickListPanel: " + currentPanelType.ToString());
		switch(currentPanelType)
		{
		case PANEL_TYPE.PANEL_PLAYER:
			data = playerList.SelectedItem;
			if(data != null)
			{
				selectIndex = data.Index;
				TradePlayerListPanel panel = playerList.GetItem(selectIndex).gameObject.GetComponent<TradePlayerListPanel>();
				if(panel != null)panel.onClickCheckBox();
			}
			else
			{
				return;
			}
			
			break;
		default:
			
			return;
		}
	}
	
	private bool isOpenDetailed = false;
	private bool isShortCut = false;
	
	/// <summary>
	/// Friend rows report which button was pressed. REQUEST starts player selection through the
	/// gift fetch, and CONFIRM opens the confirmation panel for the stage already held in
	/// currentConfirmType. The row is looked up only while the friend panel is current, so on other
	/// panels data stays null and the call ends. _index must be a valid index into friendDataList.
	/// </summary>
	public void CallBackClickShortCutButton(int _index, TradeFriendData _data, ActivityData _adata, TradePanel.BUTTON_TYPE _stype)
	{
		if(isShortCut || isOpenDetailed)return;
		
		if( friendDataList != null ) {
			// _data is read below only when it is set.
			if(_data == null && _adata == null)
			{
				return;
			}
			
			TradeFriendData data = null;
			ActivityData adata = null;
			
			if(_data != null)
			{
				// The club name and id of this user are read later by gotoConfirm,
				// SendRequestTrade and the dialogs.
				target_UserData = _data.UserData;
			}
			switch(currentPanelType)
			{
			case PANEL_TYPE.PANEL_FRIEND:
				data = friendDataList[_index];
				break;
			case PANEL_TYPE.PANEL_PLAYER:
				break;
			}
			
			if(data != null || adata != null)
			{
				switch(_stype)
				{
					case TradePanel.BUTTON_TYPE.REQUEST:
						PlayerSelectList();
						break;
					case TradePanel.BUTTON_TYPE.CONFIRM:
						gotoConfirm();
						DebugTool.Log("TradeButtonOn");
						break;
				}
			}
			else
			{
				return;
			}
		}
	}
	
	/// <summary>
	/// Asks the server for up to mPresentCountPerRequest gifts. On a non-null result it rebuilds
	/// the selectable players and shows the player panel, while a null result leaves the current
	/// panel. The guard is cleared on success, on a null result and through collBackGetGiftsFailed
	/// on failure.
	/// </summary>
	void PlayerSelectList()
	{
		mPresentMessenger.sendGetGifts( mPresentCountPerRequest,
			delegate( Dictionary<int, MessageGetGifts.ItemGift> itemGifts )
			{
				if( itemGifts != null )
				{
					mItemGift = itemGifts.Values;
					collectItems( mItemGift );
					SetupPlayerList();
					ChangePanel( PANEL_TYPE.PANEL_PLAYER );
				}
				isPushButton = false;
				return;
			},
			collBackGetGiftsFailed
		);
	}
	
	void collBackGetGiftsFailed()
	{
		isPushButton = false;
	}
	
	
	/// <summary>
	/// Turns gift entries into owned footballers. ITEM entries are skipped, PC_FOOTBALLER entries
	/// are looked up as Pc, and any other type is looked up as Barcode. The gift's state is written
	/// onto the owned record found in GameStateManager's map, not onto a copy made here.
	/// </summary>
	void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
	{
		footBallerList.Clear();

		foreach (MessageGetGifts.ItemGift itemGift in itemGifts)
		{
			if (itemGift.type.Equals(MessageSellItem.ItemType.ITEM.GetLabel()))
			{
				continue;
			}

			OwnedFootballerData footballer = null;

			if (itemGift.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
			{
				footballer = SearchOwnedFootballerData(OwnedFootballerType.Pc, itemGift.id);
			}
			else
			{
				footballer = SearchOwnedFootballerData(OwnedFootballerType.Barcode, itemGift.id);
			}

			if (footballer != null)
			{
				footballer.commonData.Present_sale_state = itemGift.state;
				footBallerList.Add(footballer);
			}
		}
	}
	
	/// <summary>
	/// A linear scan of the shared owned-footballer map. It returns the first record whose type and
	/// footballer_id both match, and null when the map is null or nothing matches.
	/// </summary>
	private OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId)
	{
		if( GameStateManager.OwnedFootballerData.Value != null ) {
			foreach( OwnedFootballerData owned in GameStateManager.OwnedFootballerData.Value.Values ) {
				if( _type == owned.footballer_type ) {
					if(owned.footballer_id == playerId)
					{
						return owned;						
					}
				}
				else if( _type == owned.footballer_type && owned.footballer_id == playerId )
				{
					return owned;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Counts the rows marked DONE; it returns 0 when playerList is unset.
	/// </summary>
	private int GetCheckBoxDoneNum()
	{
		if(playerList == null)return 0;
		
		int i;
		
		int num = 0;
		for(i = 0; i< playerList.Count; i++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
				{
					num ++;
				}
			}
		}
		
		return num;
	}
	
	/// <summary>
	/// Every row that is not NON goes back to CHECK, so both DONE selections and DISBLE locks are
	/// cleared.
	/// </summary>
	private void ResetCheckBox()
	{
		if(playerList == null)return;
		
		int i;
		for(i = 0; i < playerList.Count; i ++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType != TradePlayerListPanel.CHECK_TYPE.NON)
				{
					panel.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
				}
			}
		}
	}
	
	/// <summary>
	/// Locks every unchecked row once the limit is reached, while DONE rows stay toggleable so the
	/// user can still deselect them.
	/// </summary>
	private void DisableCheckBox()
	{
		if(playerList == null)return;
		
		int i;
		for(i = 0; i < playerList.Count; i ++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType == TradePlayerListPanel.CHECK_TYPE.CHECK)
				{
					panel.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DISBLE;
				}
			}
		}
	}
	/// <summary>
	/// Undoes DisableCheckBox. SetUpPlayerSelect calls it first so the lock is rebuilt from the
	/// current count on every change.
	/// </summary>
	private void EnableCheckBox()
	{
		if(playerList == null)return;
		
		int i;
		for(i = 0; i < playerList.Count; i ++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DISBLE)
				{
					panel.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
				}
			}
		}
	}
	
	/// <summary>
	/// A result of 1 opens the information window for the row's footballer and hides the panels
	/// until CallbackCloseWindow. Any other result is a checkbox change, and onClickExit also
	/// passes 0 with null data just to recompute the buttons.
	/// </summary>
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data,int _result)
	{
		DebugTool.Log("CallbackPlayerListShortCut");
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		if(_result == 1)
		{
			isPushButton = true;
			if (infoView == null)
			{
				DebugTool.Log("infoView");
				
				infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
				avaterObjct = CreatePlayerData(_data);
				infoView.UpdateTheInformation(avaterObjct.gameObject,false,CallbackCloseWindow);
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			SetUpPlayerSelect();
		}
	}
	
	/// <summary>
	/// For example, with a limit of 3 and three rows checked, every other row is locked. With no
	/// row checked, the "none" button replaces the decide button.
	/// </summary>
	private void SetUpPlayerSelect()
	{
		EnableCheckBox();
		int checknum = GetCheckBoxDoneNum();
		if(checknum >= PLAYER_SELECT_MAX)
		{
			DisableCheckBox();
		}
		if(checknum == 0)
		{
			GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
			GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
			playerDeciButton.gameObject.SetActiveRecursively(false);
			playerNoneButton.gameObject.SetActiveRecursively(true);
		}
		else
		{
			GameStateManager.DeactivateChildren(playerDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(playerNoneButton.gameObject, false);
			playerDeciButton.gameObject.SetActiveRecursively(true);
			playerNoneButton.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Reloads only when the panel actually changes. It resets the stage to NON and re-runs SetUp,
	/// which starts the full server chain again.
	/// </summary>
	private void gotoTradeFriend()
	{
		friendList.ClearList(true);
		if (ChangePanel(PANEL_TYPE.PANEL_FRIEND)) {
			currentConfirmType = CONFIRM_TYPE.NON;
			SetUp();
		}
	}
	
	/// <summary>
	/// Appends without clearing, so callers clear tradefootBallerList first. Ids missing from this
	/// user's owned map are skipped.
	/// </summary>
	private void SetUserFootBallerList(List<long> userFootBallerList)
	{
		int i;
		for(i = 0; i < userFootBallerList.Count; i ++)
		{
			OwnedFootballerData data = GetUserFootBaller(userFootBallerList[i]);
			if(data != null)
			{
				tradefootBallerList.Add(data);
			}
		}
	}
	/// <summary>
	/// Matches on the owned-record id, not on footballer_id as SearchOwnedFootballerData does.
	/// </summary>
	public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData _temp in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if(_temp.id == userFootBaller_id)
				{
					return _temp;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Fills the confirmation panel for the current stage. In request and DECI stages, the left
	/// list (tradeList1, tradeMoneyLabel1) shows this user's players. In reply stages the lists
	/// swap, so the left side shows the partner's players. Rebuilding from scratch lets
	/// CallbackCloseWindow call it again after the information window closes.
	/// </summary>
	void gotoConfirm()
	{
		ChangePanel( PANEL_TYPE.PANEL_CONFIRM );
		
		isPushButton = false;
		// A plain placeholder format, so each money label shows just the number.
		string str = "{0}";
		
		List<OwnedFootballerData> myList = tradefootBallerList;
		List<OwnedFootballerData> otherList = tradefootBallerList2;
		
		UserData User = GameStateManager.UserData.Value; 
		
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
		case CONFIRM_TYPE.REQUEST_CHECK:
		case CONFIRM_TYPE.DECI:
			GetLabel.Text = target_UserData.club_name;
			ReleaseLabel.Text = User.club_name;
			myList = tradefootBallerList;
			otherList = tradefootBallerList2;
			currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER;
			break;
		case CONFIRM_TYPE.REPLY:
		case CONFIRM_TYPE.REPLY_STANBY:
		case CONFIRM_TYPE.REPLY_CHECK:
			GetLabel.Text = User.club_name;
			ReleaseLabel.Text = target_UserData.club_name;
			myList = tradefootBallerList2;
			otherList = tradefootBallerList;
			currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_OTHER_RIGHT_MINE;
			break;
		}
		
		// Each side's total is the sum of send_cost over its footballers, from GetPlayerTatalCost.
		int myCost = GetPlayerTatalCost(myList);
		int otherCost = GetPlayerTatalCost(otherList);
		
		// An empty other side means a one-way offer, so a different description is shown.
		if(otherList.Count == 0)
		{
			descriptionLabel1.Text = TextDataManager.Change("C_TRADE_ASSUMPTION_CLUBMONEY");
		}
		else
		{
			descriptionLabel1.Text = TextDataManager.Change("C_TRADE_NECESSARY_CLUBMONEY");
		}
		// Only the larger side's excess is kept. With a mine cost of 300 and an other cost of 100,
		// cost1 = -200 becomes 200 and cost2 becomes 0. With a mine cost of 100 and an other cost
		// of 300, cost1 becomes 0 and cost2 = 200. Equal costs give 0 and 0. When the other side
		// is empty, the override sets cost1 to the whole mine cost.
		if(currentPlayerWindowType == PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER)
		{
			clubMoneyCost1 = otherCost - myCost;
			clubMoneyCost2 = myCost - otherCost;
			if(clubMoneyCost2 < 0)
			{
				 clubMoneyCost2 *= -1;
			}
			if(clubMoneyCost1 < 0)
			{
				clubMoneyCost2 = 0;
				clubMoneyCost1 *= -1;
			}
			else
			{
				clubMoneyCost1 = 0;
			}
			if(otherList.Count == 0)
			{
				clubMoneyCost1 = myCost;
				clubMoneyCost2 = 0;
			}
		}
		else
		{
			// The same outcome as the branch above, but without the empty-list override. With a
			// mine cost of 50 and an other cost of 120, cost1 = 70, and since cost2 = -70 is
			// negative, cost1 becomes 0 and cost2 becomes 70.
			clubMoneyCost1 = otherCost - myCost;
			clubMoneyCost2 = myCost - otherCost;
			
			if(clubMoneyCost1 < 0)
			{
				clubMoneyCost1 *= -1;
			}
			if(clubMoneyCost2 < 0)
			{
				clubMoneyCost1 = 0;
				clubMoneyCost2 *= -1;
			}
			else
			{
				clubMoneyCost2 = 0;
			}
		}
		
		// Both lists are cleared first because SetupTradeList leaves a list untouched when given
		// no entries.
		tradeList1.ClearList(true);
		tradeList2.ClearList(true);
		
		tradeMoneyLabel1.Text = string.Format(str, myCost);
		tradeMoneyLabel2.Text = string.Format(str, otherCost);
		
		clubMoneyLabel1.text = string.Format(str, clubMoneyCost1);
		clubMoneyLabel2.text = string.Format(str, clubMoneyCost2);
		
		if( myList.Count > 0) SetupTradeList(tradeList1, myList );
		if( otherList.Count > 0) SetupTradeList( tradeList2, otherList );
		
		// The default cancel text; the cases below overwrite it for the stages whose cancel button
		// means something else.
		confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
		
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_REQUEST_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK");
			break;
		case CONFIRM_TYPE.REQUEST_CHECK:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_CANCEL_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL_BUTTON");
			break;
		case CONFIRM_TYPE.REPLY:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_REPLY_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
			break;
		case CONFIRM_TYPE.REPLY_STANBY:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_REPLY_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			break;
		case CONFIRM_TYPE.REPLY_CHECK:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_CANCEL_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL_BUTTON");
			break;
		case CONFIRM_TYPE.DECI:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_RECEPTION_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			break;
		}
		
		// The exit button shows in REQUEST, REPLY, REPLY_STANBY and DECI, the stages onClickExit
		// can step back from, and is hidden in every other stage.
		switch(currentConfirmType)
		{
			case CONFIRM_TYPE.REQUEST:
			case CONFIRM_TYPE.REPLY:
			case CONFIRM_TYPE.REPLY_STANBY:
			case CONFIRM_TYPE.DECI:
				GameStateManager.DeactivateChildren(ExitButton.gameObject, true);
				ExitButton.gameObject.SetActiveRecursively(true);
			break;
			default:
				GameStateManager.DeactivateChildren(ExitButton.gameObject, false);
				ExitButton.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	/// <summary>
	/// Opens the details for a row on the confirmation panel. A footballer whose user_id differs
	/// from this user's id is shown with the enemy flag, which changes how the window presents it.
	/// </summary>
	private void CallbackPlayerFixListShortCut(int _index, OwnedFootballerData _data,int _result)
	{
		DebugTool.Log("CallbackPlayerFixListShortCut");
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		isPushButton = true;
		if (infoView == null)
		{
			DebugTool.Log("infoView");
			
			infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
			avaterObjct = CreatePlayerData(_data);
			UserData User = GameStateManager.UserData.Value;
			bool enemy = false;
			if(_data.user_id != User.id)
			{
				enemy = true;
			}
			infoView.UpdateTheInformation(avaterObjct.gameObject,enemy,CallbackCloseWindow);
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);
			panelManager.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Destroys the avatar built for the window, shows the panels again, then either rebuilds the
	/// confirmation panel or recomputes the selection state, depending on the panel underneath.
	/// </summary>
	private void CallbackCloseWindow(int _result)
	{
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		
		isPushButton = false;
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn((int)currentPanelType);
		
		if(currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
		{
			gotoConfirm();
		}
		else
		{
			SetUpPlayerSelect();
		}
	}
	
	/// <summary>
	/// Builds the avatar shown in the information window, using the user's keeper uniform and body
	/// textures for goalkeepers and the field ones otherwise. The scale, rotation and position are
	/// fixed values for this view, and the method returns null when the data or the user data is
	/// missing.
	/// </summary>
	private AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		AvatarController playerObject = null;
		if (_data != null)
		{
			//	// ユーザ情報取得
			UserData user = GameStateManager.UserData.Value;
			
			if (user != null)
			{
				UniformAvatarInfomation uai = null;
				Texture[] texture_body = null;
				
				if (_data.commonData.position_id != FootballerPositionType.GK)
				{
					uai = user.field_uniform;
					texture_body = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uai = user.keeper_uniform;
					texture_body = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				playerObject = CreatePlayerAvatar(1, _data, uai, texture_body);
				playerObject.name = _data.commonData.name;
				playerObject.gameObject.transform.localScale = new Vector3(75, 75, 75);
				playerObject.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 200, 0));
				playerObject.PlayAnimation(AnimationId.C_Select, PlayMode.StopSameLayer);
				playerObject.gameObject.transform.localPosition = new Vector3(0, -45, 600);
			}
		}
		
		return playerObject;
	}
	
	/// <summary>
	/// Sets the layer on the target and recurses into each child, so the whole hierarchy ends up on
	/// the named layer.
	/// </summary>
	private void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		
		foreach (Transform t in target)
		{
			t.gameObject.layer = LayerMask.NameToLayer(layerName);
			
			if (t != target)
			{
				this.ChangeTargetLayer(t, layerName);
			}
		}
	}
	
	/// <summary>
	/// _no becomes the shirt number only when below 12, and callers here pass 1. A goalkeeper gets
	/// a GoalKeeper component and a field player a FieldPlayer component, each tagged and layered
	/// to match. The parameter coroutines are started with StartCoroutine, which runs them up to
	/// their single final yield at once, so the stats are filled before this returns.
	/// </summary>
	private AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData _pData,
			UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{		
		PlayerAvatarInfomation userPlayer	= new PlayerAvatarInfomation();	
		AvatarInfomation info				= new AvatarInfomation();	
		AvatarController controller			= null;
		
		if ( _pData.footballer_type == OwnedFootballerType.Pc )
		{
			PcFootballerData temp			= _pData.pcData;
			userPlayer.person				= temp.person;
		}
		else
		{
			BarcodeFootballerData temp		= _pData.barcodeData;
			userPlayer.person				= temp.appearance;
		}
		
		userPlayer.uniform	= playerUniform;
		if (_no < 12)
			userPlayer.number	= _no;
		
		info.SetInfomation( userPlayer, _bodyTextures );
		controller	= AvatarController.Create( info );
		
		if (controller == null)
			return null;
		
		if (_pData.commonData.position_id == FootballerPositionType.GK)
		{
			controller.gameObject.tag			= "Goal Keeper";
			this.ChangeTargetLayer(controller.gameObject.transform, "Goal Keeper");
			GoalKeeper gk		= controller.gameObject.AddComponent<GoalKeeper>();
			StartCoroutine(this.GetGoalKeeperPrameter(gk, _pData));
			gk.positionID		= _no;
			gk.NumberInTheClub	= _pData.id;
		}
		else
		{
			controller.gameObject.tag			= "Field Player";
			this.ChangeTargetLayer(controller.gameObject.transform, "Field Player");
			FieldPlayer fp		= controller.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(this.GetFieldPlayerPrameter(fp, _pData));
			fp.NumberInTheClub	= _pData.id;
			// The team's formation_id is stored one lower, so a formation_id of 3 becomes
			// formationID 2.
			fp.formationID		= GameStateManager.TeamData.Value.formation_id - 1;
			fp.isNoGame			= true;
			// 12 is the default when the footballer is not found in the team's fieldPlayers;
			// otherwise its index in that array replaces it.
			fp.positionID		= 12;
			if(GameStateManager.TeamData.Value != null)
			{
				long[] fieldplayers = GameStateManager.TeamData.Value.fieldPlayers;
				if(fieldplayers != null)
				{
					for(int i=0; i<fieldplayers.Length; i++)
					{
						if(_pData.id == fieldplayers[i])
						{
							fp.positionID		= i;
							break;
						}
					}
				}
			}
		}
		
		return controller;
	}

	//===========================================================================
	// Private methods
	//===========================================================================
	IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		player.Name				= playerData.commonData.name;
		player.NumberInTheClub	= playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.MaxLevel			= playerData.levelMax;
		
		UserData user 			= GameStateManager.UserData.Value;
		
		if (user.id == playerData.user_id)
		{
			player.ShotPower		= playerData.dynamicData.kick;
			player.Header			= playerData.dynamicData.heading;
			player.Agility			= playerData.dynamicData.finish;
			player.Assist			= playerData.dynamicData.assist;
			player.Control			= playerData.dynamicData.control;
			player.Defense			= playerData.dynamicData.defense;
			player.Tactics			= playerData.dynamicData.strategy;
			player.Speed			= playerData.dynamicData.speed;
			player.Toughness		= playerData.dynamicData.toughness;
			player.Stamina			= playerData.dynamicData.stamina;
			player.AllocatablePt	= playerData.bonus_point;
			player.CurrentLevel		= playerData.level;
			player.NeededEXP		= playerData.levelData.experience;
			player.CurrentEXP		= playerData.level_experience;
		}
		else
		{
			player.ShotPower		= playerData.commonData.kick;
			player.Header			= playerData.commonData.heading;
			player.Agility			= playerData.commonData.finish;
			player.Assist			= playerData.commonData.assist;
			player.Control			= playerData.commonData.control;
			player.Defense			= playerData.commonData.defense;
			player.Tactics			= playerData.commonData.strategy;
			player.Speed			= playerData.commonData.speed;
			player.Toughness		= playerData.commonData.toughness;
			player.Stamina			= playerData.commonData.stamina;
			
			player.CurrentLevel		= 1;
			player.NeededEXP		= 10;
			player.CurrentEXP		= 0;
			player.AllocatablePt	= 0;
		}
		
		int skillID 			= 0;
		skillID 			= playerData.skill_id1;
		if (skillID > 0)
		{
			this.CopySkillData(0, player, skillID);
		}
		skillID 			= playerData.skill_id2;
		if (skillID > 0)
		{
			this.CopySkillData(1, player, skillID);
		}
		skillID 			= playerData.skill_id3;
		if (skillID > 0)
		{
			this.CopySkillData(2, player, skillID);
		}
		
		// rarityCount is given the rarity record's id, looked up through RarityDataManager.
		RarityData rarity		= RarityDataManager.Get(playerData.commonData.rarity_id);
		player.rarityCount		= rarity.id;
		player.nationalityID	= playerData.commonData.nationality_id;
		
		yield return true;
	}
	
	/// <summary>
	/// The keeper version of GetFieldPlayerPrameter, with a fixed positionCategory of 4 and the
	/// keeper stats jump, defense, saving, toughness and stamina.
	/// </summary>
	IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name				= keeperData.commonData.name;
		goalKeeper.NumberInTheClub	= keeperData.id;
		goalKeeper.positionCategory = 4;
		goalKeeper.MaxLevel			= keeperData.levelMax;
		
		UserData user 				= GameStateManager.UserData.Value;
		if (user.id == keeperData.user_id)
		{
			goalKeeper.Jump			= keeperData.dynamicData.jump;
			goalKeeper.Defense		= keeperData.dynamicData.defense;
			goalKeeper.Saving		= keeperData.dynamicData.saving;
			goalKeeper.Toughness	= keeperData.dynamicData.toughness;
			goalKeeper.Stamina		= keeperData.dynamicData.stamina;
			goalKeeper.AllocatablePt	= keeperData.bonus_point;
			goalKeeper.CurrentLevel		= keeperData.level;
			goalKeeper.NeededEXP		= keeperData.levelData.experience;
			goalKeeper.CurrentEXP		= keeperData.level_experience;
		}
		else
		{
			goalKeeper.Jump			= keeperData.commonData.jump;
			goalKeeper.Defense		= keeperData.commonData.defense;
			goalKeeper.Saving		= keeperData.commonData.saving;
			goalKeeper.Toughness	= keeperData.commonData.toughness;
			goalKeeper.Stamina		= keeperData.commonData.stamina;
			goalKeeper.AllocatablePt	= 0;
			goalKeeper.CurrentLevel		= 1;
			goalKeeper.NeededEXP	= 10;
			goalKeeper.CurrentEXP	= 0;
		}
		
		int skillID 				= 0;
		skillID 					= keeperData.skill_id1;
		if (skillID > 0)
		{
			this.CopySkillData(0, goalKeeper, skillID);
		}
		skillID 					= keeperData.skill_id2;
		if (skillID > 0)
		{
			this.CopySkillData(1, goalKeeper, skillID);
		}
		skillID 					= keeperData.skill_id3;
		if (skillID > 0)
		{
			this.CopySkillData(2, goalKeeper, skillID);
		}
		
		RarityData rarity		= RarityDataManager.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount	= rarity.id;
		goalKeeper.nationalityID	= keeperData.commonData.nationality_id;
		
		yield return true;
	}

	// コピー
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData skillData				= SkillDataManager.Get(skillID);
		player.ownedSkill[i, 0]			= skillData.skill_id;
		player.ownedSkill[i, 1]			= skillData.level;
	}
	
	
	/// <summary>
	/// Rebuilds paramFootBallerList from tradefootBallerList. Only entries with a non-zero
	/// footballer_id that PcFootballerDataManager finds are added, so barcode footballers normally
	/// yield nothing.
	/// </summary>
	private void SetUpParamData()
	{
		if(tradefootBallerList == null)return;
		
		paramFootBallerList.Clear();
		int i, footBallerId;
		footBallerId = 0;
		PcFootballerData _pcpbj = null;
		
		ParamFootBallerData pfpbj;
		
		for(i=0;i<tradefootBallerList.Count;i++)
		{
			footBallerId = tradefootBallerList[i].footballer_id;
			
			_pcpbj = null;
			pfpbj = null;
			
			if(footBallerId != 0)
			{
				_pcpbj = PcFootballerDataManager.GetPcFootBaller(footBallerId);
			}
			
			if( _pcpbj != null )
			{
				pfpbj = new ParamFootBallerData();
				pfpbj.id			= _pcpbj.id;
				pfpbj.assist 		= _pcpbj.assist;
				pfpbj.control 		= _pcpbj.control;
				pfpbj.defense 		= _pcpbj.defense;
				pfpbj.heading 		= _pcpbj.heading;
				pfpbj.jump 			= _pcpbj.jump;
				pfpbj.kick 			= _pcpbj.kick;
				pfpbj.saving 		= _pcpbj.saving;
				pfpbj.speed 		= _pcpbj.speed;
				pfpbj.stamina 		= _pcpbj.stamina;
				pfpbj.strategy 		= _pcpbj.strategy;
				pfpbj.toughness 	= _pcpbj.toughness;
				pfpbj.finish 		= _pcpbj.finish;
				
				paramFootBallerList.Add(pfpbj);
			}
		}
	}
	
	//--------------------------------------------------------
	//--トレード計算機
	//--------------------------------------------------------
	public void OnClickCalcTrade()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		string url = TRADE_URL;
		if ( DebugTool.isDebugBuild ) {
			if (NetworkDefine.IS_TEST_SERVER && NetworkDefine.IS_STAGE_SERVER) {
				url = TRADE_URL_STA;
			} else {
				url = TRADE_URL_DEV;
			}
		}
		NewsView.Instance.Open(url);
	}
	
	/// <summary>
	/// Looks up each footballer's send_cost by footballer type and rarity; a missing entry adds
	/// nothing. For example, two footballers costing 100 and 250 give 350, and a null or empty list
	/// gives 0.
	/// </summary>
	public int GetPlayerTatalCost(List<OwnedFootballerData> ownedList)
	{
		if(ownedList == null || ownedList.Count == 0)
		{
			return 0;
		}
		
		int _cost = 0;
		foreach(OwnedFootballerData _data in ownedList)
		{
			FootballersPresentCostData _tempData = FootballersPresentCostDataManager.Get((int)_data.footballer_type,_data.commonData.rarity_id);
			if(_tempData != null)
			{
				_cost += _tempData.send_cost;
			}
		}
		
		return _cost;
	}
	
	/// <summary>
	/// Shows a success message; pressing OK returns to the friend panel, which reloads the trade
	/// state.
	/// </summary>
	public void ShowDialogMessage(string str)
	{
		DialogManager.Instance.CallAppliDialog(
			str,
			SystemDialog.AppearanceType.Infomation,
			SystemDialog.ButtonType.Ok,
			delegate(Dialog dialog, int result) {
				gotoTradeFriend();
			});
	}
	
	/// <summary>
	/// Handles the confirmation panel's OK button per stage. Each stage except REPLY asks for
	/// confirmation, then on "Yes" stores the success text and sends the matching message, or on
	/// "No" clears the guard. REPLY instead opens player selection so this user can choose what to
	/// give back. The partner's club name, or an empty string, is put into the success text.
	/// </summary>
	public void OnClickConfirmOk()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		isPushButton = true;
		string stickTemp = string.Empty;
		if(target_UserData != null)
		{
			stickTemp = target_UserData.club_name;
		}
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
			
			string strmes = "C_TRADE_REQUEST_CONFIRM_MESSAGE";
			string strmes1 = "C_TRADE_REQUEST_SUCCESS_MESSAGE";
			
			strmes = string.Format(TextDataManager.Change(strmes));
			strmes1 = string.Format(TextDataManager.Change(strmes1),stickTemp);
			
			DialogManager.Instance.CallAppliDialog(
				strmes,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate(Dialog dialog, int result) {
					if(result == 1)
					{
						ShowDialogStr = strmes1;
						SendRequestTrade();
					}
					else
					{
						isPushButton = false;
					}
				});
			
			break;
		case CONFIRM_TYPE.REQUEST_CHECK:
			
			string strmes2 = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
			string strmes3 = "C_TRADE_REQUEST_CANCEL_MESSAGE";
			
			strmes2 = string.Format(TextDataManager.Change(strmes2));
			strmes3 = string.Format(TextDataManager.Change(strmes3),stickTemp);
			
			DialogManager.Instance.CallAppliDialog(
				strmes2,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate(Dialog dialog, int result) {
					if(result == 1)
					{
						ShowDialogStr = strmes3;
						SendCancelTrade();
					}
					else
					{
						isPushButton = false;
					}
				});
				break;
			case CONFIRM_TYPE.REPLY:
				PlayerSelectList();
				break;
			case CONFIRM_TYPE.REPLY_STANBY:
				
				string strmes4 = "C_TRADE_REPLY_CONFIRM_MESSAGE";
				string strmes5 = "C_TRADE_REPLY_POPUP_MESSAGE";
				
				strmes4 = string.Format(TextDataManager.Change(strmes4));
				strmes5 = string.Format(TextDataManager.Change(strmes5),stickTemp);
			
				DialogManager.Instance.CallAppliDialog(
					strmes4,
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dialog, int result) {
						if(result == 1)
						{
							ShowDialogStr = strmes5;
							SendAcceptTrade();
						}
						else
						{
							isPushButton = false;
						}
					});
				break;
			case CONFIRM_TYPE.REPLY_CHECK:
				
				string strmes6 = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
				string strmes7 = "C_TRADE_TO_STOP_POPUP_MESSAGE";
				
				strmes6 = string.Format(TextDataManager.Change(strmes6));
				strmes7 = string.Format(TextDataManager.Change(strmes7),stickTemp);
			
				DialogManager.Instance.CallAppliDialog(
					strmes6,
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dialog, int result) {
						if(result == 1)
						{
							ShowDialogStr = strmes7;
							SendCancelTrade();
						}
						else
						{
							isPushButton = false;
						}
					});
				break;
			case CONFIRM_TYPE.DECI:
			
				string strmes8 = "C_TRADE_CONFIRM_MESSAGE";
				string strmes9 = "C_TRADE_COMPLETE_MESSAGE";
			
				strmes8 = string.Format(TextDataManager.Change(strmes8));
				strmes9 = string.Format(TextDataManager.Change(strmes9),stickTemp);
			
				DialogManager.Instance.CallAppliDialog(
					strmes8,
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dialog, int result) {
						if(result == 1)
						{
							ShowDialogStr = strmes9;
							SendAcceptTrade();
						}
						else
						{
							isPushButton = false;
						}
					});
				break;
		}
	}
	
	/// <summary>
	/// In reply stages and DECI, cancel means ending the trade and sends a cancel message after
	/// confirmation. In every other stage it just returns to the friend panel.
	/// </summary>
	public void OnClickConfirmCancel()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		isPushButton = true;
		string stickTemp = string.Empty;
		if(target_UserData != null)
		{
			stickTemp = target_UserData.club_name;
		}
		
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REPLY:
		case CONFIRM_TYPE.REPLY_STANBY:
		case CONFIRM_TYPE.DECI:
			
			string strmes2 = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
			string strmes3 = "C_TRADE_TO_STOP_POPUP_MESSAGE";
			
			strmes2 = string.Format(TextDataManager.Change(strmes2));
			strmes3 = string.Format(TextDataManager.Change(strmes3),stickTemp);
			
			DialogManager.Instance.CallAppliDialog(
				strmes2,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate(Dialog dialog, int result) {
					if(result == 1)
					{
						ShowDialogStr = strmes3;
						SendCancelTrade();
					}
					else
					{
						isPushButton = false;
					}
				});
			break;
		default:
			gotoTradeFriend();
			break;
		}
	}
	
	
	/// <summary>
	/// Steps back one stage. REQUEST returns to selection with the checks kept and the buttons
	/// recomputed. REPLY toggles between the confirmation panel and the friend panel. REPLY_STANBY
	/// goes back to REPLY and to selection.
	/// </summary>
	void onClickExit ()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
			ChangePanel( PANEL_TYPE.PANEL_PLAYER );
			// ChangePanel has just reset the buttons to "none selected"; this call recomputes them
			// from the rows that are still checked.
			CallbackPlayerListShortCut(0,null,0);
			currentConfirmType = CONFIRM_TYPE.NON;
			break;
		case CONFIRM_TYPE.REPLY:
			if(currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
			{
				gotoTradeFriend();
			}
			else
			{
				gotoConfirm();
			}
			break;
		case CONFIRM_TYPE.REPLY_STANBY:
			currentConfirmType = CONFIRM_TYPE.REPLY;
			ChangePanel( PANEL_TYPE.PANEL_PLAYER );
			CallbackPlayerListShortCut(0,null,0);
			break;
		default:
			gotoTradeFriend();
			break;
		}
	}
	
	/// <summary>
	/// Clears every selection and lock through ResetCheckBox.
	/// </summary>
	void onClickCheckReset()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		ResetCheckBox();
	}
	
	/// <summary>
	/// Copies the checked rows into tradefootBallerList and advances the stage. A reply becomes
	/// REPLY_STANBY, and any other stage becomes a new REQUEST, before the confirmation panel is
	/// built.
	/// </summary>
	void onClickPlayerDeci()
	{
		if(isPushButton)return;
		if(NewsView.Instance.IsOpen())return;
		
		isPushButton = true;
		
		int checknum = GetCheckBoxDoneNum();
		if(checknum > PLAYER_SELECT_MAX)
		{
			return;
		}
		
		tradefootBallerList.Clear();
		
		int i;
		for(i = 0; i < playerList.Count; i ++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
				{
					tradefootBallerList.Add(panel.data);
					DebugTool.LogWarning("userFootballerId " + panel.data.id);
				}
			}
		}
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REPLY:
			currentConfirmType = CONFIRM_TYPE.REPLY_STANBY;
			break;
		default:
			currentConfirmType = CONFIRM_TYPE.REQUEST;
			break;
		}
		gotoConfirm();
	}
	
	/// <summary>
	/// Shows the warning for each code that StatusCodeCheck accepts. approval swaps in a different
	/// text when a DECI accept finds the trade cancelled by the other user. Pressing OK returns to
	/// the friend panel.
	/// </summary>
	public void ShowWarningDialog( StatusCode status ,bool approval = false)
	{
		string strmes = string.Empty;
		string stickTemp = target_UserData.club_name;
		
		switch( status )
		{
			case StatusCode.TRADE_IS_ANOTHER_PROPOSE:
				strmes = "C_TRADE_REQUEST_INTTRVENTION_POPUP_MASSAGE";
				break;
			case StatusCode.TRADE_IS_ALREADY_OPEN:
				strmes = "C_TRADE_REQUEST_FAILED_POPUP_MASSAGE";
				break;
			case StatusCode.NOT_ENOUGH_GAME_POINT:
				strmes = "C_TRADE_NOT_CLUBMONEY_POPUP_MESSAGE";
				break;
			case StatusCode.TRADE_IS_CANCELED_FROM_USER:
				strmes = "C_TRADE_FROM_STOP_POPUP_MESSAGE";
				if(approval)
				{
					strmes = "C_TRADE_FROM_APPROVAL_FAILED_POPUP_MESSAGE";
				}
				break;
			case StatusCode.TRADE_IS_ALREADY_COMPLETED:
				strmes = "C_TRADE_FROM_REPLY_SUCCESS_POPUP_MESSAGE";
				break;
			case StatusCode.TRADE_IS_CANCELED_DEAD:
				strmes = "C_TRADE_FROM_REPLY_FAILED_POPUP_MESSAGE";
				break;
			case StatusCode.TRADE_BLACKLIST_USER_FROM:
				strmes = "C_BLACK_LIST_TRADE_USER_FROM";
				break;
			case StatusCode.TRADE_BLACKLIST_USER_TO:
				strmes = "C_BLACK_LIST_TRADE_USER_TO";
				break;
		}
		
		strmes = string.Format(TextDataManager.Change(strmes),stickTemp);
		
		DialogManager.Instance.CallAppliDialog(
			strmes,
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			delegate(Dialog dialog, int result) {
				gotoTradeFriend();
			});
	}
	
	
	/// <summary>
	/// Shows the text for one trade notification type. Pressing OK calls TradeNotifyComplete again,
	/// so queued notifications appear one dialog after another.
	/// </summary>
	public void ShowInfoDialog(int state)
	{
		string strmes = string.Empty;
		string stickTemp = string.Empty;
		if(target_UserData != null)
		{
			stickTemp = target_UserData.club_name;
		}
		DebugTool.LogWarning("state " + state);
		switch(state)
		{
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_COMPLETE:
				strmes = "C_TRADE_NOTIFY_SUCCESS_POPUP_MASSAGE";
				break;
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_BACK_GAME_POINT:
				strmes = "C_TRADE_NOTIFY_RETURN_POPUP_MASSAGE";
				break;
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_REQUEST:
				strmes = "C_TRADE_REQUEST_RECEPTION_MESSAGE";
				break;
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_RESPONSE:
				strmes = "C_TRADE_RECEPTION_POPUP_MESSAGE";
				break;
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_CANCELED_DEAD:
			case (int)MessageTradeNotify.TYPE.NOTIFY_TYPE_NOT_BACK_GAME_POINT:
				strmes = "C_TRADE_FROM_STOP_POPUP_MESSAGE";
				break;
		}
		
		strmes = string.Format(TextDataManager.Change(strmes),stickTemp);
		
		DialogManager.Instance.CallAppliDialog(
			strmes,
			SystemDialog.AppearanceType.Infomation,
			SystemDialog.ButtonType.Ok,
			delegate(Dialog dialog, int result) {
				TradeNotifyComplete();
			});
	}
	
	/// <summary>
	/// During an active trade only the partner is fetched and listed; otherwise every friend's
	/// trade status is requested.
	/// </summary>
	public void GetFriendList()
	{
		if(currentConfirmType != CONFIRM_TYPE.NON)
		{
			new MessageGetUser( CallGetTradeUserData, target_user_id, null ).Send();
		}
		else
		{
			new MessageGetTradeStatusOfFriend( CallbackFriendList ).Send();
		}
	}
	
	private bool CallbackFriendList( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		MessageGetTradeStatusOfFriend getTrade = message as MessageGetTradeStatusOfFriend;
		friendDataList = getTrade.Friends;
		
		SetUpFriendList();

		return true;
	}
	
	/// <summary>
	/// Builds a one-entry friend list for the trade partner, marked alive.
	/// </summary>
	private bool CallGetTradeUserData( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		MessageGetUser getTradeUser = message as MessageGetUser;
		target_UserData = getTradeUser.UserData;
		List<TradeFriendData> temp = new List<TradeFriendData>();
		TradeFriendData.TradeStatus tt = new TradeFriendData.TradeStatus();
		tt.alive = 1;
		TradeFriendData _t = new TradeFriendData(target_UserData,tt,string.Empty);
		temp.Add(_t);
		
		friendDataList = temp;
		
		SetUpFriendList();

		return true;
	}
	
	/// <summary>
	/// Rebuilds this user's trade list from the stored ids, so it must run after CallGetTradeInfo
	/// has filled them. It then sets the title for the stage; stages not listed get an empty title.
	/// Finally it starts notification handling.
	/// </summary>
	void SetUpFriendList()
	{
		SetupFriendList();
		tradefootBallerList.Clear();
		SetUserFootBallerList(userFootBallerList);
		string temp = string.Empty;
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.NON:
		case CONFIRM_TYPE.REQUEST:
			temp = TextDataManager.Change("C_TRADE_TEAM_SELECT");
			break;
		case CONFIRM_TYPE.REQUEST_CHECK:
		case CONFIRM_TYPE.DECI:
			temp = TextDataManager.Change("C_TRADE_REQUEST_NOW_TEAM");
			break;
		}
		FriendTitleLabel.Text = temp;

		TradeNotifyComplete();
	}
	
	private List<MessageTradeNotify.NotifyData> NotifyList = null;
	
	/// <summary>
	/// Takes the first queued notification and fetches whichever of its two users is not this user.
	/// CallGetUser then marks it through MessageTradeNotify, and CallTradeNotifyComplete shows its
	/// dialog. With nothing queued, the null call does nothing further.
	/// </summary>
	public void TradeNotifyComplete()
	{
		if(NotifyList != null)
		{
			if(NotifyList.Count > 0)
			{
				int id = 0;
				UserData user = GameStateManager.UserData.Value;
				if(user.id == int.Parse(NotifyList[0].from_user_id))
				{
					id = int.Parse(NotifyList[0].to_user_id);
				}
				else
				{
					id = int.Parse(NotifyList[0].from_user_id);
				}
				new MessageGetUser( CallGetUser, id, null ).Send();
			}
			else
			{
				CallTradeNotifyComplete(null);
			}
		}
		else
		{
			CallTradeNotifyComplete(null);
		}
	}
	/// <summary>
	/// Stores the other user, so the notification dialog can show their club name, then sends the
	/// notification's id.
	/// </summary>
	private bool CallGetUser( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		
		MessageGetUser getTradeUser = message as MessageGetUser;
		target_UserData = getTradeUser.UserData;
		new MessageTradeNotify( CallTradeNotifyComplete, int.Parse(NotifyList[0].id) ).Send();
		return true;
	}
	
	/// <summary>
	/// A null message means nothing was queued. Otherwise the head is shown and removed, and when
	/// the queue empties the trade icon follows trade_alive from the last CallTradeNotify.
	/// </summary>
	private bool CallTradeNotifyComplete( Message message )
	{
		if(message != null)
		{
			if( false == message.IsSuccess ) {
				return false;
			}
			ShowInfoDialog(NotifyList[0].type);
			
			NotifyList.RemoveAt(0);
			if(NotifyList.Count == 0)
			{
				if(trade_alive == 1)
				{
					GameStateManager.SetTradeIcon(true);
				}
				else
				{
					GameStateManager.SetTradeIcon(false);
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// The first step of the setup chain. It clears all four trade lists so nothing from an earlier
	/// load remains, then requests notifications with 0, where CallGetUser sends a notification's
	/// id.
	/// </summary>
	public void GetTradeInfo()
	{ 
		tradefootBallerList.Clear();
		tradefootBallerList2.Clear();
		userFootBallerList.Clear();
		userFootBallerList2.Clear();
		
		new MessageTradeNotify( CallTradeNotify, 0 ).Send();
	}
	
	/// <summary>
	/// Stores the notification queue for TradeNotifyComplete, sets the trade icon and trade_alive,
	/// then asks for the trades.
	/// </summary>
	private bool CallTradeNotify( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		
		MessageTradeNotify res = message as MessageTradeNotify;
		NotifyList = res.NotifyDataList;
		
		if( res.IsTradeIcon() ) {
			GameStateManager.SetTradeIcon(true);
		} else {
			GameStateManager.SetTradeIcon(false);
		}
		if(res.alive_cnt > 0)
		{
			trade_alive = 1;
		}
		else
		{
			trade_alive = 0;
		}
		
		trade_id = 0;
		new MessageGetTrade( CallGetTradeInfo, 0 ).Send();

		return true;
	}
	
	/// <summary>
	/// Refreshes points and inbox count from the reply. The proposer's ids go into
	/// userFootBallerList and the receiver's into userFootBallerList2, and the two are swapped when
	/// this user is the receiver. A server REQUEST becomes REQUEST_CHECK for the proposer or REPLY
	/// for the receiver, and ACCEPT becomes DECI or REPLY_CHECK. The server's DECI and CONFIRM
	/// states leave the stage unchanged.
	/// </summary>
	private bool CallGetTradeInfo( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		
		MessageGetTrade getTrade = message as MessageGetTrade;
		UserData user = GameStateManager.UserData.Value;
		if(user != null && getTrade.MyData != null)
		{
			user.game_point = getTrade.MyData.game_point;
			user.user_box_cnt = getTrade.MyData.user_box_cnt;
			GameStateManager.SetInboxNum(user.user_box_cnt);
		}
		
		MessageGetTrade.TradesData activeData = getTrade.GetTradesDataAlive();
		if(activeData != null)
		{
			trade_id = activeData.id;
			UserData User = GameStateManager.UserData.Value;
			
			userFootBallerList.Clear();
			
			if(activeData.from_user_footballer_id1 != null)
			{
				// The cast unwraps the value after the null check; each side holds at most three
				// footballers.
				userFootBallerList.Add((long)(int)activeData.from_user_footballer_id1);
			}
			if(activeData.from_user_footballer_id2 != null)
			{
				userFootBallerList.Add((long)(int)activeData.from_user_footballer_id2);
			}
			if(activeData.from_user_footballer_id3 != null)
			{
				userFootBallerList.Add((long)(int)activeData.from_user_footballer_id3);
			}
			
			userFootBallerList2.Clear();
			if(activeData.to_user_footballer_id1 != null)
			{
				userFootBallerList2.Add((long)(int)activeData.to_user_footballer_id1);
			}
			if(activeData.to_user_footballer_id2 != null)
			{
				userFootBallerList2.Add((long)(int)activeData.to_user_footballer_id2);
			}
			if(activeData.to_user_footballer_id3 != null)
			{
				userFootBallerList2.Add((long)(int)activeData.to_user_footballer_id3);
			}
			
			bool isfrom = false;
			List<long> tmp;
			if(User.id == activeData.from_user_id)
			{
				target_user_id = activeData.to_user_id;
				isfrom = true;
			}
			else
			{
				target_user_id = activeData.from_user_id;
				tmp = userFootBallerList;
				userFootBallerList = userFootBallerList2;
				userFootBallerList2 = tmp;
			}
			
			switch((MessageGetTrade.STATE)activeData.advance)
			{
				case MessageGetTrade.STATE.NOT_TRADE :
					currentConfirmType = CONFIRM_TYPE.NON;
					break;
				case MessageGetTrade.STATE.REQUEST :
					if(isfrom)
					{
						currentConfirmType = CONFIRM_TYPE.REQUEST_CHECK;
					}
					else
					{
						currentConfirmType = CONFIRM_TYPE.REPLY;
					}
					break;
				case MessageGetTrade.STATE.ACCEPT :
					if(isfrom)
					{
						currentConfirmType = CONFIRM_TYPE.DECI;
					}
					else
					{
						currentConfirmType = CONFIRM_TYPE.REPLY_CHECK;
					}
					break;
				case MessageGetTrade.STATE.DECI :
					break;
				case MessageGetTrade.STATE.CONFIRM :
					break;
			}
		}
		else
		{
			currentConfirmType = CONFIRM_TYPE.NON;
		}
		// The snapshot that ChangePanel restores when the friend panel is brought in.
		ConfirmTypeBuf = currentConfirmType;

		GetTradePlayerData();
		
		return true;
	}
	
	/// <summary>
	/// With no partner, the partner-team step is skipped by calling its callback with null, so the
	/// chain still goes on to this user's team.
	/// </summary>
	void GetTradePlayerData()
	{
		if(target_user_id == 0)
		{
			CallGetTargetTeam(null);
		}
		else
		{
			new MessageGetUserTeam( CallGetTargetTeam, target_user_id, null ).Send();
		}
	}
	
	/// <summary>
	/// Resolves the partner's trade ids against the partner's own team map, since they are not in
	/// this user's owned data. Barcode footballers are gathered so their details can be fetched;
	/// without any, the barcode step is called with null.
	/// </summary>
	bool CallGetTargetTeam( Message message )
	{
		int[] TargetFootballersId = null;
		
		if(message != null)
		{
			if( false == message.IsSuccess ) {
				return false;
			}
		
			MessageGetUserTeam team = message as MessageGetUserTeam;
			var ownmap = team.OwnedFootballers;
		
			List<int> barcodeIds = new List<int>();
		
			tradefootBallerList2.Clear();
			int i;
			for(i = 0; i < userFootBallerList2.Count; i ++)
			{
				OwnedFootballerData data = GetUserFootBallerData( ownmap, userFootBallerList2[i]);
			
				if(data != null)
				{
					DebugTool.LogWarning("data " + data);
					tradefootBallerList2.Add(data);
					if( data.footballer_type == OwnedFootballerType.Barcode )
					{
						barcodeIds.Add( data.footballer_id );
					}
				}
			}
			
			if( barcodeIds.Count > 0 )
			{
				TargetFootballersId = new int[ barcodeIds.Count ];
				int j = 0;
				foreach( int f in barcodeIds ) {
					DebugTool.Log( "TargetFootballersId " + j + " " + f );
					TargetFootballersId[j++] = f;
				}
			}
		}
		
		if( TargetFootballersId != null )
		{
			new MessageGetBarcodeFootballers( CallGetBarcodeFootBaller, TargetFootballersId, null ).Send();
		}
		else
		{
			CallGetBarcodeFootBaller( null );
		}
			
		return true;
	}
	
	/// <summary>
	/// Gives every fetched barcode record to each of the partner's trade footballers through
	/// SetupOtherTeam. It then requests this user's team whether or not any barcode data arrived.
	/// </summary>
	bool CallGetBarcodeFootBaller( Message message )
	{
		if( message != null )
		{
			if( false == message.IsSuccess ) {
				return false;
			}
			
			MessageGetBarcodeFootballers res = message as MessageGetBarcodeFootballers;
			
			int count = 0;
			
			var barcodeMap = res.BarcodeFootballers;
			BarcodeFootballerData[] BarcodeFootballers = new BarcodeFootballerData[ barcodeMap.Count ];
			
			foreach( BarcodeFootballerData dat in barcodeMap.Values ) {
				BarcodeFootballers[count++] = dat;
				DebugTool.Log( "BarcodeFootballerData cnt = " + BarcodeFootballers[count - 1].name );
			}
			
			int i;
			// This walks every footballer that was found in the target team and added to
			// tradefootBallerList2.
			for( i = 0; i < tradefootBallerList2.Count; i ++ ) {
				tradefootBallerList2[i].SetupOtherTeam( BarcodeFootballers );
			}
			
			DebugTool.Log( "CallGetBarcodeFootBaller " + count );
		}
		
		new MessageGetUserTeam( CallGetUserTeam ).Send();
		
		return true;
	}
	
	/// <summary>
	/// The last data step. It replaces the owned footballers and team data, runs AfterSetup, then
	/// loads the friend list, which leads into notification handling.
	/// </summary>
	bool CallGetUserTeam( Message message )
	{
		if( false == message.IsSuccess ) {
			return false;
		}
		
		MessageGetUserTeam team = message as MessageGetUserTeam;
		
		GameStateManager.OwnedFootballerDataReSetup( team.OwnedFootballers );
		GameStateManager.TeamData.UpdateData( team.TeamData );

		var teamdata = GameStateManager.TeamData.Value;
		teamdata.AfterSetup();		

		GetFriendList();
		
		return true;
	}
	
	/// <summary>
	/// Matches on the owned-record id within the given map; it returns null when none matches.
	/// </summary>
	OwnedFootballerData GetUserFootBallerData( Dictionary<long, OwnedFootballerData> owneds, long target_id)
	{
		foreach(OwnedFootballerData _temp in owneds.Values)
		{
			if(_temp.id == target_id)
			{
				return _temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The ids come from the checked rows of playerList, not from tradefootBallerList. The local
	/// list shadows the field of the same name, so the field is left unchanged.
	/// </summary>
	public void SendRequestTrade()
	{
		List<long> userFootBallerList = new List<long>();
		GetSelectUserFootBallerId(userFootBallerList);
		
		new MessageProposeTrade( CallSendRequestTrade, target_UserData.id, userFootBallerList ).Send();
	}
	
	/// <summary>
	/// The guard is cleared first so every outcome frees input. The trade status codes are checked
	/// before IsSuccess, so each one ends in its warning dialog.
	/// </summary>
	private bool CallSendRequestTrade( Message message )
	{
		isPushButton = false;
		
		MessageProposeTrade trade = message as MessageProposeTrade;
		
		if( StatusCodeCheck( trade.status_Code ) ) {
			ShowWarningDialog(trade.status_Code,false);
			return true;
		}
		
		if( false == message.IsSuccess ) {
			return false;
		}
		
		ShowDialogMessage(ShowDialogStr);

		return true;
	}
	
	/// <summary>
	/// Sends trade_id, which CallGetTradeInfo set from the live trade.
	/// </summary>
	public void SendCancelTrade()
	{
		new MessageCancelTrade( CallSendCancelTrade, trade_id ).Send();
	}
	
	private bool CallSendCancelTrade( Message message )
	{
		isPushButton = false;
		
		MessageCancelTrade stop = message as MessageCancelTrade;
		
		if( StatusCodeCheck( stop.status_Code ) ) {
			ShowWarningDialog(stop.status_Code,false);
			return true;
		}
		
		if( false == message.IsSuccess ) {
			return false;
		}
		
		ShowDialogMessage(ShowDialogStr);

		return true;
	}
	
	/// <summary>
	/// Like SendRequestTrade, the accept message carries the ids of the rows still checked in
	/// playerList together with trade_id.
	/// </summary>
	public void SendAcceptTrade()
	{
		List<long> userFootBallerList = new List<long>();
		GetSelectUserFootBallerId(userFootBallerList);
		new MessageAcceptTrade( CallSendAcceptTrade, userFootBallerList, trade_id ).Send();
	}
	
	/// <summary>
	/// Only in DECI is a "cancelled by user" reply shown with the approval text. On success, points
	/// and inbox count are refreshed from the reply before the success dialog appears.
	/// </summary>
	private bool CallSendAcceptTrade( Message message )
	{
		isPushButton = false;
		
		MessageAcceptTrade accept = message as MessageAcceptTrade;
		
		bool approval = false;
		
		if(currentConfirmType == CONFIRM_TYPE.DECI)
		{
			if(accept.status_Code == StatusCode.TRADE_IS_CANCELED_FROM_USER)
			{
				approval = true;
			}
		}
		
		if( StatusCodeCheck( accept.status_Code ) ) {
			ShowWarningDialog(accept.status_Code,approval);
			return true;
		}
		
		if( false == message.IsSuccess ) {
			return false;
		}
		
		UserData user = GameStateManager.UserData.Value;
		if(user != null && accept.MyData != null)
		{
			user.game_point = accept.MyData.game_point;
			user.user_box_cnt = accept.MyData.user_box_cnt;
			GameStateManager.SetInboxNum(user.user_box_cnt);
		}
		
		ShowDialogMessage(ShowDialogStr);
		
		return true;
	}
	
	/// <summary>
	/// Appends the owned-record ids of the rows marked DONE; a null list is ignored.
	/// </summary>
	private void GetSelectUserFootBallerId(List<long> _userFootBallerList)
	{
		if(_userFootBallerList == null)return;
		int i;
		for(i = 0; i < playerList.Count; i ++)
		{
			TradePlayerListPanel panel = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(panel != null)
			{
				if(panel.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
				{
					_userFootBallerList.Add( panel.data.id );
					DebugTool.LogWarning("tradePlayer.data.id " + panel.data.id);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true for the eight trade codes, each of which ShowWarningDialog has a text for; any
	/// other code falls through to the IsSuccess check in the callers.
	/// </summary>
	private bool StatusCodeCheck( StatusCode status )
	{
		switch( status )
		{
			case StatusCode.TRADE_IS_ALREADY_OPEN :
			case StatusCode.TRADE_IS_ANOTHER_PROPOSE :
			case StatusCode.TRADE_IS_CANCELED_FROM_USER :
			case StatusCode.TRADE_IS_ALREADY_COMPLETED :
			case StatusCode.TRADE_IS_CANCELED_DEAD :
			case StatusCode.TRADE_BLACKLIST_USER_FROM :
			case StatusCode.TRADE_BLACKLIST_USER_TO :
			case StatusCode.NOT_ENOUGH_GAME_POINT :
				return true;
		}
		return false;
	}
}
