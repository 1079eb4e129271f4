/*
 * Runs an 18-cell prize wheel screen. LotteryScene loads the award list and the user's counters
 * from the server, fills one LotteryItemTemplate per cell with an item or a footballer, and spins
 * a highlight around the cells until it stops on the cell the server chose. Loading is a chain:
 * the award callback requests the user counters, and that callback fills the cells, sets the
 * counter labels and the draw button, then requests fresh balances. Drawing and refreshing send
 * their own requests and rerun part of that chain on success. Every frame the scene counts down to
 * the next free refresh and decides whether a refresh is free, VIP-free or paid.
 */
using UnityEngine;
using System.IO;
using Network;
using DataBase;
using System.Collections.Generic;
using PlayerAvatar;

/// <summary>
/// One wheel cell that shows either an item with its count or a footballer avatar, and hands its
/// data to the scene singleton when clicked.
/// </summary>
public class LotteryItemTemplate : MonoBehaviour
{
	private const string BTNSE = "13_button";

	public NGUISprite BG;
	public GameObject ItemObj;
	public GameObject PlayerObj;
	public NGUILabel ItemNumLabel;
	public NGUISprite ItemSprite;
	public Transform PlayerPivot;


	/// <summary>
	/// Only one of itemdata and playerdata is set at a time; each Init overload clears the other.
	/// </summary>
	private ItemData itemdata;	
	private int num;

	private PcFootballerData playerdata;
	private PlayerAvatar.AvatarController m_Player;

	/// <summary>
	/// Shows the item half of the cell. The click handler list is set to null before adding, so
	/// calling Init again on a reused cell leaves exactly one handler instead of stacking them.
	/// </summary>
	public void Init(ItemData itemdata,int num)
	{
		this.itemdata = itemdata;
		this.num = num;
		playerdata = null;

		ItemObj.SetActive(true);
		PlayerObj.SetActive(false);


		ItemSprite.spriteName = itemdata.image_id;
		ItemNumLabel.text = "[b][i]x" + num;

		NGUIEventListener listener = NGUIEventListener.Get(gameObject);
		listener.onClick = null;
		listener.onClick += InitItem;
	}

	/// <summary>
	/// Runs on click: plays the button sound and sends this cell's item and count to the scene's
	/// detail panel.
	/// </summary>
	private void InitItem(GameObject go)
	{
		Sound.PlaySe (BTNSE);
		LotteryScene.Instance.SetSelectedItemInfo(itemdata,num);
	}

	/// <summary>
	/// Shows the footballer half of the cell and builds its avatar; as in the item overload, the
	/// handler list is replaced rather than appended to.
	/// </summary>
	public void Init(PcFootballerData playerdata)
	{
		itemdata = null;
		num = 0;
		this.playerdata = playerdata;

		ItemObj.SetActive(false);
		PlayerObj.SetActive(true);

		CreatePlayerObject(playerdata);

		NGUIEventListener listener = NGUIEventListener.Get(gameObject);
		listener.onClick = null;
		listener.onClick += InitPlayer;
	}
	
	/// <summary>
	/// Click handler for a footballer cell; it passes the footballer data to the scene's detail
	/// panel.
	/// </summary>
	private void InitPlayer(GameObject go)
	{
		LotteryScene.Instance.SetSelectedItemInfo(playerdata);
	}

