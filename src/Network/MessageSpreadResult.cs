/*
 * Reports that a friend invitation was sent and collects the bonus. SendContent posts only the
 * spread type. CallbackNetworkContent first handles the already-given case, then builds a
 * LoginBonus from bonus_items and takes the user data if the reply has it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 友達招待メッセージを送ったことを伝え、招待ボーナスを受け取る
	/// </summary>
	public class MessageSpreadResult : Message
	{
		/// <summary>
		/// Where the invitation went (3 = LINE).
		/// </summary>
		public int SpreadType { get; private set; }

		public LoginBonus BonusItems { get; private set; }

		public UserData MyData { get; private set; }

		/// <summary>
		/// The bonus was already given; ReleaseTime tells when the next one is possible.
		/// </summary>
		public bool IsAlreadySpread { get; private set; }

		public string ReleaseTime { get; private set; }

		public MessageSpreadResult(int spreadType, Callback callback)
			: base(Command.SpreadResult, callback)
		{
			SpreadType = spreadType;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("type", SpreadType);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// ALREADY_SPREAD is checked before success, and release_time must then be present. If
			// it is missing, the callback fails even when the request itself succeeded.
			IsAlreadySpread = (statusCode == StatusCode.ALREADY_SPREAD);
			if (IsAlreadySpread)
			{
				string releaseTime;
				if (!GetData(data, "release_time", out releaseTime))
				{
					return false;
				}
				ReleaseTime = releaseTime;
			}
			if (!success)
			{
				return false;
			}
			List<object> items;
			if (!GetData(data, "bonus_items", out items))
			{
				return false;
			}
			LoginBonus bonus = new LoginBonus();
			// A null bonus_items list is allowed and gives an empty bonus with isBonus false; one
			// malformed entry fails the whole reply.
			if (items != null)
			{
				foreach (object item in items)
				{
					IDictionary itemData = item as IDictionary;
					int itemId;
					int amount;
					if (itemData == null || !GetData(itemData, "item_id", out itemId) || !GetData(itemData, "amount", out amount))
					{
						return false;
					}
					bonus.item_id.Add(itemId);
					bonus.item_amount.Add(amount);
				}
			}
			bonus.isBonus = bonus.item_id.Count > 0;
			UserData userData = null;
			// The user key is optional, and without it MyData becomes null. A user key that cannot
			// be parsed fails the reply.
			if (IsKeyData(data, "user") && !MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			BonusItems = bonus;
			MyData = userData;
			return true;
		}
	}
}
