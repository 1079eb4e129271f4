/*
 * Sends the day number given to the constructor as the day query parameter and parses the "item"
 * array of the reply into SgininAddAward entries held in data, all of whose fields are strings.
 * status_Code is stored before the success check, so it is set for failed requests too. Outside
 * test mode getItems treats a null array as empty and stops at the first element that is not an
 * object or does not deserialize; in test mode it returns an empty list without reading the reply.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveSgininAddAward : Message
	{
		public MessageSaveSgininAddAward(Callback callback, int day, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveSgininAddAward, callback, callbackErrorDialog)
		{
			this.day = day;
		}
		
		public StatusCode status_Code { get; private set; }

		public List<SgininAddAward> data;

		private int day;

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			url += string.Format( "&day={0}", day );
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success) {
				return false;
			}

			// data is written through the out parameter even when getItems fails, and in that case
			// it ends up null.
			if( !getItems( data, out this.data ) ){
				return false;
			}

			return true;
		}

		static bool getItems(System.Collections.IDictionary		data,
		                     out List<SgininAddAward>				itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest) {
				
				List<object> itemSource = null;
				if( !GetData( data, "item", out itemSource ) ){
					return false;
				}
				List<SgininAddAward> list = new List<SgininAddAward>();
				if (itemSource != null)
				{
					foreach (var iItem in itemSource)
					{
						var inmsData = iItem as System.Collections.IDictionary;
						if (inmsData == null)
						{
							DebugTool.LogWarning("wrong itemSource");
							return false;
						}
						
						SgininAddAward itemMs;
						if (!JsonHelper.FromJson<SgininAddAward>(inmsData, out itemMs)) {
							return false;
						}
						list.Add(itemMs);
					}
				}
				itemList = list;
			} else {
				itemList = new List<SgininAddAward>();
			}
			
			return true;
		}
	}
}

[JsonSerializable]
public class SgininAddAward{
	public string item_id;
	public string item_cnt;
	public string item_name;
	public string item_type;
}
