/*
 * Requests one page of the gacha footballer history. The callback reads the paging fields
 * now_page, max_page and count_per_page, then the "gacha_footballer_histories" array. That array
 * is exposed twice: as a dictionary keyed by numeric id, and as a list in reply order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    public class MessageGetGatyaHistory : Message
    {
        #region プロパティ
        /// <summary>
        /// Holds the page number to request, even though the constructor parameter that sets it is
        /// named targetUserId.
        /// </summary>
        public int TagetPage
        {
            get;
            private set;
        }
        public int now_page
        {
            get;
            private set;
        }
        public int max_page
        {
            get;
            private set;
        }
        public int count_per_page
        {
            get;
            private set;
        }

        public Dictionary<int, GatyaHistoryData> HistoryFootBaller { get; private set; }
        public List<GatyaHistoryData> listHistoryFootBaller { get; private set; }
        #endregion

        public MessageGetGatyaHistory(Callback callback, int targetUserId)
            : base(Command.GetGachaListHistories, callback)
        {
            TagetPage = targetUserId;            
        }

        #region implements
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            // Page 0 leaves out the page parameter entirely.
            if (TagetPage != 0)
            {
                url = url + string.Format("&page={0}", TagetPage);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if(!success)
            {
                return false;
            }

            //現在処理中のページ数
            int setNowPage = 0;
            // The three paging fields are required, and each is stored as soon as it is read. If
            // max_page or count_per_page is missing, now_page has already changed while the other
            // values and the histories keep their previous state.
            if (!GetData(data, "now_page", out setNowPage))
            {
                return false;
            }
            now_page = setNowPage;

            //ページの最大数
            int setMaxPage = 0;
            if (!GetData(data, "max_page", out setMaxPage))
            {
                return false;
            }
            max_page = setMaxPage;

            //希望したページ数で受け取ったデータ数
            int countPerPage = 0;
            if (!GetData(data, "count_per_page", out countPerPage))
            {
                return false;
            }
            count_per_page = countPerPage;

            //Datastore用
            Dictionary<int, GatyaHistoryData> setHistories;

            //Tableから参照用
            List<GatyaHistoryData> setListHistories;
            // Both collections are replaced together, and only when the whole array parses.
            if (!GetHistoryData(data, out setHistories, out setListHistories)) {
                return false;
            }

            HistoryFootBaller = setHistories;
            listHistoryFootBaller = setListHistories;

            return true;
        }
        #endregion

        #region static
        /// <summary>
        /// Test mode returns two empty collections. Otherwise a null array gives empty ones, and an
        /// entry that is not an object or does not convert aborts the parse with both outputs null.
        /// </summary>
        static bool GetHistoryData(IDictionary data, out Dictionary<int, GatyaHistoryData> histories, out List<GatyaHistoryData> listhistories)
        {
            histories = null;
            listhistories = null;

            if (NetworkTest.IsTest)
            {
                histories = new Dictionary<int, GatyaHistoryData>();
                listhistories = new List<GatyaHistoryData>();
            }
            else
            {
                List<object> historySources;
                if (!GetData(data, "gacha_footballer_histories", out historySources))
                {
                    return false;
                }

                Dictionary<int, GatyaHistoryData> dictionary = new Dictionary<int, GatyaHistoryData>();
                List<GatyaHistoryData> ListList = new List<GatyaHistoryData>();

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

                        GatyaHistoryData setHistory;
                        if (!JsonHelper.FromJson<GatyaHistoryData>(itemSource, out setHistory))
                        {
                            return false;
                        }

                        // id is a string converted with int.Parse. A non-numeric id throws
                        // FormatException, and a repeated id makes Add throw. For example, id
                        // "105" becomes key 105, while the list keeps reply order.
                        dictionary.Add(int.Parse(setHistory.id), setHistory);
                        ListList.Add(setHistory);
                    }
                }

                listhistories = ListList;
                histories = dictionary;
            }

            return true;
        }
        #endregion
    }
}
