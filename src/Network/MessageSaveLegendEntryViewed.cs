/*
 * Records that the legend entry notice for one schedule was seen, sending the schedule ID in the
 * body. The reply handler reads only the status code.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンドのエントリー告知を見たことを保存する
	/// </summary>
	public class MessageSaveLegendEntryViewed : Message
	{
		public int LegendScheduleId { get; private set; }

		/// <summary>
		/// The server already had the entry marked as viewed.
		/// </summary>
		public bool IsEntryViewed { get; private set; }

		public MessageSaveLegendEntryViewed(Callback callback, int legendScheduleId, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveLegendEntryViewed, callback, callbackErrorDialog)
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
			// Taken from the status code before success is returned, whatever success is; success
			// passes through unchanged.
			IsEntryViewed = (statusCode == StatusCode.LEGEND_ENTRY_VIEWED);
			return success;
		}
	}
}
