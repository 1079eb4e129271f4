/*
 * Fetches the daily task list. SendContent sends only the standard URL parameters.
 * CallbackNetworkContent records the status code and turns the reply's "tasks" array into TaskData
 * objects in data. The status code is stored before the success check, so it can still be read
 * after a failed request.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetDailyActive : Message
    {
        /// <summary>
        /// Null until a successful reply has been parsed. It is also null if the task array could
        /// not be read, because the callback returns true whatever getItems reports.
        /// </summary>
        public List<TaskData> data;

        public MessageGetDailyActive(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetDailyActive, callback, callbackErrorDialog)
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

            // getItems assigns null first, so a failed parse replaces any earlier list with null.
            getItems(data, out this.data);

            return true;
        }
        #endregion

        #region static
        /// <summary>
        /// In test mode this returns an empty list without reading the reply. Otherwise a null
        /// "tasks" array gives an empty list. A single entry that is not an object, or that does
        /// not convert, stops the whole parse and leaves itemList null.
        /// </summary>
        static bool getItems(IDictionary data, out List<TaskData> itemList)
        {
            itemList = null;

            if (NetworkTest.IsTest)
            {
                itemList = new List<TaskData>();
            }
            else
            {
                List<object> items;
                if(!GetData(data, "tasks", out items))
                {
                    return false;
                }

                List<TaskData> List = new List<TaskData>();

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

                        TaskData setItem;
                        if (!JsonHelper.FromJson<TaskData>(itemSource, out setItem))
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
public class TaskData
{
    public string task_id;
    public string task_type;
    public string task_name;
    public string task_num;
    public string target_id;
    /// <summary>
    /// Each task carries its own award list, converted along with the task by FromJson.
    /// </summary>
    public List<TaskAward> task_award;
    public TaskData() { }
}

[JsonSerializable]
public class TaskAward
{
    public string task_award_id;
    public string item_txt;
    public string item_id;
    public string item_type;
    public string task_award_cnt;
    public TaskAward() { }
}
