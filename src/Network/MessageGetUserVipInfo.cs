/*
 * Fetches the user's VIP info and parses the "vip_info" object into VipInfo, whose level and
 * counts arrive as strings. The status code is kept for callers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserVipInfo : Message
	{
		public VipInfo data;
		public StatusCode status_Code { get; private set; }

		public MessageGetUserVipInfo (Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base (Command.GetUserVipInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			// Recorded before the success check, so callers can see why a failed request failed.
			status_Code = statusCode;
			if (!success) {
				return false;
			}

			VipInfo vipInfo;
			if (!JsonHelper.FromJson<VipInfo>(data, out vipInfo, @"vip_info")) {
				return false;
			}
			this.data = vipInfo;
			return true;
		}
	}
}

[JsonSerializable]
public class VipInfo
{
	/// <summary>
	/// All three fields are strings as received; nothing here converts them to numbers.
	/// </summary>
	public string level;
	public string current_num;
	public string next_num;
}
