/*
 * Fetches the trade status of each friend and wraps each friend's UserData and trade status in a
 * TradeFriendData, a class declared in the global namespace rather than in Network. The request
 * URL is built with GetUrlWithBaseParam rather than GetUrlWithStandardParam. Each entry of the
 * "trades" array must hold a "user" object and a "status" object. GetFriends appends the parsed
 * entries to the caller's list and stops at the first bad entry. The callback sets its status-code
 * flags on every response, then builds Friends and, outside test mode, MyData.
 */
using System.Collections.Generic;
using System;


    public class TradeFriendData
    {
        //ユーザーID
        private UserData userData;
        //フレンド状態
        private STATE friendState;
        //最終ログイン
        private string lastLogin;
		// TradeStatus
		private TradeStatus _tradeStatus;


		// TradeStatus
		[JsonSerializable]
		public class TradeStatus
		{
			public int alive;
			public string created_at;
		}

		/// <summary>
		/// A copy of the status's alive value taken in the constructor; replacing tradeStatus later
		/// does not update it.
		/// </summary>
		public int alive;

		/// <summary>
		/// _state must not be null, since its alive field is read here; FriendState is not
		/// assigned, so it starts as NOT_TRADE, the enum's zero value.
		/// </summary>
		public TradeFriendData(UserData _user, TradeStatus _state,string _login)
		{
			userData = _user;
			_tradeStatus = _state;
			lastLogin = _login;
			alive = _tradeStatus.alive;
		}

        public UserData UserData
        {
            get{ return userData; }
            set{ userData = value; }
        }

        public STATE FriendState
        {
            get{ return friendState; }
            set{ friendState = value; }
        }

        public string LastLogin
        {
            get{ return lastLogin; }
            set{ lastLogin = value; }
        }

		public TradeStatus tradeStatus
		{
			get{ return _tradeStatus; }
			set{ _tradeStatus = value; }
		}

        /// <summary>
        /// LOGIN_LIMIT__NOT_TRADE takes the value 2, following NOW_TRADE.
        /// </summary>
        public enum STATE
        {
			NOT_TRADE= 0, 	// トレードしていない
			NOW_TRADE = 1, 	// トレードしている
			LOGIN_LIMIT__NOT_TRADE, // 期間ログインが空いているから、トレード不可能
        }
    }

namespace Network
{
	/// <summary>
	/// フレンド一覧を取得
	/// </summary>
	public class MessageGetTradeStatusOfFriend : Message
	{
		public MessageGetTradeStatusOfFriend(Callback _callback)
			: base(Command.GetTradeStatusOfFriend, _callback)
		{
		}

		public StatusCode			status_Code{ get; private set;}

		public bool                 IsAlreadyFriend{ get; private set;}
		public bool                 IsNotFriend{ get; private set;}
		public bool                 IsAlreadyInviting{ get; private set;}
		public bool                 IsAlreadyInvited{ get; private set;}
		public bool                 IsTargetReachedMaxNumFriend{ get; private set;}
		public bool                 IsInviterReachedMaxNumFriend{ get; private set;}
		public bool                 IsInvalidFriendState{ get; private set;}

		/// <summary>
		/// Null until a successful response; each success replaces it.
		/// </summary>
		public List<TradeFriendData> Friends{get;private set;}

		public UserData MyData{get; private set;}
        public int filter_type { get; private set; }
        public string filter_value { get; private set; }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
            DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
			// These flags are computed before the success check, so they describe a failed
			// response as well; at most one of them is true.
			IsAlreadyFriend = statusCode == StatusCode.ALREADY_FRIEND;
			IsNotFriend = statusCode == StatusCode.NOT_FRIEND;
			IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;
			IsAlreadyInvited = statusCode == StatusCode.ALREADY_INVITED;
			IsTargetReachedMaxNumFriend = statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			IsInviterReachedMaxNumFriend = statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			IsInvalidFriendState = statusCode == StatusCode.INVALID_FRIEND_STATE;
            if (!success)
            {
                return false;
            }
		
			//------------------------------------------------------------------
			// create friends list

			List<TradeFriendData> friendsTmp = new List<TradeFriendData>();
			// In test mode the response is ignored: Friends becomes an empty list and MyData keeps
			// its earlier value.
			if( !NetworkTest.IsTest )
			{
				// If this fails, Friends is not replaced, and any entries added to friendsTmp
				// before the bad one are dropped with it.
				if (!GetFriends(data,friendsTmp))
				{
					return false;
				}
                UserData myData = null;

                if (!JsonHelper.FromJson<UserData>(data, out myData, "user"))
                {
                    return false;
                }

                MyData = myData;

			}
			//------------------------------------------------------------------
			// set
			Friends = friendsTmp;
			DebugTool.Log("Friends:" + Friends.Count);

			return true;
		}
		/// <summary>
		/// 対象フレンド毎のデータ取得
		/// </summary>
		/// <returns><c>true</c>, if friends was gotten, <c>false</c> otherwise.</returns>
		/// <param name="_data">Data.</param>
		/// <param name="_list">List.</param>
		protected bool GetFriends(System.Collections.IDictionary _data,List<TradeFriendData> _list)
		{
			List<object> trades;
			if( !GetData( _data, "trades", out trades ) ){
				return false;
			}

			if ( trades != null)
			{
				foreach (var iFriend in trades)
				{
					var friendData = iFriend as System.Collections.IDictionary;
					if (friendData == null)
					{
						DebugTool.LogWarning("wrong UserData");
						return false;
					}
					// userData is reused: it first holds the "user" object and then the "status"
					// object.
					System.Collections.IDictionary userData = null;
					UserData user = null;				
					TradeFriendData.TradeStatus status = null;
					string login = null;

                    if (!GetData(friendData, "user", out userData))
					{
						DebugTool.Log("error user");
						return false;
					}							
                    if (!JsonHelper.FromJson<UserData>(userData, out user))
					{
						DebugTool.Log("error");
						return false;
					}
                    if (!GetData(friendData, "status", out userData))
					{
						DebugTool.Log("error status");
						return false;
					}
					if( !JsonHelper.FromJson<TradeFriendData.TradeStatus>( userData, out status ) ){
						DebugTool.Log("error");
						return false;
					}

					// No login time is read from the response here, so every entry gets an empty
					// LastLogin.
					login = string.Empty;
					TradeFriendData friend = new TradeFriendData(user,status,login);
					_list.Add(friend);
				}
			}
			return true;
		}
	}
}
