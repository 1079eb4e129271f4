/*
 * Saves terms-of-use agreement for a new user, built on the base URL parameters like the master
 * requests. The body holds manager.Uiid under "uuid" and use_agreement 1.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 利用規約への同意を保存する(新規ユーザー)
	/// </summary>
	public class MessageSaveUseAgreement2 : Message
	{
		public MessageSaveUseAgreement2(Callback callback)
			: base(Command.SaveUseAgreement2, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>();
			data.Add("uuid", manager.Uiid);
			data.Add("use_agreement", 1);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
