/*
 * Fetches the "add_info" object from the server and deserializes it into SgininAddInfo, which
 * holds a total_num string and an item list of SgininAddItem entries with every field kept as a
 * string. status_Code is recorded before the success check, so it reflects failed requests too;
 * the data field is replaced only when the object deserializes.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetSgininAddInfo : Message
	{
		public MessageGetSgininAddInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetSgininAddInfo, callback, callbackErrorDialog)
		{
		}
		
		public StatusCode status_Code { get; private set; }

		public SgininAddInfo data;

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

			SgininAddInfo addInfo;
			if( !JsonHelper.FromJson<SgininAddInfo>( data, out addInfo, "add_info" ) ){
				return false;
			}

			this.data = addInfo;

			return true;
		}
	}
}

[JsonSerializable]
public class SgininAddInfo{
	public string total_num;
	public List<SgininAddItem> item;
}

[JsonSerializable]
public class SgininAddItem{
	public string total_day;
	public string is_award;
	public string item_id;
	public string item_cnt;
	public string item_name;
	public string item_type;
}
