/*
 * Fetches the user's league records and match history in one reply. GetLeagueMatchStates expands
 * the stats dictionary into one state per league of the master data, and the history list is
 * converted entry by entry. Both properties are written only after every part has parsed, so a
 * failed reply changes neither. GetLeagueMatchStates is public and static so that
 * MessageGetLeagueMatchStatsOfUsers can reuse it for each user.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// リーグ戦績と対戦履歴を取得する
	/// </summary>
	public class MessageGetLeagueMatchStats : Message
	{
		public Dictionary<int, LeagueMatchState> States { get; private set; }

		/// <summary>
		/// Newest first, as the server sends them.
		/// </summary>
		public List<LeagueMatchHistory> Histories { get; private set; }

		public MessageGetLeagueMatchStats(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetLeagueMatchStats, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			IDictionary statsData;
			if (!GetData(data, "user_league_match_stats", out statsData))
			{
				return false;
			}
			Dictionary<int, LeagueMatchState> states;
			if (!GetLeagueMatchStates(statsData, out states))
			{
				return false;
			}
			List<object> historySources;
			if (!GetData(data, "league_match_histories", out historySources))
			{
				return false;
			}
			List<LeagueMatchHistory> histories = new List<LeagueMatchHistory>();
			// A null history list gives an empty Histories rather than null.
			if (historySources != null)
			{
				foreach (object source in historySources)
				{
					LeagueMatchHistory history;
					if (!JsonHelper.FromJson<LeagueMatchHistory>(source as IDictionary, out history) || history == null)
					{
						return false;
					}
					histories.Add(history);
				}
			}
			// Assigning both here means States and Histories always come from the same reply.
			States = states;
			Histories = histories;
			return true;
		}

		/// <summary>
		/// One state per league of the master data, keyed by league id. A league missing from the
		/// reply (or a null reply) gets an empty record.
		/// </summary>
		public static bool GetLeagueMatchStates(IDictionary statsData, out Dictionary<int, LeagueMatchState> states)
		{
			states = new Dictionary<int, LeagueMatchState>();
			// The loop runs over the league master data, not the reply. Every known league gets an
			// entry, and keys for leagues outside the master data are ignored.
			foreach (string idnt in DataBase.ManagerBase<LeagueDataManager, LeagueData>.AllIdnt)
			{
				// int.Parse expects each league identifier to be numeric text and throws on
				// anything else.
				int leagueId = int.Parse(idnt);
				LeagueMatchState state;
				if (statsData == null || !statsData.Contains(idnt))
				{
					state = new LeagueMatchState(leagueId);
				}
				else if (!JsonHelper.FromJson<LeagueMatchState>(statsData, out state, idnt))
				{
					// An entry that is present but unparsable fails the whole result, and states
					// then holds only the leagues handled before it.
					return false;
				}
				states[leagueId] = state;
			}
			return true;
		}
	}
}
