/*
 * Fetches one page of items the user has sent, as recorded in the user box history. The
 * constructor fixes the page. The callback reads now_page, max_page and count_per_page, then
 * parses user_box_histories into a list in server order and a dictionary keyed by position.
 * Entries name the receiving user and club, and every field is kept as a string.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetUserBoxSendHistoryItems : Message
    {
        public MessageGetUserBoxSendHistoryItems(
            Callback callback
			, int tagetPage
			)
            : base(Command.GetUserBoxSendHistoryItems, callback)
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

        public Dictionary<int, InBoxSendHistoryItemData> InBoxSendHistoryItemList { get; private set; }
		public List<InBoxSendHistoryItemData> listInBoxSendHistoryItemList { get; private set; }

        [JsonSerializable]
        public class InBoxSendHistoryItemData
        {
            public readonly string id;
            public readonly string reason_id;
            public readonly string receive_user_id;
            public readonly string receive_club_name;
            public readonly string target_type;
            public readonly string target_id;
            public readonly string name;
            public readonly string cnt;
            public readonly string received;
            public readonly string created_at;
            public readonly string updated_at;
        }

        #region Override Methods
        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);

            // The page number and type=2 are added together, so a page of 0 sends neither. For
            // example, page 3 appends "&page=3&type=2".
            if (this.TagetPage != 0)
            {
                url = url + string.Format("&page={0}&type=2", this.TagetPage);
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
            // Each paging field must be present. A missing one returns false before the later
            // fields or the collections change, though fields already read keep their new values.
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


			Dictionary<int, InBoxSendHistoryItemData> inBoxSendHistoryItemList;
			List<InBoxSendHistoryItemData> listInBoxSendHistoryItemList;
			if (!MessageGetUserBoxSendHistoryItems.getUserBoxItems(data, out inBoxSendHistoryItemList , out listInBoxSendHistoryItemList))
            {
                return false;
            }

            this.InBoxSendHistoryItemList = inBoxSendHistoryItemList;

			this.listInBoxSendHistoryItemList = listInBoxSendHistoryItemList;

            return true;
        }

        // アイテム一覧を取得
        private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxSendHistoryItemData> itemList , out List<InBoxSendHistoryItemData> listhistories)
        {
			// Both out values start null and are only assigned when the whole array parses, or in
			// test mode, where they are empty.
			itemList = null;
			listhistories = null;

            if (!NetworkTest.IsTest)
            {
                List<object> itemSources;
                // user_box_histories の値を取得
				if (!Message.GetData(data, "user_box_histories", out itemSources))
                {
                    return false;
                }

                Dictionary<int, InBoxSendHistoryItemData> dic = new Dictionary<int, InBoxSendHistoryItemData>();

				List<InBoxSendHistoryItemData> dicHistories = new List<InBoxSendHistoryItemData>();

				// A null array is accepted and yields empty collections.
				if( itemSources != null){
					// The counter gives keys 0, 1, 2 in arrival order, so dictionary key i and
					// list index i hold the same object.
					int openId = 0;// 降順に合わせて連番で作成
					foreach( object source in itemSources)
					{
						IDictionary itemSource = source as IDictionary;
						// A non-dictionary entry, or one that fails conversion, aborts the call
						// and drops everything parsed so far.
						if( itemSource == null)
						{
							DebugTool.LogWarning( "wrong itemSource");
							return false;
						}
						InBoxSendHistoryItemData item;
						if( ! JsonHelper.FromJson<InBoxSendHistoryItemData>( itemSource, out item))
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
                // Test mode returns empty collections without reading data.
                itemList = new Dictionary<int, InBoxSendHistoryItemData>();
				listhistories = new List<InBoxSendHistoryItemData>();
            }

            return true;
        }
        #endregion
    }
}
