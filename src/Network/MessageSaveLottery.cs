/*
 * Spins the roulette with the fee mode in the query and reads the winning position from the
 * reply's "pos" value into the data field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ルーレットを回す
	/// </summary>
	public class MessageSaveLottery : Message
	{
		/// <summary>
		/// 0 free, 1 paid.
		/// </summary>
		public int IsFee { get; private set; }

		/// <summary>
		/// The winning cell (0-17) as text.
		/// </summary>
		public string data;

		public MessageSaveLottery(Callback callback, int isFee, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveLottery, callback, callbackErrorDialog)
		{
			IsFee = isFee;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += "&is_fee=" + IsFee;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// GetData fills this.data, the field hidden by the parameter; a false from GetData or
			// a null "pos" fails the spin.
			return GetData(data, "pos", out this.data) && this.data != null;
		}
	}
}
