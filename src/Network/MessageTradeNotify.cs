using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// トレードのお知らせを取得する。id を渡すとそのお知らせを既読にする
	/// </summary>
	public class MessageTradeNotify : Message
	{
		public enum TYPE
		{
			NOTIFY_TYPE_REQUEST = 1,		// トレードを申し込まれた
			NOTIFY_TYPE_RESPONSE,			// 申し込みに返事があった
			NOTIFY_TYPE_COMPLETE,			// トレード成立
			NOTIFY_TYPE_BACK_GAME_POINT,	// GPが戻った
			NOTIFY_TYPE_NOT_BACK_GAME_POINT,// 相手側の中止(GP戻りなし)
			NOTIFY_TYPE_CANCELED_DEAD,		// 期限切れで中止
		}

		[JsonSerializable]
		public class NotifyData
		{
			public string id;
			public int type;
			public string from_user_id;
			public string to_user_id;
		}

		/// <summary>
		/// 0 asks for the unread notices; another id marks that notice as read.
		/// </summary>
		public int NotifyId { get; private set; }

		public List<NotifyData> NotifyDataList { get; private set; }

		/// <summary>
		/// Number of trades of this user still under negotiation.
		/// </summary>
		public int alive_cnt { get; private set; }

		public MessageTradeNotify(Callback callback, int notifyId = 0)
			: base(Command.TradeNotify, callback)
		{
			NotifyId = notifyId;
		}

		/// <summary>
		/// The menu shows the trade mark while a notice is unread or a trade is going on.
		/// </summary>
		public bool IsTradeIcon()
		{
			return alive_cnt > 0 || (NotifyDataList != null && NotifyDataList.Count > 0);
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			if (NotifyId != 0)
			{
				url += string.Format("&id={0}", NotifyId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<object> sources;
			int aliveCnt;
			if (!GetData(data, "notifies", out sources) || !GetData(data, "alive_cnt", out aliveCnt))
			{
				return false;
			}
			List<NotifyData> list = new List<NotifyData>();
			if (sources != null)
			{
				foreach (object source in sources)
				{
					NotifyData notify;
					if (!JsonHelper.FromJson<NotifyData>(source as IDictionary, out notify) || notify == null)
					{
						return false;
					}
					list.Add(notify);
				}
			}
			NotifyDataList = list;
			alive_cnt = aliveCnt;
			return true;
		}
	}
}
