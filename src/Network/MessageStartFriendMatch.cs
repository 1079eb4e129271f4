/*
 * Tells the server a friend match is starting by posting the SendParameter, which holds only the
 * transaction id, as JSON at the standard URL. Nothing in the reply is read; the callback returns
 * the request's success as it is.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンド戦の試合開始をサーバーに伝える
	/// </summary>
	public class MessageStartFriendMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
		}

		public SendParameter Parameter { get; private set; }

		public MessageStartFriendMatch(Callback callback, SendParameter parameter)
			: base(Command.StartFriendMatch, callback)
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
			return success;
		}
	}
}
