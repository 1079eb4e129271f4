/*
 * Fetches the user's night cup status and splits the response into a NightCupInfo (InfoData) and
 * the user's own UserData (MyData). ResNightCupResultInfo is the raw JSON shape of one cup result,
 * and Convert copies it into the result objects held by NightCupInfo. The callback reads keys in a
 * fixed sequence and returns false at the first one that fails, so InfoData is set only if every
 * cup field parses. InfoData is assigned before the "user" object is read, so a response that
 * lacks only "user" still sets InfoData while reporting failure.
 */
using System.Collections.Generic;

namespace Network
{
    [JsonSerializable]
    public class ResNightCupResultInfo
    {
        /// <summary>
        /// Every field is nullable so that a result whose JSON holds null for a field can still be
        /// deserialized.
        /// </summary>
        public readonly int? night_cup_schedule_id;
        public readonly int? user_id;
        public readonly int? level;
        public readonly int? group_no;
        public readonly int? point;
        public readonly int? ranking;
        public readonly int? passed;
        public readonly int? win;
        public readonly int? lose;
        public readonly int? draw;
        public readonly bool? result_viewed;
        public readonly int? goal_diff;
    }
    /// <summary>
    /// GetNightCupInfo
    /// </summary>
    public class MessageGetNightCupInfo : Message
    {
        public MessageGetNightCupInfo(Callback callback,CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetNightCupInfo, callback, callbackErrorDialog)
        {
        }

        public NightCupInfo InfoData { get; private set; }
        public UserData MyData { get; private set; }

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
            NightCupInfo Info = new NightCupInfo();
            int current_night_cup_schedule_id = 0;
            if (!GetData(data, "current_night_cup_schedule_id", out current_night_cup_schedule_id))
            {
                return false;
            }

            Info.current_night_cup_schedule_id = current_night_cup_schedule_id;

            ResNightCupResultInfo current_night_cup_result;
            // The nested "current_night_cup_result" object is deserialized straight from the
            // response by its key; a missing or malformed object fails the whole message.
            if (!JsonHelper.FromJson<ResNightCupResultInfo>(data, out current_night_cup_result, "current_night_cup_result"))
            {
                return false;
            }

            // Convert is called on the result object Info already holds, so that object must exist
            // at this point or the call throws.
            Info.current_night_cup_result.Convert(current_night_cup_result);

            int previous_night_cup_schedule_id = 0;
            if (!GetData(data, "previous_night_cup_schedule_id", out previous_night_cup_schedule_id))
            {
                return false;
            }

            Info.previous_night_cup_schedule_id = previous_night_cup_schedule_id;

            ResNightCupResultInfo previous_night_cup_result;
            if (!JsonHelper.FromJson<ResNightCupResultInfo>(data, out previous_night_cup_result, "previous_night_cup_result"))
            {
                return false;
            }
            Info.previous_night_cup_result.Convert(previous_night_cup_result);

            int next_night_cup_schedule_id = 0 ;
            if (!GetData(data, "next_night_cup_schedule_id", out next_night_cup_schedule_id))
            {
                return false;
            }

            Info.next_night_cup_schedule_id = next_night_cup_schedule_id;

            // Both league ranking values are required integers; a missing one aborts before
            // InfoData is set.
            int league_ranking_in_hometown = 0 ;
            if (!GetData(data, "league_ranking_in_hometown", out league_ranking_in_hometown))
            {
                return false;
            }

            Info.league_ranking_in_hometown = league_ranking_in_hometown;

            int league_ranking = 0 ;
            if (!GetData(data, "league_ranking", out league_ranking))
            {
                return false;
            }

            Info.league_ranking = league_ranking;

            InfoData = Info;

            UserData myData = null;

            if (!JsonHelper.FromJson<UserData>(data,out myData, "user"))
            {
                return false;
            }

            MyData = myData;

            return true;
        }
    }
}
