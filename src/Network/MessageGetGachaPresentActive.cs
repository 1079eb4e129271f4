/*
 * Fetches the gift items on offer and how many remain. "leave_num" goes to leaveNum, and the
 * "item" array becomes ElevenGift objects in data. The status code is stored before the success
 * check.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetGachaPresentActive : Message
    {
        public List<ElevenGift> data;
        public string leaveNum;

        public MessageGetGachaPresentActive(Callback callback, CallbackErrorDialog callbackerrordialog = null)
            : base(Command.GetGachaPresentActive, callback, callbackerrordialog)
        {
        }

        public StatusCode status_Code { get; private set; }

        #region implement
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            this.status_Code = statusCode;
            if(!success)
            {
                return false;
            }

            // A missing leave_num is not an error. leaveNum becomes an empty string.
            if (!GetData(data, "leave_num", out leaveNum))
            {
                leaveNum = string.Empty;
            }

            // The result is not checked, so the callback succeeds even when the item array is
            // missing or malformed. In that case data is null, because getItems assigns null
            // first.
            getItems(data, out this.data);
            return true;
        }
        #endregion

        #region static
        /// <summary>
        /// Test mode yields an empty list, and so does a null array. One bad entry aborts the parse
        /// with itemList null. Entries keep their reply order.
        /// </summary>
        static bool getItems(IDictionary data, out List<ElevenGift> itemList)
        {
            itemList = null;

            if (NetworkTest.IsTest)
            {
                itemList = new List<ElevenGift>();
            }
            else
            {
                List<object> items;
                if(!GetData(data, "item", out items))
                {
                    return false;
                }

                List<ElevenGift> List = new List<ElevenGift>();

                if (items != null)
                {
                    foreach(object item in items)
                    {
                        IDictionary itemSource = item as IDictionary;
                        if (itemSource == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            return false;
                        }

                        ElevenGift setItem;
                        if (!JsonHelper.FromJson<ElevenGift>(itemSource, out setItem))
                        {
                            return false;
                        }

                        List.Add(setItem);
                    }
                }

                itemList = List;
            }
            return true;
        }
        #endregion
    }
}

[JsonSerializable]
public class ElevenGift
{
    /// <summary>
    /// All fields, including the count, stay as strings from the reply.
    /// </summary>
    public string item_id;
    public string item_cnt;
    public string item_name;
    public string item_type;
}
