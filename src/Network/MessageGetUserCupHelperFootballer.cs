/*
 * Requests the cup helper footballers for a list of users. The constructor copies the given user
 * ids into userList, and SendContent joins them into a user_id query parameter. The callback turns
 * each entry of user_cup_helper_footballer_info into a UserCupHelperFootballerData built from its
 * user, user_footballer, footballer_type, footballer_id and footballer fields. Any entry with a
 * missing field or a failed conversion makes the whole callback return false and leaves
 * CupHelperList unchanged. The finished count is written to the debug log.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetUserCupHelperFootballer : Message
    {
        /// <summary>
        /// Public, so it can still be changed between construction and sending.
        /// </summary>
        public int[] userList;

        public MessageGetUserCupHelperFootballer(
			List<int> _userList
            , Callback callback
            , CallbackErrorDialog callbackErrorDialog = null
            )
            : base(Command.GetUserCupHelperFootballer, callback, callbackErrorDialog)
        {
			// The array is sized to the list and filled in the list's order, so later changes to
			// the caller's list do not reach it.
			userList = new int[_userList.Count];
            for( int i = 0; i < _userList.Count; i++)
            {
                userList[i] = 0;
            }

			for( int i = 0; i < _userList.Count; i++){
				userList[i] = _userList[i];
			}
        }

        public List<UserCupHelperFootballerData> CupHelperList { get; private set; }

        [JsonSerializable]
        public class UserCupHelperFootballerData
        {
            public UserData user;
            public OwnedFootballerData user_footballer;
            public OwnedFootballerType footballer_type;
            public int footballer_id;
            public BarcodeFootballerData footballer;
        }

        #region Override Methods
        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);

            // A null or empty array sends no user_id. Only ids above 0 are written, and the comma
            // after an id is decided by its position in the array. For example, [5, 0, 7] gives
            // "&user_id=5,7".
            if (userList != null && userList.Length > 0)
            {
                url = url + string.Format("&user_id=");

                for (int i = 0; i < userList.Length; i++)
                {
                    if (userList[i] > 0)
                    {
                        url = url + string.Format("{0}",  userList[i]);
                        if (i < userList.Length - 1)
                        {
                            url = url + string.Format(",");
                        }
                    }
                }
            }

            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // user_cup_helper_footballer_info の値を取得

            List<object> cupHelperFootballerInfoSourceList;
            if (!Message.GetData(data, "user_cup_helper_footballer_info", out cupHelperFootballerInfoSourceList))
            {
                return false;
            }

            List<UserCupHelperFootballerData> cupHelperList = new List<UserCupHelperFootballerData>();

            // A null array gives an empty list instead of a failure.
            if (cupHelperFootballerInfoSourceList != null)
            {
                foreach (object source in cupHelperFootballerInfoSourceList)
                {
                    IDictionary dicData = source as IDictionary;
                    if (dicData == null)
                    {
                        DebugTool.LogWarning("wrong dicData");
                        return false;
                    }

                    // Holds each nested object in turn: user, then user_footballer, then
                    // footballer.
                    IDictionary userDataSource = null;
                    // Nullable, so a JSON null is accepted; a null footballer_type or
                    // footballer_id becomes 0 below.
                    int? value = 0;

                    if (!Message.GetData(dicData, "user", out userDataSource))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    UserData userdata = null;
                    if (!JsonHelper.FromJson<UserData>(userDataSource, out userdata))
                    {
                        DebugTool.Log("error");
                        return false;
                    }

                    if (!Message.GetData(dicData, "user_footballer", out userDataSource))
                    {
                        DebugTool.Log("error user_footballer");
                        return false;
                    }
                    OwnedFootballerData ownFootballerdata = null;
                    if (!JsonHelper.FromJson<OwnedFootballerData>(userDataSource, out ownFootballerdata))
                    {
                        DebugTool.Log("error");
                        return false;
                    }

                    value = 0;
                    if (!JsonUtility.GetData<int?>(dicData, "footballer_type", out value))
                    {
                        DebugTool.Log("error footballer_type");
                        return false;
                    }
                    int footballer_type = value.HasValue ? value.Value : 0;

                    value = 0;
                    if (!JsonUtility.GetData<int?>(dicData, "footballer_id", out value))
                    {
                        DebugTool.Log("error footballer_id");
                        return false;
                    }
                    int footballer_id = value.HasValue ? value.Value : 0;

                    if (!Message.GetData(dicData, "footballer", out userDataSource))
                    {
                        DebugTool.Log("error footballer");
                        return false;
                    }
                    BarcodeFootballerData saveStatus = null;
                    if (!JsonHelper.FromJson<BarcodeFootballerData>(userDataSource, out saveStatus))
                    {
                        DebugTool.Log("error");
                        return false;
                    }

                    var cupHelperItem = new UserCupHelperFootballerData();
                    cupHelperItem.user = userdata;
                    cupHelperItem.user_footballer = ownFootballerdata;
                    // The integer is cast directly, so a number with no matching
                    // OwnedFootballerType member is still stored as that number.
                    cupHelperItem.footballer_type = (OwnedFootballerType)footballer_type;
                    cupHelperItem.footballer_id = footballer_id;
                    cupHelperItem.footballer = saveStatus;

                    cupHelperList.Add(cupHelperItem);
                }
            }

            DebugTool.Log("HelperList: " + cupHelperList.Count);

            // Assigned only after every entry has parsed.
            this.CupHelperList = cupHelperList;

            return true;
        }

        #endregion
    }
}
