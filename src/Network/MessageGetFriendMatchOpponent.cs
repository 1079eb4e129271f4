/*
 * Asks the server for the opponent data for a friend match against the given user. It appends
 * user_id to the standard parameters and reads the reply's "opponent" object into Opponent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    public class MessageGetFriendMatchOpponent : Message
    {
        public int user_id
        {
            get;
            private set;
        }

        public OpponentData Opponent { get; private set; }

        public MessageGetFriendMatchOpponent(int _user_id, Callback callback)
            : base(Command.GetFriendMatchOpponents, callback)
        {
            Opponent = null;
            user_id = _user_id;
        }


        #region implements
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            url = url + string.Format("&user_id={0}", user_id);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success){
                return false;
            }
            OpponentData setData;
            // Opponent stays null when the request fails or when the "opponent" object cannot be
            // converted.
            if (!JsonHelper.FromJson<OpponentData>(data, out setData, "opponent")) {
                return false;
            }
            Opponent = setData; 
            return true;
        }
        #endregion
    }
}
