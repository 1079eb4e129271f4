/*
 * Requests the roulette board and reads it from the reply's "lottery_award" object into the public
 * data field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ルーレットの盤面を取得する
	/// </summary>
	public class MessageGetLotteryAward : Message
	{
		public LotteryAward data;

		public MessageGetLotteryAward(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetLotteryAward, callback, callbackErrorDialog)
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
			// this.data is needed because the parameter named data hides the field; an award that
			// is present but null still counts as failure.
			return JsonHelper.FromJson<LotteryAward>(data, out this.data, "lottery_award") && this.data != null;
		}
	}
}
