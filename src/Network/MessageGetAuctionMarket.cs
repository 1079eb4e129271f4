/*
 * Requests one page of auction listings filtered by position and rarity, appending those filters
 * to the standard command URL. On a successful reply it converts the items array into MarketItem
 * objects and reads total_number. status_Code is recorded on every reply, successful or not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageGetAuctionMarket : Message
	{
		public  StatusCode status_Code
		{ get; private set; }

        public List<MarketItem> items;

        private int pagesize;
        private int page;
        private int position;
        private int rarity;

        public string total_number;
  
		public MessageGetAuctionMarket(
            Callback callback,
            int pagesize,
            int page,
            int position,
            int rarity,
			CallbackErrorDialog callbackErrorDialog=null)
			: base( Command.GetAuctionMarket, callback,callbackErrorDialog )
		{
			this.pagesize = pagesize;
			this.page = page;
			this.position = position;
			this.rarity = rarity;
		}

		
		protected  override bool SendContent(ref string url, ref IDictionary data)
		{		
			url = GetUrlWithStandardParam(Command);
			// All four filters are always sent; pagesize 10, page 2, position 1, rarity 3 gives
			// &pagesize=10&page=2&position=1&rarity=3.
			url += string.Format("&pagesize={0}&page={1}&position={2}&rarity={3}", pagesize, page, position, rarity);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success)
				return false;
            List<MarketItem> itemList;
            getItems(data, out itemList);
            // items ends up null when the items key is missing or any entry fails to convert. It
            // is an empty list when the key holds null or in test mode. Success is reported in
            // every case.
            items = itemList;
            if (!GetData(data, "total_number", out total_number))
            {
                // A missing total_number falls back to the string "0".
                total_number = "0";
            }
			return true;
		}

        private static bool getItems(IDictionary data, out List<MarketItem> itemList)
        {
            itemList = null;
            if (!NetworkTest.IsTest)
            {
                List<object> itemSource;
                if (!GetData(data, "items", out itemSource))
                    return false;

                List<MarketItem> tempItemList = new List<MarketItem>();
                if (itemSource != null)
                {
                    foreach (object itemObj in itemSource)
                    {
                        // A single non-object entry aborts the whole list rather than being
                        // skipped.
                        IDictionary itemDictionary = itemObj as IDictionary;
                        if (itemDictionary == null)
                        {
                            DebugTool.LogWarning("wrong itemSource");
                            return false;
                        }
                        MarketItem tempItem;
                        if (!JsonHelper.FromJson(itemDictionary, out tempItem))
                            return false;
                        tempItemList.Add(tempItem);
                    }
                }
                itemList = tempItemList;
            }
            else
            {
                itemList = new List<MarketItem>();
            }
            return true;
        }
	}
}
