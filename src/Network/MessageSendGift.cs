using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Sends one of the player's own footballers to another club as a present; the reply carries
	/// the sender's user data (club money less the present cost).
	/// </summary>
	public class MessageSendGift : Message
	{
		public int ToUserId { get; private set; }
		public long OwnedFootballerId { get; private set; }
		public UserData MyData { get; private set; }

		public MessageSendGift(Callback callback, int toUserId, long ownedFootballerId)
			: base(Command.SendGift, callback)
		{
			ToUserId = toUserId;
			OwnedFootballerId = ownedFootballerId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("to_user_id", ToUserId);
			data.Add("owned_footballer_id", OwnedFootballerId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			MyData = userData;
			return true;
		}
	}
}
