/*
 * Asks the server whether the final standings of one night cup schedule have been fixed, and
 * exposes the answer as the Flags boolean. The schedule number given to the constructor is sent as
 * the night_cup_schedule_id query parameter. A failed request or a missing "flags" value makes the
 * callback return false and leaves Flags unchanged.
 */
namespace Network
{
    /// <summary>
    /// 1ナイトカップの終了後、正式な順位を確定したかどうかを返す
    /// </summary>
    public class MessageGetNightCupCalculatedFlags : Message
    {
        public MessageGetNightCupCalculatedFlags(int _cup_number, Callback callback,CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetNightCupCalculatedFlags, callback, callbackErrorDialog)
        {
            CupNumber = _cup_number;
        }

        public int CupNumber { get; private set; }

        public bool Flags { get; private set; }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            url += string.Format("&night_cup_schedule_id={0}", CupNumber);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            //------------------------------------------------------------------
            // 順位を確定したら1 、まだ確定していないなら 0
            //------------------------------------------------------------------
            int flags = 0;
            if (!GetData(data, "flags", out flags))
            {
                return false;
            }

            // Only the exact value 1 counts as fixed; 0 or any other integer yields false.
            if (flags == 1)
            {
                Flags = true;
            }
            else
            {
                Flags = false;
            }

            return true;
        }
    }
}
