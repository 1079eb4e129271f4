/*
 * Reads the "sginin" value as an integer bit mask and expands its low 30 bits into data as a list
 * of "1" and "0" strings, where index i matches bit i.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetSgininUser : Message
	{
		public MessageGetSgininUser(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetSgininUser, callback, callbackErrorDialog)
		{
		}
		
		public StatusCode status_Code { get; private set; }

		public List<string> data;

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

			string sginin = "0";

			if( !GetData( data, "sginin", out sginin ) ){
				sginin = "0";
			}

			int bbb = int.Parse(sginin);
			this.data = new List<string>();
			for (int i = 0; i < 30; i++) {

				// bbb & 1 << i parses as bbb & (1 << i) and tests bit i; for example sginin "5"
				// (binary 101) gives "1", "0", "1" followed by 27 "0" entries.
				if( (bbb & 1 << i ) != 0 ){
					this.data.Add( "1" );
				}else{
					this.data.Add( "0" );
				}
			}
			return true;
		}
	}
}

[JsonSerializable]
public class SgininUserData
{
	public string sginin_pos;
	public string is_sginin;
	public string sginin_repeat;
	public string sginin_prev_pos;
}
