/*
 * Fills one friend row of the trade list. SetData writes the friend's name, level, last play day,
 * friend count and emblem. When a callback is given, it also picks a status icon from the friend's
 * alive value and a request or confirm button label from the TradeScene found in Awake. Both click
 * handlers pass the stored index, friend data and button type back through the callback. Update
 * pulses a flash bar from the scene's shared timer, and SetupGreetingButton can later remove a
 * greeting button and show a greeted label.
 */
using System;
using UnityEngine;

public class TradePanel : MonoBehaviour
{
	public enum BUTTON_TYPE
	{
		REQUEST = 	0,
		CONFIRM,
	}
	public enum ICON_TYPE
	{
		NONE = -1,
		NOW,
		OK,
		LOGIN_NOT,
		
	}
	/// <summary>
	/// Receives the row index, the friend data and whether the row was in request or confirm mode.
	/// </summary>
	public delegate void Callback(int _index,TradeFriendData _data,BUTTON_TYPE stype);
	
	private int						index;
	/// <summary>
	/// This value is kept between SetData calls, so an alive value other than 0, 1 or 2 leaves the
	/// previous icon type in place.
	/// </summary>
	private	ICON_TYPE				iconType = ICON_TYPE.NONE;
	private TradeFriendData			friendData = null;
	
	public Label 					labelName = null;
	public Label					labelLevel = null;
	public Label					labelLastPlay = null;
	public Label					labelTime = null;
	public Label					labelFriendNumber = null;
	public Label					labelNotTrade = null;
	public GameObject				prefabBarFlash;
	private GameObject				objectBarFlash = null;
	public Label					labelGreeted = null;
	public GameObject				imageEmblem = null;
	public LabelButton				buttonBluePrefab = null;
	public LabelButton				buttonRedPrefab = null;
	public GameObject				iconNow = null;
	public GameObject				iconOk = null;
	public Transform    			positionButton1 = null;
	public Transform    			positionButton2 = null;
	
	
	private LabelButton				button = null;
	private LabelButton				button2 = null;
	
	private Callback				callback = null;
	
	private FM_FriendView.SHORTCUT_TYPE	stype1;
	private FM_FriendView.SHORTCUT_TYPE	stype2;
	
	private TradeScene				scene = null;

	private BUTTON_TYPE				buttonType;

	void Awake()
	{
		scene = (TradeScene)FindObjectOfType(typeof(TradeScene));
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(objectBarFlash != null && scene != null)
		{
			Color objColor = objectBarFlash.renderer.material.color;
			// The alpha follows sin(flashTimer * 5) * 0.2 and swings between -0.2 and 0.2; a timer
			// of 0.1 gives sin(0.5) * 0.2, about 0.096.
			float f = scene.flashTimer * 5;
			objColor.a = (float)System.Math.Sin(f) * 0.2f;
			objectBarFlash.renderer.material.color = objColor;
		}
	}

