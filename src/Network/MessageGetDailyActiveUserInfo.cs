/*
 * Fetches the user's progress on the daily tasks. The request carries only the standard
 * parameters, and the reply's "tasks" array becomes TaskUserInfo objects in data. The status code
 * is stored before the success check, and a failed parse makes the callback return false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetDailyActiveUserInfo : Message
    {
        public List<TaskUserInfo> data;

        public MessageGetDailyActiveUserInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetDailyActiveUserInfo, callback, callbackErrorDialog)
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

            if (!success)
            {
                return false;
            }

            // data is assigned through the out parameter even when parsing fails, so a malformed
            // reply leaves it null.
            if (!getItems(data, out this.data))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region static
        /// <summary>
        /// Test mode returns an empty list without reading the reply. A null "tasks" array gives an
        /// empty list. One entry that is not an object, or that fails to convert, aborts the parse
        /// with itemList null and discards the entries already read. Entries keep their reply
        /// order.
        /// </summary>
        static bool getItems(IDictionary data, out List<TaskUserInfo> itemList)
        {
            itemList = null;

            if (NetworkTest.IsTest)
            {
                itemList = new List<TaskUserInfo>();
            }
            else
            {
                List<object> items;
                if (!GetData(data, "tasks", out items))
                {
                    return false;
                }

                List<TaskUserInfo> List = new List<TaskUserInfo>();

                if (items != null)
                {
                    foreach (object item in items)
                    {
                        IDictionary itemSource = item as IDictionary;
                        if (itemSource == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            return false;
                        }

                        TaskUserInfo setItem;
                        if (!JsonHelper.FromJson<TaskUserInfo>(itemSource, out setItem))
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
public class TaskUserInfo
{
    /// <summary>
    /// All progress fields, including the count and the award flag, arrive as strings and are not
    /// converted here.
    /// </summary>
    public string task_id;
    public string task_type;
    public string task_user_num;
    public string task_is_award;
    public TaskUserInfo() { }
}
