/*
 * Claims a daily task reward by task id and reads the updated task list. The id goes into the URL
 * query string, not a body. getItems turns the reply's tasks array into TaskUserInfo entries.
 * CallbackNetworkContent returns true for any success status; if the list cannot be read, the data
 * field is left null.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
    public class MessageSaveDailyActiveAward : Message
    {
        public StatusCode status_Code { get; private set; }
        /// <summary>
        /// Inside CallbackNetworkContent the parameter named data hides this field, so the field is
        /// written as this.data.
        /// </summary>
        public List<TaskUserInfo> data;
        private string tid;
        public MessageSaveDailyActiveAward(Callback callback, string taskId, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.SaveDailyActiveAward, callback, callbackErrorDialog)
        {
            tid = taskId;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            // For task id "t1" this appends "&tid=t1". The id is added as given.
            url += string.Format("&tid={0}", tid);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            status_Code = statusCode;
            if (!success)
            {
                return false;
            }

            getItems(data, out this.data);

            return true;
        }


        #region コールバック処理

        /// <summary>
        /// Sets itemList to null first, so every early return leaves null, and only a fully parsed
        /// list replaces it. A null tasks value and test mode both give an empty list instead.
        /// </summary>
        private static bool getItems(IDictionary data, out List<TaskUserInfo> itemList)
        {
            itemList = null;
            if (!NetworkTest.IsTest)
            {
                List<object> _itemids;
                if (!GetData(data, "tasks", out _itemids))
                {
                    return false;
                }

                List<TaskUserInfo> _itemList = new List<TaskUserInfo>();
                if (_itemids != null)
                {
                    foreach (object itemSource in _itemids)
                    {
                        // A single element that is not a dictionary stops the whole parse. Entries
                        // already read are then discarded.
                        IDictionary item = itemSource as IDictionary;
                        if (item == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            return false;
                        }

                        TaskUserInfo _footballer;
                        if (!JsonHelper.FromJson(item, out _footballer))
                        {
                            return false;
                        }

                        _itemList.Add(_footballer);
                    }
                }

                // 成功
                itemList = _itemList;
            }
            else
            {
                // 成功
                itemList = new List<TaskUserInfo>();
            }
            return true;
        }
        #endregion

    }
}
