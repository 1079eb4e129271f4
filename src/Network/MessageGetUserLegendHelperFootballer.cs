/*
 * Fetches legend helper footballers for a given list of user ids. The constructor copies the ids
 * into an array, and SendContent turns them into a comma-separated user_id query parameter. The
 * callback walks the "user_legend_helper_footballer_info" list and builds one
 * UserLegendHelperFootballerData per entry from its user, owned footballer, type, id and
 * footballer parts. Any malformed entry aborts the whole parse, so LegendHelperList is set only
 * when every entry was read.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Network
{
    /// <summary>
    /// Class that represents the message to get user legend helper footballer by specific user list
    /// </summary>
    public class MessageGetUserLegendHelperFootballer : Message
    {
        /// <summary>
        /// to be copied in SendContent
        /// </summary>
        public int[] userList;

        public List<UserLegendHelperFootballerData> LegendHelperList { get; private set; }

        public MessageGetUserLegendHelperFootballer(List<int> _userList ,Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserLegendHelperFootballer, callback, callbackErrorDialog)
        {
            // The array is sized from the list and filled with copies of its ints, so later
            // changes to the caller's list do not change what is sent.
            userList = new int[_userList.Count];

            for (int i = 0; i < _userList.Count; i++)
            { userList[i] = 0; }
            for(int i = 0; i < _userList.Count; i++)
            { userList[i] = _userList[i]; }
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // An empty array adds no user_id parameter at all.
            if (userList != null && userList.Length > 0)
            {
                url += string.Format("&user_id=");
                for (int i = 0; i < userList.Length; i++)
                {
                    // Ids of 0 or below are skipped. For [12, 0, 7] the loop appends 12 and a
                    // comma, skips 0, then appends 7 with no comma because it is the last index,
                    // giving "&user_id=12,7".
                    if (userList[i] > 0)
                    {
                        url += string.Format(@"{0}", userList[i]);
                        if (i < userList.Length - 1)
                        {
                            url += string.Format(@",");
                        }
                    }
                }
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            List<object> user_legend_helper_footballer_data = null;
            if (!GetData(data, @"user_legend_helper_footballer_info", out user_legend_helper_footballer_data))
            {
                return false;
            }
            List<UserLegendHelperFootballerData> userLegendHelperFootballerData = new List<UserLegendHelperFootballerData>();
            // A null list in the reply yields an empty LegendHelperList rather than a failure.
            if (user_legend_helper_footballer_data != null)
            {
                foreach (var user_footballer in user_legend_helper_footballer_data)
                {
                    var dicData = user_footballer as IDictionary;
                    if (dicData == null)
                    {
                        DebugTool.LogWarning(@"wrong dicData");
                        return false;
                    }

                    // getData is reused for the user, user_footballer and footballer sub-objects,
                    // and each one is parsed right after it is fetched.
                    IDictionary getData = null;
                    int? tempValue = 0;
                    if (!GetData(dicData, @"user", out getData))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    UserData user = null;
                    if (!JsonHelper.FromJson<UserData>(getData, out user))
                    {
                        DebugTool.Log(@"error");
                        return false;
                    }
                    if (!GetData(dicData, @"user_footballer", out getData))
                    {
                        DebugTool.Log("error user_footballer");
                        return false;
                    }
                    OwnedFootballerData user_Footballer = null;
                    if (!JsonHelper.FromJson<OwnedFootballerData>(getData, out user_Footballer))
                    {
                        DebugTool.Log(@"error");
                        return false;
                    }

                    tempValue = 0;
                    if (!JsonUtility.GetData(dicData, @"footballer_type", out tempValue))
                    {
                        DebugTool.Log(@"error footballer_type");
                        return false;
                    }
                    // A null footballer_type reads as 0; footballer_id below is handled the same
                    // way.
                    var footballer_type = (tempValue.HasValue) ? tempValue.Value : 0;

                    tempValue = 0;
                    if (!JsonUtility.GetData(dicData, @"footballer_id", out tempValue))
                    {
                        DebugTool.Log(@"error footballer_id");
                        return false;
                    }
                    var footballer_id = (tempValue.HasValue) ? tempValue.Value : 0;

                    if (!GetData(dicData, @"footballer", out getData))
                    {
                        DebugTool.Log("error footballer");
                        return false;
                    }
                    BarcodeFootballerData footballer_data = null;
                    if (!JsonHelper.FromJson<BarcodeFootballerData>(getData, out footballer_data))
                    {
                        DebugTool.Log(@"error");
                        return false;
                    }

                    UserLegendHelperFootballerData tempHelper = new UserLegendHelperFootballerData();
                    tempHelper.user = user;
                    tempHelper.user_footballer = user_Footballer;
                    // The integer from the reply is cast directly to OwnedFootballerType.
                    tempHelper.footballer_type = (OwnedFootballerType)footballer_type;
                    tempHelper.footballer_id = footballer_id;
                    tempHelper.footballer = footballer_data;

                    userLegendHelperFootballerData.Add(tempHelper);
                }
            }
            DebugTool.Log("HelperList: " + userLegendHelperFootballerData.Count);
            LegendHelperList = userLegendHelperFootballerData;
            return true;
        }

        [JsonSerializable]
        public class UserLegendHelperFootballerData
        {
            public UserData user; // get respond from web
            public OwnedFootballerData user_footballer; // get respond from web
            public OwnedFootballerType footballer_type;
            public int footballer_id;
            public BarcodeFootballerData footballer;
            public UserLegendHelperFootballerData() { }
        }
    }
}
