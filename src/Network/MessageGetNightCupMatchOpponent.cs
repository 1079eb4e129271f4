/*
 * Requests the user's opponent in one night cup schedule, identified by the schedule ID sent as
 * night_cup_schedule_id. A successful reply fills Opponent plus the user's ranking, win, lose and
 * draw counts and goal difference. A failed reply instead records in the Is... flags which of four
 * known status codes caused it, so callers can tell why no opponent was returned.
 */
namespace Network
{
    public class MessageGetNightCupMatchOpponent : Message
    {
        public MessageGetNightCupMatchOpponent(int schedule_id, Callback callback)
            : base(Command.GetNightCupMatchOpponent, callback)
        {
            // Opponent stays null until a successful response has been parsed.
            Opponent = null;
            ScheduleID = schedule_id;
        }

        public int ScheduleID { get; private set; }

        public OpponentData Opponent { get; private set; }
        public int Rank { get; private set; }
        public int WinCount { get; private set; }
        public int LoseCount { get; private set; }
        public int DrawCount { get; private set; }
        public int ScoreDiff { get; private set; }

        public bool IsCupNotOpen { get; private set; }
        public bool IsPassedByDefault { get; private set; }
        public bool IsNotJoinedCup { get; private set; }
        public bool IsNotReachedPhase { get; private set; }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            url += string.Format("&night_cup_schedule_id={0}", ScheduleID);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                // At most one of these flags becomes true; any other failure code sets all four to
                // false.
                IsCupNotOpen = (statusCode == StatusCode.CUP_NOT_OPEN);
                IsPassedByDefault = (statusCode == StatusCode.USER_PASSED_BY_DEFAULT);
                IsNotJoinedCup = (statusCode == StatusCode.USER_NOT_JOINED_CUP);
                IsNotReachedPhase = (statusCode == StatusCode.USER_NOT_REACHED_PHASE);
                return false;
            }

            OpponentData opponent;
            if (!JsonHelper.FromJson<OpponentData>(data, out opponent, "opponent"))
            {
                return false;
            }
            Opponent = opponent;

            // The counters are read as nullable ints: a value that is present but null is stored
            // as 0, for example "ranking": null gives Rank 0, while a failed read aborts the
            // message.
            int? rank = 0;
            if (!JsonUtility.GetData<int?>(data, "ranking", out rank))
            {
                return false;
            }
            Rank = rank != null ? (int)rank : 0;

            int? wins = 0;
            if (!JsonUtility.GetData<int?>(data, "win_count", out wins))
            {
                return false;
            }
            WinCount = wins != null ? (int)wins : 0;

            int? loses = 0;
            if (!JsonUtility.GetData<int?>(data, "lose_count", out loses))
            {
                return false;
            }
            LoseCount = loses != null ? (int)loses : 0;

            int? draws = 0;
            if (!JsonUtility.GetData<int?>(data, "draw_count", out draws))
            {
                return false;
            }
            DrawCount = draws != null ? (int)draws : 0;

            int? score_diff = 0;
            // The server's goal_diff value is exposed as ScoreDiff.
            if (!JsonUtility.GetData<int?>(data, "goal_diff", out score_diff))
            {
                return false;
            }
            ScoreDiff = score_diff != null ? (int)score_diff : 0;

            return true;
        }
    }
}
