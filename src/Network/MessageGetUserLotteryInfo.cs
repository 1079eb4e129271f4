/*
 * Requests the remaining roulette spins and their cost, read from the reply's "lottery_info"
 * object into the public data field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ルーレットの残り回数と費用を取得する
	/// </summary>
	public class MessageGetUserLotteryInfo : Message
	{
		public LotteryNumInfo data;

		public MessageGetUserLotteryInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetUserLotteryInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// this.data names the field that the data parameter hides; a null "lottery_info" is
			// treated as failure.
			return JsonHelper.FromJson<LotteryNumInfo>(data, out this.data, "lottery_info") && this.data != null;
		}
	}
}
