/*
 * Holds the client-side records for the friend screens. FriendData pairs a UserData with a
 * relationship state, last-login text and a greeting flag. ActivityData is one match-history
 * entry: the opponent's club name, level and emblem, the win, loss and draw counts, a message and
 * a timestamp.
 */
using System.Collections.Generic;
using UnityEngine;


public class FriendData
{
	#region Variable
	
	private UserData		userData;
	private STATE			friendState;
	private string 			lastLogin;

	public 	bool 			isGreeting;

	/// <summary>
	/// Neither constructor sets this, so it stays null until something assigns it.
	/// </summary>
	public Dictionary<int, LeagueMatchState>  MacthState{ get; set; }
	
	public enum STATE{
		NONE = 0,
		STATUS_INITIAL,				// 初期
		STATUS_INVITING,			// 招待中
		STATUS_INVITED,				// 承認待ち
		STATUS_FRIEND,				// フレンド
		STATUS_NPC,					// NPC
		STATUS_CUP,					// CUP
	}
	#endregion

	#region Accessor

	public UserData UserData
	{
		get { return userData; }
		set { userData = value; }
	}
	
	public STATE FriendState
	{
		get { return friendState; }
		set { friendState = value; }
	}

	public string LastLogin
	{
		get { return lastLogin; }
		set { lastLogin = value; }
	}

	#endregion

	#region Method
	//コンストラクタ
	public FriendData(UserData _user, STATE _state, string _login, bool _isGreeting = false)
	{
		userData = _user;
		friendState = _state;
		lastLogin = _login;
		isGreeting = _isGreeting;
	}

	public FriendData(NpcClubData _npc, STATE _state, string _login, bool _isGreeting)
	{
		// An NPC club gets a fresh UserData that carries only its name, emblem and level; every
		// other UserData field keeps its default value.
		userData = new UserData();
		userData.club_name = _npc.name;
		userData.emblem_id = _npc.emblem_id;
		userData.level = _npc.level;
		friendState = _state;
		lastLogin = _login;
		isGreeting = _isGreeting;
	}
	#endregion
}

[JsonSerializable]
public class ActivityData
{
	#region Variable

	// 履歴ID
	public int id;
	
	// 対戦相手のユーザーID
	public int from_user_id;
	
	// 対戦相手のクラブ名
	public string from_user_club_name;
	
	// 対戦相手のユーザーレベル
	public int from_user_level;
	
	// 対戦相手のクラブエンブレムID
	public int from_user_emblem_id;
	
	// 対戦成績
	public int from_user_win;
	public int from_user_lose;
	public int from_user_draw;

	// メッセージ
	public string message;
	
	// 対戦日時
	public string created_at;

	#endregion
}
