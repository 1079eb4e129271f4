/*
 * Tells the server a legend match is starting, posting the transaction id and legend schedule id.
 * The callback reads no reply data; it only sets IsNotOpen from the status code and returns
 * success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド戦の試合開始をサーバーに伝える
	/// </summary>
	public class MessageStartLegendMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int legend_schedule_id;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsNotOpen { get; private set; }

		public MessageStartLegendMatch(Callback callback, SendParameter parameter)
			: base(Command.StartLegendMatch, callback)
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
			// Unlike the cup messages, this tests LEGEND_NOT_OPEN directly rather than calling
			// MessageStartCupMatch.CheckNotOpen.
			IsNotOpen = (statusCode == StatusCode.LEGEND_NOT_OPEN);
			return success;
		}
	}
}
