/*
 * Saves a legend match result under a transaction ID and returns the updated user and owned
 * footballers. The parameter struct, including the mission result hash and the formation and skill
 * lists, is serialized whole into the body. Transaction and not-open status codes are turned into
 * flags before the success check, and then the shared user and footballer parsers run.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド戦の試合結果を保存する
	/// </summary>
	public class MessageSaveLegendMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int legend_schedule_id;
			/// <summary>SHA-256 (hex) of the mission result, see LegendInfo.GetMissionResultHash.</summary>
			public string legend_mission_result;
			public int formation_id;
			public int rarity_sum;
			public List<int> finish_pattern_ids;
			public List<int> skill_ids;
			public int user_score;
			public int opponent_score;
			public OwnedFootballerExperienceData[] experiences;
			public int legend_level;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsInvalidTransaction { get; private set; }

		public bool IsNotOpen { get; private set; }

		public UserData UserData { get; private set; }

		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveLegendMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveLegendMatch, callback)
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
				// Mirrors the override into IsSuccess so the reported outcome matches the parse
				// below.
				IsSuccess = success;
			}
			// Both flags are set before the success check, so a failed save still tells the caller
			// whether the transaction was unknown or the legend was not open.
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			IsNotOpen = (statusCode == StatusCode.LEGEND_NOT_OPEN);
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
			UserData = userData;
			OwnedFootballers = footballers;
			return true;
		}
	}
}