	/// <summary>
	/// The scene calls this on the previous cell and the current cell at each spin step to move the
	/// highlight.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		if(isSelected)
			BG.spriteName = "转盘亮";
		else
			BG.spriteName = "每日任务内容框";
	}

	/// <summary>
	/// Keeps at most one avatar per cell: any previous avatar is destroyed first, so repeated Init
	/// calls do not pile up models. With a null footballer or no loaded user data, it only removes
	/// the old avatar.
	/// </summary>
	public void CreatePlayerObject(PcFootballerData playerData)
	{
		DebugTool.Log("CreatePlayerObject()");
		if (m_Player != null)
		{
			GameObject.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		
		if (playerData != null)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
			{
				UniformAvatarInfomation uniform = null;
				PlayerAvatar.AvatarController playerAvatar = null;
				Texture[] bodyTextures = null;

				// Goalkeepers get the keeper uniform and body textures; every other position,
				// including Non, gets the field set.
				if (playerData.position_id != FootballerPositionType.GK)
				{
					uniform = userData.field_uniform;
					bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniform = userData.keeper_uniform;
					bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				playerAvatar = CreatePlayerAvatar(playerData, uniform, bodyTextures);
				
				// Parenting under the pivot, zeroing local position and rotation and setting unit
				// scale places the avatar exactly at the pivot, whatever transform it was spawned
				// with.
				playerAvatar.transform.parent = PlayerPivot;
				playerAvatar.transform.localPosition = Vector3.zero;
				playerAvatar.transform.localScale = Vector3.one;
				playerAvatar.transform.localEulerAngles = Vector3.zero;
				playerAvatar.name = playerData.name;
				playerAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopAll);
				m_Player = playerAvatar;
			}
		}
	}
	
	/// <summary>
	/// Copies the footballer's person data and id plus the chosen uniform into avatar info and asks
	/// AvatarController.Create for a model; a null from Create is passed straight back.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(PcFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation ainfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
		
		ainfo.person = pData.person;
		ainfo.footballer_id = pData.id;
		ainfo.uniform = playerUniform;
		
		avatarInfomation.SetInfomation(ainfo, _bodyTextures);
		PlayerAvatar.AvatarController playerAvatar = PlayerAvatar.AvatarController.Create(avatarInfomation);
		if (playerAvatar == null) return null;
		
		return playerAvatar;
	}
}

/// <summary>
/// Drives the prize wheel screen; cells reach it through the static Instance.
/// </summary>
public class LotteryScene : MonoBehaviour
{
	private const string BTNSE = "13_button";

	public GameObject panelButton1;
	public GameObject panelButton2;
	private const string XZYQ = "选中页签";
	private const string WXZYQ = "未选中页签";
	public GameObject panel1;
	public GameObject panel2;
	/// <summary>
	/// Indexed 0 to 17 by the setup loop and the spinner, so it needs 18 cells in wheel order.
	/// </summary>
	public List<LotteryItemTemplate> itemList;

	public GameObject ButtonLottery;
	private NGUILabel labelButtonLottery;
	public GameObject ButtonRefresh;
	private NGUILabel labelButtonRefresh;
	public NGUILabel LabelRefreshTime;
	public NGUILabel LabelRefreshFree;
	public NGUILabel labelRefreshFee;
	public NGUILabel labelLotteryFree;
	public NGUILabel labelLotteryFee;
	/// <summary>
	/// Seconds left until the next free refresh, taken from the server's leave_time and counted
	/// down each frame by SetRefreshTime.
	/// </summary>
	private float refreshTime;

	public GameObject ItemObj;
	public GameObject PlayerObj;
	public NGUILabel LabelItemInfo;
	public NGUISprite SpriteItemInfo;
	public Transform PlayerPivot;
	
	public NGUILabel labelName;
	public NGUITexture TextureNationality;
	public NGUISprite spritelPosition;
	public GameObject[] stars;
	public NGUILabel labelSkills;
	public NGUILabel labelInfo;
	
	/// <summary>
	/// Spin state: targetItem is the cell the server chose, targetRound the lap count before
	/// slowing, currentItem and lastItem the highlighted and previous cells, and timer and
	/// targetTimer the step clock. lastRound marks the slowdown phase, and canRound is true while a
	/// spin runs; both action buttons ignore clicks then.
	/// </summary>
	private int targetRound;
	private int currentRound;
	private int targetItem;
	private int currentItem;
	private int lastItem;
	private bool lastRound;
	private float timer;
	private float targetTimer;
	private bool canRound;

	private LotteryAward award;
	private LotteryNumInfo numInfo;
	/// <summary>
	/// Payment mode sent with the next request: 0 free, 1 paid, and for refreshes also 2 for a VIP
	/// free refresh.
	/// </summary>
	private int refreshIsFee;
	private int lotteryIsFee;

	private static LotteryScene instance;
	/// <summary>
	/// Returns the instance assigned in Start, so it is null until this scene's Start has run.
	/// </summary>
	public static LotteryScene Instance
	{
		get
		{
			if(instance != null)
				return instance;
			return null;
		}
	}
	
	private PlayerAvatar.AvatarController m_Player;
	
