/*
 * Runs the transfer market screen. Tab 0 pages through the server's listings, and tab 1 shows the
 * user's own listed footballers followed by unlisted ones that pass local filters. A shared detail
 * view either buys a listing or lists an owned footballer. Server responses arrive in callbacks
 * that rebuild a cloned scroll panel in a coroutine. After a buy or a listing, follow-up requests
 * chain one after another to refresh funds, then team data or the market page, and to close the
 * detail view. The fields currentID, currentRarity and price carry the selected footballer from
 * the Show methods to the OK handlers and the later callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DataBase;
using PlayerAvatar;
using Network;

public class NGUITransfer : MonoBehaviour
{
	#region define

	/// <summary>
	/// Set in Start, not Awake, so Instance stays null until this component's Start has run.
	/// </summary>
	private static NGUITransfer instance;
	public static NGUITransfer Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Sound effect name played by the click handlers of this screen and of its dialogs.
	/// </summary>
	private const string BTNSE = "13_button";

	#endregion

	#region struct

	/// <summary>
	/// Inspector-wired widgets of the market tab. ProcessMarket clones panel on each successful
	/// refresh, and wrap is re-pointed at the clone's wrap content.
	/// </summary>
	[Serializable]
	public class Tab1
	{
		public GameObject panel;
		public NGUIWrapContent wrap;
		public NDropDownList Star;
		public NDropDownList Postion;
		public GameObject BtnSearch;
		public GameObject BtnL;
		public GameObject BtnR;
		public NGUILabel currentPage;
		public NGUILabel totalPage;
		public NGUILabel htNumber;
	}

	/// <summary>
	/// Inspector-wired widgets of the own-list tab, which ProcessSelf clones the same way. It has
	/// no paging controls, and its request carries no page arguments.
	/// </summary>
	[Serializable]
	public class Tab2
	{
		public GameObject panel;
		public NGUIWrapContent wrap;
		public NDropDownList Star;
		public NDropDownList Postion;
		public GameObject BtnSearch;
	}

	/// <summary>
	/// Widgets of the detail view shared by the buy and list flows. Both Show methods overwrite
	/// every label here, so no text from a previously shown footballer remains.
	/// </summary>
	[Serializable]
	public class FootballerInfo
	{
		public NGUILabel tabName;
		public NGUILabel name;
		public NGUILabel leftTime;
		public NGUILabel lv;
		public GameObject[] stars;
		public NGUITexture flag;
		public NGUISprite position;
		public Skills skills;
		[Serializable]
		public class Skills
		{
			public NGUILabel skill1;
			public NGUILabel skill2;
			public NGUILabel skill3;
		}
		public Infos infos;
		[Serializable]
		public class Infos
		{
			public NGUILabel info1;
			public NGUILabel info2;
			public NGUILabel info3;
			public NGUILabel info4;
			public NGUILabel info5;
			public NGUILabel info6;
			public NGUILabel info7;
			public NGUILabel info8;
			public NGUILabel info9;
			public NGUILabel info10;
		}

		public NGUILabel other;
		public GameObject BtnOK;
		public GameObject BtnCancel;
		public GameObject close;

		/// <summary>
		/// Parent under which both Create methods place the 3D model, at local zero position and
		/// rotation with unit scale.
		/// </summary>
		public Transform modelRoot;
	}

	/// <summary>
	/// One-button message box. Callbacks combine with +=, so two ShowDialog calls before a click
	/// run both delegates once; the click then clears the callback and all of the button's onClick
	/// handlers.
	/// </summary>
	[Serializable]
	public class GuaPaiDialog
	{
		public GameObject dialogBody;
		public NGUILabel label;
		public GameObject BtnOK;

		public delegate void Callback();

		private Callback callback;

		public void ShowDialog(string text, Callback callback = null)
		{
			dialogBody.SetActive(true);
			label.text = text;
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			// Added on each show. OnBtnClick removes it by setting onClick to null, which also
			// drops any other handler on that button.
			l.onClick += OnBtnClick;
			this.callback+= callback;
		}

		void OnBtnClick(GameObject go)
		{
			Sound.PlaySe(BTNSE);
			dialogBody.SetActive(false);
			if(callback != null)
			{
				callback();
				callback = null;
			}
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick = null;
		}
	}

	/// <summary>
	/// Confirm box used before buying. Only OK runs the callback, Cancel discards it unrun, and
	/// either button unhooks both buttons.
	/// </summary>
	[Serializable]
	public class QianYueDialog
	{
		public GameObject dialogBody;
		public NGUILabel label;
		public GameObject BtnOK;
		public GameObject BtnCancel;

		public delegate void Callback();

		private Callback callback;

		public void ShowDialog(string text, Callback callback = null)
		{
			dialogBody.SetActive(true);
			label.text = text;
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick += OnBtnOKClick;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick += OnBtnCancelClick;
			this.callback+= callback;
		}

		void OnBtnCancelClick(GameObject go)
		{
			Sound.PlaySe(BTNSE);
			dialogBody.SetActive(false);
			if(callback != null)
			{
				callback = null;
			}
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick = null;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick = null;
		}

		void OnBtnOKClick(GameObject go)
		{
			Sound.PlaySe(BTNSE);
			dialogBody.SetActive(false);
			if(callback != null)
			{
				callback();
				callback = null;
			}
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick = null;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick = null;
		}
	}

	/// <summary>
	/// Price-entry box for listing a footballer. The OK handler passes the entered text to callback
	/// only when it parses as an int; otherwise it hands an error message to callbackerror.
	/// </summary>
	[Serializable]
	public class GuaPaiInputDialog
	{
		public GameObject dialogBody;
		public NGUILabel label1;
		public NGUILabel label2;
		public NGUIInput input;
		public GameObject BtnOK;
		public GameObject BtnCancel;
		
		public delegate void Callback(string value);		
		private Callback callback;

		public delegate void CallbackError(string value);		
		private CallbackError callbackerror;

		public void ShowDialog(int rarity,Callback callback ,CallbackError callbackerror = null)
		{
			dialogBody.SetActive(true);
			string min=string.Empty;
			string max=string.Empty;
			// Rarities 1–7 each select their own min and max text keys; any other value leaves
			// both as empty strings in the formatted tip.
			switch (rarity) {
			case 1:
				min = TextDataManager.Change("C_MARKET_1_MIN");
				max = TextDataManager.Change("C_MARKET_1_MAX");
				break;
			case 2:
				min = TextDataManager.Change("C_MARKET_2_MIN");
				max = TextDataManager.Change("C_MARKET_2_MAX");
				break;
			case 3:
				min = TextDataManager.Change("C_MARKET_3_MIN");
				max = TextDataManager.Change("C_MARKET_3_MAX");
				break;
			case 4:
				min = TextDataManager.Change("C_MARKET_4_MIN");
				max = TextDataManager.Change("C_MARKET_4_MAX");
				break;
			case 5:
				min = TextDataManager.Change("C_MARKET_5_MIN");
				max = TextDataManager.Change("C_MARKET_5_MAX");
				break;
			case 6:
				min = TextDataManager.Change("C_MARKET_6_MIN");
				max = TextDataManager.Change("C_MARKET_6_MAX");
				break;
			case 7:
				min = TextDataManager.Change("C_MARKET_7_MIN");
				max = TextDataManager.Change("C_MARKET_7_MAX");
				break;
			}
			label1.text = string.Format(TextDataManager.Change("C_MARKET_GUAPAI_NUM_TIPS"), min, max);
			label2.text = TextDataManager.Change("C_MARKET_GUAPAI_NUM_TIPS2");
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick += OnBtnOKClick;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick += OnBtnCancelClick;
			// Combined with += like the other dialogs. Both callbacks are cleared on Cancel or
			// after a valid OK.
			this.callback+= callback;
			this.callbackerror+= callbackerror;
		}
		
		void OnBtnCancelClick(GameObject go)
		{
			Sound.PlaySe(BTNSE);
			dialogBody.SetActive(false);
			if(callback != null)
			{
				callback = null;
			}
			if(callbackerror != null)
			{
				callbackerror = null;
			}

			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick = null;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick = null;
		}
		
		void OnBtnOKClick(GameObject go)
		{
			Sound.PlaySe(BTNSE);
			dialogBody.SetActive(false);
			int num;
			// The trimmed text is both what gets parsed and what gets passed on, so " 500 "
			// reaches the callback as "500".
			string tmp = input.value.Trim();
			// On a non-number the body is hidden, but the callbacks and button handlers are kept.
			// This lets OnSelfOK's error path reactivate dialogBody and accept a second entry
			// without calling ShowDialog again.
			if(!int.TryParse(tmp, out num)) 
			{
				if(callbackerror!=null)
				{
					callbackerror("请输入数字！");
				}
				return;
			}
			if(callback != null)
			{
				callback(tmp);
				callback = null;
				callbackerror = null;
			}
			NGUIEventListener l = NGUIEventListener.Get(BtnOK);
			l.onClick = null;
			l = NGUIEventListener.Get(BtnCancel);
			l.onClick = null;
		}
	}

	#endregion 

	#region Member

	public GameObject tabMain;

	public GameObject footballerInfo;

	/// <summary>
	/// Tabs[i] is the content for TabButtons[i]. SetTab indexes Tabs and tabLabels with the same i,
	/// and OnTabClick reads i from the button's GameObject name.
	/// </summary>
	public GameObject[] Tabs;
	public GameObject[] TabButtons;
	/// <summary>
	/// Labels of the tab buttons in TabButtons order, filled in Start. Black marks the selected tab
	/// and white marks the others.
	/// </summary>
	List<NGUILabel> tabLabels;

	public Tab1 tab1;
	/// <summary>
	/// Live clone of tab1.panel. It is destroyed and replaced on every successful market response.
	/// </summary>
	GameObject tab1panel;
	/// <summary>
	/// 球员市场
	/// </summary>
	public int tab1NumberPerPage=20;
	/// <summary>
	/// 现在是第几页
	/// </summary>
	int tab1page = 1;
	/// <summary>
	/// 球员市场总页数
	/// </summary>
	int tab1TotalPage = 1;
	/// <summary>
	/// Listing count parsed from the response string; it drives tab1TotalPage.
	/// </summary>
	long total_number;
	/// <summary>
	/// 1-召唤卡点数；2-超强召唤卡点数；3-全明星球员召唤卡点数；4-传奇球员召唤卡点数；5-终极球员召唤卡点数
	/// </summary>
	int tab1star;
	/// <summary>
	/// 位置  0-全部;1-FW;2-MF;3-DF;4-GK
	/// </summary>
	int tab1position;
	
	public Tab2 tab2;
	GameObject tab2panel;
	/// <summary>
	/// 1-召唤卡点数；2-超强召唤卡点数；3-全明星球员召唤卡点数；4-传奇球员召唤卡点数；5-终极球员召唤卡点数
	/// </summary>
	int tab2star;
	/// <summary>
	/// 位置  0-全部;1-FW;2-MF;3-DF;4-GK
	/// </summary>
	int tab2position;

	public NGUILabel tab3Label;

	public FootballerInfo info;

	public GuaPaiDialog guapaiDialog;

	public GuaPaiInputDialog guapaiInputDialog;

	public QianYueDialog qianyueDialog;

	/// <summary>
	/// 剩余计数交换卡数量（当前是火淘）
	/// </summary>
	int htcount = 0;

	/// <summary>
	/// Shared by both flows. In the buy view it holds the listing price, and in the list view it
	/// holds the deposit taken from the text table. The OK handlers compare it with the user's
	/// funds.
	/// </summary>
	int price;

	/// <summary>
	/// Rarity of the footballer in the detail view. Values above 4 pick the money check in
	/// OnMarketOK and the other currency text; 4 and below check game_point.
	/// </summary>
	int currentRarity;
	/// <summary>
	/// The stack with item_id 26 found by the last GetAuctionMarketCallBack. Its cnt is decremented
	/// locally after a successful buy of rarity above 4.
	/// </summary>
	ItemStack itemStack;
	/// <summary>
	/// Entry of the own-list tab. ProcessSelf sets one field and leaves the other null:
	/// footballerInfo for a server listing, ownedFootballerInfo for a local footballer. An entry
	/// with both fields null is hidden.
	/// </summary>
	class OwnData
	{
		public MarketSelfItem footballerInfo;
		public OwnedFootballerData ownedFootballerInfo;
	}

	/// <summary>
	/// The only model shown in the detail view. Both Create methods destroy it before building a
	/// replacement.
	/// </summary>
	PlayerAvatar.AvatarController m_Player;

	/// <summary>
	/// Id sent with the buy or list request. It is the listing id in the buy view and footballer_id
	/// as text in the list view.
	/// </summary>
	string currentID=string.Empty;

	string marketPlayerName=string.Empty;

	#endregion

	/// <summary>
	/// Runs before Start. It collects garbage, turns off full-screen use and sets up the camera
	/// before any widgets are wired.
	/// </summary>
	void Awake()
	{
		DebugTool.Log("MarketScene#Awake");
		MemoryUtility.SystemGC();

		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	/// <summary>
	/// Current page of listings. tab1wrap_onChange reads it whenever the wrap reuses a row.
	/// </summary>
	List<MarketItem> marketItems;
	List<OwnData> ownItems;
	
	/// <summary>
	/// Wires the tab buttons, filter drop-downs, paging and search buttons, and hides all three
	/// dialogs. It then requests page 1 with tab1star and tab1position still at 0.
	/// </summary>
	void Start()
	{
		tab3Label.text = TextDataManager.Change("C_MARKET_RULE");
		// Gives the rules label a collider sized to the widget, so it can receive input events.
		NGUITools.AddWidgetCollider(tab3Label.gameObject);

		tabLabels=new List<NGUILabel>();
		foreach(GameObject go in TabButtons)
		{
			tabLabels.Add(go.GetComponentInChildren<NGUILabel>());
			NGUIEventListener l = NGUIEventListener.Get(go);
			l.onClick += OnTabClick;

		}
		// Starts at 1, so only the first tab's label keeps its prefab colour.
		for(int i=1; i<tabLabels.Count; i++) 
		{
			tabLabels[i].color = Color.white;
		}
		tab1.Star.onValueChange += tab1Star_onValueChange;
		tab1.Postion.onValueChange += tab1Postion_onValueChange;

		NGUIEventListener tab1search = NGUIEventListener.Get(tab1.BtnSearch);
		tab1search.onClick += OnTab1Search;


		NGUIEventListener tab1l=NGUIEventListener.Get(tab1.BtnL);
		tab1l.onClick+=OnTab1BtnLClick;

		NGUIEventListener tab1r=NGUIEventListener.Get(tab1.BtnR);
		tab1r.onClick+=OnTab1BtnRClick;


		instance = this;

		tab2.Star.onValueChange += tab2Star_onValueChange;
		tab2.Postion.onValueChange += tab2Postion_onValueChange;

		NGUIEventListener tab2search = NGUIEventListener.Get(tab2.BtnSearch);
		tab2search.onClick += OnTab2Search;


		guapaiDialog.dialogBody.SetActive(false);
		guapaiInputDialog.dialogBody.SetActive(false);
		qianyueDialog.dialogBody.SetActive(false);

		MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
		msg.Send();
	}

	/// <summary>
	/// Filtering happens on the client. The request carries no star or position; GetOwnedPlayer
	/// reads tab2star and tab2position when the response arrives.
	/// </summary>
	void OnTab2Search(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		MessageGetAuctionUserFootballer msg = new MessageGetAuctionUserFootballer(GetAuctionUserFootballerCallBack);
		msg.Send();
	}

	/// <summary>
	/// Only stores the value. Nothing reloads until the search button or tab 1 is clicked.
	/// </summary>
	void tab2Postion_onValueChange (int value)
	{
		tab2position = value;
	}
	
	void tab2Star_onValueChange (int value)
	{
		tab2star = value;
	}
	
	/// <summary>
	/// Clamping after the increment keeps the page within 1..tab1TotalPage. On the last page, the
	/// same page is requested again.
	/// </summary>
	void OnTab1BtnRClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		tab1page++;
		tab1page = Mathf.Clamp(tab1page, 1, tab1TotalPage);
		MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
		msg.Send();
	}
	
	/// <summary>
	/// For example, on page 1 the decrement gives 0, which is clamped back to 1 and sent as page 1.
	/// </summary>
	void OnTab1BtnLClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		tab1page--;
		tab1page = Mathf.Clamp(tab1page, 1, tab1TotalPage);
		MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
		msg.Send();
	}
	
	/// <summary>
	/// Resets to page 1 before requesting, so the filters chosen in the drop-downs apply from the
	/// first page.
	/// </summary>
	void OnTab1Search(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		tab1page = 1;
		MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
		msg.Send();
	}
	
	/// <summary>
	/// Stored only; it takes effect on the next request built from tab1position.
	/// </summary>
	void tab1Postion_onValueChange (int value)
	{
		tab1position = value;
	}
	
	void tab1Star_onValueChange (int value)
	{
		tab1star = value;
	}

	/// <summary>
	/// Called with null by both Show methods. It only swaps the tab root and the detail view root.
	/// </summary>
	void OpenFootballerInfo(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		tabMain.SetActive(false);
		footballerInfo.SetActive(true);
	}
	
	/// <summary>
	/// Also strips every handler from Cancel, close and OK, which the Show methods add with +=.
	/// Without this, each reopening would stack another handler, and one click would run the action
	/// several times.
	/// </summary>
	void CloseFootballerInfo(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		tabMain.SetActive(true);
		footballerInfo.SetActive(false);
		NGUIEventListener l = NGUIEventListener.Get(info.BtnCancel);
		l.onClick = null;
		l = NGUIEventListener.Get(info.close);
		l.onClick = null;

		l=NGUIEventListener.Get(info.BtnOK);
		l.onClick = null;
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// On success, destroys the live own-list clone and rebuilds it in ProcessSelf. On failure the
	/// old list stays. Returns true in both cases.
	/// </summary>
	bool GetAuctionUserFootballerCallBack(Message message)
	{
		MessageGetAuctionUserFootballer data = message as MessageGetAuctionUserFootballer;
		if(data.status_Code == StatusCode.Success)
		{
			Destroy(tab2panel);
			tab2panel = null;
			
			StartCoroutine(ProcessSelf(data));
			
		}
		return true;
	}

	/// <summary>
	/// Waits a frame before cloning, again before filling rows, and again before switching the
	/// scroll view to wrap mode. ownItems holds the server listings first and then the local
	/// listable footballers, and row i shows entry i.
	/// </summary>
	IEnumerator ProcessSelf(MessageGetAuctionUserFootballer msg)
	{
		yield return new WaitForEndOfFrame();

		tab2panel = Instantiate(tab2.panel) as GameObject;
		tab2panel.SetActive(true);
		tab2panel.transform.parent = tab2.panel.transform.parent;
		tab2panel.transform.localPosition = tab2.panel.transform.localPosition;
		// The wrap content must be the clone's first child. The handler is added to the clone's
		// own component, so it does not carry over from earlier clones.
		tab2.wrap = tab2panel.transform.GetChild(0).GetComponent<NGUIWrapContent>();
		tab2.wrap.onChange+=tab2wrap_onChange;

		ownItems =new List<OwnData>();
		foreach(MarketSelfItem data in msg.items)
		{
			OwnData o=new OwnData();
			o.footballerInfo = data;
			o.ownedFootballerInfo = null;
			ownItems.Add(o);
		}

		List<OwnedFootballerData> tmp = GetOwnedPlayer();
		foreach(OwnedFootballerData data in tmp)
		{
			OwnData o=new OwnData();
			o.footballerInfo = null;
			o.ownedFootballerInfo = data;
			ownItems.Add(o);
		}

		yield return new WaitForEndOfFrame();
		
		// Sorting first puts Children in on-screen order, so row i gets ownItems[i].
		tab2.wrap.SortBasedOnScrollMovement();
		
		NGUIBetterList<Transform> childern=tab2.wrap.Children;
		for(int i=0;i<childern.size;i++)
		{
			// Max is set to the last valid index; for example, 12 entries give 11.
			if(i<ownItems.Count)
			{
				tab2.wrap.canWarp = true;
				tab2.wrap.Max = ownItems.Count-1;
				childern[i].gameObject.SetActive(true);
				NGUIFootballerItem football = childern[i].GetComponentInChildren<NGUIFootballerItem>();
				NGUIOwnedFootballerItem own = childern[i].GetComponentInChildren<NGUIOwnedFootballerItem>();
				if(ownItems[i].footballerInfo != null)
				{
					football.gameObject.SetActive(true);
					own.gameObject.SetActive(false);
					football.Init(ownItems[i].footballerInfo);
				}
				else if(ownItems[i].ownedFootballerInfo != null)
				{
					football.gameObject.SetActive(false);
					own.gameObject.SetActive(true);
					own.Init(ownItems[i].ownedFootballerInfo);
				}
				else
				{
					childern[i].gameObject.SetActive(false);
				}
			}
			else
			{
				childern[i].gameObject.SetActive(false);
			}
		}
		
		yield return new WaitForEndOfFrame();
		
		NGUIScrollView view = tab2panel.GetComponent<NGUIScrollView>();
		
		view.wrap = true;
		view.dragEffect = NGUIScrollView.DragEffect.MomentumAndSpring;
		
	}

	/// <summary>
	/// Called when the wrap reuses row t for entry current. Indices past ownItems leave the row
	/// unchanged, and any exception is caught and logged rather than passed back to the wrap.
	/// </summary>
	void tab2wrap_onChange(Transform t, int current)
	{
		try
		{
			OwnTemplate tp = t.GetComponent<OwnTemplate>();
			if(current < ownItems.Count)
			{
				if(ownItems[current].footballerInfo != null)
				{
					tp.footballerItem.gameObject.SetActive(true);
					tp.ownedFootballerItem.gameObject.SetActive(false);
					tp.footballerItem.Init(ownItems[current].footballerInfo);
				}
				else if(ownItems[current].ownedFootballerInfo != null)
				{
					tp.footballerItem.gameObject.SetActive(false);
					tp.ownedFootballerItem.gameObject.SetActive(true);
					tp.ownedFootballerItem.Init(ownItems[current].ownedFootballerInfo);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
	}
	
	/// <summary>
	/// Builds the list of footballers that can be listed. It excludes anyone in a line-up,
	/// barcode-type footballers, those failing the tab 2 star or position filter, and those with
	/// can_gift 0.
	/// </summary>
	List<OwnedFootballerData> GetOwnedPlayer()
	{
		List<OwnedFootballerData> result=new List<OwnedFootballerData>();

		List<long> ids = new List<long>();
		// Collects field players, substitutes and goalkeeper from the cup, legend and regular
		// teams. Each team is skipped when its data is null.
		if(GameStateManager.CupTeamData.Value != null)
		{
			foreach(long id in GameStateManager.CupTeamData.Value.fieldPlayers)
			{
				ids.Add(id);
			}
			foreach(long id in GameStateManager.CupTeamData.Value.subPlayers)
			{
				ids.Add(id);
			}
			ids.Add(GameStateManager.CupTeamData.Value.goalKeeper);
		}
		
		if(GameStateManager.LegendTeamData.Value != null)
		{
			foreach(long id in GameStateManager.LegendTeamData.Value.fieldPlayers)
			{
				ids.Add(id);
			}
			foreach(long id in GameStateManager.LegendTeamData.Value.subPlayers)
			{
				ids.Add(id);
			}
			ids.Add(GameStateManager.LegendTeamData.Value.goalKeeper);
		}
		
		if(GameStateManager.TeamData.Value != null)
		{
			foreach(long id in GameStateManager.TeamData.Value.fieldPlayers)
			{
				ids.Add(id);
			}
			foreach(long id in GameStateManager.TeamData.Value.subPlayers)
			{
				ids.Add(id);
			}
			ids.Add(GameStateManager.TeamData.Value.goalKeeper);
		}
		if(GameStateManager.OwnedFootballerData.Value!=null)
		{
			foreach(OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = data.id;
				if(ids.Contains(id))
				{
					continue;
				}
				if(data.footballer_type == OwnedFootballerType.Barcode)
				{
					continue;
				}
				// A value of 0 means no filter; for example, tab2star 3 keeps only rarity_id 3.
				if(tab2star>0&&data.pcData.rarity_id!=tab2star)
				{
					continue;
				}
				// The drop-down value is cast to FootballerPositionType, so the drop-down order
				// must match that enum's numbering.
				if(tab2position>0&&data.pcData.position_id!=(FootballerPositionType)tab2position)
				{
					continue;
				}
				if(data.pcData.can_gift == 0)
				{
					continue;
				}
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// On success, replaces the market panel and recomputes the page count. The page labels and the
	/// counter of item 26 are refreshed whatever the status. Returns true in both cases.
	/// </summary>
	bool GetAuctionMarketCallBack(Message message)
	{
		MessageGetAuctionMarket market = (MessageGetAuctionMarket)message;

		if(market.status_Code == StatusCode.Success)
		{
			Destroy(tab1panel);
			tab1panel = null;

			total_number = long.Parse(market.total_number);
			// For example, 45 listings at 20 per page give 45/20 = 2 by integer division, plus 1,
			// so 3 pages.
			tab1TotalPage = (int)(total_number/tab1NumberPerPage) + 1;

			StartCoroutine(ProcessMarket (market));


		}
		// Runs even when the response failed, showing the page and total left from earlier.
		tab1.currentPage.text = tab1page.ToString();
		tab1.totalPage.text = tab1TotalPage.ToString();

		// Takes the first stack with item_id 26. If none exists, itemStack and htcount keep their
		// earlier values.
		if(GameStateManager.ItemStack.Value!=null)
		{
			foreach(ItemStack item in GameStateManager.ItemStack.Value.Values)
			{
				if(item.item_id == 26)
				{
					itemStack = item;
					htcount = item.cnt;
					break;
				}
			}
		}
		// For example, a count of 5 shows "X5".
		tab1.htNumber.text = string.Format("X{0}",htcount);

		return true;
	}

	/// <summary>
	/// Follows the same frame-by-frame steps as ProcessSelf, but with a single item type per row,
	/// so rows are read as NGUIFootballerItem directly.
	/// </summary>
	IEnumerator ProcessMarket(MessageGetAuctionMarket market)
	{
		yield return new WaitForEndOfFrame();

		tab1panel = Instantiate(tab1.panel) as GameObject;
		tab1panel.SetActive(true);
		tab1panel.transform.parent = tab1.panel.transform.parent;
		tab1panel.transform.localPosition = tab1.panel.transform.localPosition;
		tab1.wrap = tab1panel.transform.GetChild(0).GetComponent<NGUIWrapContent>();
		tab1.wrap.onChange+=tab1wrap_onChange;

		marketItems = market.items;

		yield return new WaitForEndOfFrame();
		
		tab1.wrap.SortBasedOnScrollMovement();
		
		NGUIBetterList<Transform> childern=tab1.wrap.Children;
		// Rows beyond marketItems are hidden. canWarp ends false whenever there are fewer listings
		// than rows, because the last row then takes the else branch after any earlier true.
		for(int i=0;i<childern.size;i++)
		{
			if(i<marketItems.Count)
			{
				childern[i].gameObject.SetActive(true);
				childern[i].GetComponent<NGUIFootballerItem>().Init(marketItems[i]);
				tab1.wrap.canWarp = true;
				tab1.wrap.Max = marketItems.Count-1;
			}
			else
			{
				childern[i].gameObject.SetActive(false);
				tab1.wrap.canWarp = false;
			}
		}
		
		yield return new WaitForEndOfFrame();
		
		NGUIScrollView view = tab1panel.GetComponent<NGUIScrollView>();
		
		view.wrap = true;
		view.dragEffect = NGUIScrollView.DragEffect.MomentumAndSpring;
	}

	/// <summary>
	/// Called when the wrap reuses row t for listing num. Out-of-range indices leave the row
	/// unchanged.
	/// </summary>
	void tab1wrap_onChange(Transform t, int num)
	{
		if(num < marketItems.Count)
		{
			t.GetComponent<NGUIFootballerItem>().Init(marketItems[num]);
		}
	}
	
	/// <summary>
	/// Tab button names must be integers; Convert.ToInt32 throws on a non-numeric name. Index 0
	/// reloads the current market page with the current filters, and index 1 reloads the own list.
	/// Any index is then shown through SetTab.
	/// </summary>
	void OnTabClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);

		int index = Convert.ToInt32(go.name);
		if(index==0)
		{
			MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
			msg.Send();
		}

		if(index==1)
		{
			MessageGetAuctionUserFootballer msg = new MessageGetAuctionUserFootballer(GetAuctionUserFootballerCallBack);
			msg.Send();
		}
		SetTab(index);

	}
	
	/// <summary>
	/// tabLabels needs at least as many entries as Tabs, since both are read with the same i.
	/// </summary>
	void SetTab(int x)
	{
		for(int i=0; i<Tabs.Length; i++)
		{
			if(i == x)
			{
				Tabs[i].SetActive(true);
				tabLabels[i].color = Color.black;
			}
			else
			{
				Tabs[i].SetActive(false);
				tabLabels[i].color = Color.white;
			}
		}
	}

	/// <summary>
	/// Stores id, rarity, price and name for OnMarketOK and the buy callbacks, then fills the
	/// detail view from static footballer data. Level is fixed at 1, growth at 0%, and days is
	/// shown as the remaining time. price goes through int.Parse, so a non-integer string throws
	/// before the view opens.
	/// </summary>
	public void ShowMarketPlayerInfo(string id,string price,string days, PcFootballerData data)
	{
		currentID = id;
		currentRarity = data.rarity_id;
		this.price = int.Parse(price);
		marketPlayerName = data.name;
		OpenFootballerInfo(null);
		// Same OK button as in ShowOwnedPlayerInfo; only its label and its handler differ between
		// the two views.
		info.BtnOK.GetComponentInChildren<NGUILabel>().text="签约";
		NGUIEventListener l = NGUIEventListener.Get(info.BtnCancel);
		l.onClick += CloseFootballerInfo;
		l = NGUIEventListener.Get(info.close);
		l.onClick += CloseFootballerInfo;

		l=NGUIEventListener.Get(info.BtnOK);
		l.onClick += OnMarketOK;

		info.tabName.text="签约球员";
		info.name.text = data.name;

		info.lv.text = string.Format("Lv. {0}          成长度：   {1}%",1,0);
		info.leftTime.text = string.Format("剩余时间：{0}小时", days);

		info.flag.mainTexture = Resources.Load("GUI/Nationality/"+data.nationalityData.icon_id) as Texture;


		string tp=string.Empty;
		// Maps the position to a sprite name. Non and any unlisted value leave an empty sprite
		// name.
		switch (data.position_id) {
		case FootballerPositionType.FW:
			tp="FW";
			break;
		case FootballerPositionType.MF:
			tp="MF";
			break;
		case FootballerPositionType.DF:
			tp="DF";
			break;
		case FootballerPositionType.GK:
			tp="GK";
			break;
		case FootballerPositionType.Non:
			break;
		default:
			break;
		}
		info.position.spriteName = tp;
		
		// Skill ids of 0 or below clear the label; positive ids are looked up through
		// SkillDataManager.Get.
		SkillData skill = null;
		if(data.skill_id1 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id1);
			info.skills.skill1.text = skill.name;
		}
		else
		{
			info.skills.skill1.text = string.Empty;
		}
		
		if(data.skill_id2 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id2);
			info.skills.skill2.text = skill.name;
		}
		else
		{
			info.skills.skill2.text = string.Empty;
		}
		
		if(data.skill_id3 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id3);
			info.skills.skill3.text = skill.name;
		}
		else
		{
			info.skills.skill3.text = string.Empty;
		}

		// Goalkeepers show five stats and blank rows 6–10; all other positions fill the ten rows.
		if(data.position_id == FootballerPositionType.GK)
		{
			info.infos.info1.text = string.Format("弹跳          {0}", data.jump);
			info.infos.info2.text = string.Format("精神          {0}", data.toughness);
			info.infos.info3.text = string.Format("扑救          {0}", data.saving);
			info.infos.info4.text = string.Format("体力          {0}", data.stamina);
			info.infos.info5.text = string.Format("防守          {0}", data.defense);
			info.infos.info6.text = string.Empty;
			info.infos.info7.text = string.Empty;
			info.infos.info8.text = string.Empty;
			info.infos.info9.text = string.Empty;
			info.infos.info10.text = string.Empty;
		}
		else
		{
			info.infos.info1.text = string.Format("射门          {0}", data.kick);
			info.infos.info2.text = string.Format("头球          {0}", data.heading);
			info.infos.info3.text = string.Format("速度          {0}", data.speed);
			info.infos.info4.text = string.Format("精神          {0}", data.toughness);
			info.infos.info5.text = string.Format("体力          {0}", data.stamina);
			info.infos.info6.text = string.Format("判断          {0}", data.finish);
			info.infos.info7.text = string.Format("助攻          {0}", data.assist);
			info.infos.info8.text = string.Format("控球          {0}", data.control);
			info.infos.info9.text = string.Format("防守          {0}", data.defense);
			info.infos.info10.text = string.Format("战术          {0}", data.strategy);
		}

		// Turns on the first rarity_id star objects. For example, rarity 3 activates stars 0–2 and
		// hides the rest.
		for(int i=0; i<info.stars.Length; i++) 
		{
			if(i < data.rarity_id)
			{
				info.stars[i].SetActive(true);
			}
			else
			{
				info.stars[i].SetActive(false);
			}

		}

		// The currency suffix is picked by rarity_id > 4 and appended to the format string before
		// price is inserted.
		info.other.text  = string.Format("签约价格：{0}"+(data.rarity_id > 4 ?"BFB点" : "俱乐部资金"), price);

		CreatePlayerObject(data);
	}

	/// <summary>
	/// First compares the user level with the parsed C_MARKET_BUYLEVEL text. It then checks funds:
	/// money for rarity above 4, game_point otherwise. Each failed check shows a message and stops;
	/// the server can still refuse the buy, which SaveBuyAuctionFootballerCallback handles.
	/// </summary>
	void OnMarketOK(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		if(GameStateManager.UserData.Value.level < int.Parse(TextDataManager.Change("C_MARKET_BUYLEVEL")))
		{
			guapaiDialog.ShowDialog(TextDataManager.Change("C_MARKET_NOT_ENOUGH_BUY_LEVEL") + "\n\n" + TextDataManager.Change("C_MARKET_FRIENDLY_BUY_TIPS"));
			return;
		}
		
		if(currentRarity > 4)
		{
			if(GameStateManager.UserData.Value.money < price)
			{
				guapaiDialog.ShowDialog(TextDataManager.Change("C_MARKET_NOT_ENOUGH_BUY_MONEY") + "\n\n" + TextDataManager.Change("C_MARKET_FRIENDLY_BUY_TIPS"));
				return;

			}
		}
		else
		{
			if(GameStateManager.UserData.Value.game_point < price)
			{
				guapaiDialog.ShowDialog(TextDataManager.Change("C_MARKET_NOT_ENOUGH_BUY_MONEY") + "\n\n" + TextDataManager.Change("C_MARKET_FRIENDLY_BUY_TIPS"));
				return;

			}
		}

		// The buy request is built only inside the OK callback, so Cancel sends nothing, and
		// currentID is read when OK is pressed.
		qianyueDialog.ShowDialog(string.Format(TextDataManager.Change("C_MARKET_QIANYUE_TIPS"),price +(currentRarity > 4 ? "BFB点" : "俱乐部资金"),currentRarity,marketPlayerName),()=>{
			MessageSaveBuyAuctionFootballer msg = new MessageSaveBuyAuctionFootballer(SaveBuyAuctionFootballerCallback, currentID);
			msg.Send();
		});

	}

	/// <summary>
	/// On success, the follow-up waits until the message is dismissed. It decrements the local card
	/// count for rarity above 4, refreshes the user and closes the view. Known failure codes map to
	/// text; an unmatched code shows the box with an empty string.
	/// </summary>
	bool SaveBuyAuctionFootballerCallback(Message message)
	{
		MessageSaveBuyAuctionFootballer data = message as MessageSaveBuyAuctionFootballer;
		if(data.status_Code == StatusCode.Success)
		{
			guapaiDialog.ShowDialog(string.Format(TextDataManager.Change("C_MARKET_QIANYUE_SUCCESS"),currentRarity,marketPlayerName),()=>{
				if(currentRarity > 4)
				{
					itemStack.cnt--;
				}

				new Network.MessageGetUser(BuyGetUserCallback).Send ();
				CloseFootballerInfo(null);
			});

		}
		else
		{
			string text = string.Empty;
			switch(data.status_Code)
			{
			case StatusCode.NOT_ENOUGH_MONEY:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_MONEY");
				break;
			case StatusCode.NOT_ENOUGH_GAME_POINT:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_GAME_POINT");
				break;
			case StatusCode.USER_NOT_LEVEL:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_LEVEL");
				break;
			case StatusCode.USER_NOT_CONTRACT:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_CONTRACT");
				break;
			case StatusCode.USER_TRADE_LIMIT :
				text = TextDataManager.Change("C_MARKET_TRADE_LIMIT");
				break;
			case StatusCode.USER_CLUB_TEAM:
				text = TextDataManager.Change("C_MARKET_CLUB_TEAM");
				break;
			case StatusCode.USER_FOOTBLLER_TRADE:
				text = TextDataManager.Change("C_MARKET_NOT_TRADE");
				break;
			case StatusCode.USER_DEFAULT_TRADE:
				text = TextDataManager.Change("C_MARKET_NOT_DEFAULT_TRADE");
				break;
			// Besides the message, this case also refreshes funds and the market page and closes
			// the detail view.
			case StatusCode.FOOTBLLER_HAVE_BUY:
				text = TextDataManager.Change("C_MARKET_HAVE_BUY");
				new Network.MessageGetUser(BuyGetUserCallback).Send ();
				CloseFootballerInfo(null);
				break;
			}

			guapaiDialog.ShowDialog(text);

		}
		return true;
	}

	/// <summary>
	/// 买球员签约之后要获取个人信息
	/// </summary>
	/// <param name="message">Message.</param>
	bool BuyGetUserCallback (Network.Message message)
	{
		// Copies only money and game_point into the shared UserData. It re-requests the current
		// market page whether or not the refresh succeeded.
		Network.MessageGetUser _msg = (Network.MessageGetUser)message;
		if (_msg.IsSuccess) {
			UserData userData = GameStateManager.UserData.Value;
			userData.money = _msg.UserData.money;
			userData.game_point = _msg.UserData.game_point;
		}
		MessageGetAuctionMarket msg = new MessageGetAuctionMarket(GetAuctionMarketCallBack, tab1NumberPerPage, tab1page, tab1position, tab1star);
		msg.Send();
		return true;
	}

	/// <summary>
	/// Differs from the market view in four ways. Stats come from dynamicData, and level and growth
	/// are real. No remaining time is shown, and price becomes the listing deposit from the text
	/// table.
	/// </summary>
	public void ShowOwnedPlayerInfo(OwnedFootballerData data)
	{
		OpenFootballerInfo(null);
		info.BtnOK.GetComponentInChildren<NGUILabel>().text="挂牌";

		NGUIEventListener l = NGUIEventListener.Get(info.BtnCancel);
		l.onClick += CloseFootballerInfo;
		l = NGUIEventListener.Get(info.close);
		l.onClick += CloseFootballerInfo;

		l=NGUIEventListener.Get(info.BtnOK);
		l.onClick += OnSelfOK;

		currentRarity = data.commonData.rarity_id;
		currentID = data.footballer_id.ToString();
		info.tabName.text="挂牌球员";
		info.name.text = data.commonData.name;
		
		string tp=string.Empty;
		switch (data.commonData.position_id) {
		case FootballerPositionType.FW:
			tp="FW";
			break;
		case FootballerPositionType.MF:
			tp="MF";
			break;
		case FootballerPositionType.DF:
			tp="DF";
			break;
		case FootballerPositionType.GK:
			tp="GK";
			break;
		case FootballerPositionType.Non:
			break;
		default:
			break;
		}
		info.position.spriteName = tp;
		
		// Growth is level_experience over the level's required experience, shown as a rounded
		// percent. For example, 100 of 300 gives 33.33, shown as 33%.
		info.lv.text = string.Format("Lv. {0}          成长度：   {1}%", data.level, Mathf.RoundToInt(((float)data.level_experience/(float)data.levelData.experience)*100));
		info.leftTime.text = string.Empty;
		
		info.flag.mainTexture = Resources.Load("GUI/Nationality/"+data.commonData.nationalityData.icon_id) as Texture;
		
		SkillData skill = null;
		if(data.skill_id1 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id1);
			info.skills.skill1.text = skill.name;
		}
		else
		{
			info.skills.skill1.text = string.Empty;
		}
		
		if(data.skill_id2 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id2);
			info.skills.skill2.text = skill.name;
		}
		else
		{
			info.skills.skill2.text = string.Empty;
		}
		
		if(data.skill_id3 > 0)
		{
			skill = SkillDataManager.Get(data.skill_id3);
			info.skills.skill3.text = skill.name;
		}
		else
		{
			info.skills.skill3.text = string.Empty;
		}
		
		if(data.commonData.position_id == FootballerPositionType.GK)
		{
			info.infos.info1.text = string.Format("弹跳          {0}", data.dynamicData.jump);
			info.infos.info2.text = string.Format("精神          {0}", data.dynamicData.toughness);
			info.infos.info3.text = string.Format("扑救          {0}", data.dynamicData.saving);
			info.infos.info4.text = string.Format("体力          {0}", data.dynamicData.stamina);
			info.infos.info5.text = string.Format("防守          {0}", data.dynamicData.defense);
			info.infos.info6.text = string.Empty;
			info.infos.info7.text = string.Empty;
			info.infos.info8.text = string.Empty;
			info.infos.info9.text = string.Empty;
			info.infos.info10.text = string.Empty;
		}
		else
		{
			info.infos.info1.text = string.Format("射门          {0}", data.dynamicData.kick);
			info.infos.info2.text = string.Format("头球          {0}", data.dynamicData.heading);
			info.infos.info3.text = string.Format("速度          {0}", data.dynamicData.speed);
			info.infos.info4.text = string.Format("精神          {0}", data.dynamicData.toughness);
			info.infos.info5.text = string.Format("体力          {0}", data.dynamicData.stamina);
			info.infos.info6.text = string.Format("判断          {0}", data.dynamicData.finish);
			info.infos.info7.text = string.Format("助攻          {0}", data.dynamicData.assist);
			info.infos.info8.text = string.Format("控球          {0}", data.dynamicData.control);
			info.infos.info9.text = string.Format("防守          {0}", data.dynamicData.defense);
			info.infos.info10.text = string.Format("战术          {0}", data.dynamicData.strategy);
		}
		
		for(int i=0; i<info.stars.Length; i++) 
		{
			if(i < data.commonData.rarity_id)
			{
				info.stars[i].SetActive(true);
			}
			else
			{
				info.stars[i].SetActive(false);
			}
		}

		// Deposit per rarity 1–7 comes from text keys. Any other rarity leaves price as the last
		// view set it.
		switch (data.commonData.rarity_id) {
		case 1:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S1"));
			break;
		case 2:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S2"));
			break;
		case 3:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S3"));
			break;
		case 4:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S4"));
			break;
		case 5:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S5"));
			break;
		case 6:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S6"));
			break;
		case 7:
			price = int.Parse(TextDataManager.Change("C_MARKET_GUA_S7"));
			break;
		default:
			break;
		}
		info.other.text = string.Format("挂牌保证金：{0}BFB点", price);

		CreateOwnedPlayerObject(data);
	}

	/// <summary>
	/// First checks the user level against C_MARKET_GUALEVEL, then the deposit. It then opens the
	/// price-entry box, where a valid entry sends the listing request with currentID. An invalid
	/// entry shows a message whose OK re-shows the still-wired entry box.
	/// </summary>
	void OnSelfOK(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		if(GameStateManager.UserData.Value.level < int.Parse(TextDataManager.Change("C_MARKET_GUALEVEL")))
		{
			guapaiDialog.ShowDialog(TextDataManager.Change("C_MARKET_NOT_ENOUGH_GUA_LEVEL") + "\n\n" + TextDataManager.Change("C_MARKET_FRIENDLY_TIPS"));
			return;
		}
		
		// The deposit is always checked against money. The label above shows it in SOLMELOR points.
		if(GameStateManager.UserData.Value.money < price)
		{
			guapaiDialog.ShowDialog (TextDataManager.Change ("C_MARKET_NOT_ENOUGH_GUA_MONEY") + "\n\n" + TextDataManager.Change ("C_MARKET_FRIENDLY_TIPS"));
			return;
		}

		// p is the trimmed price string, already checked to parse as an int.
		guapaiInputDialog.ShowDialog(currentRarity,(string p)=>{
			MessageSaveAuctionUserFootballer msg = new MessageSaveAuctionUserFootballer(SaveAuctionUserFootballerCallback, (currentID), p);
			msg.Send();

		},(string s)=>{

			// Reactivating only the body is enough because the entry box kept its handlers and
			// callbacks after the failed parse.
			guapaiDialog.ShowDialog(s,()=>{
				guapaiInputDialog.dialogBody.SetActive(true);
			});

		});
	}

	/// <summary>
	/// Maps failure codes to text the same way as the buy callback. On success it waits for the
	/// message to be dismissed, then refreshes the user and, through the chained callbacks, team
	/// data and the own list.
	/// </summary>
	bool SaveAuctionUserFootballerCallback(Message message)
	{
		MessageSaveAuctionUserFootballer data = message as MessageSaveAuctionUserFootballer;
		if(data.status_Code == StatusCode.Success)
		{
			guapaiDialog.ShowDialog(TextDataManager.Change("C_MARKET_GUAPAI_SUCCESS"),()=>{
				new Network.MessageGetUser(GuaGetUserCallback).Send ();
				//获取卡片信息在回调里
			});
		}
		else
		{
			string text = string.Empty;
			switch(data.status_Code)
			{
			case StatusCode.NOT_ENOUGH_MONEY:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_MONEY");
				break;
			case StatusCode.NOT_ENOUGH_GAME_POINT:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_GAME_POINT");
				break;
			case StatusCode.USER_NOT_LEVEL:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_LEVEL");
				break;
			case StatusCode.USER_NOT_CONTRACT:
				text = TextDataManager.Change("C_MARKET_NOT_ENOUGH_CONTRACT");
				break;
			case StatusCode.USER_TRADE_LIMIT :
				text = TextDataManager.Change("C_MARKET_TRADE_LIMIT");
				break;
			case StatusCode.USER_CLUB_TEAM:
				text = TextDataManager.Change("C_MARKET_CLUB_TEAM");
				break;
			case StatusCode.USER_FOOTBLLER_TRADE:
				text = TextDataManager.Change("C_MARKET_NOT_TRADE");
				break;
			case StatusCode.USER_DEFAULT_TRADE:
				text = TextDataManager.Change("C_MARKET_NOT_DEFAULT_TRADE");
				break;
			// In this flow the already-bought code also goes through BuyGetUserCallback, which
			// reloads the market page rather than the own list.
			case StatusCode.FOOTBLLER_HAVE_BUY:
				text = TextDataManager.Change("C_MARKET_HAVE_BUY");
				new Network.MessageGetUser(BuyGetUserCallback).Send ();
				CloseFootballerInfo(null);
				break;
			}
			
			guapaiDialog.ShowDialog(text);
			
		}
		return true;
	}
	/// <summary>
	/// 卖球员挂牌之后要获取个人信息
	/// </summary>
	/// <param name="message">Message.</param>
	bool GuaGetUserCallback (Network.Message message)
	{
		// Updates funds like BuyGetUserCallback, then always requests team data, which
		// CallGetUserTeam applies before reloading the own list.
		Network.MessageGetUser _msg = (Network.MessageGetUser)message;
		if (_msg.IsSuccess) {
			UserData userData = GameStateManager.UserData.Value;
			userData.money = _msg.UserData.money;
			userData.game_point = _msg.UserData.game_point;
		}
		new Network.MessageGetUserTeam(CallGetUserTeam).Send();
		return true;
	}
	/// <summary>
	/// On failure it returns false and leaves the detail view open. Otherwise it updates TeamData
	/// and runs AfterSetup, then closes the view and requests the own list again, so GetOwnedPlayer
	/// filters against the updated data.
	/// </summary>
	bool CallGetUserTeam(Network.Message message)
	{
		if(!message.IsSuccess) 
		{
			return false;
		}
		
		Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam)message;
		GameStateManager.OwnedFootballerDataReSetup(msg.OwnedFootballers); // 首先获取自己的球员所有信息
		GameStateManager.TeamData.UpdateData(msg.TeamData);
		
		TeamData teamdata = GameStateManager.TeamData.Value;
		
		teamdata.AfterSetup();

		CloseFootballerInfo(null);
		MessageGetAuctionUserFootballer _msg = new MessageGetAuctionUserFootballer(GetAuctionUserFootballerCallBack);
		_msg.Send();
		return true;
	}

	/// <summary>
	/// The old model is always destroyed, even when no new one is built because playerData or
	/// UserData is null. Goalkeepers get the keeper uniform and textures, and other positions get
	/// the field ones. The new model plays the select animation and becomes m_Player.
	/// </summary>
	public void CreateOwnedPlayerObject(OwnedFootballerData playerData)
	{
		DebugTool.Log("CreatePlayerObject()");
		// 现有player模型销毁
		if(m_Player != null)
		{
			DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		
		// 建立新的player模型
		if(playerData != null)
		{
			UserData us = GameStateManager.UserData.Value;
			if(us != null)
			{
				UniformAvatarInfomation uf = null;
				PlayerAvatar.AvatarController pac = null;
				Texture[] _bodyTextures=null;
				if(playerData.commonData.position_id!=FootballerPositionType.GK)
				{
					uf = us.field_uniform;
					_bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uf = us.keeper_uniform;
					_bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				pac = CreateOwnedPlayerAvatar(playerData, uf,_bodyTextures);
				pac.transform.parent = info.modelRoot;
				pac.transform.localPosition = Vector3.zero;
				pac.transform.localScale = Vector3.one;
				pac.transform.localEulerAngles = Vector3.zero;
				pac.name = playerData.commonData.name;
				pac.PlayAnimation(PlayerAvatar.AnimationId.C_Select,PlayMode.StopAll);
				m_Player = pac;
			}
		}
	}

	/// <summary>
	/// Only Pc footballers get person and footballer_id filled; other types reach SetInfomation
	/// with those fields at their defaults. Returns null when AvatarController.Create fails.
	/// </summary>
	PlayerAvatar.AvatarController CreateOwnedPlayerAvatar(OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation pInfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation pAvInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController pAv = null;
		
		// 读取选手信息
		if (pData.footballer_type == OwnedFootballerType.Pc) 
		{
			PcFootballerData data = pData.pcData;
			pInfo.person = data.person;
			pInfo.footballer_id = data.id;
		}
			
		// 读取球衣信息
		pInfo.uniform = playerUniform;
		
		// 创建pAvInfo
		pAvInfo.SetInfomation(pInfo, _bodyTextures);

		// 创建选手
		pAv = PlayerAvatar.AvatarController.Create(pAvInfo);
		if(pAv == null) 
		{
			return null;
		}
		
		return pAv;
	}



	/// <summary>
	/// Same steps as CreateOwnedPlayerObject for a market listing, reading position and name
	/// directly from the static data.
	/// </summary>
	public void CreatePlayerObject(PcFootballerData playerData)
	{
		DebugTool.Log("CreatePlayerObject()");
		// 现有player模型销毁
		if(m_Player != null)
		{
			DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		
		// 建立新的player模型
		if(playerData != null)
		{
			UserData us = GameStateManager.UserData.Value;
			if(us != null)
			{
				UniformAvatarInfomation uf = null;
				PlayerAvatar.AvatarController pac = null;
				Texture[] _bodyTextures=null;
				if(playerData.position_id!=FootballerPositionType.GK)
				{
					uf = us.field_uniform;
					_bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uf = us.keeper_uniform;
					_bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				pac = CreatePlayerAvatar(playerData, uf,_bodyTextures);
				pac.transform.parent = info.modelRoot;
				pac.transform.localPosition = Vector3.zero;
				pac.transform.localScale = Vector3.one;
				pac.transform.localEulerAngles = Vector3.zero;
				pac.name = playerData.name;
				pac.PlayAnimation(PlayerAvatar.AnimationId.C_Select,PlayMode.StopAll);
				m_Player = pac;
			}
		}
	}
	
	/// <summary>
	/// Like CreateOwnedPlayerAvatar, but person and footballer_id are always filled from the static
	/// data.
	/// </summary>
	PlayerAvatar.AvatarController CreatePlayerAvatar(PcFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation pInfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation pAvInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController pAv = null;
		
		// 读取选手信息
		pInfo.person = pData.person;
		pInfo.footballer_id = pData.id;
		
		// 读取球衣信息
		pInfo.uniform = playerUniform;
		
		// 创建pAvInfo
		pAvInfo.SetInfomation(pInfo, _bodyTextures);
		// 创建选手
		pAv = PlayerAvatar.AvatarController.Create(pAvInfo);
		if(pAv == null) 
		{
			return null;
		}
		
		return pAv;
	}
}
