/*
 * Downloads the ranking table of one night cup schedule and turns each row into a
 * NightCupRankingInfo in RankingList. Each row of the "ranking" array is an object holding a
 * nested "user" object, a nested "cup_result" object, its ranking, its league ranking and an
 * optional friend status. The user is deserialized into UserData, and the cup result is
 * deserialized into ResNightCupResultInfo and then converted into a NightCupResultInfo. Rows are
 * appended in response order, and one malformed row makes the callback return false without
 * touching RankingList.
 */
using System.Collections.Generic;

namespace Network
{
    public class MessageGetNightCupRankUsers : Message
    {
        public MessageGetNightCupRankUsers(int schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetNightCupRankUsers, callback, callbackErrorDialog)
        {
            ScheduleID = schedule_id;
        }

        public int ScheduleID { get; private set; }

        /// <summary>
        /// Null until the first successful response; each success replaces it with a new list.
        /// </summary>
        public List<NightCupRankingInfo> RankingList { get; private set; }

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
                return false;
            }
            //------------------------------------------------------------------
            List<NightCupRankingInfo> rankings = new List<NightCupRankingInfo >();
            //------------------------------------------------------------------
            List<object> rankList = null;
            if (!GetData(data, "ranking", out rankList))
            {
                return false;
            }
            // A null "ranking" value is accepted and yields an empty RankingList rather than a
            // failure.
            if (rankList != null)
            {
                foreach (var iRanking in rankList)
                {
                    var ranking_dic = iRanking as System.Collections.IDictionary;
                    if (ranking_dic == null)
                    {
                        DebugTool.LogWarning("wrong dicData");
                        return false;
                    }
                    //------------------------------------------------------------------
                    System.Collections.IDictionary user_dic = null;
                    if (!GetData(ranking_dic, "user", out user_dic))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    UserData user = null;
                    if (!JsonHelper.FromJson<UserData>(user_dic, out user))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    //------------------------------------------------------------------
                    NightCupResultInfo cup_result = new NightCupResultInfo();
                    if (!GetData(ranking_dic, "cup_result", out user_dic))
                    {
                        DebugTool.Log("error cup_result");
                        return false;
                    }
                    ResNightCupResultInfo resCup = null;
                    if (!JsonHelper.FromJson<ResNightCupResultInfo>(user_dic, out resCup))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    cup_result.Convert(resCup);

                    // The row's own "ranking" and "league_ranking" are required integers, unlike
                    // friend_status, which may be null.
                    int ranking = 0;
                    if (!GetData(ranking_dic, "ranking", out ranking))
                    {
                        DebugTool.Log("error ranking");
                        return false;
                    }

                    int leagueRanking = 0;
                    if (!GetData(ranking_dic, "league_ranking", out leagueRanking))
                    {
                        DebugTool.Log("error league_ranking");
                        return false;
                    }
                    // A null friend_status is stored as 0, so a row with "friend_status": null
                    // gets friendStatus 0, the same as a row that reports 0.
                    int? friend_status = 0;
                    if (!JsonUtility.GetData<int?>(ranking_dic, "friend_status", out friend_status))
                    {
                        DebugTool.Log("error friend_status");
                        return false;
                    }
                    int friendStatus = friend_status != null ? (int)friend_status : 0;

                    rankings.Add(new NightCupRankingInfo( user, cup_result, ranking, leagueRanking, friendStatus));
                }
            }
            DebugTool.Log("RankingList: " + rankings.Count);
            RankingList = rankings;
            return true;
        }
    }
}
