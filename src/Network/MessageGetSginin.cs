/*
 * Fetches the "sginin" array from the server and stores each element as a SgininData in the public
 * data field, whose members are all kept as raw strings. The callback records the status code
 * before it checks for success, so status_Code is set even for failed requests. Outside test mode
 * the static getItems helper treats a null array as empty and stops at any element that is not an
 * object or does not deserialize; in test mode it yields an empty list.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetSginin : Message
	{
		public MessageGetSginin(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetSginin, callback, callbackErrorDialog)
		{
		}
		
		public StatusCode status_Code { get; private set; }

		public List<SgininData> data;

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success) {
				return false;
			}

			getItems( data, out this.data );

			return true;
		}

		static bool getItems(System.Collections.IDictionary		data,
							 out List<SgininData>				itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest) {

				List<object> itemSource = null;
				if( !GetData( data, "sginin", out itemSource ) ){
					return false;
				}
				List<SgininData> list = new List<SgininData>();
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
						
						SgininData itemMs;
						if (!JsonHelper.FromJson<SgininData>(inmsData, out itemMs)) {
							return false;
						}
						list.Add(itemMs);
					}
				}
				itemList = list;
			} else {
				itemList = new List<SgininData>();
			}
			
			return true;
		}
	}
}

[JsonSerializable]
public class SgininData{
	public string sginin_date;
	public string item_txt;
	public string item_id;
	public string item_type;
	public string item_cnt;
	public string level;
}
