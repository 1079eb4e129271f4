/*
 * Checks a barcode with the server: the code and check digit are added to the standard URL, with
 * no body. On success the reply's "exist", "award" and "footballer_id" are copied into the
 * returned properties. IsInvalidBarcode is set from the status code before the success check, so
 * it can be read on failure too.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// バーコードIDを検証する
	/// </summary>
	public class MessageCheckBarcodeId : Message
	{
		public string Code { get; private set; }
		public int CheckDigit { get; private set; }
		
		// 返却データ
		public bool IsExist { get; private set; }
		public bool IsAward { get; private set; }
		public int Award_footballer_id { get; private set; }
		
		// エラーコード対応分
		public bool IsInvalidBarcode { get; private set; }
		
		
		public MessageCheckBarcodeId( Message.Callback callback, string code, int nCheckDigit ) : base( Command.CheckBarcodeId, callback )
		{
			this.Code = code;
			this.CheckDigit = nCheckDigit;
		}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// ヘッダのデータを送る。
			url = GetUrlWithStandardParam( this.Command );
			url += string.Format("&code={0}", this.Code);
			// CheckDigit is sent as its integer value under the name is_check_digit.
			url += string.Format("&is_check_digit={0}", this.CheckDigit);
			
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			this.IsInvalidBarcode = statusCode == StatusCode.INVALID_BARCODE;
			
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;
			
			bool nExist;
			// All three keys must be readable; if any is missing the message fails before any
			// property is set, so earlier values stay.
			if( !GetData( data, "exist", out nExist ) ) return false;
			bool nAward;
			if( !GetData( data, "award", out nAward ) ) return false;
			int nFootballerId;
			if( !GetData( data, "footballer_id", out nFootballerId ) ) return false;
			
			this.IsExist = nExist;
			this.IsAward = nAward;
			this.Award_footballer_id = nFootballerId;
			
			return true;
		}
		
		
	}
}
