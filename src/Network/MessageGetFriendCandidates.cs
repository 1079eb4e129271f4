/*
 * Searches for users who could be added as friends. It sends a search type and value and turns the
 * reply's "friend_candidates" array into UserData objects. The friend-state flags are derived from
 * the status code before the success check, so they explain a failed request too. Candidates is
 * replaced only when every entry converts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    public class MessageGetFriendCandidates : Message
    {
        /// <summary>
        /// Null until a successful reply. In test mode it becomes an empty list.
        /// </summary>
        public List<UserData> Candidates { get; private set; }

        public int Type { get; private set; }
        public string Param { get; private set; }

        /// <summary>
        /// At most one of these flags is true, because each compares the same status code with a
        /// different value. All of them are false for any other code.
        /// </summary>
        public bool IsAlreadyFriend { get; private set; }
        public bool IsNotFriend { get; private set; }
        public bool IsAlreadyInviting { get; private set; }
        public bool IsAlreadyInvited { get; private set; }
        public bool IsTargetReachedMaxNumFriend { get; private set; }
        public bool IsInviterReachedMaxNumFriend { get; private set; }
        public bool IsInvalidFriendState { get; private set; }


        public MessageGetFriendCandidates(Callback _callback, int _type, string _value)
            : base(Command.GetFriendCandidates, _callback)
        {
            Type = _type;
            Param = _value;
        }

        #region implements
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithBaseParam(Command);

            // Type and Param are inserted exactly as given, without URL encoding, after the base
            // parameters.
            url = url + string.Format("&type={0}&value={1}", Type, Param);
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
            List<UserData> list = new List<UserData>();

            if (NetworkTest.IsTest)
            {
            }
            else
            {
                List<object> candidates;
                if (!GetData(data, "friend_candidates", out candidates))
                {
                    return false;
                }

                // A null array counts as having no candidates, not as an error.
                if (candidates != null)
                {
                    foreach (object candidate in candidates)
                    {
                        IDictionary candidateData = candidate as IDictionary;
                        if (candidateData == null)
                        {
                            DebugTool.LogWarning("wrong UserData");
                            // Returning here leaves Candidates as it was, because it is only
                            // assigned after the loop finishes.
                            return false;
                        }

                        UserData setUserData;
                        if (!JsonHelper.FromJson<UserData>(candidateData, out setUserData)) {
                            DebugTool.Log("error");
                            return false;
                        }

                        list.Add(setUserData);
                    }
                }
            }

            Candidates = list;
            DebugTool.Log("Candidates:" + Candidates.Count);
            return true;
        } 
        #endregion
    }
}
