/*
 * Requests the user's night cup results. Each entry of the "cup_results" list is parsed in its
 * reply form, ResNightCupResultInfo, and then converted into a NightCupResultInfo. The list is
 * built locally and published to UserNightCupResultList only after every entry has parsed, so a
 * bad entry leaves the property unchanged.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
    /// <summary>
    /// Class that represents the message to get user night cup results
    /// </summary>
    public class MessageGetUserNightCupResults : Message
    {
        public List<NightCupResultInfo> UserNightCupResultList { get; private set; }

		public MessageGetUserNightCupResults(Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserNightCupResults, callback, callbackErrorDialog)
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

            List<NightCupResultInfo> cupResultInfoList = new List<NightCupResultInfo>();
            List<object> cup_results = null;
            if (!GetData(data, @"cup_results", out cup_results))
            {
                return false;
            }
            // A null "cup_results" value gives an empty list and still succeeds.
            if (cup_results != null)
            {
                foreach (var result_info in cup_results )
                {
                    var dicData = result_info as IDictionary;
                    // Any entry that is not a dictionary fails the whole message instead of being
                    // skipped.
                    if (dicData == null)
                    {
                        DebugTool.LogWarning(@"wrong CupResultInfo");
                        return false;
                    }
                    NightCupResultInfo tempCupResultInfo = new NightCupResultInfo();
                    ResNightCupResultInfo resCupResultInfo = null;
                    if (!JsonHelper.FromJson<ResNightCupResultInfo>(dicData, out resCupResultInfo))
                    {
                        DebugTool.Log(@"error" );
                        return false;
                    }
                    // Convert fills the new NightCupResultInfo from the parsed reply object before
                    // it is added.
                    tempCupResultInfo.Convert(resCupResultInfo);
                    cupResultInfoList.Add(tempCupResultInfo);
                }
            }

            UserNightCupResultList = cupResultInfoList;
            DebugTool.Log(@"UserCupResultList:" + UserNightCupResultList.Count);
            return true;
        }
    }
}
