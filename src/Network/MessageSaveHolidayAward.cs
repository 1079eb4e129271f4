using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 祝日ギフトを受け取る
	/// </summary>
	public class MessageSaveHolidayAward : Message
	{
		public string HolidayId { get; private set; }

		/// <summary>
		/// The next holiday gift, when the reply names one (HasAward).
		/// </summary>
		public HolidayData data;

		public bool HasAward { get; private set; }

		public MessageSaveHolidayAward(Callback callback, string holidayId)
			: base(Command.SaveHolidayAward, callback)
		{
			HolidayId = holidayId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += "&holiday_id=" + HolidayId;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// A reply without a (further) holiday is still a success, only without an award.
			HolidayData holidayData = null;
			HasAward = IsKeyData(data, "holiday")
				&& JsonHelper.FromJson<HolidayData>(data, out holidayData, "holiday")
				&& holidayData != null;
			this.data = holidayData;
			return true;
		}
	}
}
