/*
 * Asks for the opponent in a given cup schedule. On success it reads the opponent, the user's
 * ranking, the win, lose and draw counts, the goal difference and refreshed user data. On failure
 * it sets four flags that say why the match is unavailable. In the passed-by-default case, the
 * body's user data is kept if it parses.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupMatchOpponent : Message
	{
		public int ScheduleID { get; private set; }
		public OpponentData Opponent { get; private set; }
		public int Rank { get; private set; }
		public int WinCount { get; private set; }
		public int LoseCount { get; private set; }
		public int DrawCount { get; private set; }
		public int ScoreDiff { get; private set; }
		public bool IsCupNotOpen { get; private set; }
		public bool IsPassedByDefault { get; private set; }
		public bool IsNotJoinedCup{ get; private set; }
		public bool IsNotReachedPhase{ get; private set; }
		public UserData UserData{ get; private set; }


		public MessageGetCupMatchOpponent(int schedule_id, Callback callback)
			: base(Command.GetCupMatchOpponent, callback)
		{
			Opponent = null;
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
			UserData userData;
			if (!success)
			{
				// Each flag compares with its own status code, so at most one is true. The flags
				// are written only on failure, so a reused instance keeps the values from its last
				// failed call.
				IsCupNotOpen = (statusCode == StatusCode.CUP_NOT_OPEN);
				IsPassedByDefault = (statusCode == StatusCode.USER_PASSED_BY_DEFAULT);
				IsNotJoinedCup = (statusCode == StatusCode.USER_NOT_JOINED_CUP);
				IsNotReachedPhase = (statusCode == StatusCode.USER_NOT_REACHED_PHASE);
				if (statusCode == StatusCode.USER_PASSED_BY_DEFAULT)
				{
					// A parse failure here is ignored: the call still returns false and UserData
					// keeps its previous value.
					if (MessageGetUser.GetUserData( data, out userData ))
					{
						UserData = userData;
					}
				}
				return false;
			}

			// Each property is assigned as soon as it parses, so a failure partway through leaves
			// earlier properties updated and later ones unchanged.
			OpponentData opponent;
			if (!JsonHelper.FromJson(data, out opponent, "opponent"))
			{
				return false;
			}
			Opponent = opponent;

			int rank = 0;
			if (!GetData(data, "ranking", out rank))
			{
				return false;
			}
			Rank = rank;

			int winCnt = 0;
			if (!GetData(data, "win_count", out winCnt))
			{
				return false;
			}
			WinCount = winCnt;

			int loseCnt = 0;
			if (!GetData(data, "lose_count", out loseCnt))
			{
				return false;
			}
			LoseCount = loseCnt;

			int drawCnt = 0;
			if (!GetData(data, "draw_count", out drawCnt))
			{
				return false;
			}
			DrawCount = drawCnt;
			
			int scoreDiff = 0;
			// The response key is "goal_diff", stored as ScoreDiff.
			if (!GetData(data, "goal_diff", out scoreDiff))
			{
				return false;
			}
			ScoreDiff = scoreDiff;
			
			if (!MessageGetUser.GetUserData(data,out userData ))
			{
				return false;
			}
			UserData = userData;

			return true;
		}
	}
}
