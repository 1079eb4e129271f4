/*
 * Loads the friend screen data: accepted friends, outgoing and incoming invitations, an optional
 * "initial" list, and the user's own UserData. CallbackNetworkContent sets the friend-state flags
 * from the status code and then runs the list parsers in a fixed order, each filling a fresh local
 * list. The public lists are replaced together only after every parser succeeds, so a failure part
 * way through leaves all earlier results untouched. filter_type is fixed at construction and
 * decides both the query string and whether the initial list is parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetFriendships : Message
    {
        public List<FriendData> Friends { get; private set; }
        public List<FriendData> Inviting { get; private set; }
        public List<FriendData> Invited { get; private set; }
        public List<FriendData> Initial { get; private set; }
        /// <summary>
        /// Each flag is true only when the status code equals its value, so at most one is set.
        /// They are updated even when the request fails, before the success check.
        /// </summary>
        public bool IsAlreadyFriend { get; private set; }
        public bool IsNotFriend { get; private set; }
        public bool IsAlreadyInviting { get; private set; }
        public bool IsAlreadyInvited { get; private set; }
        public bool IsTargetReachedMaxNumFriend { get; private set; }
        public bool IsInviterReachedMaxNumFriend { get; private set; }
        public bool IsInvalidFriendState { get; private set; }
        /// <summary>
        /// Only set outside test mode. In test mode the lists are replaced with empty ones, but
        /// MyData keeps its previous value.
        /// </summary>
        public UserData MyData { get; private set; }

        public int filter_type
        {
            get;
            private set;
        }
        public string filter_value
        {
            get;
            private set;
        }

        public MessageGetFriendships(Callback _callback)
            : base(Command.GetFriendships, _callback)
        {
            // The default is the ALL request type with an empty value, which adds no filter
            // parameters to the URL.
            this.filter_type = (int)MyFriendListRequestObject.REQUEST_TYPE.ALL;
            this.filter_value = string.Empty;
        }

        public MessageGetFriendships(Callback _callback, int _filter_type, string _filter_value)
            : base(Command.GetFriendships, _callback)
        {
            this.filter_type = _filter_type;
            this.filter_value = _filter_value;
        }


        #region implements
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithBaseParam(Command);

            // Only the INITIAL type sends filter_type and filter_value, both inserted without
            // encoding. For any other type the filter is left out and filter_value has no effect.
            if (filter_type == (int)MyFriendListRequestObject.REQUEST_TYPE.INITIAL)
            {
                url = url + string.Format("&filter_type={0}", filter_type);
                url = url + string.Format("&filter_value={0}", filter_value);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
            IsAlreadyFriend = (statusCode == StatusCode.ALREADY_FRIEND);
            IsNotFriend = (statusCode == StatusCode.NOT_FRIEND);
            IsAlreadyInviting = (statusCode == StatusCode.ALREADY_INVITING);
            IsAlreadyInvited = (statusCode == StatusCode.ALREADY_INVITED);
            IsTargetReachedMaxNumFriend = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
            IsInviterReachedMaxNumFriend = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
            IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);

            if (!success)
            {
                return false;
            }

            // These lists are filled in place by the parsers below. If any parser fails, the
            // partly filled lists are dropped along with this call.
            List<FriendData> list_friends = new List<FriendData>();
            List<FriendData> list_inviting = new List<FriendData>();
            List<FriendData> list_invited = new List<FriendData>();
            List<FriendData> list_Initial = new List<FriendData>();

            if (NetworkTest.IsTest)
            {
            }
            else
            {
                /* friends */
                if (!GetFriends(data, list_friends)) 
                {
                    return false;
                }

                /* inviting */
                if (!GetInviting(data, list_inviting))
                {
                    return false;
                }

                /* invited */
                if (!GetInvited(data, list_invited))
                {
                    return false;
                }

                // The initial list is parsed only for the INITIAL filter. For any other filter,
                // Initial becomes an empty list.
                if (filter_type == (int)MyFriendListRequestObject.REQUEST_TYPE.INITIAL)
                {
                    if (!GetInitial(data, list_Initial))
                    {
                        return false;
                    }
                }



                /*自分のデータ*/
                UserData Userdata;
                // The user's own data is read last, from the "user" object. If it fails, all lists
                // read so far are discarded as well.
                if (!JsonHelper.FromJson<UserData>(data, out Userdata, "user"))
                {
                    return false;
                }
                MyData = Userdata;
            }
            // Also reached in test mode, where all four lists are empty.
            Friends = list_friends;
            Inviting = list_inviting;
            Invited = list_invited;
            Initial = list_Initial;
            DebugTool.Log("Friends:" + Friends.Count);
            DebugTool.Log("Inviting:" + Inviting.Count);
            DebugTool.Log("Invited:" + Invited.Count);
            DebugTool.Log("Initial:" + Initial.Count);
            return true;
        }

        /* フレンドデータリストの取得 */
        protected bool GetFriends(IDictionary _data, List<FriendData> _list)
        {
            // Each entry must be an object holding a "user" object, a "time" string and an integer
            // "is_greeting". A missing part or a failed conversion returns false, leaving any
            // entries already appended in _list. A null "friends" array adds nothing and still
            // succeeds.
            List<object> friends;
            if (!GetData(_data, "friends", out friends))
            {
                return false;
            }

            if (friends != null)
            {
                foreach (object friend in friends)
                {
                    IDictionary friendData = friend as IDictionary;
                    if (friendData == null)
                    {
                        DebugTool.LogWarning("wrong UserData");
                        return false;
                    }

                    /* ユーザーデータの取得 */
                    IDictionary userData = null;
                    UserData setUserData = null;
                    string setUpdateTime = null;

                    // The user object is fetched first and then converted on its own, separately
                    // from the surrounding entry.
                    if (!GetData(friendData, "user", out userData))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    if (!JsonHelper.FromJson<UserData>(userData, out setUserData, null))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    if (!GetData(friendData, "time", out setUpdateTime))
                    {
                        DebugTool.Log("error time");
                        return false;
                    }
                    int is_grteeting = 0;
                    if (!GetData(friendData, "is_greeting", out is_grteeting))
                    {
                        DebugTool.Log("error greeting");
                        return false;
                    }

                    // is_greeting maps 0 to false and any other value to true, so 2 gives true.
                    // Every entry here is tagged STATUS_FRIEND.
                    FriendData setFriendData = new FriendData(setUserData, FriendData.STATE.STATUS_FRIEND, setUpdateTime, is_grteeting == 0 ? false : true);
                    _list.Add(setFriendData);
                }
            }

            return true;
        }

        /* INVITINGデータリストの取得 */
        protected bool GetInviting(IDictionary _data, List<FriendData> _list)
        {
            // Same entry layout and failure rules as the friend list, read from "inviting". Every
            // entry is tagged STATUS_INVITING.
            List<object> invitings;
            if (!GetData(_data, "inviting", out invitings))
            {
                return false;
            }

            if (invitings != null)
            {
                foreach (object inviting in invitings)
                {
                    IDictionary invitingData = inviting as IDictionary;
                    if (invitingData == null)
                    {
                        DebugTool.LogWarning("wrong UserData");
                        return false;
                    }

                    /* ユーザーデータの取得 */
                    IDictionary userData = null;
                    UserData setUserData = null;
                    string setUpdateTime = null;

                    if (!GetData(invitingData, "user", out userData))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    if (!JsonHelper.FromJson<UserData>(userData, out setUserData, null))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    if (!GetData(invitingData, "time", out setUpdateTime))
                    {
                        DebugTool.Log("error time");
                        return false;
                    }
                    int is_grteeting = 0;
                    if (!GetData(invitingData, "is_greeting", out is_grteeting))
                    {
                        DebugTool.Log("error greeting");
                        return false;
                    }

                    FriendData setFriendData = new FriendData(setUserData, FriendData.STATE.STATUS_INVITING, setUpdateTime, is_grteeting == 0 ? false : true);

                    _list.Add(setFriendData);
                }
            }

            return true;
        }

        /* INVITEDデータリストの取得 */
        protected bool GetInvited(IDictionary _data, List<FriendData> _list)
        {
            // Same entry layout and failure rules as the friend list, read from "invited". Every
            // entry is tagged STATUS_INVITED.
            List<object> inviteds;
            if (!GetData(_data, "invited", out inviteds))
            {
                return false;
            }

            if (inviteds != null)
            {
                foreach (object invited in inviteds)
                {
                    IDictionary invitedData = invited as IDictionary;
                    if (invitedData == null)
                    {
                        DebugTool.LogWarning("wrong UserData");
                        return false;
                    }

                    /* ユーザーデータの取得 */
                    IDictionary userData = null;
                    UserData setUserData = null;
                    string setUpdateTime = null;

                    if (!GetData(invitedData, "user", out userData))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    if (!JsonHelper.FromJson<UserData>(userData, out setUserData, null))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    if (!GetData(invitedData, "time", out setUpdateTime))
                    {
                        DebugTool.Log("error time");
                        return false;
                    }
                    int is_grteeting = 0;
                    if (!GetData(invitedData, "is_greeting", out is_grteeting))
                    {
                        DebugTool.Log("error greeting");
                        return false;
                    }

                    FriendData setFriendData = new FriendData(setUserData, FriendData.STATE.STATUS_INVITED, setUpdateTime, is_grteeting == 0 ? false : true);

                    _list.Add(setFriendData);
                }
            }

            return true;
        }

        /* INITIALデータリストの取得 */
        protected bool GetInitial(IDictionary _data, List<FriendData> _list)
        {
            DebugTool.LogWarning("GetInitial");
            // Unlike the other three lists, this key must be present. IsKeyData is checked first,
            // so when the INITIAL filter was requested, a reply without "initial" fails the whole
            // callback.
            if (!IsKeyData(_data, "initial"))
            {
                DebugTool.LogWarning("GetInitial IsKey false");
                return false;
            }
            List<object> initials;
            if (!GetData(_data, "initial", out initials))
            {
                DebugTool.LogWarning("GetInitial false");
                return false;
            }

            if (initials != null)
            {
                foreach (object initial in initials)
                {
                    IDictionary initialData = initial as IDictionary;
                    if (initialData == null)
                    {
                        DebugTool.LogWarning("wrong UserData");
                        return false;
                    }

                    /* ユーザーデータの取得 */
                    IDictionary userData = null;
                    UserData setUserData = null;
                    string setUpdateTime = null;

                    if (!GetData(initialData, "user", out userData))
                    {
                        DebugTool.Log("error user");
                        return false;
                    }
                    if (!JsonHelper.FromJson<UserData>(userData, out setUserData, null))
                    {
                        DebugTool.Log("error");
                        return false;
                    }
                    // Initial entries carry no "time" field, so their update time is always an
                    // empty string.
                    setUpdateTime = "";
                    int is_grteeting = 0;
                    if (!GetData(initialData, "is_greeting", out is_grteeting))
                    {
                        DebugTool.Log("error greeting");
                        return false;
                    }
                    
                    // Tagged STATUS_INITIAL. The greeting flag is derived the same way as for the
                    // other lists.
                    FriendData setFriendData = new FriendData(setUserData, FriendData.STATE.STATUS_INITIAL, setUpdateTime, is_grteeting == 0 ? false : true);
                    _list.Add(setFriendData);
                }
            }

            return true;
        }
        #endregion
    }
}
