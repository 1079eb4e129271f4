/*
 * Runs one server API request and checks its reply. A subclass supplies the URL and an optional
 * body in SendContent. Send serializes the body to JSON and hands it to NetworkManager with
 * CallbackNetwork as the reply handler. CallbackNetwork checks the reply in stages: transport
 * result, JSON parse, the "time" field and its drift from the client clock, then "result_code". It
 * stores the outcome in IsDone, IsSuccess, StatusCode, ServerTime and ErrorType and lets the
 * subclass unpack the data through CallbackNetworkContent. The outcome then goes to the caller's
 * Callback; if that does not handle it, an error dialog is shown, whose button goes through
 * CallbackErrorDialog and otherwise returns to login.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// リクエストメッセージ。
	public abstract class Message
	{
		// メッセージがネットの反映が出来たらコールバックされる。
		public delegate bool Callback( Message message );
		/// <summary>
		/// Called when the error dialog's button is pressed; returning true tells the message the
		/// caller has dealt with the error, so the default follow-up such as GotoLogin is skipped.
		/// </summary>
		public delegate bool CallbackErrorDialog( Message message, ErrorType error, StatusCode status );

		/// <summary>
		/// Captured once when the message is built; every Send of this message goes through this
		/// manager.
		/// </summary>
		protected readonly NetworkManager manager = NetworkManager.Instance;
		#region property
		/// <summary>
		/// Set only by the constructor; it picks the URL path through GetUrl and, in test mode, the
		/// index into NetworkTest.RESULT_API.
		/// </summary>
		public Command Command { get; private set; }
		/// <summary>
		/// 成功不成功問わず終了したかを示す。
		/// </summary>
		public bool IsDone { get; private set; }
		/// <summary>
		/// 成功したかを示す。
		/// </summary>
		public bool IsSuccess { get; set; }
		/// <summary>
		/// ステータスコード。
		/// 成功、サーバ内部でのエラー、デモ期間を越えた等のゲームの処理に関するエラーコード。
		/// </summary>
		StatusCode StatusCode { get; set; }
		/// <summary>
		/// サーバからの時刻。
		/// </summary>
		public DateTime ServerTime { get; private set; }
		/// <summary>
		/// エラー種別。
		/// </summary>
		public ErrorType ErrorType { get; private set; }
		#endregion property

		/// <summary>
		/// May be null; then a successful reply ends quietly and a failed one goes straight to the
		/// error dialog.
		/// </summary>
		private Callback callbackMessage;
		private CallbackErrorDialog callbackErrorDialog;
		/// <summary>
		/// Filled by SendContent during Send and reset to null by ClearState before each send; it
		/// is also the key for the manager's debug log entries.
		/// </summary>
		private string url;
		private IDictionary data;

		#region set接続用
		/// <summary>
		/// Lets the error-dialog handler be replaced after construction; it is read only when a
		/// dialog button is pressed, so setting it any time before then takes effect.
		/// </summary>
		public CallbackErrorDialog OnErrorDialog { set { callbackErrorDialog = value; } }
		#endregion
		protected Message( Command command, Callback callbackMessage, CallbackErrorDialog callbackErrorDialog = null)
		{
			this.Command = command;
			this.callbackMessage = callbackMessage;
			this.callbackErrorDialog = callbackErrorDialog;
			// A new message starts not done, not successful, with no status, server time or error.
			ClearState();

		}

		/// <summary>
		/// 送信するURLとデータをセットする。
		/// </summary>
		protected abstract bool SendContent( ref string url, ref IDictionary data );

		/// <summary>
		/// サーバからのレスポンスデータを展開する。
		/// </summary>
		protected abstract bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode );

		/// <summary>
		/// 状態を初期化する。
		/// </summary>
		public void ClearState()
		{
			// Send calls this first, so a reused message never keeps the previous reply's status,
			// time or error.
			this.IsDone = false;
			this.IsSuccess = false;
			this.StatusCode = StatusCode.Non;
			// The default DateTime marks "no server time read yet".
			this.ServerTime = new DateTime();
			this.ErrorType = ErrorType.Non;
			// 送信結果初期化。
			this.url = null;
			// Clearing these means SendContent must supply fresh values for every send.
			this.data = null;
		}

		/// <summary>
		/// メッセージを送信する。
		/// オーバーライドして使用する。
		/// 送信するパラメータをセットし、base.Send()。
		/// この関数はControllerから呼ばれる。
		/// 送信結果は、Message.Callback関数で受ける。
		/// </summary>
		public void Send()
		{
			// 送信結果初期化。
			ClearState();
			// 送信コンテンツがなきゃ駄目。
			if( !SendContent(ref this.url, ref this.data ) ) return;
			// 送信実行。
			// データを固める。
			byte[] buf = null;
			// buf and contentType stay null when SendContent leaves data null, so the request is
			// sent with no body, as the messages that only build a URL do.
			string contentType = null;
			if( this.data != null ) {
				string json = MiniJSON.Json.Serialize( this.data );
				// A failed serialization is logged and the data dumped, but the request is still
				// sent, without a body.
				if( json == null ) {
					UnityEngine.Debug.LogWarning( "Message#Send fail JSON Serialoze" );
					DumpLog( this.data );
				} else {
					buf = System.Text.Encoding.UTF8.GetBytes( json );
					contentType = "application/json";
				}
			}
			UnityEngine.Debug.Log("<color=yellow>this.url=[" + this.url + "]</color>");
			// 接続。
			manager.Send( this, CallbackNetwork, this.url, buf, contentType );
		}

		/// <summary>
		/// NetworkManagerから呼び出されるコールバック。
		/// </summary>
		/// <param name="idnt">リクエスト成功かどうかのIDオブジェクト</param>
		/// <param name="success">リクエスト成功かどうか</param>
		/// <param name="html">取得したHTML</param>
		protected bool CallbackNetwork( System.Object idnt, bool success, string html )
		{
			UnityEngine.Debug.Log("CallbackMsg=" + html);

			string taskData = null;
			// In test mode the network result is ignored: the reply counts as received and its
			// text comes from NetworkTest.RESULT_API, indexed by the Command's integer value.
			if( !NetworkTest.IsTest ) {
				if( success ) {
					taskData = html;
				} else {
					taskData = null;
				}
			} else {
				success = true;
				taskData = NetworkTest.RESULT_API[ (int)this.Command ];
			}

			// クライアントでの評価はここまで。
			bool connectSuccess = success;


			#region HTML結果
			// サーバーからのメッセージを取得 test
			if ( !string.IsNullOrEmpty(html) && 
				!html.Trim().Equals(string.Empty) && 
				html.IndexOf("\"result_code\":3001")!=-1) {
				// Before any parsing, a text search for "result_code":3001 in the reply cuts the
				// process short: a fixed application dialog with one OK button is shown and false
				// is returned. The search needs that exact text with no spaces.
				DebugTool.Log("已有相同的俱乐部名称请重新输入");
				SystemDialog dialog = DialogManager.Instance.CallAppliDialog("已有相同的俱乐部名称请重新输入！",
			                                                             SystemDialog.AppearanceType.Infomation,SystemDialog.ButtonType.Ok, (_dlg,_result)=>{},0);
				
				dialog.SetButtonLabel( SystemDialog.Result.Ok, "确定" );
				
				// Returning here leaves IsDone false and calls neither the message callback nor
				// CallbackNetworkContent.
				return false;
			}
			#endregion HTML結果

			// ここからサーバサイドでの評価に入る。
			StatusCode statusCode = StatusCode.Non;
			// Keeps the default value when the reply never reaches the time check.
			DateTime serverTime = new DateTime();
			#region サーバサイドでの成功パターン
			// Stays null when the transport failed or the body was empty, so
			// CallbackNetworkContent can receive null data together with success false.
			IDictionary ht = null;
			if( success ) {
				// JSONのエラーを判定する。
				if( String.IsNullOrEmpty( taskData ) ) {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork nothing html idnt=[" + idnt + "]" );
					// The transport worked but the body was empty; connectSuccess stays true, so
					// this later maps to ErrorType.Etc, not Connect.
					statusCode = StatusCode.NothingHtml;
					success = false;
				} else {
					ht = (IDictionary)MiniJSON.Json.Deserialize( taskData );
					// Failure is judged by LastDecodeSuccessful rather than by a null result.
					if( !MiniJSON.Json.LastDecodeSuccessful() ) {
						UnityEngine.Debug.LogWarning( "Message#CallbackNetwork JSON Fail idnt=[" + idnt + "] text=[" + taskData + "]" );
						statusCode = StatusCode.WrongJson;
						success = false;
					} else {
						//	サーバ通信是正く処理通信成功
					}
				}
			}
			if( success ) {
				// serverTimeの評価
				string serverTimeText;
				// "time" must be a string in the exact form "yyyyMMdd HHmmss", with a space
				// between date and time, parsed with invariant culture and no extra whitespace
				// allowed.
				if( !GetData( ht, "time", out serverTimeText ) ) {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork not found serverTime idnt=[" + idnt + "]" );
					DumpLog( ht );
					statusCode = StatusCode.NothingServerTime;
					success = false;
				} else if( !DateTime.TryParseExact( serverTimeText, "yyyyMMdd HHmmss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out serverTime ) ) {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork wrong serverTime idnt=[" + idnt + "] value=[" + serverTimeText + "]" );
					statusCode = StatusCode.WrongServerTime;
					success = false;
				}
			}
			// The clock check runs only when the manager has it switched on and the raw reply does
			// not contain "payresult".
			if( success && manager.IsSererTimeCheck && !html.Contains("payresult")) {
				// クライアント時刻とサーバ時刻が違ったらエラー。
				DateTime nowTime = DateTime.Now;
				// サーバとクライアントの時差。
				TimeSpan gap = nowTime - serverTime;
				// 開始時の時刻からの差を引く。
				gap -= manager.GetServerTimeGap;
				// The drift is the present client-minus-server difference less the one recorded at
				// start. Example: client 10 s ahead at start and 15 s ahead now gives a gap of 5
				// s, which is compared with LIMIT_SERVER_TIME_GAP. Only gap > limit fails, so a
				// client falling behind the server gives a negative gap.
				if( gap > NetworkDefine.LIMIT_SERVER_TIME_GAP ) {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork over gap time idnt=[" + idnt + "] gap=" + gap + " now=" + nowTime + " serverTime=" + serverTime + " StartGap=" + manager.GetServerTimeGap );
					statusCode = StatusCode.ServerTimeOverGapError;
					success = false;
				}
			}
			if( success ) {
				// statusCodeの評価。
				int statusInt;
				// "result_code" must read as an int; StatusCodeUtil.Change maps it to the enum,
				// and Non from that mapping means an unknown code.
				if( !GetData( ht, "result_code", out statusInt ) ) {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork not found statusCode idnt=[" + idnt + "]" );
					DumpLog( ht );
					statusCode = StatusCode.NothingStatusCode;
					success = false;
				} else {
					statusCode = StatusCodeUtil.Change( statusInt );
					if( statusCode == StatusCode.Non ) {
						UnityEngine.Debug.LogWarning( "Message#CallbackNetwork wrong statusCode idnt=[" + idnt + "] value=[" + statusInt + "]" );
						statusCode = StatusCode.WrongStatusCode;
						success = false;
					}
				}
			}
			// A known code other than Success still fails the message; the reply is logged in the
			// manager's debug log under this url.
			if( success && statusCode != StatusCode.Success ) {
				success = false;
				
				
				UnityEngine.Debug.LogWarning("Message#CallbackNetwork req fail statusCode idnt=[" + idnt + "] statusCode=" + statusCode);
				UnityEngine.Debug.LogWarning("html=[" + html + "]");
				NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail statusCode idnt=[" + idnt + "] statusCode=" + statusCode + "\nhtml=[" + html + "]");
			}
			#endregion サーバサイドでの成功パターン
			
			// State is published before CallbackNetworkContent runs, so subclasses and callbacks
			// see the final status; only IsSuccess can still be lowered below.
			this.IsDone = true;
			this.IsSuccess = success;
			this.StatusCode = statusCode;
			this.ServerTime = serverTime;
			
			// 各メッセージが持っているサーバからのレスポンスデータの展開。
			bool contentSuccess = false;
			// An exception from the subclass is logged and swallowed; contentSuccess stays false,
			// so the message counts as failed.
			try {
				contentSuccess = CallbackNetworkContent( success, ht, statusCode );
			} catch( Exception e ) {
				UnityEngine.Debug.LogWarning( "Message#CallbackNetwork req fail CallbackNetworkContent e=" + e );
				DumpLog( ht );
				
				NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail CallbackNetworkContent e=" + e );
			}
			
			// A subclass that cannot read its data fails the message even when the server reported
			// Success.
			if ( !contentSuccess ) {
				success = false;
				this.IsSuccess = success;
			}
			
			// 送信、受信、解釈の成否。
			ErrorType err;
			if( success ) {
				err = ErrorType.Non;
			} else {
				// Connect applies only when the transport itself failed; every failure after a
				// reply arrived is classed by its status code.
				if( !connectSuccess ) {
					err = ErrorType.Connect;
				} else {
					UnityEngine.Debug.LogWarning( "Message#CallbackNetwork error idnt=[" + idnt + "] statusCode=" + statusCode );
					switch( statusCode ) {
						case StatusCode.MAINTAINANCE:
							err = ErrorType.Maintainance;
							break;
						case StatusCode.SESSION_ERROR:
							err = ErrorType.Session;
							break;
						// Success arrives here when the server reported success but the subclass
						// could not read the reply.
						case StatusCode.Success:
						case StatusCode.Non:
						default:
							// クライアント側から見れば、どちらも、「その他」になる。
							err = ErrorType.Etc;
							break;
					}
				}
			}
			this.ErrorType = err;
			
			#region メッセージ成功時
			
			// callbackMessage is called on failure as well; returning true means it dealt with the
			// outcome, which clears this url's debug log and skips any dialog.
			DebugTool.Log("statusCode=" + statusCode);
			
			// メッセージ成功時。
			if ( callbackMessage != null && callbackMessage( this ) ) {
				// メッセージ処理をした。
				NetworkManager.Instance.SetDebugLog( url, null );
				return true;
			}
			
			// コールバックを受けなかった場合。
			
			// エラーじゃなかったらなにもしない。
			if( success ) {
				// Success with no callback ends quietly; success with a callback that returned
				// false is turned into an Etc error so that a dialog is shown.
				if ( callbackMessage == null )
				{
					//コールバックがないなら正常終了
					return true;
				}else{
					// エラー扱いにする。
					this.ErrorType = ErrorType.Etc;
				}
			}
			#endregion
			
			#region メッセージ失敗 エラーダイアログメッセージ欄	
			Dialog.Callback callbackDialog;
			string message;
			string buttonText = null;
			// The dialog text comes from ErrorType. A Connect error uses the normal handler, which
			// has no default follow-up; every other type returns to login unless
			// CallbackErrorDialog takes over.
			switch( this.ErrorType ) {
				case ErrorType.Connect:
					message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_CONNECT" );
					callbackDialog = ErrorDialogCallbackNormal;
					break;
				case ErrorType.Etc:
					// statuscodeで細分化しても良い。
					if ( statusCode == StatusCode.REQUEST_TIMEOUT ) {
						message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_REQUEST_TIMEOUT" );
					}else if ( statusCode == StatusCode.ServerTimeOverGapError ) {
						message = TextDataManager.Change( "C_NETWORK_MESSGE_FRAME_TIME_ERROR" );
						// A clock drift error gets its own text and still returns to login.
						callbackDialog = ErrorDialogCallbackReturnLogin;
					} else {
						// "-" stands in when no user or session is known; the text is formatted
						// with the numeric status code, user id and session id as arguments 0 to
						// 2.
						string tempUserId = "-";
						string tempSessionId = "-";
						if ( GameStateManager.UserData.Value != null ) {
							tempUserId = GameStateManager.UserData.Value.id.ToString();
						}
						if ( !string.IsNullOrEmpty( NetworkManager.Instance.SessionId ) ) {
							tempSessionId = NetworkManager.Instance.SessionId;
						}
						
						message = string.Format(TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_ETC" ), (int)statusCode, tempUserId, tempSessionId);
					}
					callbackDialog = ErrorDialogCallbackReturnLogin;
					break;
				case ErrorType.Maintainance:
					message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_MAINTENANCE" );
					callbackDialog = ErrorDialogCallbackReturnLogin;
					break;
				case ErrorType.Session:
					message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_SESSION" );
					callbackDialog = ErrorDialogCallbackReturnLogin;
					break;
				// Non cannot reach here, because each path that leaves ErrorType at Non has
				// already returned.
				default:
					// 有り得ない。
					throw new Exception( "wrong error-type=" + this.ErrorType );
			}
			
			#region 仮に、強制退出をしない処理
			// WrongStatusCode shows no dialog at all and falls through to return true.
			if ( statusCode != StatusCode.WrongStatusCode )  // 10:wrong_status_code
			{
				UnityEngine.Debug.Log( "=================================" + (int)statusCode + "==============================" );
				//サーバ通信失敗したら500ステータスコードがきていたのでそれ以降の画面準備処理

				if (UnityEngine.Application.loadedLevelName == "Login")
				{
					// On the Login scene the loading tip is closed and the start UI is shown
					// again, together with the login UI when the "SHFWQ" preference key exists, so
					// the user can retry behind the dialog.
					NGUILoadTips.Instance.Close();
					if (UnityEngine.PlayerPrefs.HasKey("SHFWQ"))
					{
						NLogin.Instance.gameObject.SetActive(true);
					}
					NStart.Instance.gameObject.SetActive(true);
				}
				
				
				// The chosen handler runs when the OK button is pressed.
				SystemDialog dialog = DialogManager.Instance.CallSystemDialog(
					message,
					SystemDialog.AppearanceType.Error,
					SystemDialog.ButtonType.Ok,
					callbackDialog);
				if (buttonText != null) {
					dialog.SetButtonLabel( SystemDialog.Result.Ok, buttonText );
				}
			}
			#endregion
			// Every path that reaches the dialog stage returns true; only the 3001 branch returns
			// false.
			return true;
			#endregion
		}

		/// <summary>
		/// メッセージのエラーダイアログコールバック。
		/// </summary>
		/// <param name="result"></param>
		private void ErrorDialogCallbackNormal( Dialog dialog, int result )
		{
			// エラーダイアログコールバック。
			if( CallCallbackErrorDialog() ) return;
		}

		/// <summary>
		/// メッセージのエラーダイアログコールバック。
		/// </summary>
		/// <param name="result"></param>
		private void ErrorDialogCallbackRetry( Dialog dialog, int result )
		{
			// エラーダイアログコールバック。
			if( CallCallbackErrorDialog() ) return;

			// 評価を自分でやる場合のリトライ。
			DebugTool.Log( "retry send commnd=" + Command );
			// Send runs ClearState first, so the retry starts with fresh state and reuses the same
			// callbacks.
			Send();
		}

		/// <summary>
		/// メッセージのエラーダイアログコールバック。
		/// </summary>
		/// <param name="result"></param>
		private void ErrorDialogCallbackReturnLogin( Dialog dialog, int result )
		{
			// エラーダイアログコールバック。
			if( CallCallbackErrorDialog() ) return;

			// タイトル画面に戻る初期化。
			GameStateManager.GotoLogin();
		}

		/// <summary>
		/// True only when a CallbackErrorDialog is set and it returns true; it receives the
		/// ErrorType and StatusCode held at the time of the button press.
		/// </summary>
		private bool CallCallbackErrorDialog()
		{
			// エラーダイアログコールバック。
			bool isDecided = false;
			if( callbackErrorDialog != null ) {
				isDecided = callbackErrorDialog( this, this.ErrorType, this.StatusCode );
			}
			return isDecided;
		}
		/// <summary>
		/// メッセージの文字列表現を返す。
		/// </summary>
		/// <returns></returns>
		override public string ToString()
		{
			return Utility.ToDefaultString( this );
		}
		#region メッセージ共通処理
		public string GetTime()
		{
			// Local client time as 14 digits with no separator, unlike the server's "yyyyMMdd
			// HHmmss".
			return DateTime.Now.ToString( "yyyyMMddHHmmss" );
		}
		public string GetUrlWithApi( Command command )
		{
			// API base plus the command's own path.
			return NetworkDefine.URL_API_BASE + command.GetUrl();
		}
		// session_idとchannel_user_idは使わないので、ここではつけない。
		public string GetUrlWithBaseParam( Command command )
		{
			string url = GetUrlWithApi( command );
			// Client type, version, channel SDK flag and device token go into the query string as
			// string.Format renders them; subclasses append further parameters beginning with "&".
			return string.Format(
				"{0}" +
				"?client_type={1}" +
				"&client_version={2}" +
				"&isChannelSDK={3}" +
				"&deviceToken={4}",
				url,
				NetworkDefine.CLIENT_TYPE,
				NetworkDefine.CLIENT_VERSION,
				Zalrarel.ZalrarelCore.isChannelSDK,
				Zalrarel.ZalrarelCore.deviceToken
			);
		}
		public string GetUrlWithStandardParam( Command command )
		{
			// Gives the same URL as GetUrlWithBaseParam.
			string url = GetUrlWithBaseParam( command );
			return string.Format(
				"{0}",
				url
			);
		}

		// json

		public static bool GetData( IDictionary data, object key, out IDictionary ret )
		{
			// Each GetData overload defers to JsonUtility; the bool says whether a value was read,
			// and every caller shown treats false as a failed reply.
			return JsonUtility.GetData<IDictionary>( data, key, out ret );
		}
		public static bool GetData( IDictionary data, object key, out List<System.Object> ret )
		{
			return JsonUtility.GetData<List<System.Object>>( data, key, out ret );
		}
		public static bool IsKeyData( IDictionary data, object key )
		{
			return JsonUtility.IsKeyData( data, key );
		}
		public static bool GetData( IDictionary data, object key, out string ret )
		{
			return JsonUtility.GetData<string>( data, key, out ret );
		}
		public static bool GetData( IDictionary data, object key, out int ret )
		{
			return JsonUtility.GetData<int>( data, key, out ret );
		}
		public static bool GetData( IDictionary data, object key, out bool ret )
		{
			return JsonUtility.GetData<bool>( data, key, out ret );
		}
		public static void DumpLog( ICollection data )
		{
			// Logs the collection's contents through JsonUtility with no prefix.
			JsonUtility.DumpLog( data, string.Empty );
		}
		#endregion メッセージ共通処理
	}
}
