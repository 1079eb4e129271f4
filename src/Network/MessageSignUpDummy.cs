/*
 * Creates a user from a provisional club and keeps the session it returns. The request body is the
 * same as MessageSignUp's, built by MessageSignUp.GetSignUpData. The reply is read as LoginData,
 * giving SessionId and UserId instead of user data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 仮クラブでユーザーを作成し、セッションを得る
	/// </summary>
	public class MessageSignUpDummy : Message
	{
		public UserData SendUserData { get; private set; }

		public string SessionId { get; private set; }

		public int UserId { get; private set; }

		public bool IsNotSupportedCharacter { get; private set; }

		public bool IsUsedOutDeviceToken { get; private set; }

		public MessageSignUpDummy(Callback callback, UserData userData)
			: base(Command.SignUpDummy, callback)
		{
			SendUserData = userData;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = MessageSignUp.GetSignUpData(SendUserData, manager.Uiid);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			IsNotSupportedCharacter = (statusCode == StatusCode.NOT_SUPPORTED_CHARACTER);
			IsUsedOutDeviceToken = (statusCode == StatusCode.SAME_DEVICE_TOKEN_LIMIT);
			if (!success)
			{
				return false;
			}
			LoginData loginData;
			// A reply that does not deserialize into LoginData counts as failure and leaves
			// SessionId and UserId unset.
			if (!JsonHelper.FromJson<LoginData>(data, out loginData))
			{
				return false;
			}
			SessionId = loginData.session_id;
			UserId = loginData.user_id;
			return true;
		}
	}
}
