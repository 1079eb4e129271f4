/*
 * Saves completion of the club establishment challenge and reads back the updated user through
 * MessageGetUser.GetUserData. UserData is set only when that parse succeeds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// チャレンジ「クラブ設立」の達成を保存する
	/// </summary>
	public class MessageSaveTeamEstablished : Message
	{
		public UserData UserData { get; private set; }

		public MessageSaveTeamEstablished(Callback callback)
			: base(Command.SaveTeamEstablished, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			// Left unchanged on any failure, so it reflects this reply only after success.
			UserData = userData;
			return true;
		}
	}
}
