/*
 * Records that a night cup result was seen, sending the schedule ID under "night_cup_schedule_id".
 * The reply is judged only by its success flag, and nothing is read from it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 夜カップの結果を見たことを保存する
	/// </summary>
	public class MessageSaveNightCupResultViewed : Message
	{
		public int NightCupScheduleId { get; private set; }

		public MessageSaveNightCupResultViewed(int nightCupScheduleId, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveNightCupResultViewed, callback, callbackErrorDialog)
		{
			NightCupScheduleId = nightCupScheduleId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			// The ID goes into the body dictionary as a boxed int, not into the query string.
			data.Add("night_cup_schedule_id", NightCupScheduleId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
