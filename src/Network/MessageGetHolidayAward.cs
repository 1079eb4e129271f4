/*
 * Fetches the current holiday event from the reply's "holiday" object into data, recording the
 * status code before the success check.
 */
using System.Collections;

namespace Network
{
    public class MessageGetHolidayAward : Message
    {
        public HolidayData data;
        /// <summary>
        /// Starts as true and becomes false only when the request succeeded but the "holiday"
        /// object could not be converted. A failed request leaves it true.
        /// </summary>
        public bool HasAward = true;

        public MessageGetHolidayAward(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetHolidayAward, callback, callbackErrorDialog)
        {
        }

        public StatusCode status_Code { get; private set; }

        #region implement
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            this.status_Code = statusCode;
            
            if(!success)
            {
                return false;
            }

            HolidayData holidayData;

            if (!JsonHelper.FromJson<HolidayData>(data, out holidayData, "holiday"))
            {
                HasAward = false;
                return false;
            }

            // data stays null whenever the callback returns false.
            this.data = holidayData;
            
            return true;
        }
        #endregion
    }
}

[JsonSerializable]
public class HolidayData
{
    public string holiday_id;
    public string holiday_name;
    public string start_time;
    public string end_time;
    public string holiday_is_award;
    public System.Collections.Generic.List<HolidayAward> holiday_award;
}
