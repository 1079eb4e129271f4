/*
 * Accepts a friend request from the given user: user_id goes in a JSON body to the base-parameter
 * URL, and on success the returned "user" object is read into MyData. The Is* flags are set from
 * the status code before the success check, so a callback can see which friend-state error the
 * server gave even when IsSuccess is false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 友達申請を承認する
	/// </summary>
	public class MessageAcceptFriendshipProposals : Message
	{
		/// <summary>
		/// The requesting user's id, sent as "user_id".
		/// </summary>
		public int UserId { get; private set; }
		
		// エラーコード対応分
		public bool IsAlreadyFriend {get; private set;}
		public bool IsNotFriend {get; private set;}
		public bool IsAlreadyInviting {get; private set;}
		public bool IsAlreadyInvited {get; private set;} 
		public bool IsTargetReachedMaxNumFriend {get; private set;}
		public bool IsInviterReachedMaxNumFriend {get; private set;}
		public bool IsInvalidFriendState {get; private set;}
		
		// 返却データ
		public UserData MyData { get; private set; }
		
		public MessageAcceptFriendshipProposals(Message.Callback _callback ,int _userid)
			: base(Command.AcceptFriendshipProposals, _callback )
		{
			this.UserId = _userid;
		}
		
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			// ヘッダのデータを送る。
			_url = base.GetUrlWithBaseParam( Command );
			
			// Send serializes this dictionary to JSON and posts it as the body.
			_data = new Dictionary<string, object>();
			_data.Add("user_id", UserId);
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			DebugTool.Log("CallbackNetworkContent:"+success +" "+statusCode.ToString());
			
			// Each flag matches one status code, so at most one is true, and all are false on
			// Success or on any other code.
			this.IsAlreadyFriend = statusCode == StatusCode.ALREADY_FRIEND;
			this.IsNotFriend = statusCode == StatusCode.NOT_FRIEND;
			this.IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;
			this.IsAlreadyInvited = statusCode == StatusCode.ALREADY_INVITED;
			this.IsTargetReachedMaxNumFriend = statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			this.IsInviterReachedMaxNumFriend = statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			this.IsInvalidFriendState = statusCode == StatusCode.INVALID_FRIEND_STATE;
			
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;
			
			#region デモ用にハードコードしてある処理はここから
			// In test mode a success returns true without reading "user", leaving MyData null.
			if( !NetworkTest.IsTest ) {
				{
					UserData myData;
					// A missing or unreadable "user" fails the message, which then leads to the
					// Etc error dialog unless the callback handles it.
					if( !JsonHelper.FromJson<UserData>( data, out myData, "user" ) ) return false;
					this.MyData = myData;
				}
			}
			#endregion デモ用にハードコードしてある処理はここまで
			return true;
		}
	}
}
