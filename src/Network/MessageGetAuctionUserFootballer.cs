/*
 * Fetches the user's own auction entries with a bare command URL and converts the reply's items
 * array into MarketSelfItem objects. status_Code is stored before the success check, so failed
 * replies still expose it.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace Network
{
	public class MessageGetAuctionUserFootballer : Message
	{
		public  StatusCode status_Code
		{ get; private set; }

		/// <summary>
		/// The setter is private, so only the reply handler fills this list.
		/// </summary>
		public List<MarketSelfItem> items{ get; private set; }

		public MessageGetAuctionUserFootballer(Callback callback, CallbackErrorDialog callbackErrorDialog=null)
			: base(Command.GetAuctionUserFootballer, callback, callbackErrorDialog)
		{
		}
		
		protected  override bool SendContent(ref string url, ref IDictionary data)
		{		
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
            status_Code = statusCode;
			if (!success)
				return false;
            List<MarketSelfItem> itemList;
            getItems(data, out itemList);
            // items is null if the items key is missing or an entry fails to convert, and empty
            // when the key holds null or NetworkTest.IsTest is set; the callback still returns
            // true.
            items = itemList;
			return true;
		}

        private static bool getItems(IDictionary data, out List<MarketSelfItem> itemList)
        {
            itemList = null;
            if (!NetworkTest.IsTest)
            {
                List<object> itemSource;
                if (!GetData(data, "items", out itemSource))
                    return false;

                List<MarketSelfItem> tempItemList = new List<MarketSelfItem>();
                if (itemSource != null)
                {
                    foreach (object itemObj in itemSource)
                    {
                        IDictionary itemDictionary = itemObj as IDictionary;
                        if (itemDictionary == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            // Any entry that is not a dictionary aborts parsing of the whole list.
                            return false;
                        }
                        MarketSelfItem tempItem;
                        if (!JsonHelper.FromJson(itemDictionary, out tempItem))
                            return false;
                        tempItemList.Add(tempItem);
                    }
                }
                itemList = tempItemList;
            }
            else
            {
                itemList = new List<MarketSelfItem>();
            }
            return true;
        }
	}
}
