/*
 * Sends a friend request to one user and reports why it failed. CallbackNetworkContent sets seven
 * flags from the status code before checking success, so every flag is recomputed on each reply.
 * On success outside test mode, it reads the updated user record into MyData. A reply without a
 * user entry then counts as failure.
 */
#pragma warning disable 1591
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageProposeFriendships : Message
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

        public MessageProposeFriendships(Callback _callback, int _userid) : base(Command.ProposeFriendships, _callback)
		{
			UserId = _userid;
		}

		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
            // Uses GetUrlWithBaseParam, not the standard-param URL that most messages here use,
            // and sends only user_id in the body.
            _url = GetUrlWithBaseParam(Command);
            _data = new Dictionary<string, object>();
			_data.Add("user_id", UserId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
            DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode);
            // Each flag compares the status with one code and is set whether or not success is
            // true. A plain success leaves all seven false.
            IsAlreadyFriend = (statusCode == StatusCode.ALREADY_FRIEND);
            IsNotFriend = (statusCode == StatusCode.NOT_FRIEND);
            IsAlreadyInviting = (statusCode == StatusCode.ALREADY_INVITING);
            IsAlreadyInvited = (statusCode == StatusCode.ALREADY_INVITED);
            IsTargetReachedMaxNumFriend = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
            IsInviterReachedMaxNumFriend = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
            IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);

            if (!success)
			{
				return false;
			}

			// In test mode MyData is left unset, and success depends on the status alone.
			if (!NetworkTest.IsTest)
			{
				UserData _my;
				if (!JsonHelper.FromJson(data, out _my, "user"))
				{
					return false;
				}
				// MyData changes only after a successful parse, so a failed parse keeps the
				// previous user record.
				MyData = _my;
			}
			return true;
		}
	}
}
#pragma warning restore 1591
