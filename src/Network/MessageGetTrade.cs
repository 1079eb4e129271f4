/*
 * Retrieves trade records from the server, optionally for one trade ID, and exposes them as
 * TradesDataList together with the user's own UserData in MyData. TradesData mirrors one JSON
 * trade object, and its footballer ID fields are nullable so that null values in the JSON are
 * accepted. The callback fills TradesDataList before it reads "user", so a response that lacks
 * "user" keeps the new list but reports failure and leaves status_Code unset. GetTradesDataAlive
 * searches the stored list for a live trade.
 */
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// トレード情報を取得
	/// </summary>
	public class MessageGetTrade : Message
	{
        [JsonSerializable]
        public class TradesData
        {
            public int id;
            public int alive;
            public int status_from;
            public int status_to;
            public int advance;
            public int from_user_id;
            public int from_user_notify;
            public int? from_user_footballer_id1;
            public int? from_user_footballer_id2;
            public int? from_user_footballer_id3;
            public int to_user_id;
            public int to_user_viewed;
            public int to_user_notify;
            public int? to_user_footballer_id1;
            public int? to_user_footballer_id2;
            public int? to_user_footballer_id3;
            public int to_game_point;
        }

        /// <summary>
        /// Values run from 0 to 4 in declaration order, so REQUEST is 1 and CONFIRM is 4.
        /// </summary>
        public enum STATE
        {
            NOT_TRADE = 0, // トレードしていない
            REQUEST,       // トレードをリクエスト
            ACCEPT,        // トレードを受け取った
            DECI,          // トレードを拒否された
            CONFIRM,       // キャンセル確定として、ボタンなしで表示させる)
        }

		public MessageGetTrade(Callback callback, int _trade_id = 0)
            : base(Command.GetTrade, callback)
        {
			trade_id = _trade_id;
        }

		public StatusCode			status_Code{ get; private set;}

		public Dictionary<int, TradesData> TradesDataDicctionary { get; private set; }
		public List<TradesData> TradesDataList { get; private set; }

        public int    trade_id{ get; private set; }

        public UserData MyData { get; private set; }
        
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// A trade_id of 0, which is the constructor's default, means no trade_id parameter is
			// sent.
			if(trade_id != 0){
				url += string.Format("&trade_id={0}", trade_id);
			}
            return true;
        }

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
            if (!success)
            {
                return false;
            }

			List<TradesData> tradesDataList;
			if( !GetTradesData(data, out tradesDataList) ){
				return false;
			}

			TradesDataList = tradesDataList;

			UserData myData = null;
			if( !JsonHelper.FromJson<UserData>(data,out myData, "user") ){
				return false;
			}
			MyData = myData;
			// Set only on the fully successful path, after MyData.
			status_Code = statusCode;
			return true;
		}

		static bool GetTradesData(System.Collections.IDictionary 		data,
												 out List<TradesData> 	tradesDataList)
		{
            tradesDataList = null;
            // In test mode the response is not read and an empty list is returned; a null "trades"
            // value also yields an empty list.
            if (!NetworkTest.IsTest)
            {
                List<object> tradesSource = null;
                if( !GetData( data, "trades", out tradesSource ) ){
                    return false;
                }
				List<TradesData> list = new List<TradesData> ();
				if (tradesSource != null) {
					foreach (var itrades_data in tradesSource) {
						var inmsData = itrades_data as System.Collections.IDictionary;
						if (inmsData == null) {
							DebugTool.LogWarning ("wrong tradeSource");
							return false;
						}

						TradesData itemMs;
						if (!JsonHelper.FromJson<TradesData> (inmsData, out itemMs)) {
							return false;
						}
		                
						list.Add (itemMs);
					}
				}
				tradesDataList = list;
            }
            else{
				tradesDataList = new List<TradesData> ();
            }

            return true;
        }

		/// <summary>
		/// Returns the first trade in list order whose alive value is exactly 1, or null when the
		/// list is unset, empty or has no such entry.
		/// </summary>
		public TradesData GetTradesDataAlive(){
			if (TradesDataList == null) {
				return null;
			} else {

				for (int i = 0; i < TradesDataList.Count; i++) {
					if (TradesDataList [i].alive == 1) {
						return TradesDataList [i];
					}
				}
				return null;
			}
		}
    }
}
