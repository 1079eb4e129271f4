/*
 * Tells the server a league match is starting. The SendParameter with its transaction id is
 * serialized by JsonHelper.ToJson and posted at the standard URL. Nothing in the reply body is
 * parsed, so success alone is the result.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// リーグ戦の試合開始をサーバーに伝える
	/// </summary>
	public class MessageStartLeagueMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
		}

		public SendParameter Parameter { get; private set; }

		public MessageStartLeagueMatch(Callback callback, SendParameter parameter)
			: base(Command.StartLeagueMatch, callback)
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
