/*
 * Fetches the VIP level for the id passed to the constructor. The id is sent as the uid query
 * parameter, and the "vip_level" string is stored in data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserVipLevel : Message
	{
		public string data;
		private string id;

		public MessageGetUserVipLevel (Callback callback, string id, CallbackErrorDialog callbackErrorDialog = null) : base (Command.GetUserVipLevel, callback, callbackErrorDialog)
		{
			this.id = id;
		}

		public StatusCode status_Code { get; private set; }

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			// The id is appended as given, without URL encoding.
			url += "&uid=" + this.id;
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success) {
				return false;
			}

			// A missing "vip_level" is not an error: data becomes an empty string and the call
			// still succeeds.
			if (!GetData (data, @"vip_level", out this.data)) {
				this.data = string.Empty;
				return true;
			}
			return true;
		}
	}
}
