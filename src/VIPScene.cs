/*
 * Runs the VIP screen: it shows the user's level and recharge progress, lists the gift for one
 * level and claims it through the server. Start wires the buttons, fills the labels, parses the
 * gift table from text data and requests the claimable level. Each successful reply rebuilds the
 * item panel and runs SetItems. Claiming sends the stored level, keeps the reward text in aw and
 * requests the level again, so the next SetItems shows the rewards once in a dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Gift table with levels in order: index 0 holds the VIP1 gift.
/// </summary>
[JsonSerializableAttribute]
public class VipGift
{
	public List<VipGiftLevel> levels = new List<VipGiftLevel>();
}

[JsonSerializableAttribute]
public class VipGiftLevel
{
	public List<VipGiftItem> items = new List<VipGiftItem>();
}


[JsonSerializableAttribute]
public class VipGiftItem
{
	public string id;
	public string num;
	/// <summary>
	/// "0" marks an item and any other value a footballer, as read by VIPItemTemplate.Init.
	/// </summary>
	public string type;
}


public class VIPScene : MonoBehaviour
{
	// SE
    private const string BTNSE = "13_button";
	public GameObject main;
	public GameObject info;

	public GameObject ButtonInfo;
	public GameObject ButtonCharge;
	public GameObject ButtonGift;

	public GameObject MainButtonClose;
	public GameObject InfoButtonClose;

	public NGUILabel labelVIPInfo;
	public NGUILabel labelBtnGift;

	public NGUISlider scroll;
	public NGUILabel scrollLabel;

	public NGUILabel labelVIPInfos;

	public VIPItemTemplate template;

	public GameObject panel;
	List<GameObject> items; 

	GameObject tempPanel;

	/// <summary>
	/// Claimable VIP level from the last reply, 0 when nothing can be claimed; it is sent unchanged
	/// when claiming.
	/// </summary>
	int pos;

	VipGift gift;

	private static VIPScene instance;
	public static VIPScene Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			return null;
		}
	}

	void Awake()
	{
		DebugTool.Log("VIPScene#Awake");
		MemoryUtility.SystemGC();
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start ()
	{
		NGUIEventListener listener = NGUIEventListener.Get(ButtonInfo);

		listener.onClick += OnButtonInfoClick;

		listener = NGUIEventListener.Get(InfoButtonClose);

		listener.onClick += OnInfoButtonCloseClick;

		listener = NGUIEventListener.Get(ButtonCharge);

		listener.onClick += OnButtonChargeClick;


		listener = NGUIEventListener.Get(ButtonGift);

		listener.onClick += OnButtonGiftClick;


		listener = NGUIEventListener.Get(MainButtonClose);

		listener.onClick += OnMainButtonCloseClick;

		labelVIPInfos.text = TextDataManager.Change("C_VIP_LEVEL_INFOS");
		
		labelBtnGift.text = string.Empty;

		// Stays disabled until a reply reports a claimable level.
		ButtonGift.GetComponent<NGUIButton>().isEnabled = false;

		instance = this;

		VipInfo info = GameStateManager.VipInfo;

		// Level "10" has no recharge target. For other levels the shortfall is next_num minus
		// current_num, so 500 - 300 gives 200. Level "0" shows none as the level and VIP1 as the
		// target.
		if(info.level == "10")
		{
			labelVIPInfo.text = string.Format("您当前VIP等级:    [ffc600]VIP{0}[-]    \n\nVIP礼包:", info.level);
		}
		else if(info.level != "0")
		{
			labelVIPInfo.text = string.Format("您当前VIP等级:    [ffc600]VIP{0}[-]\n距离[ffc600]VIP{1}[-]您还需充值[ffc600]{2}[-]元\nVIP礼包:", info.level, int.Parse(info.level) + 1, int.Parse(info.next_num)- int.Parse(info.current_num));
		}
		else
		{
			labelVIPInfo.text = string.Format("您当前VIP等级:    无\n距离[ffc600]VIP{0}[-]您还需充值[ffc600]{1}[-]元\nVIP礼包:", int.Parse(info.level) + 1, int.Parse(info.next_num)- int.Parse(info.current_num));
		}

		// Progress ratio for the slider: 300/500 gives 0.6, with the label "300/500".
		float value = float.Parse(info.current_num)/ float.Parse(info.next_num);

		scroll.value = value;
		scrollLabel.text = info.current_num + "/" + info.next_num;

		// メッセージ送信
		Network.MessageGetVipAwardUserInfo sendMsg = new Network.MessageGetVipAwardUserInfo(GetVipAwardUserInfoCallBack);
		// メッセージ送信
		sendMsg.Send();
		NGUITools.AddWidgetCollider(labelVIPInfos.gameObject);
		string str = TextDataManager.Change("C_VIP_LEVEL_ITEMS");

		Debug.Log("VIPGIFTS=========================>" + str);

		if(!string.IsNullOrEmpty(str))
		{
			// The gift table stays null when the text entry is empty.
			gift = JsonHelper.JsonToObject(typeof(VipGift), MiniJSON.Json.Deserialize(str) as IDictionary) as VipGift;
		}
	}

	private bool GetVipAwardUserInfoCallBack(Network.Message message)
	{
		Network.MessageGetVipAwardUserInfo msg = message as Network.MessageGetVipAwardUserInfo;

		if( msg.IsSuccess == true )
		{
			// Each reply replaces the last one: old item objects and the old panel are destroyed
			// before a new panel copy is placed under main.
			pos = int.Parse(msg.data);

			if(items != null)
			{
				foreach(GameObject item in items)
				{
					Object.Destroy(item);
				}
			}

			items = new List<GameObject>();

			if(tempPanel != null)
			{
				Object.Destroy(tempPanel);
			}

			tempPanel = Instantiate(panel) as GameObject;

			tempPanel.transform.parent = main.transform;
			tempPanel.transform.localPosition = new Vector3(0, -100, 0);

			StartCoroutine(SetItems());

			
			return true;
		}

		return false;
	}

	private IEnumerator SetItems()
	{
		NGUIGrid grid = tempPanel.GetComponentInChildren<NGUIGrid>();

		// Reset here because each cell's Init adds itself to this list.
		VIPItemTemplate.bodys = new List<GameObject>();
		
		yield return new WaitForEndOfFrame();

		if(pos > 0)
		{
			labelBtnGift.text = string.Format("领取VIP{0}礼包", pos);

			ButtonGift.GetComponent<NGUIButton>().isEnabled = true;

			// A claimable level pos shows the VIP pos gift from index pos - 1, with the button
			// enabled.
			VipGiftLevel level = gift.levels[pos - 1];

			foreach (VipGiftItem item in level.items)
			{
				VIPItemTemplate t = Instantiate(this.template) as VIPItemTemplate;
				
				t.transform.parent = grid.transform;

				t.Init(item);
			}
		}
		else
		{
			labelBtnGift.text = "无礼包可领取";
			
			ButtonGift.GetComponent<NGUIButton>().isEnabled = false;

			// With nothing to claim, levels below 10 preview the next gift: level 3 shows the VIP4
			// gift from index 3 while the button stays disabled.
			int vl = int.Parse(GameStateManager.VipInfo.level);

			if(vl < 10)
			{
				labelBtnGift.text = string.Format("领取VIP{0}礼包", vl + 1);

				VipGiftLevel level = gift.levels[vl];
				
				foreach (VipGiftItem item in level.items)
				{
					VIPItemTemplate t = Instantiate(this.template) as VIPItemTemplate;
					
					t.transform.parent = grid.transform;
					
					t.Init(item);
				}
			}
		}   

		grid.Reposition();

		// aw is set only by a successful claim. The cells are hidden while the reward dialog is
		// open and shown again when it is dismissed.
		if(!string.IsNullOrEmpty(aw))
		{
			foreach (var item in VIPItemTemplate.bodys)
			{
				item.SetActive(false);
			}

			OKDialog.Instance.ShowDialog(aw, () => {
				foreach (var item in VIPItemTemplate.bodys)
				{
					item.SetActive(true);
				}
			});

			// Cleared so later refreshes do not show the dialog again.
			aw = string.Empty;
		}
	}

	void OnMainButtonCloseClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		// TOP画面へ戻る
		GameStateManager.GotoScene(GameScene.Top);
	}

	void OnButtonGiftClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);

		// Claims the level from the latest reply; the result arrives in SaveVipAwardCallBack.
		Network.MessageSaveVipAward sendMsg = new Network.MessageSaveVipAward(SaveVipAwardCallBack, pos.ToString());
		// メッセージ送信
		sendMsg.Send();
	}

	string aw;

	private bool SaveVipAwardCallBack(Network.Message message)
	{
		Network.MessageSaveVipAward msg = message as Network.MessageSaveVipAward;

		if( msg.IsSuccess == true )
		{
			List<VipItem> data = msg.data;

			aw = string.Empty;
							
			// Each reward adds one line: its name, two spaces, "x" and the count.
			foreach (var item in data)
			{
				aw += item.item_name + "  x" + item.item_cnt + "\n";
			}

			// Requests the level again so the list and button match the claim; SetItems for that
			// reply shows aw.
			Network.MessageGetVipAwardUserInfo sendMsg = new Network.MessageGetVipAwardUserInfo(GetVipAwardUserInfoCallBack);
			// メッセージ送信
			sendMsg.Send();

			return true;
		}
		
		return false;
	}

	void OnButtonChargeClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		
		GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_SOLMELOR_POINTS);
		
		// If the scene has switched to Shop, SetSOLMELORPointTab is sent to the object named
		// SceneState.
		if(GameStateManager.Scene == GameScene.Shop)
		{
			GameObject gmObject = GameObject.Find("SceneState");
			
			if(gmObject != null)
			{
				gmObject.SendMessage("SetSOLMELORPointTab");
			}
		}
	}

	void OnInfoButtonCloseClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		main.SetActive(true);
		info.SetActive(false);
	}

	void OnButtonInfoClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		main.SetActive(false);
		info.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
