/*
 * Shows one owned footballer in the trade player list with a check box. SetData fills the name,
 * level, total power, stars and position icon, chooses a state label, and may set the box to CHECK
 * for reserve players. currentCheckType is the shared state: the click handlers change it, and
 * Update redraws the three check buttons from it every frame, along with the bonus-point swap of
 * the info buttons. Every click is reported through the stored callback, with result 1 for the
 * info button and 0 for the check box.
 */
using UnityEngine;

public class TradePlayerListPanel : MonoBehaviour
{
	/// <summary>
	/// NON hides all three check buttons; CHECK, DONE and DISBLE each show only their own button.
	/// </summary>
	public enum CHECK_TYPE
	{
		NON = 0,
		CHECK,
		DONE,
		DISBLE,
	}
	
	public	delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private int						index;
	
	public OwnedFootballerData 		data;
	
	
	public Label 					nameLabel;
	public Label					lebelLabel;
	public Label					powerLabel;
	public Label					signUpLabel;
	public GameObject				positionIcon;
	public GameObject				starPrefab;
	
	public LabelButton				infoButton;
	public LabelButton				infoButton2;
	private Callback				callback = null;
	
	public  Transform				infoPos;
	public  Transform				salePos;
	
	public GameObject				staMemIconPrefab = null;
	
	public LabelButton				checkButtonCheck = null;
	public LabelButton				checkButtonDone = null;
	public LabelButton				checkButtonDisble = null;
	
	public CHECK_TYPE				currentCheckType = CHECK_TYPE.NON;
	
	void Awake()
	{
		// All five buttons call their handlers on this panel.
		checkButtonCheck.scriptWithMethodToInvoke = this;
		checkButtonDone.scriptWithMethodToInvoke = this;
		checkButtonDisble.scriptWithMethodToInvoke = this;
		infoButton.scriptWithMethodToInvoke = this;
		infoButton2.scriptWithMethodToInvoke = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Because the box is redrawn from currentCheckType every frame, a handler only has to
		// change the field.
		ChengeCheckBox(currentCheckType);
		
		if(data != null)
		{
			// Unlike the fixed list, ownership is not checked here: any bonus points show the
			// second info button.
			if (data.bonus_point > 0)
			{
				GameStateManager.DeactivateChildren(infoButton2.gameObject,true);
				GameStateManager.DeactivateChildren(infoButton.gameObject,false);
				infoButton2.gameObject.SetActiveRecursively(true);
				infoButton.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(infoButton2.gameObject,false);
				GameStateManager.DeactivateChildren(infoButton.gameObject,true);
				infoButton2.gameObject.SetActiveRecursively(false);
				infoButton.gameObject.SetActiveRecursively(true);

			}
		}
	}
	
