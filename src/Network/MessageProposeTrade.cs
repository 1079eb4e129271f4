/*
 * Proposes a trade to another user and carries everything in the URL query string, with no body.
 * The constructor copies up to three footballer ids into a fixed array. SendContent appends
 * to_user_id and one numbered parameter per positive slot. The reply handler only records the
 * status code.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Network
{
    public class MessageProposeTrade : Message
    {
        public StatusCode status_Code { get; private set; }
        // トレード相手のID
        public int to_user_id { get; private set; }

        public long[] footBallerList;
        public MessageProposeTrade(Callback callback, int _to_user_id,List<long> _userFootBallerList)
            : base(Command.ProposeTrade, callback)
        {
            to_user_id = _to_user_id;
            // The slots are fixed at three and zero-filled, so unused slots read as empty. A list
            // longer than three is cut to its first three ids.
            footBallerList = new long[3];
            int i = 0;
            for(i = 0; i < footBallerList.Length; i++)
            {
                footBallerList[i] = 0;
            }

            for(i = 0; i < _userFootBallerList.Count && i < footBallerList.Length;i++)
            {
                footBallerList[i] = _userFootBallerList[i];
            }
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {

            url  = GetUrlWithStandardParam(Command); 
            // The target user id is always appended, even when no footballer ids follow.
            url = url + string.Format("&to_user_id={0}", to_user_id);

            if(footBallerList != null)
            {
                int i = 0;
                for(i = 0; i < footBallerList.Length;i++)
                {
                    // Slots holding 0 or less are left out, and numbering follows the slot
                    // position. Ids {15, 0, 42} give
                    // &user_footballer_id1=15&user_footballer_id3=42.
                    if(footBallerList[i] > 0)
                    {
                        url = url + string.Format("&user_footballer_id{0}={1}", i + 1, footBallerList[i]);
                    }
                }
            }

            return true;
        }


        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Nothing is read from the reply. Callers learn the outcome only from status_Code and
            // the return value.
            status_Code = statusCode;
            if (!success)
            {
                return false;
            }
            return true;
        }

    }
}
