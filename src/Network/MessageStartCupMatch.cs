/*
 * Tells the server a cup match is starting, posting the transaction id and cup schedule id
 * serialized from SendParameter. The result is just success. CheckNotOpen is static, so
 * MessageStartNightCupMatch reuses the same closed-cup test.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// カップ戦の試合開始をサーバーに伝える
	/// </summary>
	public class MessageStartCupMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int cup_schedule_id;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsNotOpen { get; private set; }

		/// <summary>
		/// The cup (or night cup) is outside its opening hours.
		/// </summary>
		public static bool CheckNotOpen(StatusCode statusCode)
		{
			return statusCode == StatusCode.CUP_NOT_OPEN;
		}

		public MessageStartCupMatch(Callback callback, SendParameter parameter)
			: base(Command.StartCupMatch, callback)
		{
			Parameter = parameter;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = JsonHelper.ToJson(Parameter);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// IsNotOpen is set before returning, so a failed start can be told apart as the cup
			// being closed.
			IsNotOpen = CheckNotOpen(statusCode);
			return success;
		}
	}
}