	/// <summary>
	/// Runs before Start: collects memory, turns the full-screen setting off and sets up the camera
	/// before any UI is wired.
	/// </summary>
	private void Awake()
	{
		DebugTool.Log("LotteryScene#Awake");
		MemoryUtility.SystemGC();
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start () 
	{
		// Opens on the first tab, with the selected sprite and black text on tab 1 and the
		// unselected sprite and white text on tab 2, matching OnPanelButton1Click.
		panelButton1.GetComponent<NGUISprite>().spriteName = XZYQ;
		panelButton1.GetComponentInChildren<NGUILabel>().color = Color.black;
		panelButton2.GetComponent<NGUISprite>().spriteName = WXZYQ;
		panelButton2.GetComponentInChildren<NGUILabel>().color = Color.white;
		currentItem = 0;
		lastItem = 0;
		NGUIEventListener listener = NGUIEventListener.Get(panelButton1);
		listener.onClick += OnPanelButton1Click;
		listener = NGUIEventListener.Get(panelButton2);
		listener.onClick += OnPanelButton2Click;

		listener = NGUIEventListener.Get(ButtonLottery);
		listener.onClick += OnButtonLotteryClick;
		labelButtonLottery = ButtonLottery.GetComponentInChildren<NGUILabel>();
		listener = NGUIEventListener.Get(ButtonRefresh);
		listener.onClick += OnButtonRefreshClick;
		labelButtonRefresh = ButtonRefresh.GetComponentInChildren<NGUILabel>();
		labelInfo.text = TextDataManager.Change("C_LOTTERY_INFO");
		NGUITools.AddWidgetCollider(labelInfo.gameObject);

		// The singleton is published before the first request, so cells set up by the callbacks
		// can reach it when clicked.
		instance = this;
		// Starts the load chain: award list, then user counters, then user balances.
		new MessageGetLotteryAward(GetLotteryAwardCallBack, null).Send();
	}

	/// <summary>
	/// Stores the award list and the free-refresh countdown, then asks for the user's counters. The
	/// cells are filled only in that second callback, which needs award to be set first. A
	/// leave_time that is not an integer leaves the previous countdown in place.
	/// </summary>
	private bool GetLotteryAwardCallBack(Network.Message message)
	{
		MessageGetLotteryAward msgResult = message as MessageGetLotteryAward;
		
		if(msgResult.IsSuccess)
		{
			award = msgResult.data;
			int refreshTimeValue;
			if (int.TryParse(award.leave_time, out refreshTimeValue))
			{
				refreshTime = refreshTimeValue;
			}
			new MessageGetUserLotteryInfo(GetUserLotteryInfoCallBack, null).Send();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Fills all 18 cells from award.item: item_type "0" means an item with item_cnt copies, and
	/// any other value means a footballer looked up by item_id. It then writes the four
	/// current/limit counters and sets the draw button. The button is disabled when free and paid
	/// draws are both "0", free when a free draw remains, and otherwise paid at lottery_need. This
	/// callback also runs after every draw, so the counters and the button reflect the new totals.
	/// </summary>
	private bool GetUserLotteryInfoCallBack(Network.Message message)
	{
		MessageGetUserLotteryInfo msgResult = message as MessageGetUserLotteryInfo;
		if(msgResult.IsSuccess)
		{
			numInfo = msgResult.data;

			for(int i = 0 ; i < 18 ; ++i)
			{
				if(award.item[i].item_type == "0")
				{
					itemList[i].Init(ItemDataManager.Get(award.item[i].item_id), int.Parse(award.item[i].item_cnt));
				}
				else
				{
					itemList[i].Init(PcFootballerDataManager.Get(award.item[i].item_id));
				}
			}
			// The free-refresh counter adds the normal and VIP counts and their limits; for
			// example, 1 normal plus 2 VIP out of 1 plus 3 shows 3/4.
			LabelRefreshFree.text = GetColoredString((int.Parse(numInfo.refresh_num_free) + int.Parse(numInfo.refresh_num_free_vip)).ToString(), (int.Parse(numInfo.limit_refresh_num_free) + int.Parse(numInfo.limit_refresh_num_free_vip)).ToString());
			labelRefreshFee.text = GetColoredString(numInfo.refresh_num_fee,numInfo.limit_refresh_num_fee);
			labelLotteryFree.text = GetColoredString(numInfo.lottery_num_free,numInfo.limit_lottery_num_free);
			labelLotteryFee.text = GetColoredString(numInfo.lottery_num_fee, numInfo.limit_lottery_num_fee);

			if (numInfo != null && numInfo.lottery_num_free == "0" && numInfo.lottery_num_fee == "0")
			{
				labelButtonLottery.text = "[b]抽选已用完";
				ButtonLottery.GetComponent<NGUIButton>().isEnabled = false;
			}
			else if (int.Parse(numInfo.lottery_num_free) > 0)
			{
				lotteryIsFee = 0;
				labelButtonLottery.text = "[b]免费抽选";
			}
			else
			{
				lotteryIsFee = 1;
				int lottery_num_fee = int.Parse(numInfo.lottery_num_fee);
				int limit_lottery_num_fee = int.Parse(numInfo.limit_lottery_num_fee);
				labelButtonLottery.text = string.Format("[b]{0}金币抽选", numInfo.lottery_need);
			}

			// Reloads money and game_point, so the fee checks in the click handlers compare
			// against current balances.
			new MessageGetUser(CallbackMessage, (Network.Message.CallbackErrorDialog)null).Send();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Colors current/max by how much is left, using integer division. With max 10, 10/3*2 is 6 and
	/// 10/3 is 3, so 7 to 10 is green, 4 to 6 yellow, 1 to 3 orange and 0 red. Both strings must
	/// parse as integers or int.Parse throws.
	/// </summary>
	private string GetColoredString(string numcurrent,string nummax)
	{
		int current = int.Parse(numcurrent);
		int max = int.Parse(nummax);
		string str;
		if(current > max/3*2)
		{
			str =  "[b][00ff00]" + current + "[-]/" + max;
		}
		else if(current > max/3)
		{
			str =  "[b][ffff00]" + current + "[-]/" + max;
		}
		else if(current > 0)
		{
			str =  "[b][ff9900]" + current + "[-]/" + max;
		}
		else
		{
			str =  "[b][ff0000]" + current + "[-]/" + max;
		}

		return str;
	}

	/// <summary>
	/// Switches to the second tab; it mirrors OnPanelButton1Click.
	/// </summary>
	private void OnPanelButton2Click(GameObject go)
	{
		Sound.PlaySe (BTNSE);
		panelButton1.GetComponent<NGUISprite>().spriteName = WXZYQ;
		panelButton1.GetComponentInChildren<NGUILabel>().color = Color.white;
		panelButton2.GetComponent<NGUISprite>().spriteName = XZYQ;
		panelButton2.GetComponentInChildren<NGUILabel>().color = Color.black;
		panel1.SetActive(false);
		panel2.SetActive(true);
	}
	
	private void OnPanelButton1Click(GameObject go)
	{
		Sound.PlaySe (BTNSE);
		panelButton1.GetComponent<NGUISprite>().spriteName = XZYQ;
		panelButton1.GetComponentInChildren<NGUILabel>().color = Color.black;
		panelButton2.GetComponent<NGUISprite>().spriteName = WXZYQ;
		panelButton2.GetComponentInChildren<NGUILabel>().color = Color.white;
		panel1.SetActive(true);
		panel2.SetActive(false);
	}

	/// <summary>
	/// Ignored while the wheel spins. SetRefreshTime recomputes refreshIsFee every frame, so this
	/// uses the mode shown on the button. Only paid mode checks balances: non-VIP users need
	/// refresh_need gold, while VIP users pay from game_point for their first three paid refreshes
	/// and from gold after that.
	/// </summary>
	private void OnButtonRefreshClick(GameObject go)
	{
		Sound.PlaySe (BTNSE);

		if (canRound)
		{
			return;
		}
		if (refreshIsFee == 1)
		{
			if (GameStateManager.VipInfo.level == "0")
			{
				if (GameStateManager.UserData.Value.money < int.Parse(numInfo.refresh_need))
				{
					OKDialog.Instance.ShowDialog("BFB金币不足");
					return;
				}
			}
			else
			{
				// Here refresh_num_fee holds the limit and limit_refresh_num_fee the remaining
				// count, so their difference is the number of paid refreshes used. For example,
				// limit 5 and 3 remaining gives 2 used, so the game_point check applies.
				int limit_refresh_num_fee = int.Parse(numInfo.refresh_num_fee);
				int refresh_num_fee = int.Parse(numInfo.limit_refresh_num_fee);
				if ((refresh_num_fee - limit_refresh_num_fee) < 3)
				{
					if(GameStateManager.UserData.Value.game_point < int.Parse(numInfo.refresh_need))
					{
						OKDialog.Instance.ShowDialog("俱乐部资金不足");
						return;
					}
				}
				else if (GameStateManager.UserData.Value.money < int.Parse(numInfo.refresh_need))
				{
					OKDialog.Instance.ShowDialog("BFB金币不足");
					return;
				}
			}
		}
		// Sends the chosen mode; the callback reloads everything on success.
		new MessageGetResetLotteryAward(GetResetLotteryAwardCallBack,refreshIsFee, null).Send();
	}

	/// <summary>
	/// On success, reruns the full load chain, so the new award list replaces all 18 cells and the
	/// counters update.
	/// </summary>
	private bool GetResetLotteryAwardCallBack(Network.Message message)
	{
		MessageGetResetLotteryAward msgResult = message as MessageGetResetLotteryAward;
		
		if(msgResult.IsSuccess)
		{
			new MessageGetLotteryAward(GetLotteryAwardCallBack, null).Send();
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ignored while spinning; only a paid draw checks gold against lottery_need before asking the
	/// server to draw.
	/// </summary>
	private void OnButtonLotteryClick(GameObject go)
	{
		Sound.PlaySe (BTNSE);

		if (canRound)
		{
			return;
		}
		if (lotteryIsFee == 1)
		{
			if (GameStateManager.UserData.Value.money < int.Parse(numInfo.lottery_need))
			{
				OKDialog.Instance.ShowDialog("BFB金币不足");
				return;
			}
		}
		new MessageSaveLottery(SaveLotteryCallBack, lotteryIsFee, null).Send();
	}

	/// <summary>
	/// The server returns the winning cell index. The spin starts at once while the counters are
	/// requested again, which also recomputes lotteryIsFee for the next draw.
	/// </summary>
	private bool SaveLotteryCallBack(Network.Message message)
	{
		MessageSaveLottery msgResult = message as MessageSaveLottery;
		
		if(msgResult.IsSuccess)
		{
			StartLottery(msgResult.data);

			new MessageGetUserLotteryInfo(GetUserLotteryInfoCallBack, null).Send();
			
			return true;
		}
		
		return false;
	}

	//抽选的中奖格子
	private void StartLottery(string pos)
	{
		targetItem = int.Parse(pos);
		targetRound = Random.Range(2, 4);
		currentRound = 0;
		lastRound = false;
		targetTimer = 0.05f;
		canRound = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The refresh countdown and button mode update every frame, whether or not a spin is
		// running.
		SetRefreshTime();

		if(canRound)
		{
			timer += Time.deltaTime;

			if(timer >= targetTimer)
			{
				// Subtracting rather than zeroing carries any overshoot into the next step, so
				// long frames do not stretch the average step time.
				timer -= targetTimer;

				lastItem = currentItem;
				// Each step moves one cell; passing cell 17 wraps to 0 and counts a finished lap.
				currentItem++;
				if(currentItem >= 18)
				{
					currentItem = 0;
					currentRound++;
				}

				// Slowdown starts about nine cells before the target. For a target below 9, it
				// triggers at target+9 in the lap before the last: target 4 with targetRound 2
				// triggers at cell 13 in lap 1, then steps through 14 to 17 and 0 to 4. For a
				// target of 9 or more, it triggers at target-9 in the last lap: target 12 triggers
				// at cell 3 in lap 2.
				if(targetItem < 9)
				{
					if(currentItem - 9 >= targetItem)
					{
						if(currentRound >= targetRound - 1)
							lastRound = true;
					}
				}
				else if((currentItem + 9 >= targetItem) && (currentRound >= targetRound))
					lastRound = true;

				// Once slowing, each step grows by another 0.05 s (0.10, 0.15, and so on). The
				// spin stops as soon as the highlight reaches the target and shows the won cell's
				// name and count.
				if(lastRound)
				{
					targetTimer += 0.05f;
					if(currentItem == targetItem)
					{
						canRound = false;
						string reward = string.Format("恭喜您获得：\n{0}x{1}\n请到礼物盒领取", award.item[targetItem].item_name,award.item[targetItem].item_cnt);
						OKDialog.Instance.ShowDialog(reward);
					}
				}
				
				// Runs on every step, including the last, so the detail panel ends on the won
				// cell.
				SetSelectedItem();
			}
		}

	}
	
	/// <summary>
	/// Counts the free-refresh timer down, clamps it at 0 and rounds up, so 0.2 s left still shows
	/// 00:00:01; for example, 3725 s splits into 1 h, 2 min and 5 s and prints 01:02:05. The
	/// refresh mode is free when the timer is done and free refreshes remain, VIP-free (2) when VIP
	/// free refreshes remain, and paid (1) otherwise. Before numInfo loads, only the first two
	/// branches can be taken.
	/// </summary>
	private void SetRefreshTime()
	{
		if(refreshTime > 0)
		{
			refreshTime -= Time.deltaTime;
		}
		else
		{
			refreshTime = 0;
		}
		int refTime = Mathf.CeilToInt(refreshTime);
		int hour;
		int minute;
		int second;
		
		hour = refTime/3600;
		refTime = refTime%3600;
		minute = refTime/60;
		second = refTime%60;
		string refreshString;
		if (hour == 0 && minute == 0 && second == 0 && (numInfo == null || numInfo.refresh_num_free != "0"))
		{
			refreshString = string.Format("[b]可免费刷新");
			refreshIsFee = 0;
			labelButtonRefresh.text = "[b]免费刷新";
			ButtonRefresh.GetComponent<NGUIButton>().isEnabled = true;
		}
		else if (numInfo == null || numInfo.refresh_num_free_vip != "0")
		{
			refreshString = string.Format("[b]{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), minute.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
			refreshIsFee = 2;
			labelButtonRefresh.text = "[b]VIP免费刷新";
		}
		else
		{
			refreshString = string.Format("[b]{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), minute.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
			refreshIsFee = 1;
			int refreshNumFee = int.Parse(numInfo.refresh_num_fee);
			int refreshNumFeeLimit = int.Parse(numInfo.limit_refresh_num_fee);
			// Remaining paid and free refreshes used up disables the button; the button is
			// re-enabled only when a free refresh is offered.
			if (refreshNumFee == 0 && numInfo.refresh_num_free == "0")
			{
				labelButtonRefresh.text = "[b]刷新已用完";
				ButtonRefresh.GetComponent<NGUIButton>().isEnabled = false;
			}
			else if (refreshNumFee == 0 && numInfo.refresh_num_free != "0")
			{
				labelButtonRefresh.text = "[b]刷新冷却中";
				ButtonRefresh.GetComponent<NGUIButton>().isEnabled = false;
			}
			else if ((refreshNumFeeLimit - refreshNumFee) < 3 && GameStateManager.VipInfo.level != "0")
			{
				labelButtonRefresh.text = string.Format("[b]{0}资金刷新", numInfo.refresh_need);
			}
			else
			{
				labelButtonRefresh.text = string.Format("[b]{0}金币刷新", numInfo.refresh_need);
			}
		}

		// The countdown text is hidden when no free refreshes are left or the counters have not
		// loaded.
		if (numInfo == null || numInfo.refresh_num_free == "0")
		{
			refreshString = string.Empty;
		}
		LabelRefreshTime.text = refreshString;
	}
	
	/// <summary>
	/// Moves the highlight from lastItem to currentItem and shows the highlighted cell in the
	/// detail panel, using the same item_type rule as the cell setup.
	/// </summary>
	private void SetSelectedItem()
	{	
		itemList[lastItem].SetSelected(false);
		itemList[currentItem].SetSelected(true);
		if(award.item[currentItem].item_type == "0")
		{
			SetSelectedItemInfo(ItemDataManager.Get(award.item[currentItem].item_id) , int.Parse(award.item[currentItem].item_cnt));
		}
		else
		{
			SetSelectedItemInfo(PcFootballerDataManager.Get(award.item[currentItem].item_id));
		}
	}

	/// <summary>
	/// Also called by cells on click; hides the player view and shows the item's sprite, name and
	/// count.
	/// </summary>
	public void SetSelectedItemInfo(ItemData itemdata,int num)
	{
		ItemObj.SetActive(true);
		PlayerObj.SetActive(false);

		SpriteItemInfo.spriteName = itemdata.image_id;
		LabelItemInfo.text = string.Format("[b]物品名：{0}\n数量：{1}",itemdata.name,num);
	}
	
	/// <summary>
	/// Fills the player view: avatar, name, a flag texture loaded from Resources by nationality
	/// icon id, position sprite, rarity stars and skills.
	/// </summary>
	public void SetSelectedItemInfo(PcFootballerData playerdata)
	{
		ItemObj.SetActive(false);
		PlayerObj.SetActive(true);
		
		CreatePlayerObject(playerdata);
		labelName.text = "[b]" + playerdata.name;

		TextureNationality.mainTexture = Resources.Load("GUI/Nationality/" + playerdata.nationalityData.icon_id) as Texture;

		string spriteString = string.Empty;
		// Non and any unlisted position leave the sprite name empty.
		switch(playerdata.position_id)
		{
		case FootballerPositionType.FW:
			spriteString = "FW";
			break;
		case FootballerPositionType.MF:
			spriteString = "MF";
			break;
		case FootballerPositionType.DF:
			spriteString = "DF";
			break;
		case FootballerPositionType.GK:
			spriteString = "GK";
			break;
		case FootballerPositionType.Non:
			break;
		default:
			break;
		}
		spritelPosition.spriteName = spriteString;
		// Shows the first rarity_id stars; for example, rarity 3 with five star objects shows
		// stars 0 to 2 and hides 3 and 4.
		for(int i = 0 ; i < stars.Length ; ++i)
		{
			if(i < playerdata.rarity_id)
			{
				stars[i].SetActive(true);
			}
			else
			{
				stars[i].SetActive(false);
			}
		}
		labelSkills.text = "[b]";
		SkillData sdata = null;
		// Each skill id above 0 adds a line and a zero id is skipped, so if skill 1 is 0 the text
		// starts with a newline before skill 2.
		if(playerdata.skill_id1 > 0)
		{
			sdata = SkillDataManager.Get(playerdata.skill_id1);
			labelSkills.text = labelSkills.text + sdata.name;
		}
		
		if(playerdata.skill_id2 > 0)
		{
			sdata = SkillDataManager.Get(playerdata.skill_id2);
			labelSkills.text = labelSkills.text + "\n" + sdata.name;
		}
		
		if(playerdata.skill_id3 > 0)
		{
			sdata = SkillDataManager.Get(playerdata.skill_id3);
			labelSkills.text = labelSkills.text + "\n" + sdata.name;
		}
	}

	/// <summary>
	/// Works like the cell's version but for the detail panel pivot; m_Player holds the single
	/// avatar shown there and is destroyed before each new one.
	/// </summary>
	public void CreatePlayerObject(PcFootballerData playerData)
	{
		DebugTool.Log("CreatePlayerObject()");
		if (m_Player != null)
		{
			GameObject.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		
		if (playerData != null)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
			{
				UniformAvatarInfomation uniform = null;
				PlayerAvatar.AvatarController playerAvatar = null;
				Texture[] bodyTextures = null;

				if (playerData.position_id != FootballerPositionType.GK)
				{
					uniform = userData.field_uniform;
					bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniform = userData.keeper_uniform;
					bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				playerAvatar = CreatePlayerAvatar(playerData, uniform, bodyTextures);
				
				playerAvatar.transform.parent = PlayerPivot;
				playerAvatar.transform.localPosition = Vector3.zero;
				playerAvatar.transform.localScale = Vector3.one;
				playerAvatar.transform.localEulerAngles = Vector3.zero;
				playerAvatar.name = playerData.name;
				playerAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopAll);
				m_Player = playerAvatar;
			}
		}
	}
	
	/// <summary>
	/// Copies only money and game_point into the shared user record, and returns true whether or
	/// not the request succeeded.
	/// </summary>
	private bool CallbackMessage(Network.Message message)
	{
		MessageGetUser msg = (MessageGetUser)message;
		
		if(msg.IsSuccess) {
			UserData user = GameStateManager.UserData.Value;
			user.money = msg.UserData.money;
			user.game_point = msg.UserData.game_point;
		}
		return true;
	}
	
	/// <summary>
	/// Same as the cell's helper: builds avatar info and returns whatever AvatarController.Create
	/// gives.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(PcFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation ainfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
		
		ainfo.person = pData.person;
		ainfo.footballer_id = pData.id;
		ainfo.uniform = playerUniform;
		
		avatarInfomation.SetInfomation(ainfo, _bodyTextures);
		PlayerAvatar.AvatarController playerAvatar = PlayerAvatar.AvatarController.Create(avatarInfomation);
		if (playerAvatar == null) return null;
		
		return playerAvatar;
	}
}
