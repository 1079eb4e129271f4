/*
 * Asks the server to redraw the roulette board, passing the fee mode as an is_fee query parameter;
 * nothing is read from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ルーレットの盤面を引き直す
	/// </summary>
	public class MessageGetResetLotteryAward : Message
	{
		/// <summary>
		/// 0 free, 1 paid, 2 VIP free.
		/// </summary>
		public int IsFee { get; private set; }

		public MessageGetResetLotteryAward(Callback callback, int isFee, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetResetLotteryAward, callback, callbackErrorDialog)
		{
			IsFee = isFee;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// Appended after the standard parameters; for example, IsFee 1 adds "&is_fee=1".
			url += "&is_fee=" + IsFee;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return true;
		}
	}
}
