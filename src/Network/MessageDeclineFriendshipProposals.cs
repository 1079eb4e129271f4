/*
 * Sends a decline of a friendship proposal for one user id and reads back the caller's refreshed
 * user record. The constructor stores the target id, SendContent posts it as a "user_id" body
 * field, and CallbackNetworkContent turns the returned status code into flags before it looks at
 * the body.
 */
namespace Network
{
	public class MessageDeclineFriendshipProposals : Message
	{
		public int UserId { get; private set; }
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }
		public UserData MyData { get; private set; }


		public MessageDeclineFriendshipProposals(Callback _callback, int _userid)
			: base(Command.DeclineFriendshipProposals, _callback, null)
		{
			UserId = _userid;
		}


		protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
		{
			_url = GetUrlWithBaseParam(Command);

			// This message puts its parameter in a dictionary body, while the URL carries only the
			// base parameters.
			_data = new System.Collections.Generic.Dictionary<string, object>();
			_data.Add("user_id", UserId);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode);

			// The flags are set before the success check, so callers can see which friendship
			// conflict occurred even when the request failed. At most one flag is true, because
			// each one compares against a different code.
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

			// In test mode the body is not parsed and MyData is left as it was.
			if (!NetworkTest.IsTest)
			{
				UserData user;
				// A missing or unparseable "user" object makes the whole response count as failed.
				if (!JsonHelper.FromJson(data, out user, "user"))
				{
					return false;
				}

				MyData = user;
			}

			return true;
		}
	}
}
