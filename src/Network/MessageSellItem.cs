using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アイテム・選手を売却する
	/// </summary>
	public class MessageSellItem : Message
	{
		/// <summary>
		/// The kind of thing sold, also the target_type of box items. The label is the "type" text
		/// of a gift.
		/// </summary>
		public enum ItemType
		{
			[Label("item")]
			ITEM = 1,
			[Label("pc_footballer")]
			PC_FOOTBALLER = 2,
			[Label("bc_footballer")]
			BC_FOOTBALLER = 3,
		}

		public ItemType TargetType { get; private set; }

		public int TargetId { get; private set; }

		public UserData MyData { get; private set; }

		/// <summary>
		/// The server refused: the thing may not be sold now.
		/// </summary>
		public bool IsCannotSell { get; private set; }

		public MessageSellItem(Callback callback, ItemType targetType, int targetId)
			: base(Command.SellItem, callback)
		{
			TargetType = targetType;
			TargetId = targetId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("target_type", (int)TargetType);
			data.Add("target_id", TargetId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.ITEM_CANNOT_SELL:
				case StatusCode.ITEM_CANNOT_SELL_STATE:
				case StatusCode.ITEM_CANNOT_SELL_IN_CUP_MATCH:
				case StatusCode.ITEM_CANNOT_SELL_ON_TRADE:
				case StatusCode.ITEM_CANNOT_SELL_IN_LEGEND_MATCH:
					IsCannotSell = true;
					break;
			}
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
