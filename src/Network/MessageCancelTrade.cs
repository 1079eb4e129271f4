/*
 * Cancels a listed trade by adding trade_id to the standard URL, with no body. status_Code keeps
 * the server status for the caller even on failure, and a successful reply needs no data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 移籍市場で出品している選手の取引をキャンセルする
	/// </summary>
	public class MessageCancelTrade : Message
	{
		public StatusCode status_Code { get; private set; }
		public int trade_id { get; private set; }

		public MessageCancelTrade(Message.Callback callback, int _trade_id) : base( Command.CancelTrade, callback)
		{
			trade_id = _trade_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = base.GetUrlWithStandardParam( this.Command );
			// Query parameters are added with "&" because the standard URL already has a query
			// string.
			url += string.Format("&trade_id={0}", trade_id);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;

			return true;
		}
	}
}
