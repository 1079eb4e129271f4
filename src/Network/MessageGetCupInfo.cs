/*
 * Fetches the user's cup overview and assembles a CupInfo from the current, previous and next
 * schedule ids, the current and previous results, the league rankings and the registration states.
 * It also reads the user's own record. Fields are read in order, and the first missing or
 * unparseable one makes the whole callback fail. InfoData is assigned only after all cup fields
 * parse, and MyData only after "user" parses, so a failure at "user" leaves InfoData updated but
 * MyData unchanged.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupInfo : Message
	{
		public CupInfo InfoData { get; private set; }
		public UserData MyData { get; private set; }


		public MessageGetCupInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetCupInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			// Convert is called on the result objects this new CupInfo already holds, filling them
			// rather than replacing them.
			CupInfo cupInfo = new CupInfo();

			int current_cup_schedule_id = 0;
			if (!GetData(data, "current_cup_schedule_id", out current_cup_schedule_id))
			{
				return false;
			}
			cupInfo.current_cup_schedule_id = current_cup_schedule_id;

			var current_cup_result = new ResCupResultInfo();
			if (!JsonHelper.FromJson(data, out current_cup_result, "current_cup_result"))
			{
				return false;
			}
			cupInfo.current_cup_result.Convert(current_cup_result);
			// This log line reads score_diff[0], so Convert must leave score_diff with at least
			// one element.
			DebugTool.LogWarning("cupInfo.score_diff[0] " + cupInfo.current_cup_result.score_diff[0]);
			DebugTool.LogWarning("cupInfo.lose_cnt " + cupInfo.current_cup_result.lose_cnt);

			int previous_cup_schedule_id = 0;
			if (!GetData(data, "previous_cup_schedule_id", out previous_cup_schedule_id))
			{
				return false;
			}
			cupInfo.previous_cup_schedule_id = previous_cup_schedule_id;

			var previous_cup_result = new ResCupResultInfo();
			if (!JsonHelper.FromJson(data, out previous_cup_result, "previous_cup_result"))
			{
				return false;
			}
			cupInfo.previous_cup_result.Convert(previous_cup_result);

			int next_cup_schedule_id = 0;
			if (!GetData(data, "next_cup_schedule_id", out next_cup_schedule_id))
			{
				return false;
			}
			cupInfo.next_cup_schedule_id = next_cup_schedule_id;
			
			int league_ranking_in_hometown = 0;
			if (!GetData(data, "league_ranking_in_hometown", out league_ranking_in_hometown))
			{
				return false;
			}
			cupInfo.league_ranking_in_hometown = league_ranking_in_hometown;

			int league_ranking = 0;
			if (!GetData(data, "league_ranking", out league_ranking))
			{
				return false;
			}
			cupInfo.league_ranking = league_ranking;

			int current_cup_schedule_registration_state = 0;
			if (!GetData(data, "current_cup_schedule_registration_state", out current_cup_schedule_registration_state))
			{
				return false;
			}
			cupInfo.current_cup_schedule_registration_state = current_cup_schedule_registration_state;

			int next_cup_schedule_registration_state = 0;
			if (!GetData(data, "next_cup_schedule_registration_state", out next_cup_schedule_registration_state))
			{
				return false;
			}
			cupInfo.next_cup_schedule_registration_state = next_cup_schedule_registration_state;

			InfoData = cupInfo;

			// The user record comes from the same response, under its "user" key.
			UserData userData = null;
			if (!JsonHelper.FromJson<UserData>(data, out userData, "user"))
			{
				return false;
			}
			MyData = userData;

			return true;
		}
	}
}
