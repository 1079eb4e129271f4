/*
 * Requests the user's nickname list using only the standard URL parameters, then turns the
 * response's "nicknames" array into CNickNameData objects stored in m_nickNameList.
 * CallbackNetworkContent hands the parsing to the static getUserNickNameList helper and assigns
 * the property only once parsing has produced a non-null list, so a failed parse leaves the
 * earlier value in place. The helper rejects the whole response if any array element is not a
 * dictionary or fails JSON conversion.
 */
using System.Collections.Generic;

namespace Network
{
    public class MessageGetNickNames : Message
    {
        public MessageGetNickNames(Callback callback)
            : base(Command.GetNickNames, callback)
        {
        }

        public List<CNickNameData> m_nickNameList { get; private set; }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            // The empty list is replaced by the helper's out value, which is null whenever the
            // helper fails or test mode is on.
            List<CNickNameData> nickNameDictionary = new List<CNickNameData>();

            if( !getUserNickNameList( data, out nickNameDictionary ) )
            {
                DebugTool.Log("<color=lime> Error SendContent GetData</color>");
                return false;
            }

            // In test mode the helper returns true but leaves the list null, so this check makes
            // the callback report failure.
            if (nickNameDictionary == null)
            {
                DebugTool.Log("<color=lime> Error Null nickNameDictionary </color>");
                return false;
            }

            DebugTool.Log("<color=lime>nickNameDictionary </color>");
            m_nickNameList = nickNameDictionary;
            return true;
        }

        static bool getUserNickNameList(System.Collections.IDictionary in_data, out List<CNickNameData> out_nickNameList)
        {
            out_nickNameList = null;
            if (!NetworkTest.IsTest)
            {
                List<object> nickNameList = null;
                if (!GetData(in_data, "nicknames", out nickNameList))
                {
                    DebugTool.Log("<color=lime> Error nicknames GetData</color>");
                    return false;
                }
                List<CNickNameData> list = new List<CNickNameData>();

                foreach( var iNickNames in nickNameList )
                {
                    DebugTool.Log("<color=yellow>" + nickNameList.Count + "</color>");

                    // Each element must be a JSON object; one non-object element stops parsing and
                    // discards the entries collected so far.
                    var inblData = iNickNames as System.Collections.IDictionary;
                    if( inblData == null )
                    {
                        DebugTool.Log("<color=lime> Error Null iNickNames foreach</color>");
                        return false;
                    }

                    CNickNameData cndata = null;
                    if (!JsonHelper.FromJson<CNickNameData>(inblData, out cndata))
                    {
                        DebugTool.Log("<color=lime> Error nickName FromJson</color>");
                        return false;
                    }
                    list.Add(cndata);
                }
                out_nickNameList = list;
            }
            return true;
        }
    }
}
