/*
 * Declares the raw cup-result shape used by the cup messages, and a message that lists helpers for
 * a cup schedule. MessageGetHelpers sends the schedule id and an optional limit. For each helper
 * entry it reads the user, cup result, league ranking, owned footballer, footballer type and id,
 * and footballer details into a CupHelper, calling Setup before adding it. Any missing piece fails
 * the whole response, and CupHelperList is assigned only after every entry succeeds.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Every field is nullable, so each can be left without a value. Each of the four phases has a
	/// setting pair (level, group) and a result block (point, ranking, passed, win, lose, draw,
	/// viewed flag, goal diff), in which passed is an int rather than a bool.
	/// </summary>
	[JsonSerializable]
	public class ResCupResultInfo
	{
		/// <summary>
		/// readonly fields can only be set during construction or through reflection, so instances
		/// are filled by deserialization and converted with CupResultInfo.Convert rather than
		/// edited.
		/// </summary>
		public readonly int? cup_number;
		public readonly int? user_id;
		public readonly int? region_id;
		public readonly int? block_id;
		public readonly int? area_id;
		public readonly int? hometown_id;
	
		//phase 1 setting
		public readonly int? phase_1_level;
		public readonly int? phase_1_group;
	
		//phase 1 result
		public readonly int? phase_1_point;
		public readonly int? phase_1_ranking;
		public readonly int? phase_1_passed;
		public readonly int? phase_1_win;
		public readonly int? phase_1_lose;
		public readonly int? phase_1_draw;
		public readonly bool? phase_1_result_viewed;
		public readonly int? phase_1_goal_diff;

		//phase 2 setting
		public readonly int? phase_2_level;
		public readonly int? phase_2_group;

		//phase 2 result
		public readonly int? phase_2_point;
		public readonly int? phase_2_ranking;
		public readonly int? phase_2_passed;
		public readonly int? phase_2_win;
		public readonly int? phase_2_lose;
		public readonly int? phase_2_draw;
		public readonly bool? phase_2_result_viewed;
		public readonly int? phase_2_goal_diff;

		//phase 3 setting
		public readonly int? phase_3_level;
		public readonly int? phase_3_group;

		//phase 3 result
		public readonly int? phase_3_point;
		public readonly int? phase_3_ranking;
		public readonly int? phase_3_passed;
		public readonly int? phase_3_win;
		public readonly int? phase_3_lose;
		public readonly int? phase_3_draw;
		public readonly bool? phase_3_result_viewed;
		public readonly int? phase_3_goal_diff;

		//phase 4 setting
		public readonly int? phase_4_level;
		public readonly int? phase_4_group;

		//phase 4 result
		public readonly int? phase_4_point;
		public readonly int? phase_4_ranking;
		public readonly int? phase_4_passed;
		public readonly int? phase_4_win;
		public readonly int? phase_4_lose;
		public readonly int? phase_4_draw;
		public readonly bool? phase_4_result_viewed;
		public readonly int? phase_4_goal_diff;
	}

	public class MessageGetHelpers : Message
	{
		public int ScheduleID { get; private set; }
		public int limit { get; private set; }
		public List<CupHelper> CupHelperList { get; private set; }
		public bool IsCupNotOpen { get; private set; }
		public bool IsPassedByDefault { get; private set; }
		public bool IsNotJoinedCup{ get; private set; }
		public bool IsNotReachedPhase{ get; private set; }

		public MessageGetHelpers(int schedule_id, int limit, Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetCupHelpers, callback, callbackErrorDialog)
		{
			ScheduleID = schedule_id;
			this.limit = limit;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += string.Format("&cup_schedule_id={0}", ScheduleID);
			// A negative limit leaves the parameter out. For example, schedule 7 with limit 20
			// gives "&cup_schedule_id=7&limit=20", limit 0 sends "&limit=0", and limit -1 gives
			// only "&cup_schedule_id=7".
			if (limit >= 0) url += string.Format("&limit={0}", limit);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				// Each flag matches a single status code, so at most one is true. They are written
				// only on failure.
				IsCupNotOpen = (statusCode == StatusCode.CUP_NOT_OPEN);
				IsPassedByDefault = (statusCode == StatusCode.USER_PASSED_BY_DEFAULT);
				IsNotJoinedCup = (statusCode == StatusCode.USER_NOT_JOINED_CUP);
				IsNotReachedPhase = (statusCode == StatusCode.USER_NOT_REACHED_PHASE);
				return false;
			}

			List<object> dataHelpers;
			if (!GetData(data, "helpers", out dataHelpers))
			{
				return false;
			}

			List<CupHelper> helperList = new List<CupHelper>();

			if (dataHelpers != null)
			{
				foreach (var _dicData in dataHelpers)
				{
					var dicData = _dicData as System.Collections.IDictionary;
					if (dicData == null)
					{
						DebugTool.LogWarning("wrong dicData");
						return false;
					}

					// dicValue is reused for the "user", "cup_result", "user_footballer" and
					// "footballer" sub-objects; each is parsed before the next lookup replaces it.
					System.Collections.IDictionary dicValue;
					if (!GetData(dicData, "user", out dicValue))
					{
						DebugTool.Log("error user");
						return false;
					}
					UserData userData;
					if (!JsonHelper.FromJson(dicValue, out userData))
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
					cupResultInfo.Convert(resCupResultInfo);
					
					int league_ranking = 0;
					if (!GetData(dicData, "league_ranking", out league_ranking))
					{
						DebugTool.Log("error league_ranking");
						return false;
					}
					
					if (!GetData(dicData, "user_footballer", out dicValue))
					{
						DebugTool.Log("error user_footballer");
						return false;
					}
					OwnedFootballerData ownedFootballer;
					if (!JsonHelper.FromJson(dicValue, out ownedFootballer))
					{
						DebugTool.Log("error");
						return false;
					}

					// Read as an int and cast to OwnedFootballerType below. An enum cast does not
					// check the value, so an unknown number passes through as is.
					int footballerType = 0;
					if (!GetData(dicData, "footballer_type", out footballerType))
					{
						DebugTool.Log("error footballer_type");
						return false;
					}
					
					// var infers int from the literal 0, so "footballer_id" is read as an int.
					var footballerId = 0;
					if (!GetData(dicData, "footballer_id", out footballerId))
					{
						DebugTool.Log("error footballer_id");
						return false;
					}
					
					if (!GetData(dicData, "footballer", out dicValue))
					{
						DebugTool.Log("error footballer");
						return false;
					}
					// Footballer details are always deserialized as BarcodeFootballerData,
					// whatever the footballer type is.
					BarcodeFootballerData footballer;
					if (!JsonHelper.FromJson(dicValue, out footballer))
					{
						DebugTool.Log("error");
						return false;
					}

					var cup_helper = new CupHelper();
					cup_helper.user = userData;
					cup_helper.cup_result = cupResultInfo;
					cup_helper.league_ranking = league_ranking;
					cup_helper.user_footballer = ownedFootballer;
					cup_helper.footballer_type = (OwnedFootballerType)footballerType;
					cup_helper.footballer_id = footballerId;
					cup_helper.footballer = footballer;
					
					// Setup runs only after every field is assigned, so it sees the complete
					// helper.
					cup_helper.Setup();
					helperList.Add(cup_helper);
				}
			}

			DebugTool.Log("HelperList: " + helperList.Count);
			CupHelperList = helperList;

			return true;
		}
	}
}
