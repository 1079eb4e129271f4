/*
 * Fetches a VIP award value from the "pos" key of the reply into data, and keeps the status code
 * for callers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetVipAwardUserInfo : Message
	{
		public string data;

		public MessageGetVipAwardUserInfo (Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base (Command.GetVipAwardUserInfo, callback, callbackErrorDialog)
		{
		}

		public StatusCode status_Code { get; private set; }

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			// Kept before the success check, so it is readable on failure too.
			status_Code = statusCode;
			if (!success) {
				return false;
			}

			// A missing "pos" yields an empty string while still reporting success.
			if (!GetData (data, @"pos", out this.data)) {
				this.data = string.Empty;
				return true;
			}
			return true;
		}
	}
}
