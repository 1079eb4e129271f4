/*
 * Tells the server a night cup match is starting, posting the transaction id and night cup
 * schedule id. No reply data is read; the callback sets IsNotOpen and returns success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 夜カップ戦の試合開始をサーバーに伝える
	/// </summary>
	public class MessageStartNightCupMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int night_cup_schedule_id;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsNotOpen { get; private set; }

		public MessageStartNightCupMatch(Callback callback, SendParameter parameter)
			: base(Command.StartNightCupMatch, callback)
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
			// Uses MessageStartCupMatch.CheckNotOpen, so a closed night cup is recognised by the
			// same CUP_NOT_OPEN code as a cup.
			IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);
			return success;
		}
	}
}
