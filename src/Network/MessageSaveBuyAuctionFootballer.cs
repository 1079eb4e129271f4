/*
 * Sends the buy command for one auction listing, identified by its amid, and records the status
 * code returned.
 */
using System.Collections;
using MiniJSON;
using UnityEngine;

namespace Network
{
    public class MessageSaveBuyAuctionFootballer : Message
    {
        public StatusCode status_Code
        { get; private set; }

        private string id;

        public MessageSaveBuyAuctionFootballer(Callback callback,
            string id,
            CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.SaveBuyAuctionFootballer, callback, callbackErrorDialog)
        {
            this.id = id;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // A listing id of 7 appends &amid=7 to the standard command URL.
            url += string.Format("&amid={0}", id);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Only the status code is kept; no data from the reply is parsed.
            status_Code = statusCode;
            if (!success)
                return false;
            return true;
        }
    }
}
