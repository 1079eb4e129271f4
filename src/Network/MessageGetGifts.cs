/*
 * Fetches the user's gifts, optionally one page at a time, and stores them in ItemGifts keyed by
 * their position within the returned page. ItemLimit and ItemOffset are fixed at construction and
 * only affect the query string.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetGifts : Message
    {
        public MessageGetGifts(Callback callback, int itemLimit, int itemOffset)
            : base(Command.GetGifts, callback)
        {
            this.ItemLimit = itemLimit;
            this.ItemOffset = itemOffset;
            this.ItemGifts = null;        
        }

        public int ItemLimit { get; private set; }
        public int ItemOffset { get; private set; }
        public Dictionary<int, ItemGift> ItemGifts { get; private set; }

        #region implements
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            // A limit of 0 sends neither limit nor offset, so ItemOffset is ignored in that case.
            if (ItemLimit != 0)
            {
                url = url + string.Format("&limit={0}&offset={1}", ItemLimit, ItemOffset);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            Dictionary<int, ItemGift> itemGifts;
            if(!getGifts(data, out itemGifts))
            {
                return false;
            }

            this.ItemGifts = itemGifts;
            return true;
        }

        #endregion

        #region static

        /// <summary>
        /// Test mode gives an empty dictionary, and so does a null "gifts" array. An entry that is
        /// not an object, or that fails conversion, aborts the parse with itemList null.
        /// </summary>
        private static bool getGifts(IDictionary data, out Dictionary<int, ItemGift> itemList)
        {
            itemList = null;

            if (NetworkTest.IsTest)
            {
                itemList = new Dictionary<int, ItemGift>();
            }
            else 
            {
                List<object> items;
                if(!GetData(data, "gifts", out items))
                {
                    return false;
                }

                Dictionary<int, ItemGift> dictionary = new Dictionary<int, ItemGift>();

                if (items != null)
                {
                    // Keys count from 0 in each reply regardless of ItemOffset. With limit 10 and
                    // offset 20, the first gift still gets key 0, not 20.
                    int offsetCount = 0; 
                    foreach(object item in items)
                    {
                        IDictionary itemSource = item as IDictionary;
                        if (itemSource == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            return false;
                        }

                        ItemGift setItemGift;
                        if (!JsonHelper.FromJson<ItemGift>(itemSource, out setItemGift))
                        {
                            return false;
                        }

                        dictionary.Add(offsetCount++, setItemGift);
                    }
                }

                itemList = dictionary;
            }

            return true;
        }
        #endregion

        [JsonSerializable]
        public class ItemGift
        {
            /// <summary>
            /// The gift's own id comes from the reply and is not used as the dictionary key.
            /// </summary>
            public readonly int id;
            public readonly string type;
            public readonly int state;
        }
    }
}