	public void SetData(int _index,TradeFriendData _data,Callback _callback)
	{
		index = _index;
		friendData = _data;
		if(friendData != null)
		{
			UserData udata = friendData.UserData;
			if(udata != null)
			{
				
				labelName.Text = udata.club_name;
				labelLevel.Text = "Lv." + udata.level;
				labelTime.Text = string.Empty;
				DebugTool.Log(udata.club_name + " - " + udata.played_at);
				
				if( !string.IsNullOrEmpty(udata.played_at) )
				{
					labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					DateTime date = DateTime.Parse(udata.played_at);
					// Month and day are zero-padded to two digits.
					string text = string.Format("{0}-{1:D2}-{2:D2}",date.Year,date.Month,date.Day);
					labelTime.Text = text;
				}
				
				ClubLevelData	cdata = ClubLevelDataManager.Get(udata.level);
				int		maxFriend = cdata.max_friend_cnt;
				// Current, invited and inviting friends are counted together, so 10 + 2 + 1 shows
				// as 13 against the club level's limit.
				int		number = udata.friend_count + udata.friend_invited_count + udata.friend_inviting_count;
				labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"),number,maxFriend);
				if(udata.emblem_id > 0)
				{
					EmblemData edata = EmblemDataManager.Get(udata.emblem_id);
					imageEmblem.renderer.material.mainTexture = edata.LoadIcon();
				}
			}
		}
		
		callback = _callback;
		// Without a callback the row shows only the profile, with no icon, no button and no change
		// to the greeted label.
		if(callback == null)
		{
			return;
		}
		
		GameObject icon = null;
		string message = string.Empty;
		string greeted = string.Empty;
		// The button is created on every call; one that is not placed is destroyed below.
		button2 = Instantiate(buttonBluePrefab) as LabelButton;
		stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;
		
		// An alive value of 0 maps to OK, 1 to NOW and 2 to LOGIN_NOT.
		if (friendData.alive == 0)
		{
			iconType = ICON_TYPE.OK;
		}
		else if (friendData.alive == 1)
		{
			iconType = ICON_TYPE.NOW;
		}
		else if (friendData.alive == 2)
		{
			iconType = ICON_TYPE.LOGIN_NOT;
		}
		
		labelNotTrade.textId = string.Empty;
		bool isCompleteIcon = false;
		if( iconType == ICON_TYPE.NOW)
		{
			icon = Instantiate(iconNow) as GameObject;
		}
		else if( iconType == ICON_TYPE.OK)
		{
			icon = Instantiate(iconOk) as GameObject;
			isCompleteIcon = true;
		}
		else if ( iconType == ICON_TYPE.LOGIN_NOT)
		{
			// LOGIN_NOT creates no icon and instead shows a message built from two game constants.
			int limit = GameConstantDataManager.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
			int level = GameConstantDataManager.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
			
			string noMessage = string.Format(TextDataManager.Change("C_TRADE_LABEL_RECEPTION_LIMIT_MESSAGE"), limit, level);
			
			labelNotTrade.Text = noMessage;
			
		}
		
		// The NON and REQUEST confirm types give a request button; every other type gives a
		// confirm button.
		switch(scene.currentConfirmType)
		{
		case TradeScene.CONFIRM_TYPE.NON:
		case TradeScene.CONFIRM_TYPE.REQUEST:
			buttonType = BUTTON_TYPE.REQUEST;
			break;
		default:
			buttonType = BUTTON_TYPE.CONFIRM;
			break;
		}
		
		if (buttonType == BUTTON_TYPE.REQUEST)
		{
			message = TextDataManager.Change("C_TRADE_REQUEST_BUTTON");
		}
		else
		{
			message = TextDataManager.Change("C_TRADE_CONFIRM_BUTTON");
		}
		
		// Any confirm type other than NON shows the second button even when the icon is not OK.
		if (scene.currentConfirmType != TradeScene.CONFIRM_TYPE.NON)
		{
			isCompleteIcon = true;
		}
		
		// These two checks run in turn, so button2 ends up either placed under this row and wired
		// to OnClickButton2, or destroyed and set to null.
		if( button2 != null && isCompleteIcon)
		{
			Transform		parent = this.transform;
			button2.transform.parent = parent;
			button2.transform.position = positionButton2.position;
			Utility.SetActiveAndLayerRecursively(button2.gameObject,this.gameObject);
			button2.Text = message;
			button2.scriptWithMethodToInvoke = this;
			button2.methodToInvoke = "OnClickButton2";
			
		}
		
		if( button2 != null && !isCompleteIcon)
		{
			Destroy(button2.gameObject);
			button2 = null;
		}
		
		if( icon != null)
		{
			icon.transform.parent = this.gameObject.transform;
			// The icon sits 32 units above the emblem and slightly in front of it on z.
			icon.transform.position = imageEmblem.transform.position+new Vector3(0,32,-0.1f);
			Utility.SetActiveAndLayerRecursively(icon.gameObject,this.gameObject);
		}
		// greeted stays empty here, so this clears any greeted text left from a previous call.
		labelGreeted.Text = greeted;
	}
	
	public void OnClickButton()
	{
		DebugTool.Log("OnClickButton " + ((callback != null) ? true : false));
		if(callback != null)
		{
			callback(index,friendData,buttonType);
		}
	}
	
	public void OnClickButton2()
	{
		DebugTool.Log("OnClickButton " + ((callback != null) ? true : false));
		if(callback != null)
		{
			callback(index,friendData,buttonType);
		}
	}
	
	/// <summary>
	/// If the player has already greeted this friend, this destroys the button whose shortcut type
	/// is GREETING, checking stype1 before stype2, and shows the greeted text; otherwise the label
	/// is emptied.
	/// </summary>
	public void	SetupGreetingButton()
	{
		if(friendData != null)
		{
			string	greeting = string.Empty;
			if(GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id))
			{
				if(stype1 == FM_FriendView.SHORTCUT_TYPE.GREETING)
				{
					if(button != null)
					{
						Destroy(button.gameObject);
						button = null;
					}
				}
				else if(stype2 == FM_FriendView.SHORTCUT_TYPE.GREETING)
				{
					if(button2 != null)
					{
						Destroy(button2.gameObject);
						button2 = null;
					}
				}
				greeting = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			
			labelGreeted.Text = greeting;
		}
	}
}
