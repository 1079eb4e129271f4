/*
 * Buys a transfer-market trade: up to three owned footballer ids and the trade id are added to the
 * standard URL as query parameters, with no body. On success the returned "user" object is read
 * into MyData. status_Code keeps the server status whether or not the call succeeded.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 移籍市場の取引商品を購入する
	/// </summary>
	public class MessageAcceptTrade : Message
	{
		public long[] footBallerList;
		
		public StatusCode status_Code { get; private set; }
		public int trade_id { get; private set; }
		
		// 返却データ
		public UserData MyData { get; private set; }
		
		public MessageAcceptTrade(Message.Callback callback, List<long> _userFootBallerList, int _trade_id ) : base( Command.AcceptTrade, callback )
		{
			// Always three slots, zero-filled; ids past the third are dropped and missing ones
			// stay 0.
			footBallerList = new long[3];
			
			int i = 0;
			for (i = 0; i < footBallerList.Length; i++) {
				footBallerList[i] = 0;
			}
			
			for (i = 0; i < _userFootBallerList.Count && i < footBallerList.Length; i++)
			{
				footBallerList[i] = _userFootBallerList[i];
			}
			
			trade_id = _trade_id;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = base.GetUrlWithStandardParam( this.Command );
			
			if (footBallerList != null) 
			{
				int i = 0;
				for (i = 0; i < footBallerList.Length; i++) {
					// Only positive ids are sent, named from 1: the list {5, 0, 9} becomes
					// &user_footballer_id1=5&user_footballer_id3=9.
					if( footBallerList[i] > 0 )
						url += string.Format("&user_footballer_id{0}={1}", i+1, footBallerList[i]);
				}
			}
			url += string.Format("&trade_id={0}", trade_id);
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;
			{
				UserData myData;
				if( !JsonHelper.FromJson<UserData>( data, out myData, "user" ) ) return false;
				this.MyData = myData;
			}
			return true;
		}
	}
}
