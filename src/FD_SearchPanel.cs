/*
 * Fills one row of a friend search list. SetData copies the friend's club name, level, last-play
 * day, friend count against the maximum for that level, and emblem into the row. It then destroys
 * one or both action buttons based on friend state. A friend in the initial state keeps the invite
 * button. Any other friend keeps the greeting button only while IsGreeting reports false for them;
 * otherwise a greeted label appears. OnClickButton passes the row index, the friend data and the
 * chosen shortcut type to the callback given in SetData.
 */
using UnityEngine;
using System;

public class FD_SearchPanel : MonoBehaviour 
{

	/// <summary>
	/// Callback
	/// </summary>
	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);

	private int index;
	private FriendData friendData;
	
	public Label labelName;
	public Label labelLevel;
	public Label labelTime;
	public Label labelFriendNumber;
	public Label labelGreeted;
	
	public LabelButton buttonInviting;
	public LabelButton buttonGreeting;
	
	public GameObject imageEmblem;

	/// <summary>
	/// Stays at its default when both buttons are destroyed in the greeted case.
	/// </summary>
	private FD_FriendView.SHORTCUT_TYPE stype1;
	
	private Callback callback;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}

	public void SetData(int _index, FriendData _data, Callback _callback)
	{
		index = _index;
		friendData = _data;
		
		if (friendData != null)
		{
			UserData uData = friendData.UserData;
			if (uData != null)
			{
				labelName.Text = uData.club_name;
				labelLevel.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"),uData.level);
				
				DebugTool.Log(uData.club_name+" - "+uData.played_at);
				if (!string.IsNullOrEmpty(uData.played_at))
				{
					// DateTime.Parse throws if played_at cannot be parsed.
					DateTime playTime = DateTime.Parse(uData.played_at);
					// Month 3 and day 7 come out as 03 and 07, giving year-month-day.
					string playData = string.Format("{0}-{1:D2}-{2:D2}", playTime.Year, playTime.Month, playTime.Day);
					labelTime.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY")+playData;
				}
				
				ClubLevelData clData = DataBase.ManagerBase<ClubLevelDataManager,ClubLevelData>.Get(uData.level);
				int max = clData.max_friend_cnt;
				// Counts current, invited and inviting friends together; 5, 2 and 1 give 8, shown
				// against max.
				int num = uData.friend_count + uData.friend_invited_count + uData.friend_inviting_count;
				labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), num, max);
				
				// An emblem_id of 0 or less leaves the emblem texture unchanged.
				if (uData.emblem_id > 0)
				{
					EmblemData eData = DataBase.ManagerBase<EmblemDataManager,EmblemData>.Get(uData.emblem_id) as EmblemData;
					imageEmblem.renderer.material.mainTexture = eData.LoadIcon();
				}
				
				if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
				{
					//申請かスカウトか
					Destroy(buttonGreeting.gameObject);
					stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
				}
				else
				{
					Destroy(buttonInviting.gameObject);
					// A false IsGreeting for this friend keeps the greeting button and selects
					// GREETING.
					if (!GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id))
					{
						//挨拶してくれた
						stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
					}
					else
					{
						//挨拶に返事した
						Destroy(buttonGreeting.gameObject);
						labelGreeted.Text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
					}
				}
			}
		}
		
		// Both buttons are pointed at this component as the script whose method they invoke.
		buttonInviting.scriptWithMethodToInvoke = this;
		buttonGreeting.scriptWithMethodToInvoke = this;
		
		callback = _callback;
		
		if (callback == null)
		{
			return;
		}
	}

	public void OnClickButton()
	{
		DebugTool.Log("OnClickButton "+(callback!=null));
		
		UserData uData = GameStateManager.UserData.Value;
		// The tutorial mask is reset only when tutorial2 status equals 31, before the callback
		// runs.
		if (uData!=null && uData.tutorial2.status == 31)
		{
			ShortTutorialManager stManager = ShortTutorialManager.GetInstance();
			stManager.ResetMask();
		}
		
		if (callback != null)
		{
			callback(index, friendData, stype1);
		}
	}
}
