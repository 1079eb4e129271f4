/*
 * Sends a request about a friendship proposal to one user and records how the server answered.
 * CallbackNetworkContent turns the status code into a set of flags before it checks success, so
 * callers can read why a failed request failed. On success it parses the player's own data unless
 * NetworkTest.IsTest is set.
 */
namespace Network
{
	public class MessageWithdrawFriendshipProposals : Message
	{
		public int UserId{ get; private set; }
		public bool IsAlreadyFriend{ get; private set; }
		public bool IsNotFriend{ get; private set; }
		public bool IsAlreadyInviting{ get; private set; }
		public bool IsAlreadyInvited{ get; private set; }
		public bool IsTargetReachedMaxNumFriend{ get; private set; }
		public bool IsInviterReachedMaxNumFriend{ get; private set; }
		public bool IsInvalidFriendState{ get; private set; }
		public UserData MyData{ get; private set; }
		
		public MessageWithdrawFriendshipProposals( Message.Callback _callback, int _userid ) : base(Command.WithdrawFriendshipProposals, _callback)
		{
			this.UserId = _userid;
		}

		protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
		{
			// Uses GetUrlWithBaseParam, whereas the item messages in this document use
			// GetUrlWithStandardParam.
			_url = GetUrlWithBaseParam(Command);
			
			_data = new System.Collections.Generic.Dictionary<string, object>();
			_data.Add("user_id", UserId);
			
			return true;
		}
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
			
			// Every flag is recomputed on each call, so values from an earlier response never
			// carry over; a code matching none of them leaves all flags false.
			IsAlreadyFriend                = (statusCode == StatusCode.ALREADY_FRIEND               );
			IsNotFriend                    = (statusCode == StatusCode.NOT_FRIEND                   );
			IsAlreadyInviting              = (statusCode == StatusCode.ALREADY_INVITING             );
			IsAlreadyInvited               = (statusCode == StatusCode.ALREADY_INVITED              );
			IsTargetReachedMaxNumFriend    = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			IsInviterReachedMaxNumFriend   = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);

			if (success == false)
			{
				return false;
			}

			// In test mode MyData is not assigned, and the method still returns true.
			if (NetworkTest.IsTest == false)
			{ // プレーヤーデータ
				UserData myData;
				if (!JsonHelper.FromJson<UserData>(data, out myData, "user"))
				{
					return false;
				}
				MyData = myData;
			}
			return true;
		}
	}
}
