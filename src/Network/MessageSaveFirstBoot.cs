/*
 * Reports a first boot to the server by posting manager.Uiid under the uuid key on the base-param
 * URL. The reply is checked only for success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
    /// サーバー起動通知
	/// </summary>
    public class MessageSaveFirstBoot : Message
	{
        public MessageSaveFirstBoot(Callback callback)
            : base(Command.SaveFirstBoot, callback)
		{

		}
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithBaseParam(Command);
            data = new Dictionary<string, object>();
            // The value is read when the request is built, so it reflects the manager's state at
            // send time.
            data.Add("uuid", manager.Uiid);
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
			if (!success)
			{
				return false;
            }
            return true;
		}
	}
}
