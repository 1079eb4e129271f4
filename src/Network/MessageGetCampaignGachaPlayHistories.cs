/*
 * Fetches gacha play histories with campaign plays included and indexes them by gacha group id.
 * Before the tutorial is completed, the constructor installs a handler that resends on connection
 * errors. After the tutorial, or when no user data is loaded, no handler is installed here.
 * Parsing lives in a static helper that returns both a success flag and the dictionary.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetCampaignGachaPlayHistories : Message
	{
		public Dictionary<int, GachaCampaignPlayHistory> GachaHistories { get; private set; }

		[JsonSerializable]
		public class GachaCampaignPlayHistory
		{
			public readonly int gacha_group_id;
			public readonly string played_at;
		}


		public MessageGetCampaignGachaPlayHistories(Message.Callback callback)
			: base(Command.GetGachaPlayHistories, callback)
		{
			// チュートリアル完了前の場合、サーバーとの接続失敗をエラーダイアログで拾う
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null && !userData.IsCompletedTutorial())
			{
				// The handler is chosen once, at construction, so finishing the tutorial later
				// does not remove it from this instance.
				OnErrorDialog = OnCallbackErrorDialog;
			}
		}


		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += string.Format("&is_campaign={0}", 1); // キャンペーン回数込みの引き直し可否取得

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			Dictionary<int, GachaCampaignPlayHistory> histories;
			if (!getGachaPlayHistories(data, out histories))
			{
				return false;
			}
			GachaHistories = histories;

			return true;
		}

		/// <summary>
		/// Returns false, with histories left null, on the first malformed entry. A null
		/// "histories" value gives an empty dictionary, and test mode gives an empty dictionary
		/// without reading data.
		/// </summary>
		private static bool getGachaPlayHistories(System.Collections.IDictionary data, out Dictionary<int, GachaCampaignPlayHistory> histories)
		{
			histories = null;
			if (!NetworkTest.IsTest)
			{
				List<object> dataHistories;
				if (!GetData(data, "histories", out dataHistories))
				{
					return false;
				}

				var list = new Dictionary<int, GachaCampaignPlayHistory>();

				if (dataHistories != null)
				{
					foreach (var item in dataHistories)
					{
						var itemData = item as System.Collections.IDictionary;
						if (itemData == null)
						{
							return false;
						}
						GachaCampaignPlayHistory history;
						if (!JsonHelper.FromJson<GachaCampaignPlayHistory>(itemData, out history))
						{
							return false;
						}
						// Dictionary.Add throws on a repeated gacha_group_id, so at most one
						// history per group can be accepted.
						list.Add(history.gacha_group_id, history);
					}
				}

				histories = list;
			}
			else
			{
				histories = new Dictionary<int, GachaCampaignPlayHistory>();
			}
			return true;
		}

		/// <summary>
		/// On a connection error it resends the same message and returns true; any other error type
		/// returns false. The handler stays attached across resends, so repeated connection
		/// failures keep resending.
		/// </summary>
		private bool OnCallbackErrorDialog(Message message, ErrorType error, StatusCode status)
		{
			if (error == ErrorType.Connect)
			{
				message.Send();
				return true;
			}

			return false;
		}
	}
}
