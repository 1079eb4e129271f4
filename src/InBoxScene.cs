/*
 * Runs the inbox screen. Awake links the list and history panels to this scene, creates an
 * InBoxMessenger and asks it for the first 50 inbox entries, and Start checks the messenger once
 * per frame until a list arrives, then shows it. Receiving or selling an entry goes through
 * confirmation dialogs and limit checks before a request is sent through the messenger. Its
 * callbacks (receivedInBox, receivedFootBallerLevelUp, the sale lambda) update user money and call
 * showReceivedDialog, which removes the entry, floats mResultMessage and may start the tutorial
 * clear sequence. mClubMoney is a local copy of the user's game_point, and isPushButton blocks
 * overlapping actions and tab switches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using static Network.MessageGetUserBoxItems;

public class InBoxScene : MonoBehaviour
{
	private const int mItemCountPerRequest = 100;

	/// <summary>
	/// Each value is cast to int and used as a panel index for mPanelManager.BringIn and for
	/// comparison with CurrentPanel.index.
	/// </summary>
	private enum Panel
	{
		BOOT = 0,
		LIST,
		HISTORY,
		SENDHISTORY,
	}

	/// <summary>
	/// Text IDs resolved through TextDataManager.Change, mostly via getFormatedText.
	/// </summary>
	public static string INBOX_LABEL_DATE_FORMAT = "C_INBOX_LABEL_DATE_FORMAT";
	public static string INBOX_LABEL_GET_BUTTON = "C_INBOX_LABEL_GET_BUTTON";
	public static string INBOX_LABEL_LIST_EMPTY = "C_INBOX_LABEL_LIST_EMPTY";

	public static string INBOX_MESSAGE_SALE_CONFIRM = "C_INBOX_MESSAGE_SALE_CONFIRM";
	public static string INBOX_MESSAGE_SALE_CONFIRM_EX = "C_INBOX_MESSAGE_SALE_CONFIRM_EX";
	public static string INBOX_MESSAGE_SALE_CONPLETED = "C_INBOX_MESSAGE_SALE_CONPLETED";

	public static string INBOX_MESSAGE_RESULT_RECEIVED = "C_INBOX_MESSAGE_RESULT_RECEIVED";

	public UIPanelManager mPanelManager;
	public Label mListEmptyText;

	private InBoxListPanel mInBoxListPanel;
	private InBoxHistoryListPanel mInBoxHistoryListPanel;
	private InBoxSendHistoryListPanel mInBoxSendHistoryListPanel;
	private InBoxMessenger mInBoxMessenger;
		
	/// <summary>
	/// Local copy of user.game_point. getUserData loads it, checkClubMoney with pay lowers it,
	/// exchangeClubMoney raises it, and updateUserData writes it back to the user.
	/// </summary>
	private long mClubMoney;
	/// <summary>
	/// Set before each request or after a sale, then shown as floating text by showReceivedDialog.
	/// </summary>
	private string mResultMessage;
	/// <summary>
	/// Set while a receive or sale is in progress. The dialog callback, the limit-refusal branches
	/// or showReceivedDialog clear it; the tab handlers and receive and sale entry points return
	/// early while it is set.
	/// </summary>
	public bool isPushButton = false;


	/// <summary>
	/// Found after the tutorial prefab is instantiated; CallbackTutorial2 destroys it and sets it
	/// to null.
	/// </summary>
	private Tutorial2Scene objectT2scene;

	/// <summary>
	/// Inbox を表しているObject
	/// </summary>
	private GameObject InboxObject = null;
	/// <summary>
	/// InBoxScene向けTutoria2 用のエフェクト表示でのz座標
	/// </summary>
	private float t2Pos_z;

	/// <summary>
	/// Loaded in Start from BAR_CODE_PLAYER_SELL_GAME_POINT; getPresentSaleManey returns it for
	/// entries that are neither PC_FOOTBALLER nor reason PRESENT.
	/// </summary>
	public int barcodePlayerSalePrie = 0;

	/// <summary>
	/// Parent for floating result texts; both this and FloatTextPanel must be set for
	/// showReceivedDialog to start AddFloatText.
	/// </summary>
	public GameObject NGUIRootObj;
	public GameObject FloatTextPanel;

	/// <summary>
	/// The list and history panels are fetched from this same GameObject and used without a null
	/// check; the send-history panel is optional. The request sent at the end (tid 0, start 0,
	/// count 50) produces the list Start waits for.
	/// </summary>
	public void Awake()
	{
		CameraUtility.setupCamera();
		getUserData();

		mInBoxListPanel = (InBoxListPanel)GetComponent(typeof(InBoxListPanel));
		mInBoxListPanel.initialize( this );
		mInBoxHistoryListPanel = (InBoxHistoryListPanel)GetComponent( typeof( InBoxHistoryListPanel ) );
		mInBoxHistoryListPanel.initialize( this );

		mInBoxSendHistoryListPanel = (InBoxSendHistoryListPanel)GetComponent( typeof( InBoxSendHistoryListPanel ) );
		if( mInBoxSendHistoryListPanel != null )
		{
			mInBoxSendHistoryListPanel.initialize( this );
		}

		mInBoxMessenger = new InBoxMessenger( this );

		GameStateManager.SetUseFullScreen(false);

		mInBoxMessenger.sendGetUserRegionBoxItems(0, 0, 50);
	}
	/// <summary>
	/// Children are first copied into a list because DestroyImmediate removes each child at once,
	/// which would shift indexes and childCount during a single loop.
	/// </summary>
	void OnDestroy()
	{
		StopCoroutine("AddFloatText");

		if (NGUIRootObj != null && NGUIRootObj.transform.childCount > 0)
		{
			List<GameObject> tRemove = new List<GameObject>();
			for (int i = 0; i < NGUIRootObj.transform.childCount; ++i)
			{
				tRemove.Add(NGUIRootObj.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < tRemove.Count; ++i)
			{
				DestroyImmediate(tRemove[i]);
			}
			tRemove = null;
		}
	}

	// Use this for initialization
	public IEnumerator Start()
	{
		// Read before the wait loop so the sale price is ready once the list appears.
		barcodePlayerSalePrie = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("BAR_CODE_PLAYER_SELL_GAME_POINT").intValue;

		Dictionary<int, InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();
		
		// A null list means the response has not arrived yet, so the check repeats every frame. An
		// empty dictionary counts as arrived and leads to the empty-list text.
		while( inBoxItemList == null )
		{
			yield return 0;

			inBoxItemList = mInBoxMessenger.getInBoxItemList();
		}

		mPanelManager.BringIn( (int)Panel.LIST );
		mInBoxListPanel.setup( inBoxItemList, true );

		if( inBoxItemList.Count == 0 )
		{
			setListEmptyText();
		}

		// 処理を戻す
		GameStateManager.IsFirstBonus = GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.LOGIN_BONUS);

		// 初回(10連)ガチャ受取演出
		if(GameStateManager.IsFirstBonus)
		{
			GameStateManager.IsFirstBonus = true;

			// Guidance targets the first row: it masks the screen around it, puts a push icon on
			// its button and turns off scrolling. InboxObject and t2Pos_z are recorded so Update
			// holds the row at this depth.
			if(mInBoxListPanel.mInBoxScrollList.Count > 0)
			{
				IUIListObject mInBoxListItem = mInBoxListPanel.mInBoxScrollList.GetItem(0);
				if(mInBoxListItem != null)
				{
					InBoxListItem listItem = mInBoxListItem.gameObject.GetComponent<InBoxListItem>();
					if(listItem != null)
					{
						// スクロール無効化
						mInBoxListPanel.mInBoxScrollList.touchScroll = false;

						// TutorialManager表示
						ShortTutorialManager tm = ShortTutorialManager.GetInstance();
						// ボタン演出
						tm.MaskScreen(listItem.gameObject, false);
						tm.SetPushIcon(listItem.mButton.gameObject, false);
						// 演出対象
						
						InboxObject = listItem.gameObject;
						// もどす対象どーち
						t2Pos_z = InboxObject.transform.position.z;
					}
				}
			}
		}
	}
	// Update is called once per frame
	public void Update()
	{
		Android_Core.Android_CheckBackToTopScene();

		// Each frame the guided row's z is reset to the recorded value; this stops once
		// FinalizeGuidance sets InboxObject to null.
		if (InboxObject != null)
		{
			Vector3 tModefyPos = InboxObject.transform.position;
			tModefyPos.z = t2Pos_z;
			InboxObject.transform.position = tModefyPos;
		}
	}

	/// <summary>
	/// If the messenger reports that not everything is done, any running sync is restarted;
	/// otherwise only the empty-list text is shown.
	/// </summary>
	public void getNextInBoxItemList()
	{
		if( !mInBoxMessenger.isAllCompleted() )
		{
			StopCoroutine( "syncNextInBoxItemList" );

			StartCoroutine( syncNextInBoxItemList() );
		}
		else
		{
			setListEmptyText();
		}
	}

	/// <summary>
	/// Resets InBoxListPanel.now_page to 1 and asks for the first 50 entries of InBoxListPanel.tid,
	/// then waits like Start. setup is passed false here, where Start passes true.
	/// </summary>
	public IEnumerator syncNextInBoxItemList()
	{
		InBoxListPanel.now_page = 1;
		mInBoxMessenger.sendGetUserRegionBoxItems( InBoxListPanel.tid, 0, 50 );

		Dictionary<int, InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();
		
		while( inBoxItemList == null )
		{
			yield return 0;

			inBoxItemList = mInBoxMessenger.getInBoxItemList();
		}

		mInBoxListPanel.setup( inBoxItemList, false );

		if( inBoxItemList.Count == 0 )
		{
			setListEmptyText();
		}
	}

	/// <summary>
	/// Sets the empty text (formatted with 0) and lets the list panel refresh its page display.
	/// </summary>
	private void setListEmptyText()
	{
		mListEmptyText.Text = getFormatedText<int>(INBOX_LABEL_LIST_EMPTY, 0);
		mInBoxListPanel.SetPage();
	}

	/// <summary>
	/// Non-ITEM entries get a price from the present cost table. PC_FOOTBALLER uses category 1 with
	/// the footballer's rarity, and BC_FOOTBALLER uses category 2 with rarity 1. Only reason
	/// PRESENT asks the user to confirm and pay that price; other reasons go straight to
	/// receiveStartInBox.
	/// </summary>
	public void receiveInBox( InBoxItemData itemData )
	{
		string name;

		if (isPushButton)
		{
			return;
		}

		isPushButton = true;

		// Any receive ends the first-bonus guidance, which removes the mask and restores scrolling
		// first.
		if (GameStateManager.IsFirstBonus)
		{
			FinalizeGuidance();
		}

		if( itemData.target_type != MessageSellItem.ItemType.ITEM )
		{
			name = itemData.name;

			int price = 0;

			if( itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER )
			{
				PcFootballerData pcFootballerUse = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( itemData.target_id );
				if( pcFootballerUse != null )
				{
					FootballersPresentCostData presentCostUse = FootballersPresentCostDataManager.Get( 1/*選手*/, pcFootballerUse.rarity_id );
					if( presentCostUse != null )
					{
						price = presentCostUse.receive_cost;
					}
				}
			}
			else if( itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER )
			{
				FootballersPresentCostData presentCostUse = FootballersPresentCostDataManager.Get( 2/*監督*/, 1/*とりあえず*/ );
				if( presentCostUse != null )
				{
					price = presentCostUse.receive_cost;
				}
			}

			if(itemData.reason_id == Reason.PRESENT)
			{
				//クラブマネー支払い
				string message = string.Format(TextDataManager.Change("C_INBOX_MESSAGE_CONFIRM_CLUB_MONEY"), price);

				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(	message,
												SystemDialog.AppearanceType.Confirm,
												SystemDialog.ButtonType.YesNo,
												(Dialog dialog, int result) =>
												{
													// Cleared as soon as the dialog is answered, whether
													// the answer is Yes or No.
													isPushButton = false;
													if(result == 1)
													{
														// The first call only checks the balance; the second
														// subtracts it. Example: mClubMoney 500, price 300
														// passes the check and leaves 200 locally.
														if ( !checkClubMoney(price, false) )
														{
															//クラブマネー足りなかったら
															dialogManager.CallAppliDialog( TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"),
																	SystemDialog.AppearanceType.Warning,
																	SystemDialog.ButtonType.Ok,
																	null );
														}
														else
														{
															checkClubMoney(price, true);
															receiveStartInBox( itemData, name );
														}
													}
												});
				return;
			}
		}
		else
		{
			name = itemData.name;

			UserData user;

			ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( itemData.target_id );

			// Adds the count to the display name: 5 friend points become the name plus " 5点", and
			// other items become the name plus " x5".
			if( itemData.cnt > 0 )
			{
				if( item.category_id == ItemCategoryId.FRIEND_POINT )
				{
					name += " " + itemData.cnt + "点";
				}
				else
				{
					name += " x" + itemData.cnt;
				}
			}

			//ポイント以外かつインベントリに同じアイテムがあったら

			if ( item.category_id == ItemCategoryId.FRIEND_POINT )
			{
				int max_items = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "MAX_FRIEND_POINT" ).intValue;

				int num_items = GameStateManager.HaveItemStack( item.id ) + itemData.cnt;

				if (num_items > max_items)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog( string.Format( TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name ),
													SystemDialog.AppearanceType.Warning,
													SystemDialog.ButtonType.Ok,
													null );
					{
						isPushButton = false;
						return;
					}
				}
			}
			else if ( item.category_id == ItemCategoryId.SOLMELOR_POINT )
			{
				user = GameStateManager.UserData.Value;
				long max_money = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "MAX_SOLMELOR_POINT" ).intValue;

				long user_money = user.money + itemData.cnt;

				if (user_money > max_money)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog( string.Format( TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name ),
													SystemDialog.AppearanceType.Warning,
													SystemDialog.ButtonType.Ok,
													null );
					{
						isPushButton = false;
						return;
					}
				}
			}
			else if ( item.category_id == ItemCategoryId.CLUB_MONEY )
			{
				user = GameStateManager.UserData.Value;
				long max_money = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "MAX_GAME_POINT" ).intValue;

				long user_money = user.game_point + itemData.cnt;

				if (user_money > max_money)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog( string.Format( TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name ),
													SystemDialog.AppearanceType.Warning,
													SystemDialog.ButtonType.Ok,
													null );
					{
						isPushButton = false;
						return;
					}
				}
			}
			else if( ( item.category_id != ItemCategoryId.GACHA_LOW ) &&
					( item.category_id != ItemCategoryId.GACHA_MID ) &&
					( item.category_id != ItemCategoryId.GACHA_HIG ) &&
					( item.category_id != ItemCategoryId.GACHA_CAMPAIGN ) )
			{
				int max_items = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "MAX_ITEM_STACK" ).intValue;

				int num_items = GameStateManager.HaveItemStack( item.id ) + itemData.cnt;

				if (num_items > max_items)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog( string.Format( TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name ),
													SystemDialog.AppearanceType.Warning,
													SystemDialog.ButtonType.Ok,
													null );
					{
						isPushButton = false;
						return;
					}
				}
			}
		}

		// Reached for non-PRESENT rewards and for items within limits. isPushButton stays set
		// until showReceivedDialog clears it.
		receiveStartInBox( itemData, name );
	}

	public void receiveStartInBox( InBoxItemData itemData, string name )
	{
		// Built before the request so the message is ready when the messenger reports success.
		mResultMessage = getFormatedText<string>( INBOX_MESSAGE_RESULT_RECEIVED, name );
		mInBoxMessenger.sendReceiveUserBoxItem( itemData );
	}

	/// <summary>
	/// Copies game_point and money from the server's user into the cached user. getUserData then
	/// makes mClubMoney match, before the user and tutorial data are updated and the result is
	/// shown.
	/// </summary>
	public void receivedInBox( InBoxItemData itemData, UserData _user  )
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			user.game_point = _user.game_point;
			user.money = _user.money;
			getUserData();
		}

		GameStateManager.UpdateUserAndTutorial2Data(_user);

		showReceivedDialog( itemData, true );
	}

	/// <summary>
	/// Only computes the price and opens the confirmation; the sale itself happens in the dialog
	/// callback, and the flag is cleared as soon as the dialog opens.
	/// </summary>
	public void saleInBox( InBoxItemData itemData )
	{
		if (isPushButton)
		{
			return;
		}

		isPushButton = true;

		// 売却額の計算
		int money = getPresentSaleManey(itemData);

		// 確認ダイアログ
		showSaleConfirmDialog( itemData, getFormatedText<int>( "C_INBOX__MESSAGE_CONFIRM_SELL", money ) );

		isPushButton = false;
	}

	/// <summary>
	/// With a duplicate player, the sale confirmation is shown using the EX text. Otherwise the
	/// user is offered a jump to the PlayerList scene instead. messageId is only used in the first
	/// case.
	/// </summary>
	public void requestPlayerSale( InBoxItemData itemData, bool isSamePlayerExist )
	{
		string messageId = ( isSamePlayerExist ) ? INBOX_MESSAGE_SALE_CONFIRM_EX : INBOX_MESSAGE_SALE_CONFIRM;

		if( isSamePlayerExist )
		{
			showSaleConfirmDialog( itemData, getFormatedText<int>( messageId, 0 ) );
		}
		else
		{
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog( TextDataManager.Change("C_INBOX_MESSAGE_JUMP_PLAYERLIST_CONFIRM"),
													SystemDialog.AppearanceType.Confirm,
													SystemDialog.ButtonType.YesNo,
													( Dialog dialog, int result ) =>
				{
					if( result == 1 )
					{
						GameStateManager.GotoScene(GameScene.PlayerList, false);
					}
				});
		}

		isPushButton = false;
	}

	/// <summary>
	/// The text is chosen by isPresentOk and formatted with new_level. Only game_point, not money,
	/// is copied back, after the result dialog has been triggered.
	/// </summary>
	public void receivedFootBallerLevelUp( InBoxItemData itemData, int old_level, int new_level, UserData _user, bool isPresentOk )
	{
		string result = string.Empty;

		if( isPresentOk )
		{
			result = "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA";
		}
		else
		{
			result = "C_GACHA_MESSAGE_LEVEL_UP";
		}

		mResultMessage = string.Format(TextDataManager.Change(result), new_level);
		showReceivedDialog( itemData, true );
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			user.game_point = _user.game_point;
			getUserData();
		}
	}

	/// <summary>
	/// On Yes the sell request is sent. The server's club money is checked against a local forecast
	/// in exchangeClubMoney and written to the user before the completion message is shown.
	/// </summary>
	private void showSaleConfirmDialog( InBoxItemData itemData, string message )
	{
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(	message,
										SystemDialog.AppearanceType.Confirm,
										SystemDialog.ButtonType.YesNo,
										( Dialog dialog, int result ) =>
										{
											if(result == 1)
											{
												mInBoxMessenger.sendSellUserBoxItem(
													itemData,
													( int clubMoney ) =>
													{
														exchangeClubMoney( itemData, clubMoney );
														updateUserData();

														mResultMessage = getFormatedText<int>( INBOX_MESSAGE_SALE_CONPLETED, 0 );
														showReceivedDialog( itemData, false );
													}
												);
											}
										} );
	}

	/// <summary>
	/// reSetup removes the handled entry. During guidance, a true result ends the guidance;
	/// otherwise guidance moves to the new first row. Outside guidance, a true result fetches the
	/// next batch. Either way the tutorial check runs, the result text floats up and the page
	/// counter drops by one.
	/// </summary>
	private void showReceivedDialog( InBoxItemData itemData, bool _isReceived )
	{
		DialogManager dialogManager = DialogManager.Instance;
		string test = string.Empty;

		// 初回(10連)ガチャ受取演出
		if(GameStateManager.IsFirstBonus)
		{
			// 消して詰めて再表示
			if(mInBoxListPanel.reSetup(itemData))
			{
				GameStateManager.IsFirstBonus = false;

				// 微調整
				mInBoxListPanel.reSetup(itemData);

				// 演出らしい演出ないなら つめてから表示
				StartT2Scene();
			}
			else
			{
				IUIListObject mInBoxListItem = mInBoxListPanel.mInBoxScrollList.GetItem(0);
				if(mInBoxListItem != null)
				{
					InBoxListItem listItem = mInBoxListItem.gameObject.GetComponent<InBoxListItem>();
					if(listItem != null)
					{
						// スクロール無効化
						mInBoxListPanel.mInBoxScrollList.touchScroll = false;

						// TutorialManager表示
						ShortTutorialManager tm = ShortTutorialManager.GetInstance();
						// ボタン演出
						tm.MaskScreen(listItem.gameObject, false);
						tm.SetPushIcon(listItem.mButton.gameObject, false);
						// 演出対象
						
						InboxObject = listItem.gameObject;
						// もどす対象どーち
						t2Pos_z = InboxObject.transform.position.z;
					}
				}
			}

			isPushButton = false;
		}
		else
		{
			// 消して詰めて再表示
			if(mInBoxListPanel.reSetup(itemData))
			{
				getNextInBoxItemList();
			}

			isPushButton = false;
		}

		StartT2Scene();

		Debug.Log(mResultMessage + test);

		if (FloatTextPanel != null && NGUIRootObj != null)
		{
			StartCoroutine(AddFloatText(mResultMessage + test, 1.5f));
		}

		// labelpage2 must hold an integer, because int.Parse throws otherwise; for example "12"
		// becomes "11".
		mInBoxListPanel.labelpage2.text = "" + (int.Parse(mInBoxListPanel.labelpage2.text) - 1);
	}
	
	/// <summary>
	/// Undoes what Start set up: clears the flag, stops the z pinning, removes the mask, turns
	/// scrolling back on and resets the guidance ID.
	/// </summary>
	private void FinalizeGuidance()
	{
		GameStateManager.IsFirstBonus = false;
		InboxObject = null;
		ShortTutorialManager.GetInstance().ResetMask();
		// スクロール有効化
		mInBoxListPanel.mInBoxScrollList.touchScroll = true;

		// 誘導ID初期化
		GameStateManager.InitializeChallengeGuidanceId();
	}

	private void getUserData()
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			mClubMoney = user.game_point;
		}
		else
		{
			mClubMoney = 0;
		}
	}
	public void updateUserData()
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			user.game_point = mClubMoney;
		}
	}

	/// <summary>
	/// Returns false and changes nothing when cost is greater than the balance. An equal cost
	/// passes: 300 against 300 returns true and, with _pay, leaves 0.
	/// </summary>
	public bool checkClubMoney( int cost, bool _pay )
	{
		if( mClubMoney < cost )
		{
			return false;
		}

		if( _pay )
		{
			mClubMoney -= cost;
		}

		return true;
	}

	/// <summary>
	/// Starts from the barcode price; a PC footballer uses its own sell_price instead. For reason
	/// PRESENT the cost table's present_sale_price overrides both, or 0 if no row matches. Example:
	/// sell_price 100 and present price 40 with reason PRESENT returns 40.
	/// </summary>
	public int getPresentSaleManey(InBoxItemData itemData)
	{
		int money = barcodePlayerSalePrie;

		int presentMoney = 0;

		if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
		{
			PcFootballerData pcFootballerUse = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( itemData.target_id );

			money = pcFootballerUse.sell_price;

			FootballersPresentCostData presentCostUse = FootballersPresentCostDataManager.Get( 1/*選手*/, pcFootballerUse.rarity_id );
			if( presentCostUse != null )
			{
				presentMoney = presentCostUse.present_sale_price;
			}
		}
		else
		{
			FootballersPresentCostData presentCostUse = FootballersPresentCostDataManager.Get( 2/*監督*/, 1/*とりあえず*/ );
			if( presentCostUse != null )
			{
				presentMoney = presentCostUse.present_sale_price;
			}
		}

		if( itemData.reason_id == Reason.PRESENT )
		{
			money = presentMoney;
		}

		return money;
	}

	/// <summary>
	/// Forecasts the new balance locally: adds the sale price and caps it at MAX_GAME_POINT. If the
	/// forecast differs from the server value, it logs an error and takes the server value.
	/// Example: 990 + 20 with a max of 1000 gives 1000, which matches a server value of 1000.
	/// </summary>
	public void exchangeClubMoney( InBoxItemData itemData, int gotClubMoney )
	{
		int sellMoney = getPresentSaleManey(itemData);
		DebugTool.LogWarning("exchangeClubMoney sell_price" + sellMoney);
		DebugTool.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);

		long maxMoney = (long)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "MAX_GAME_POINT" ).longValue;

		mClubMoney += sellMoney;

		if( mClubMoney > maxMoney )
		{
			mClubMoney = maxMoney;
		}

		DebugTool.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);

		if( mClubMoney != gotClubMoney )
		{
			DebugTool.LogError("Differential Club Money between client and server! (" + mClubMoney + " != " + gotClubMoney + ")" );
			mClubMoney = gotClubMoney;
		}
	}

	public static string getFormatedText<T>( string textId, T arg )
	{
		return string.Format( TextDataManager.Change(textId), arg );
	}

	//------------------------------------------
	//  Tutorial callbacks
	//------------------------------------------
	private void StartT2Scene()
	{
		// T2MissionClear演出無いなら
		StartT2MissionClear();
	}

	/// <summary>
	/// Runs only when tutorial2 progress is 1 and IsClear holds. It loads the prefab from
	/// Resources, finds the Tutorial2Scene instance, starts the clear action with the clear bits,
	/// then resets the clear status so it does not play again. It returns true only if the action
	/// started.
	/// </summary>
	private bool StartT2MissionClear()
	{
		bool result = false;

		UserData user = GameStateManager.UserData.Value;
		if(user != null && user.tutorial2.progress == 1 && user.tutorial2.IsClear())
		{
			Object objt2scene = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Object.Instantiate(objt2scene);
			objectT2scene = GameObject.FindObjectOfType( typeof( Tutorial2Scene ) ) as Tutorial2Scene;
			if(objectT2scene != null)
			{
				objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, new Tutorial2Scene.Callback(CallbackTutorial2), false);
				user.tutorial2.InitializeClearStatus();
				result = true;
			}
		}

		return result;
	}
	/// <summary>
	/// Destroys the tutorial object, unloads unused assets, reactivates the scroll list, and
	/// fetches more entries if the list is now empty.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if(objectT2scene != null)
		{
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;

			Resources.UnloadUnusedAssets();

			// 対象  受取→08解除演出順 無いならつめる

			// スクロールを有効化
			GameStateManager.DeactivateChildren(mInBoxListPanel.mInBoxScrollList.gameObject, true);
			
			//複数同時入手すると、能力値があがらないのでここに再描画追加
			mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(true);

			// 解除演出終わってとりなおしいらない
			if(mInBoxListPanel.GetListNum() == 0)
			{
				getNextInBoxItemList();
			}
		}
	}


	/// <summary>
	/// Tab handlers do nothing while an action is in progress or when the tab is already showing.
	/// </summary>
	private void ClickSendHistoryTab()
	{
		if( isPushButton == true ) return;

		if (mPanelManager.CurrentPanel.index == (int)Panel.SENDHISTORY) return;

		mPanelManager.BringIn( (int)Panel.SENDHISTORY );
		mInBoxSendHistoryListPanel.setup(true);
		Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
	}

	private void ClickHistoryTab()
	{
		if( isPushButton == true ) return;

		if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY) return;

		mPanelManager.BringIn( (int)Panel.HISTORY );
		mInBoxHistoryListPanel.setup( true );
		Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
	}

	private void ClickInboxTab()
	{
		if( isPushButton == true ) return;

		if ( mPanelManager.CurrentPanel.index == (int)Panel.LIST ) return;

		mPanelManager.BringIn( (int)Panel.LIST );
		Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
	}

	/// <summary>
	/// If the prefab has no NGUIPanel or label, it is destroyed at once. Otherwise it rises 50
	/// units and fades over time seconds. Example: time 1.5 gives rate 0.667; after 0.75s fTime is
	/// 0.5, so y is 25 and alpha is 0.5.
	/// </summary>
	IEnumerator AddFloatText(string msg, float time = 1.5f)
	{
		GameObject floater = Instantiate(FloatTextPanel) as GameObject;

		NGUIPanel floaterPanel = null;
		NGUILabel lb = null;

		if (floater != null)
		{
			floater.transform.parent = NGUIRootObj.transform;
			floater.transform.localPosition = Vector3.zero;
			floater.transform.localScale = Vector3.one;

			lb = floater.GetComponentInChildren<NGUILabel>();

			if (lb != null)
			{
				lb.text = msg;
				lb.fontSize = 30;
			}

			floaterPanel = floater.GetComponent<NGUIPanel>();
		}

		if (floaterPanel == null || lb == null)
		{
			DestroyImmediate(floater);

			yield break;
		}

		float fTime = 0.0f;

		float rate = 1.0f / time;

		float fPlusPosY = 0f;

		while (fTime < 1.0f)
		{
			fTime += Time.deltaTime * rate;

			fPlusPosY = Mathf.Lerp(0f, 50f, fTime);

			floaterPanel.alpha = 1f - fTime;

			floater.transform.localPosition = new Vector3(0f, fPlusPosY, 0f);

			yield return null;
		}

		if (floater != null)
		{
			DestroyImmediate(floater);
		}
	}

	/// <summary>
	/// Same wait-for-list pattern as Start, but the caller chooses tid, start and count, and the
	/// panel is set up with false.
	/// </summary>
	public IEnumerator sendGetUserRegionBoxItems(int tid, int nStart, int nCount)
	{
		if (mInBoxMessenger != null)
		{
			mInBoxMessenger.sendGetUserRegionBoxItems(tid, nStart, nCount);
		}

		Dictionary<int, InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();

		while (inBoxItemList == null)
		{
			yield return 0;

			inBoxItemList = mInBoxMessenger.getInBoxItemList();
		}
		mInBoxListPanel.setup(inBoxItemList, false);
	}
}
