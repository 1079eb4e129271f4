/*
 * Retrieves the remaining time until the free gacha draw using only the standard parameters, and
 * stores the reply's "leave_time" string in freeTime. The status code is recorded before the
 * success check.
 */
using System.Collections;

namespace Network
{
    /// <summary>
    /// ガチャの無料ガチャ残り時間の通信
    /// </summary>
    public class MessageGetGachaFreeTime : Message
    {
        public string freeTime;
        public MessageGetGachaFreeTime(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetGachaFreeTime, callback, callbackErrorDialog)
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
            if (!success)
            {
                return false;
            }

            // A missing or unreadable leave_time is not treated as an error. freeTime becomes
            // empty and the callback still succeeds.
            if (!GetData(data, "leave_time", out freeTime))
            {
                freeTime = string.Empty;
            }
            return true;
        }
        #endregion
    }
}
