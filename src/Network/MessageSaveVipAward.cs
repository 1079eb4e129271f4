/*
 * Claims a VIP award for the level given to the constructor, sent as the level query parameter.
 * The "item" list of the reply is parsed into VipItem objects, whose fields all arrive as strings.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveVipAward : Message
	{
		public List<VipItem> data;
		private string level;

		public MessageSaveVipAward (Callback callback, string level, CallbackErrorDialog callbackErrorDialog = null) : base (Command.SaveVipAward, callback, callbackErrorDialog)
		{
			this.level = level;
		}

		public StatusCode status_Code { get; private set; }

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			// The level string is appended as given, without URL encoding.
			url += "&level=" + this.level;
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success) {
				return false;
			}
			// The return value of getItems is not checked. Once the server reports success this
			// callback returns true, with data left null if the item list could not be read.
			getItems (data, out this.data);
			return true;
		}

		private static bool getItems (IDictionary data, out List<VipItem> itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest) {
				List<object> items;

				if (!GetData (data, @"item", out items)) {
					return false;
				}

				List<VipItem> itemLists = new List<VipItem> ();
				// A null "item" value gives an empty list. An entry that is not a dictionary, or
				// that fails to parse, stops the loop with itemList still null.
				if(items != null)
				{
					foreach (var itemSource in  items) {
						var itemData = itemSource as IDictionary;
						if (itemData == null) {
							DebugTool.LogWarning (@"wrong itemSource");
							return false;
						}
						VipItem item;
						if (!JsonHelper.FromJson (itemData, out item)) {
							return false;
						}

						itemLists.Add (item);
					}
				}
				itemList = itemLists;
			} else
				itemList = new List<VipItem> ();
			
			return true;
		}
	}
}

[JsonSerializable]
public class VipItem
{
	public string item_id;
	public string item_cnt;
	public string item_name;
	public string item_type;
}