	/// <summary>
	/// メンバー入り
	/// </summary>
	/// <param name='_id'>
	/// _id.
	/// </param>
	private bool IsStartingMember(long _id)
	{
		// スタメン
		TeamData	tdata = GameStateManager.TeamData.Value;

		// A player counts as a starter when it is the goalkeeper or appears in fieldPlayers.
		if (tdata.goalKeeper == _id)
		{
			return true;
		}
		
		
		if(System.Array.IndexOf(tdata.fieldPlayers,_id)>=0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 控えメンバー
	/// </summary>
	/// <param name='_id'>
	/// _id.
	/// </param>
	private bool IsSubMember(long _id)
	{
		TeamData	tdata = GameStateManager.TeamData.Value;

		// A null subPlayers array counts as not on the bench.
		if (tdata.subPlayers != null)
		{
			if(System.Array.IndexOf(tdata.subPlayers,_id)>=0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// サポートメンバー
	/// </summary>
	/// <param name='_id'>
	/// _id.
	/// </param>
	private bool IsReserveMember(long _id)
	{
		TeamData	tdata = GameStateManager.TeamData.Value;

		// A null reserves array counts as not a reserve.
		if (tdata.reserves != null)
		{
			if(System.Array.IndexOf(tdata.reserves,_id)>=0)
			{
				return true;
			}
		}
		return false;
	}
	
	public void SetData(int _index,OwnedFootballerData _data,Callback _callback)
	{
		if(_data != null)
		{
			index = _index;
			data = _data;
			nameLabel.Text = data.commonData.name;
			lebelLabel.Text = "Lv."+data.level.ToString();
			lebelLabel.UpdateView();
			powerLabel.Text = string.Empty + _data.GetTotal();
			
			RarityData  rdata = RarityDataManager.Get(data.commonData.rarity_id);
			int count = rdata.id;
			// Stars start at x = -310 with 24 units between them, so a rarity id of 2 puts stars
			// at -310 and -286.
			for(int i=0;i<count;i++)
			{
				GameObject gobj = Instantiate(starPrefab) as GameObject;
				gobj.transform.parent = this.transform;
				gobj.transform.position = this.transform.position + new Vector3(-310f + i * 24,-15,-1);
				gobj.layer = this.gameObject.layer;
			}
			
			positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id,true),typeof(Texture2D)) as Texture2D;
			
			int	state = _data.commonData.Present_sale_state;
			// A positive sale state picks the first matching state in the order starter, cup,
			// legend, trade, not giftable; if none matches, the label keeps its text.
			if (state > 0)
			{
				if (_data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN))
				{
					// スタメン入り
					signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
				}
				else if (_data.commonData.IsState(FootballerInfoType.CUP_PLAYER))
				{
					// カップ戦メンバー
					signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
				}
				else if (_data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
				{
					// レジェンド戦メンバー
					signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
					DebugTool.Log("<color=lime>Call Legend Player</color>");
				}
				else if (_data.commonData.IsState(FootballerInfoType.TRADE))
				{
					signUpLabel.textId = "C_PRESENT_STATE_TRADE";
				}
				else if(_data.commonData.IsState(FootballerInfoType.PRESENT_NG))
				{
					signUpLabel.textId = "C_PRESENT_STATE_NOT_GIFT";
				}
			}
			else
			{
				// With no sale state, a bench player gets a label, while a reserve gets no label
				// but has its box set to CHECK. Other players keep the current check type, which
				// is NON by default.
				if(IsSubMember(_data.id))
				{
					// 控えメンバー
					signUpLabel.textId = "C_PRESENT_BUTTON_BENCH";
				}
				else if(IsReserveMember(_data.id))
				{
					currentCheckType = CHECK_TYPE.CHECK;
				}
			}
			// The callback is stored only for non-null data, unlike in the fixed list panel.
			callback = _callback;
		}
	}

	public void	Hide()
	{
		GameStateManager.DeactivateChildren(this.gameObject,false);
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickInfoButton()
	{
		DebugTool.Log("OnClickInfoButton");
		
		if(callback != null)
		{
			callback(index,data,1);
		}
	}
	
	/// <summary>
	/// Dispatches on the current state; with NON nothing happens.
	/// </summary>
	public void	onClickCheckBox()
	{
		if (currentCheckType == CHECK_TYPE.CHECK)
		{
			onClickCheck();
		}
		else if(currentCheckType == CHECK_TYPE.DISBLE)
		{
			onClickDisable();
		}
		else if(currentCheckType == CHECK_TYPE.DONE)
		{
			onClickDone();
		}
		
	}
	
	/// <summary>
	/// CHECK and DONE switch into each other, so two clicks return the box to CHECK; each click
	/// still reports result 0.
	/// </summary>
	public void	onClickCheck()
	{
		DebugTool.Log("onClickCheck");
		currentCheckType = CHECK_TYPE.DONE;
		if(callback != null)
		{
			callback(index,data,0);
		}
	}
	
	/// <summary>
	/// DISBLE reports the click but leaves the state unchanged.
	/// </summary>
	public void	onClickDisable()
	{
		DebugTool.Log("onClickDisable");
		if(callback != null)
		{
			callback(index,data,0);
		}
	}
	
	public void	onClickDone()
	{
		DebugTool.Log("onClickDone");
		currentCheckType = CHECK_TYPE.CHECK;
		if(callback != null)
		{
			callback(index,data,0);
		}
	}
	
	/// <summary>
	/// Each branch deactivates children and toggles the whole object for all three buttons, leaving
	/// only the matching button active, or none for NON.
	/// </summary>
	public void	ChengeCheckBox(CHECK_TYPE type)
	{
		if (type == CHECK_TYPE.CHECK)
		{
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject,true);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject,false);
			checkButtonCheck.gameObject.SetActiveRecursively(true);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(false);

		}
		else if(type == CHECK_TYPE.DONE)
		{
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject,true);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject,false);
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(true);
			checkButtonDisble.gameObject.SetActiveRecursively(false);

		}
		else if(type == CHECK_TYPE.DISBLE)
		{
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject,true);
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(true);

		}
		else
		{
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject,false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject,false);
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(false);

		}
	}
}
