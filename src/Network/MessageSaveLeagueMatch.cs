/*
 * Saves a league match result under a transaction ID and reads back the league standing, the match
 * history, the user and the owned footballers. The parameter struct is the whole request body.
 * After the transaction status handling, each part is parsed in order and the first failure ends
 * the handler.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// リーグ戦の試合結果を保存する
	/// </summary>
	public class MessageSaveLeagueMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public OpponentType opponent_type;
			public int opponent_id;
			public int user_score;
			public int opponent_score;
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			public OwnedFootballerExperienceData[] experiences;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsInvalidTransaction { get; private set; }

		public LeagueMatchState State { get; private set; }

		public LeagueMatchHistory History { get; private set; }

		public UserData UserData { get; private set; }

		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveLeagueMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveLeagueMatch, callback)
		{
			Parameter = parameter;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = JsonHelper.ToJson(Parameter);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A resent transaction that the server already committed still carries the result.
			if (statusCode == StatusCode.TRANSACTION_ALREADY_COMMITTED)
			{
				success = true;
				// IsSuccess is updated too, so the outcome reported outside matches the flag used
				// for parsing below.
				IsSuccess = success;
			}
			// Evaluated before the success check, so it can be read even when the save fails.
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			if (!success)
			{
				return false;
			}
			LeagueMatchState state;
			LeagueMatchHistory history;
			if (!JsonHelper.FromJson<LeagueMatchState>(data, out state, "user_league_match_stat")
				|| !JsonHelper.FromJson<LeagueMatchHistory>(data, out history, "league_match_history"))
			{
				return false;
			}
			// State and History are assigned before the user reads, so they keep the new values
			// even if a later read fails and leaves UserData unchanged.
			State = state;
			History = history;
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			Dictionary<long, OwnedFootballerData> footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out footballers))
			{
				return false;
			}
			UserData = userData;
			OwnedFootballers = footballers;
			return true;
		}
	}
}
