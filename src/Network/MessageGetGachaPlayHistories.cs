/*
 * Fetches when the user last played each gacha group and stores the results in GachaHistories,
 * keyed by gacha_group_id. For a user who has not finished the tutorial, the constructor installs
 * its own error handler, which resends the request on connection errors.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetGachaPlayHistories : Message
    {
        public MessageGetGachaPlayHistories(Callback callback)
            : base(Command.GetGachaPlayHistories, callback)
        {
            // Checked once, at construction. If no user data is loaded, OnErrorDialog is left as
            // it was.
            var user = GameStateManager.UserData.Value;

            if (user != null && !user.IsCompletedTutorial())
            {
                OnErrorDialog = OnCallbackErrorDialog;
            }
        }

        /// <summary>
        /// Null until a successful reply has been parsed.
        /// </summary>
        public Dictionary<int, GachaPlayHistory> GachaHistories { get; private set; }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            Dictionary<int, GachaPlayHistory> histories;
            if (!getGachaPlayHistories(data, out histories))
            {
                return false;
            }

            this.GachaHistories = histories;

            return true;
        }

        /// <summary>
        /// Test mode gives an empty dictionary, and so does a null "histories" array. An entry that
        /// is not an object, or that does not convert, aborts the parse with histories null.
        /// </summary>
        private static bool getGachaPlayHistories(IDictionary data, out Dictionary<int, GachaPlayHistory> histories)
        {
            histories = null;
            
            if (NetworkTest.IsTest)
            {
                histories = new Dictionary<int, GachaPlayHistory>();
            }
            else
            {
                List<object> historySources;
                if (!GetData(data, "histories", out historySources))
                {
                    return false;
                }

                Dictionary<int, GachaPlayHistory> dictionary = new Dictionary<int, GachaPlayHistory>();

                if (historySources != null)
                {
                    foreach (object historySource in historySources)
                    {
                        IDictionary itemSource = historySource as IDictionary;
                        if (itemSource == null)
                        {
                            DebugTool.LogWarning("wrong historySource");
                            return false;
                        }

                        GachaPlayHistory setHistory;
                        if (!JsonHelper.FromJson<GachaPlayHistory>(itemSource, out setHistory))
                        {
                            return false;
                        }

                        // Dictionary.Add throws if two entries share a gacha_group_id.
                        dictionary.Add(setHistory.gacha_group_id, setHistory);
                    }
                }

                histories = dictionary;
            }

            return true;
        }

        /// <summary>
        /// Returns true only for connection errors, after calling Send on the same message again.
        /// Every further connection error resends again, and no retry count is kept here. Other
        /// error types return false.
        /// </summary>
        private bool OnCallbackErrorDialog(Message message, ErrorType error, StatusCode status)
        {
            if (error == ErrorType.Connect)
            {
                message.Send();
                return true;
            }

            return false;
        }

        [JsonSerializable]
        public class GachaPlayHistory
        {
            /// <summary>
            /// played_at is kept as the string from the reply, with no conversion.
            /// </summary>
            public readonly int gacha_group_id;
            public readonly string played_at;
        }
    }
}
