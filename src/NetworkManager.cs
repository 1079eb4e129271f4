/*
 * Runs the game's HTTP requests one at a time from a persistent singleton component. Send wraps
 * its arguments in a ReqWork and starts the Process coroutine. Process builds an HttpWebRequest
 * and gives requests to the game server a SHA-256 hash header, plus a session header once
 * StartSession has stored an id. It then waits frame by frame while TransCallBack and
 * RecieveCallback write the body and read the response on other threads through the shared
 * ReqWork, and finally hands the outcome to the caller's Callback. Awake loads the network and
 * save keys from text assets and resets the session and server-time state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Net.Cache;
using Network;
using Zalrarel;


/// <summary>
/// ネットワーク管理.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	public Label labelDebugLog;
	public bool debugForceErrorNetwork = false;
	public bool debugForceErrorServer = false;
	public string debugForceErrorLimitIdnt = string.Empty;

	private static readonly string MANAGER_PREFAB = "Network/NetworkManager";

	/// <summary>
	/// シングルトン.
	/// </summary>
	/// <value>The instance.</value>
	public static NetworkManager Instance { get { return GetInstance(); } }

	/// <summary>
	/// TXTデータから値を設定する
	/// </summary>
	public TextAsset textKeyNetwork;
	public TextAsset textKeyNetwork_dev_sta;
	public TextAsset textKeySave;

	private string KeyNetwork { get; set; }
	public string KeySave { get; private set; }
	public string getKeyNetwork()
	{
		return KeyNetwork;
	}

	private static NetworkManager instance;

	public string Uiid {get; set; }
	public string MyUiid {get; private set; }
	public string SessionId {get; private set; }
	public bool IsSererTimeCheck {get; private set; }
	public TimeSpan GetServerTimeGap {get; private set; }

	/// <summary>
	/// 処理数（必ず1以下にすること）.
	/// </summary>
	/// <value>The process count.</value>
	private int ProcessCount { get; set; }

	/// <summary>
	/// ゲームから呼ばれるメソッド.
	/// </summary>
	/// <returns></returns>
	public static NetworkManager GetInstance()
	{
		if (instance == null)
		{
			// Unity runs Awake while Instantiate creates the object, and Awake assigns instance,
			// so the return below sees the new object; if the prefab has no such component, null
			// is returned.
			UnityEngine.Object obj = Resources.Load(MANAGER_PREFAB);
			Instantiate(obj);
		}

		return instance;
	}

	/// <summary>
	/// アプリ終了時.
	/// </summary>
	public void OnApplicationQuit()
	{
		if (instance != null)
		{
			// Destroys the component only; OnDestroy then clears the static reference.
			Destroy(instance);
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Awake()
	{
		// Any later copy removes its whole GameObject, so only the first instance lives on across
		// scene loads.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		instance = this;

		// ここで初期化する
		{
			DebugTool.Log("NetworkManager#Awake");

			if (NetworkTest.IsTest)
			{
				Array[] resultArray = new Array[]{
					NetworkTest.RESULT_API,
				};

				for(int i = 0; i < resultArray.Length; ++i)
				{
					Array result = resultArray[i];
	
					// In test mode every canned response table must hold exactly 124 entries,
					// otherwise startup breaks or throws.
					if (result.Length != 124)
					{
						DebugTool.BreakOrThrow("fatal error wrong table[" + i + "] length=" + result.Length + " / " + 124);
					}
				}

				DebugTool.Log("NetworkManager initial check success");
			}

			if (labelDebugLog != null)
			{
				// The debug label is removed at startup, so AddDebugLog, SetDebugLog and the label
				// update in Process do nothing afterwards unless a label is assigned again.
				Destroy(labelDebugLog.gameObject);
				labelDebugLog = null;
			}

			UpdateUiid();
			// Must run before any request, since Process hashes with KeyNetwork.
			SetKeyNetWork();

			KeySave = Utility.EraseUtfBom(textKeySave.text);

			ProcessCount = 0;

			EndSession();
			EndServerTimeCheck();

			DebugTool.Log("NetworkManager IS_TEST=[" + NetworkTest.IsTest + "]");
			DebugTool.Log("NetworkManager URL_SERVER=[" + NetworkDefine.URL_SERVER + "]");
			DebugTool.Log("NetworkManager URL_API_BASE=[" + NetworkDefine.URL_API_BASE + "]");
			DebugTool.Log("NetworkManager CLIENT_TYPE=[" + NetworkDefine.CLIENT_TYPE + "]");
			DebugTool.Log("NetworkManager CLIENT_VERSION=[" + NetworkDefine.CLIENT_VERSION + "]");
		}
	}

	public void SetKeyNetWork()
	{
		// The release key is used when the release server URL is selected, otherwise the
		// development one; the BOM is stripped so the key enters the hash as plain text.
		KeyNetwork = NetworkDefine.IsUseReleaseServerURL()?Utility.EraseUtfBom(textKeyNetwork.text):Utility.EraseUtfBom(textKeyNetwork_dev_sta.text);
		DebugTool.Log("KeyNetwork: set");
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Start()
	{
		NetManager.getInstance();
	}

	public void Update()
	{
		NetManager.getInstance().update();
	}

	/// <summary>
	/// コールバック.
	/// </summary>
	public delegate bool Callback(object idnt, bool success, string html);

	/// <summary>
	/// ネットワークアクセス処理.
	/// </summary>
	/// <param name="idnt">Idnt.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="url">URL</param>
	/// <param name="param">Param.</param>
	/// <param name="contentType"></param>
	public void Send(object idnt, Callback callback, string url, byte[] param = null, string contentType = null)
	{
		// Only one Process may run at a time; calling Send while another request is pending
		// reaches the exception in Process.
		StartCoroutine(Process(new ReqWork(idnt, callback, url, param, contentType)));
	}

	/// <summary>
	/// アクセス X-SOLMELOR-SessionIdを使って通信するとき用
	/// </summary>
	/// <param name="reqWork"></param>
	/// <returns></returns>
	private IEnumerator Process(ReqWork reqWork)
	{
		if (labelDebugLog != null)
		{
			labelDebugLog.Text = "request start url=[" + reqWork.url + "] \nSessionID:" + SessionId;
		}

		// ProcessCount is the single-request guard: it rises here and falls only after the
		// response stage, just before the callback runs.
		if (ProcessCount > 0)
		{
			throw new Exception("NetworkManager already access");
		}

		++ProcessCount;

		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.AddNetworkAccess();

		// EscapeUriString percent-encodes characters not allowed in a URI, such as spaces, but
		// keeps reserved ones like "/", "?" and "&", so query strings stay intact.
		string encodedUrl = Uri.EscapeUriString(reqWork.url);

		// 1フレ待たないと通信完了してるみたいな感じになる（なんでや！）
		yield return 0;

		if (!NetworkTest.IsTest)
		{
			HttpWebRequest webReq = null;
			IAsyncResult ar = null;

			try
			{
				if (debugForceErrorNetwork)
				{
					// With an empty limit name the forced error hits every request, otherwise only
					// requests whose idnt's runtime type name matches.
					if (String.IsNullOrEmpty(debugForceErrorLimitIdnt) || debugForceErrorLimitIdnt.Equals(reqWork.idnt.GetType().Name))
					{
						throw new Exception("DEBUG FORCE ERROR");
					}
				}

				webReq = (HttpWebRequest)WebRequest.Create(encodedUrl);
				reqWork.webReq = webReq;

				webReq.UserAgent = NetworkDefine.USER_AGENT;

				webReq.ReadWriteTimeout = NetworkDefine.TIMEOUT_READ_WRITE;
				webReq.Timeout = NetworkDefine.TIMEOUT_OPEN_STREAM;

				webReq.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
				webReq.KeepAlive = true;

				// Only URLs under the game server's base get the session and hash headers; other
				// hosts are requested without them.
				if (encodedUrl.StartsWith(NetworkDefine.URL_SERVER))
				{
					if (IsSession)
					{
						webReq.Headers.Add("X-SOLMELOR-SessionId", SessionId);
					}

					// ハッシュリクエスト作成
					string key = KeyNetwork;
					// The hashed path is the part after the server base with a leading slash: a
					// base ending in "/" and a URL ending in "api/login" gives "/api/login".
					string url = "/" + encodedUrl.Substring(NetworkDefine.URL_SERVER.Length);
					string requestData;
					if (reqWork.param == null)
					{
						requestData = url + " " + key;
					}
					else
					{
						string param = Encoding.UTF8.GetString(reqWork.param);
						if (ZalrarelCore.isEncode)
						{
							// 暗号化
							param = new NetTool().Encode(param);
						}
						// With a body the hashed text is path, body and key joined by single
						// spaces; without one it is path and key, e.g. "/api/login KEY".
						requestData = url + " " + param + " " + key;
						if (ZalrarelCore.isEncode)
						{
							// The encrypted text replaces the body so the bytes sent are exactly
							// the ones that were hashed.
							reqWork.param = Encoding.UTF8.GetBytes(param);
						}
					}

					if (debugForceErrorServer)
					{
						if (String.IsNullOrEmpty(debugForceErrorLimitIdnt) || debugForceErrorLimitIdnt.Equals(reqWork.idnt.GetType().Name))
						{
							// Hashing an empty string gives a header unrelated to the request's
							// path, body and key.
							requestData = string.Empty;
						}
					}

					byte[] hash = Utility.CalcSha256(Encoding.UTF8.GetBytes(requestData));
					string hashString = Utility.BytesToHexString(hash);

					webReq.Headers.Add("X-SOLMELOR-RequestHash", hashString);
				}

				if (reqWork.param == null)
				{
					webReq.Method = "GET";
				}
				else
				{
					webReq.Method = "POST";

					// POST bodies default to form encoding when the caller gave no content type.
					reqWork.contentType = reqWork.contentType ?? "application/x-www-form-urlencoded";
					webReq.ContentType = reqWork.contentType;
					webReq.ContentLength = reqWork.param.Length;

					// isFinish is cleared before the async call so the wait loop below blocks
					// until TransCallBack sets it in its finally block.
					reqWork.isFinish = false;
					ar = webReq.BeginGetRequestStream(new AsyncCallback(TransCallBack), reqWork);
				}
			}
			catch (Exception e)
			{
				reqWork.error = e.ToString();
				AddDebugLog(reqWork.url, "\n ->request fail e=" + e);
			}

			if (reqWork.error != null)
			{
				goto LABEL_END;
			}

			// リクエスト送信待機
			if (ar != null)
			{
				DateTime now = DateTime.Now;
				DateTime timeout = now.AddMilliseconds(NetworkDefine.TIMEOUT_OPEN_STREAM);
				// Polled once per frame; after TIMEOUT_OPEN_STREAM milliseconds Abort is called,
				// which completes the pending operation so the End call in the callback throws and
				// records the error.
				while(!ar.IsCompleted)
				{
					if (timeout <= DateTime.Now)
					{
						DebugTool.Log("TransCallBack timeout");
						webReq.Abort();
					}
					yield return 0;
				}

				ar = null;

				// IsCompleted can turn true before the callback has finished, so the coroutine
				// also waits for isFinish.
				while(!reqWork.isFinish)
				{
					yield return 0;
				}
			}

			if (reqWork.error != null)
			{
				goto LABEL_END;
			}

			try
			{
				reqWork.isFinish = false;
				// For GET this is the first network step; for POST it follows the body upload.
				ar = webReq.BeginGetResponse(new AsyncCallback(RecieveCallback), reqWork);
			}
			catch (Exception e)
			{
				reqWork.error = e.ToString();
				AddDebugLog(reqWork.url, "\n ->request fail e=" + e);
			}

			if (reqWork.error != null)
			{
				goto LABEL_END;
			}

			// レスポンス受信待機
			if (ar != null)
			{
				// Each stage gets its own timeout window, so a POST can run for up to two
				// TIMEOUT_OPEN_STREAM periods before being aborted.
				DateTime timeout = DateTime.Now.AddMilliseconds (NetworkDefine.TIMEOUT_OPEN_STREAM);
				while(!ar.IsCompleted)
				{
					if (timeout <= DateTime.Now)
					{
						DebugTool.Log("RecieveCallback timeout");
						webReq.Abort();
					}
					yield return 0;
				}

				ar = null;

				while(!reqWork.isFinish)
				{
					yield return 0;
				}
			}

			if (reqWork.error != null)
			{
				goto LABEL_END;
			}
		}
		else
		{
			// Test mode sends nothing: after one second the request counts as successful with an
			// empty body.
			yield return new WaitForSeconds(1.0f);
			reqWork.html = string.Empty;
		}

LABEL_END:

		bool success;

		if (!NetworkTest.IsTest)
		{
			success = (reqWork.error == null);
		}
		else
		{
			reqWork.error = null;
			success = true;
		}

		if (success)
		{
			AddDebugLog(reqWork.url, "\n ->request success");
		}

		// Released before the callback so the callback can call Send again, e.g. to resend,
		// without tripping the single-request guard.
		--ProcessCount;

		dialogManager.SubNetworkAccess();

		// 処理続行
		if (reqWork.callback != null && reqWork.callback(reqWork.idnt, success, reqWork.html))
		{
			// コールバック側でエラー発生し繰り返し送信
			yield break;
		}

		string errmsg;

		if (success)
		{
			if (reqWork.callback == null)
			{
				yield break;
			}

			string strUserID = "-";
			string strSessionID = "-";
			
			if (GameStateManager.UserData.Value != null)
				strUserID = GameStateManager.UserData.Value.id.ToString();
			if (!String.IsNullOrEmpty(SessionId))
				strSessionID = SessionId;
			
			errmsg = string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 19999, strUserID , strSessionID);
		}
		else
		{
			errmsg = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_CONNECT");
		}
	}

	/// <summary>
	/// POSTデータ送信コールバック.
	/// </summary>
	/// <param name="ar">Ar.</param>
	private void TransCallBack(IAsyncResult ar)
	{
		ReqWork reqWork = (ReqWork)ar.AsyncState;

		try
		{
			HttpWebRequest webReq = reqWork.webReq;

			using (Stream stream = webReq.EndGetRequestStream(ar))
			{
				// Writes the whole body in one call; ContentLength was set to its length in
				// Process.
				stream.Write(reqWork.param, 0, reqWork.param.Length);
				stream.Close();
			}
		}
		catch (Exception e)
		{
			DebugTool.LogWarning("NetworkManager#TransCallBack fail url=[" + reqWork.url + "] e=" + e);
			reqWork.error = e.ToString();
		}
		finally
		{
			// Set in finally so Process stops waiting even when writing failed.
			reqWork.isFinish = true;
		}
	}

	/// <summary>
	/// HTMLデータ受信コールバック.
	/// </summary>
	/// <param name="ar">Ar.</param>
	private void RecieveCallback(IAsyncResult ar)
	{
		ReqWork reqWork = (ReqWork)ar.AsyncState;

		try
		{
			HttpWebRequest webReq = reqWork.webReq;

			using (HttpWebResponse webRes = (HttpWebResponse)webReq.EndGetResponse(ar))
			{
				// Error statuses such as 404 or 500 usually make EndGetResponse throw a
				// WebException, handled in the catch below; this check covers non-200 codes that
				// do not throw, such as other 2xx codes.
				if (webRes.StatusCode != HttpStatusCode.OK)
				{
					reqWork.error = webRes.StatusCode.ToString();
				}
				else
				{
					using (Stream stream = webRes.GetResponseStream())
					{
						Encoding encoding = Encoding.UTF8;
						StreamReader sr = new StreamReader(stream, encoding);
						// The body is always decoded as UTF-8, whatever charset the response
						// declares.
						reqWork.html = sr.ReadToEnd();
						DebugTool.Log("bfbandroiddebug : html=[" + reqWork.html + "]");
						sr.Close ();
						stream.Close ();
					}
				}

				webRes.Close ();
			}
		}
		catch (Exception e)
		{
			DebugTool.LogWarning("NetworkManager#RecieveCallback fail url=[" + reqWork.url + "] e=" + e);
			reqWork.error = e.ToString();
		}
		finally
		{
			// Set in finally so the second wait loop in Process always ends.
			reqWork.isFinish = true;
		}
	}

	#region ReqWork

	/// <summary>
	/// リクエスト処理状態.
	/// </summary>
	private class ReqWork
	{
		public object idnt;
		public Callback callback;
		public string url;
		public byte[] param;
		public string contentType;
		public HttpWebRequest webReq;
		/// <summary>
		/// Written by the async callbacks on worker threads and read by the coroutine on the main
		/// thread, hence volatile.
		/// </summary>
		public volatile string error;
		public volatile string html;
		/// <summary>
		/// Starts true so the wait loops pass at once when no async step was begun.
		/// </summary>
		public volatile bool isFinish = true;

		public ReqWork(object idnt, Callback callback, string url, byte[] param = null, string contentType = null)
		{
			this.idnt = idnt;
			this.callback = callback;
			this.url = url;

			if (param != null)
			{
				// Copied so later changes the caller makes to its array do not alter the request.
				this.param = (byte[])param.Clone();
			}

			this.contentType = contentType;
		}
	}

	#endregion


	#region ID管理

	/// <summary>
	/// Uiidをリセットする
	/// </summary>
	public void UpdateUiid()
	{
		Uiid = UiidUtility.Get();  
		DebugTool.Log("NetworkManager UIID=[" + Uiid + "]");
		MyUiid = UiidUtility.GetMyUIID();  
		DebugTool.Log("NetworkManager GetMyUIID=[" + MyUiid + "]");
	}

	/// <summary>
	/// セッションIDの有無を返す.
	/// </summary>
	/// <value><c>true</c> if this instance is session; otherwise, <c>false</c>.</value>
	public bool IsSession { get { return !string.IsNullOrEmpty(SessionId); } }

	/// <summary>
	/// セッションID開始.
	/// </summary>
	/// <param name="sessionId">Session identifier.</param>
	public void StartSession(string sessionId)
	{
		// While non-empty, requests to the game server carry it in the session header.
		SessionId = sessionId;
		DebugTool.Log("NetworkManager StartSession");
	}

	/// <summary>
	/// セッションID終了.
	/// </summary>
	public void EndSession()
	{
		// Empty means no session, so IsSession is false and no session header is sent.
		SessionId = string.Empty;
		DebugTool.Log("NetworkManager EndSession");
	}

	/// <summary>
	/// 開始時間のチェック開始（ゲーム内使用のため使わないこと）.
	/// </summary>
	public void StartServerTimeCheck(TimeSpan gap)
	{
		IsSererTimeCheck = true;
		GetServerTimeGap = gap;
		DebugTool.Log("NetworkManager StartServerTimeCheck gap=[" + gap + "]");
	}

	/// <summary>
	/// 開始時間のチェック終了（ゲーム内使用のため使わないこと）.
	/// </summary>
	public void EndServerTimeCheck()
	{
		IsSererTimeCheck = false;
		GetServerTimeGap = new TimeSpan();
		DebugTool.Log("NetworkManager EndServerTimeCheck");
	}

	#endregion


	#region デバッグ用

	/// <summary>
	/// ログ出力ラベルにログ追加.
	/// </summary>
	/// <param name="_url">URL.</param>
	/// <param name="_str">追加文字列.</param>
	public void AddDebugLog(string _url, string _str)
	{
		if (labelDebugLog != null)
		{
			string str = labelDebugLog.Text;

			if (!string.IsNullOrEmpty(str))
			{
				// Appends only while the label still shows this URL, that is the text set when the
				// request began, so output from one request does not land on another's display.
				if (str.IndexOf(_url) >= 0)
				{
					labelDebugLog.Text += _str;
				}
			}
		}
	}

	/// <summary>
	/// ログ出力ラベルのログ設定.
	/// </summary>
	/// <param name="_url">URL.</param>
	/// <param name="_str">設定文字列.</param>
	public void SetDebugLog(string _url, string _str)
	{
		if (labelDebugLog != null)
		{
			string str = labelDebugLog.Text;

			if (!string.IsNullOrEmpty(str))
			{
				if (str.IndexOf(_url) >= 0)
				{
					labelDebugLog.Text = _str;
				}
			}
		}
	}

	#endregion
}
