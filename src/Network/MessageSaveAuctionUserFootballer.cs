/*
 * Sends a command carrying one footballer id and a sell price, and keeps only the returned status
 * code.
 */
using System.Collections;
using MiniJSON;
using UnityEngine;

namespace Network
{
    public class MessageSaveAuctionUserFootballer : Message
    {
        public StatusCode status_Code
        { get; private set; }

        private string id;
        private string sell_price;

        public MessageSaveAuctionUserFootballer(Callback callback,
            string footballerid,
            string sell_price,
            CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.SaveAuctionUserFootballer, callback, callbackErrorDialog)
        {
            // The footballerid argument is sent as the amid query parameter.
            this.id = footballerid;
            this.sell_price = sell_price;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // Values are inserted as given; id 12 and price 500 append &amid=12&sell_price=500.
            url += string.Format("&amid={0}&sell_price={1}", id, sell_price);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // The reply body is not read; success depends only on the transport flag.
            status_Code = statusCode;
            if (!success)
                return false;
            return true;
        }
    }
}
