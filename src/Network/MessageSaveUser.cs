/*
 * Saves the given user data by sending it serialized under "user" in the body; the reply is judged
 * only by success, and nothing is read back.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ユーザー情報を保存する
	/// </summary>
	public class MessageSaveUser : Message
	{
		public UserData SendUserData { get; private set; }

		public MessageSaveUser(Callback callback, UserData userData, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveUser, callback, callbackErrorDialog)
		{
			SendUserData = userData;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			// The serialized form is nested as one value rather than spread across the body's top
			// level.
			data.Add("user", JsonHelper.ToJson(SendUserData));
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
