/*
 * Records that the legend result for one schedule was seen, sending the schedule ID in the body.
 * The constructor takes the ID before the callback, unlike the entry notice message.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンドの結果を見たことを保存する
	/// </summary>
	public class MessageSaveLegendResultViewed : Message
	{
		public int LegendScheduleId { get; private set; }

		/// <summary>
		/// The server already had the result marked as viewed.
		/// </summary>
		public bool IsResultViewed { get; private set; }

		public MessageSaveLegendResultViewed(int legendScheduleId, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveLegendResultViewed, callback, callbackErrorDialog)
		{
			LegendScheduleId = legendScheduleId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("legend_schedule_id", LegendScheduleId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Taken from the status code whatever success is, and success is returned as is.
			IsResultViewed = (statusCode == StatusCode.LEGEND_RESULT_VIEWED);
			return success;
		}
	}
}
