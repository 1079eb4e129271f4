/*
 * Fetches one page of received-item history from the user box. The page to request is fixed in the
 * constructor. The callback reads the paging fields now_page, max_page and count_per_page, then
 * parses user_box_histories into a list in server order and a dictionary keyed by position. Every
 * field of InBoxHistoryItemData is kept as a string, so numeric values reach callers unconverted.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetUserBoxHistoryItems : Message
    {
        public MessageGetUserBoxHistoryItems(
            Callback callback
			, int tagetPage
			)
            : base(Command.GetUserBoxHistoryItems, callback)
        {
			this.TagetPage = tagetPage;	// アクセス予定のページ
        }

		// ターゲットページ
		public int TagetPage { get; private set; }

		// 現在表示中のページ番号
		public int now_page { get; private set; }

		// 最大ページ
		public int max_page { get; private set; }

		// １ページ当たりの最大数
		public int count_per_page { get; private set; }

        public Dictionary<int, InBoxHistoryItemData> InBoxHistoryItemList { get; private set; }
		public List<InBoxHistoryItemData> listInBoxHistoryItemList { get; private set; }

        [JsonSerializable]
        public class InBoxHistoryItemData
        {
            public readonly string id;
            public readonly string reason_id;
            public readonly string send_user_id;
            public readonly string send_club_name;
            public readonly string target_type;
            public readonly string target_id;
            public readonly string name;
            public readonly string cnt;
            public readonly string received;
            public readonly string created_at;
            public readonly string updated_at;
            public readonly string sell;
        }

        #region Override Methods
        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);

            // A target page of 0 sends no page parameter at all.
            if (this.TagetPage != 0)
            {
                url = url + string.Format("&page={0}", this.TagetPage);
            }

            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // now_page の値を辞書型で取得
			int param_now_page = 0;
            // Each paging field is required. If one is missing the method returns false, and the
            // later fields and the item collections are not updated.
            if (!Message.GetData(data, "now_page", out param_now_page))
            {
                return false;
            }
			this.now_page = param_now_page;

			// max_page の値を辞書型で取得
			int param_max_page = 0;
			if (!Message.GetData(data, "max_page", out param_max_page))
			{
				return false;
			}
			this.max_page = param_max_page;


			// count_per_page の値を辞書型で取得
			int param_count_per_page = 0;
			if (!Message.GetData(data, "count_per_page", out param_count_per_page))
			{
				return false;
			}
			this.count_per_page = param_count_per_page;


			Dictionary<int, InBoxHistoryItemData> inBoxHistoryItemList;
			List<InBoxHistoryItemData> listInBoxHistoryItemList;
			if (!MessageGetUserBoxHistoryItems.getUserBoxItems(data, out inBoxHistoryItemList , out listInBoxHistoryItemList))
            {
                return false;
            }

            this.InBoxHistoryItemList = inBoxHistoryItemList;

			this.listInBoxHistoryItemList = listInBoxHistoryItemList;

            return true;
        }

        // アイテム一覧を取得
        private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxHistoryItemData> itemList , out List<InBoxHistoryItemData> listhistories )
        {
			// Both collections are built from the same parsed objects, so the list entry at index
			// i and the dictionary value at key i are the same instance.
			itemList = null;
			listhistories = null;

            // In test mode the dictionary is not read, and both collections come back empty.
            if (!NetworkTest.IsTest)
            {
                List<object> itemSources;
                // user_box_histories の値を取得
				if (!Message.GetData(data, "user_box_histories", out itemSources))
                {
                    return false;
                }

                Dictionary<int, InBoxHistoryItemData> dic = new Dictionary<int, InBoxHistoryItemData>();

				List<InBoxHistoryItemData> dicHistories = new List<InBoxHistoryItemData>();

				// A user_box_histories value that is present but null gives empty collections
				// rather than a failure.
				if( itemSources != null){
					// Keys run 0, 1, 2 in the order the server sent the entries, so three entries
					// produce keys 0 to 2 rather than the records' id values.
					int openId = 0;// 降順に合わせて連番で作成
					foreach( object source in itemSources)
					{
						IDictionary itemSource = source as IDictionary;
						// A single malformed entry fails the whole page, and entries parsed so far
						// are discarded.
						if( itemSource == null)
						{
							DebugTool.LogWarning( "wrong itemSource");
							return false;
						}
						InBoxHistoryItemData item;
						if( ! JsonHelper.FromJson<InBoxHistoryItemData>( itemSource, out item))
						{
							return false;
						}

						dic.Add(openId, item);
						dicHistories.Add(item);

						openId++;

					}
				}
				itemList = dic;
				listhistories = dicHistories;

            }
            else
            {
                itemList = new Dictionary<int, InBoxHistoryItemData>();
				listhistories = new List<InBoxHistoryItemData>();
            }

            return true;
        }
        #endregion
    }
}
