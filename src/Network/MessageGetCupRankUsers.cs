/*
 * Fetches the cup ranking for one schedule. It builds a CupRankingInfo for each entry of the
 * "ranking" array from that entry's user, cup result, phase ranking, league ranking and friend
 * status. Any malformed entry aborts the whole parse and leaves RankingList unchanged, while a
 * null array gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupRankUsers : Message
	{
		public int ScheduleID { get; private set; }
		public List<CupRankingInfo> RankingList { get; private set; }


		public MessageGetCupRankUsers(int schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetCupRankUsers, callback, callbackErrorDialog)
		{
			ScheduleID = schedule_id;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url +=  string.Format("&cup_schedule_id={0}", ScheduleID);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<object> dataRanking;
			if (!GetData(data, "ranking", out dataRanking))
			{
				return false;
			}
			// Rows collect here and are published only after every entry has parsed, in the
			// server's order.
			List<CupRankingInfo> userData = new List<CupRankingInfo>();

			if (dataRanking != null)
			{
				foreach (var _dicData in dataRanking)
				{
					var dicData = _dicData as System.Collections.IDictionary;
					if (dicData == null)
					{
						DebugTool.LogWarning("wrong dicData");
						return false;
					}

					// dicValue is reused for the "user" and then the "cup_result" sub-objects;
					// each one is consumed before it is overwritten.
					System.Collections.IDictionary dicValue;
					if (!GetData(dicData, "user", out dicValue))
					{
						DebugTool.Log("error user");
						return false;
					}
					UserData user;
					if (!JsonHelper.FromJson(dicValue, out user))
					{
						DebugTool.Log("error");
						return false;
					}

					var cupResultInfo = new CupResultInfo();
					if (!GetData(dicData, "cup_result", out dicValue))
					{
						DebugTool.Log("error cup_result");
						return false;
					}
					ResCupResultInfo resCupResultInfo;
					if (!JsonHelper.FromJson(dicValue, out resCupResultInfo))
					{
						DebugTool.Log("error");
						return false;
					}
					// Converts the nullable raw result into the CupResultInfo passed to the row.
					cupResultInfo.Convert(resCupResultInfo);

					int ranking = 0;
					// "phase_ranking" becomes the row's ranking, kept separate from
					// "league_ranking".
					if (!GetData(dicData, "phase_ranking", out ranking))
					{
						DebugTool.Log("error ranking");
						return false;
					}
					
					int league_ranking = 0;
					if (!GetData(dicData, "league_ranking", out league_ranking))
					{
						DebugTool.Log("error league_ranking");
						return false;
					}					

					int friend_status = 0;
					if (!GetData(dicData, "friend_status", out friend_status))
					{
						DebugTool.Log("error friend_status");
						return false;
					}

					userData.Add(new CupRankingInfo(user, cupResultInfo, ranking, league_ranking, friend_status));
				}
			}

			DebugTool.Log("RankingList: " + userData.Count);
			RankingList = userData;

			return true;
		}
	}
}
