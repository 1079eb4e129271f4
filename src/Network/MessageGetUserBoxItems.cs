/*
 * Fetches the items waiting in the user's receive box together with the user's current data.
 * SendContent adds limit, offset and tid to the URL only when a limit is set. The callback parses
 * items into a dictionary keyed by item id, then reads user. Reason gives names to the numeric
 * reason_id values that each item is parsed with.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network{

	public class MessageGetUserBoxItems : Message{

		// アイテム受取BOX
		public enum Reason{
			NONE		= 0
			, REWARD	= 1			//クエスト報酬
			, EMBLEM	= 2			//エンブレム報酬
			, LOGIN		= 3			//ログインボーナス
			, MANAGEMENT= 4			// 運営からのプレゼント
			, GACHA		= 5			// ガチャ引き直しの権利
			, PRESENT	= 6			// プレゼント
			, INVITATION = 7		// 招待報酬
		}

		public int InBoxLimit { get; private set; }
		public int InBoxOffset { get; private set; }
		public UserData MyData { get; private set; }
		public int tid { get; private set; }
		public Dictionary< int, InBoxItemData > InBoxItemList { get; private set; }

		public MessageGetUserBoxItems(
			Callback callback
			, int tid
			, int inBoxLimit
			, int inBoxOffset
			)
			:base(Command.GetUserBoxItems, callback){

			this.InBoxLimit = inBoxLimit;
			this.InBoxOffset = inBoxOffset;
			this.tid = tid;

			// Stays null until a callback parses the item list.
			this.InBoxItemList = null;

		}

		[JsonSerializable]
		public class InBoxItemData{
			public readonly int id;
			public readonly Reason reason_id;
			public readonly string send_club_name;
			public readonly MessageSellItem.ItemType target_type;
			public readonly int target_id;
			public readonly int cnt;
			public readonly string stored_at;
			public readonly string name;
		}

		// URL作成
		protected override bool SendContent( ref string url, ref IDictionary data ){
			url = GetUrlWithStandardParam( this.Command);

			// With a limit of 0 neither offset nor tid is sent. For example, limit 20, offset 40
			// and tid 3 append "&limit=20&offset=40&tid=3".
			if(this.InBoxLimit != 0){
				url = url + string.Format("&limit={0}&offset={1}&tid={2}", this.InBoxLimit, this.InBoxOffset, this.tid);
			}

			return true;
		}

		// 通信のコールバック
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ){
			if( ! success) {
				return false;
			}

			// items の値を辞書型で取得
			Dictionary< int, InBoxItemData > itemList;
			if( ! MessageGetUserBoxItems.getUserBoxItems( data, out itemList)){
				return false;
			}

			// The item list is stored before user is read, so a missing user still leaves the new
			// list in place.
			this.InBoxItemList = itemList;

			// user の値を取得
			UserData mydataitem;
			// This read has no test-mode branch, so user is parsed from data even when
			// NetworkTest.IsTest is set.
			if( ! JsonHelper.FromJson<UserData>( data, out mydataitem, "user")) {
				return false;
			}
			this.MyData = mydataitem;

			return true;
		}

		// アイテム一覧を取得
		private static bool getUserBoxItems( IDictionary data, out Dictionary< int, InBoxItemData > itemList){
			itemList = null;

			if( ! NetworkTest.IsTest) {
				List<object> itemSources;
				// items の値を取得
				if( ! Message.GetData( data, "items", out itemSources)) {
					return false;
				}

				Dictionary< int, InBoxItemData > dic = new Dictionary<int, InBoxItemData>();

				// A null items array gives an empty dictionary; any entry that is not a dictionary
				// or fails to parse fails the whole call.
				if (itemSources != null) {
					foreach (object source in itemSources) {
						IDictionary itemSource = source as IDictionary;
						if (itemSource == null) {
							DebugTool.LogWarning("wrong itemSource");
							return false;
						}

						InBoxItemData item;
						if (!JsonHelper.FromJson<InBoxItemData>(itemSource, out item)) {
							return false;
						}
						// Keys are the item ids, and a repeated id makes Add throw instead of
						// returning false.
						dic.Add(item.id, item);
					}
				}
				itemList = dic;
			} else {
				itemList = new Dictionary<int, InBoxItemData>();
			}
			return true;
		}
	}
}
