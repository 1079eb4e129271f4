/*
 * Asks the server for a URL and records the outcome in ResultCode. A failed request maps the
 * status code to a network, maintenance or server error, while a successful one stores the url
 * field and sets Success. ClientVersion is kept from the constructor, and SendContent does not add
 * it to the URL.
 */
using System.Collections;

namespace Network {

	// URL取得要求通信
	// ※ユーザーネームからのリダイレクト接続対応
	public class MessageGetURLRedirect : Message
	{
		// 結果コード
		public enum Result
		{
			Non				= 0,		// 成功以外なら初期値
			Success			= 1,		// 成功
			ErrorVersion	= 2,		// バージョン不正
			ErrorMaintenance= 3,		// メンテナンス
			ErrorServer		= 4,		// その他のサーバーエラー
			ErrorNetwork	= 5,		// その他のネットワークエラー
			Kind,
		}

		public Result ResultCode { get; private set; }
		public int ClientVersion { get; private set; }///appクライアントのバージョン取得

		public string URL { get; private set; }

		public MessageGetURLRedirect(
			int _client_version,
			Message.Callback _callback
		):base( Command.GetURLRedirect, _callback, null){
			// ResultCode stays Non until the callback decides otherwise.
			this.ResultCode = Result.Non;
			this.ClientVersion = _client_version;
		}

		// URL作成
		protected override bool SendContent( ref string url, ref IDictionary data ){
			url = GetUrlWithBaseParam( Command);
			return true;
		}

		// 通信のコールバック
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ){
			if (!success) {
				// StatusCode.Non is handled as a network error; only MAINTAINANCE maps to
				// maintenance, and every other code counts as a server error.
				switch (statusCode) {
				case StatusCode.Non:
					this.ResultCode = Result.ErrorNetwork;
					break;
				case StatusCode.MAINTAINANCE:	// 503 Service Unavailable
					this.ResultCode = Result.ErrorMaintenance;
					break;
				default:
					this.ResultCode = Result.ErrorServer;
					break;
				}
				return false;
			}

			// URL名の取得
			string url = null;
			// A response without url returns false and leaves ResultCode at Non rather than an
			// error code.
			if( ! Message.GetData(data, "url", out url)){
				return false;
			}
			this.URL = url;
			this.ResultCode = Result.Success;

			return true;
		}
	}

} //namespace Network
