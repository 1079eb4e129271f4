/*
 * Sells one item or footballer still waiting in the receive box, sending only its id. On success
 * the reply must hold both game_point and the user data; if either is missing, the callback
 * reports failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 受信BOXのアイテム・選手を受け取らずに売却する
	/// </summary>
	public class MessageSellUserBoxItem : Message
	{
		public int SellId { get; private set; }

		/// <summary>
		/// The club money (game point) after the sale.
		/// </summary>
		public int InBoxClubMoney { get; private set; }

		public UserData MyData { get; private set; }

		public MessageSellUserBoxItem(Callback callback, int sellId)
			: base(Command.SellUserBoxItem, callback)
		{
			SellId = sellId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("id", SellId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			int gamePoint;
			UserData userData;
			// Both reads must succeed before either property is set, so a partial reply leaves
			// InBoxClubMoney and MyData as they were.
			if (!GetData(data, "game_point", out gamePoint) || !MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			InBoxClubMoney = gamePoint;
			MyData = userData;
			return true;
		}
	}
}
