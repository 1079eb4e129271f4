/*
 * Fetches award tip texts and deserializes the response's "tips" object into the public data
 * field. It also keeps the raw status code for callers.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetAwardTips : Message
	{
		public StatusCode status_Code { get; private set; }

		public AwardTips data;

		public MessageGetAwardTips(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null)
			: base (Command.GetAwardTips, callback, callbackErrorDialog)
		{

		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url    = GetUrlWithStandardParam(Command);
			// Appends a random integer from 0 to 9,999,999 (the int overload of Range excludes its
			// upper bound), e.g. "&r=4821337", so repeated requests get differing URLs.
			url += "&r=" + UnityEngine.Random.Range(0, 10000000);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// Recorded before the success check so that it is available on failure too.
			status_Code = statusCode;
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson<AwardTips>(data, out this.data, "tips"))
			{
				return false;
			}

			return true;
		}
    }
}

[JsonSerializable]
public class AwardTips
{
	public string daily_active;
	public string holiday;
	public string sginin;
}
