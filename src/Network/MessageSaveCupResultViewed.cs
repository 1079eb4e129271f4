/*
 * Tells the server that the result screen of one cup schedule has been shown, and reads back the
 * user record. An optional error dialog callback is passed straight to the base message. The reply
 * must contain user data for the call to succeed.
 */
#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// カップ結果画面表示通知
	/// </summary>
    public class MessageSaveCupResultViewed : Message
	{
        public int CupScheduleID { get; private set; }

        public UserData UserData { get; private set; }

        public MessageSaveCupResultViewed(int _schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveCupResultViewed, callback, callbackErrorDialog)
		{
			CupScheduleID = _schedule_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
            data = new Dictionary<string, object>();
            // Only the schedule id is sent. Which screen was viewed is implied by the command
            // itself.
            data.Add("cup_schedule_id", CupScheduleID);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			UserData _userData;
			if (!MessageGetUser.GetUserData(data, out _userData))
			{
				return false;
			}
            // Assigned only after a successful read, so a failed read keeps the previous UserData.
            UserData = _userData;
			return true;
		}
	}
}
#pragma warning restore 1591
