/*
 * Registers a new club. SendContent builds the request with GetSignUpData from the club data given
 * to the constructor and the manager's Uiid, using the base-parameter URL rather than the standard
 * one. CallbackNetworkContent records two refusal reasons from the status code before parsing the
 * returned user data into MyData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// クラブを登録する
	/// </summary>
	public class MessageSignUp : Message
	{
		public UserData SendUserData { get; private set; }

		public UserData MyData { get; private set; }

		public bool IsNotSupportedCharacter { get; private set; }

		public bool IsUsedOutDeviceToken { get; private set; }

		public MessageSignUp(Callback callback, UserData userData)
			: base(Command.SignUp, callback)
		{
			SendUserData = userData;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = GetSignUpData(SendUserData, manager.Uiid);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// These flags are set from the status code before success is checked, so they hold on
			// a failed reply too.
			IsNotSupportedCharacter = (statusCode == StatusCode.NOT_SUPPORTED_CHARACTER);
			IsUsedOutDeviceToken = (statusCode == StatusCode.SAME_DEVICE_TOKEN_LIMIT);
			if (!success)
			{
				return false;
			}
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			MyData = userData;
			return true;
		}

		/// <summary>
		/// The club chosen at sign-up plus the device identity, as the request body.
		/// </summary>
		public static IDictionary GetSignUpData(UserData user, string uuid)
		{
			// MessageSignUpDummy uses this as well, so any key added here goes into both requests.
			// The uniform item sets are sent as JSON text, while the other fields are added as
			// they are.
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("uuid", uuid);
			data.Add("device_token", Utility.GetDeviceToken());
			data.Add("device_model", GameStateManager.GetDeviceModel());
			data.Add("club_name", user.club_name);
			data.Add("emblem_id", user.emblem_id);
			data.Add("hometown_id", user.hometown_id);
			data.Add("invitation_id", user.invitation_id);
			data.Add("facebook_id", user.facebook_id);
			data.Add("twitter_id", user.twitter_id);
			data.Add("field_uniform_items", JsonHelper.ToJson(user.field_uniform_items));
			data.Add("keeper_uniform_items", JsonHelper.ToJson(user.keeper_uniform_items));
			return data;
		}
	}
}
