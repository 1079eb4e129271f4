/*
 * Saves a night cup match result under a transaction ID, including helper footballer results, and
 * returns the updated user and owned footballers. Transaction status is mapped first and the
 * not-open check is delegated to MessageStartCupMatch.CheckNotOpen. Only then do the shared
 * parsers run, and both results are published together at the end.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 夜カップ戦の試合結果を保存する
	/// </summary>
	public class MessageSaveNightCupMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int night_cup_schedule_id;
			public int opponent_id;
			public int user_score;
			public int opponent_score;
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			public OwnedFootballerExperienceData[] experiences;
			public HelperFootballerResultData[] helpers;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsInvalidTransaction { get; private set; }

		public bool IsNotOpen { get; private set; }

		public UserData UserData { get; private set; }

		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveNightCupMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveNightCupMatch, callback)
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
				// IsSuccess gets the override too, so callers see the same outcome that the
				// parsing below uses.
				IsSuccess = success;
			}
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			// Both flags are derived before the success check, so they are set on a failed save as
			// well.
			IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);
			if (!success)
			{
				return false;
			}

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
			// Assigned only after both parsers succeed, so a partial reply changes neither
			// property.
			UserData = userData;
			OwnedFootballers = footballers;
			return true;
		}
	}
}
