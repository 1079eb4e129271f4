/*
 * Queues HTTP POST requests and sends them one at a time through a polled state machine. Callers
 * add a WWWParam with connect, then update must be called repeatedly. Each update step either
 * notices the queue, builds the JSON body, hash header and URL and starts the transfer, or polls
 * that transfer until it finishes or times out. The head of the queue stays in place until its
 * callback has fired, so requests added in the meantime wait behind it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NetManager
{
	/// <summary>
	/// Receives one of the NetErrorID codes and the response body, which is an empty string on
	/// every failure path.
	/// </summary>
	public delegate void NetCallback( int nErrorID, string strText );

	/// <summary>
	/// Private, so the one instance comes from getInstance; it starts idle with an empty queue.
	/// </summary>
	private NetManager()
	{
		m_pConnectList = new List<WWWParam>();
		m_nState = STATE_REQUEST_WAIT;
		m_pWWW = null;
		m_fTime = 0.0f;
	}

	private static NetManager m_pInstance = null;
	/// <summary>
	/// Creates the shared instance on first call; every later call returns that same object.
	/// </summary>
	public static NetManager getInstance()
	{
		if( m_pInstance == null )
		{
			m_pInstance = new NetManager();
		}
		return m_pInstance;
	}

	/// <summary>
	/// Only appends to the queue. Nothing is sent until later update calls reach this entry, and
	/// entries run in the order they were added.
	/// </summary>
	public void connect( NetManager.WWWParam pWWWParam )
	{
		m_pConnectList.Add( pWWWParam );
	}

	/// <summary>
	/// Runs one state step per call, so a single request needs several calls: one to notice the
	/// queue, one to start the transfer, then one or more until it completes or times out.
	/// </summary>
	public void update()
	{
		switch( m_nState )
		{
		case STATE_REQUEST_WAIT:
			stateRequestWait();
			break;
		case STATE_CONNECT:
			stateConnect();
			break;
		case STATE_CONNECT_WAIT:
			stateConnectWait();
			break;
		}
	}

	private void stateRequestWait()
	{
		// The request stays in the list; stateConnect reads it as entry zero.
		if( m_pConnectList.Count > 0 )
		{
			m_nState = STATE_CONNECT;
		}
	}
	private void stateConnect()
	{
		// A request with an empty API name, or with no parameters, is removed without being sent
		// and without its callback being called.
		if( m_pConnectList[0].strApiName.Length > 0 )
		{
			if( m_pConnectList[0].pList.Count > 0 )
			{
				string strJsonText = createJsonText( m_pConnectList[0] );
				byte[] strBody = Encoding.UTF8.GetBytes( strJsonText );

				// This path string is hashed instead of the full URL. It carries the same query
				// parameters in the same order as strUrl below, with the API version path in place
				// of the base URL.
				string strString = "/" + Network.NetworkDefine.URL_API_VER + m_pConnectList[0].strApiName
								 + "?client_type=" + Network.NetworkDefine.CLIENT_TYPE.ToString()
								 + "&client_version=" + Network.NetworkDefine.CLIENT_VERSION.ToString()
								 + "&isChannelSDK=" + Zalrarel.ZalrarelCore.isChannelSDK
				                 + "&deviceToken=" + Zalrarel.ZalrarelCore.deviceToken;

				// Hash input is the path, the JSON body and the network key joined by single
				// spaces. The SHA-256 digest is sent as hex text in a header next to the session
				// id.
				string strSource = strString + " " + strJsonText + " " + NetworkManager.Instance.getKeyNetwork();
				byte[] hash = Utility.CalcSha256( Encoding.UTF8.GetBytes( strSource ) );
				string strHashString = Utility.BytesToHexString( hash );

				Hashtable hashtable = new Hashtable();
				hashtable[ "X-SOLMELOR-RequestHash" ] = strHashString;
				hashtable[ "X-SOLMELOR-SessionId" ] = NetworkManager.Instance.SessionId;

				// Same query as strString, prefixed with the full API base URL instead of the
				// version path.
				string strUrl = Network.NetworkDefine.URL_API_BASE + m_pConnectList[0].strApiName
								+ "?client_type=" + Network.NetworkDefine.CLIENT_TYPE.ToString()
								+ "&client_version=" + Network.NetworkDefine.CLIENT_VERSION.ToString()
								+ "&isChannelSDK=" + Zalrarel.ZalrarelCore.isChannelSDK
				                + "&deviceToken=" + Zalrarel.ZalrarelCore.deviceToken;

				// 通信開始
				m_pWWW = new WWW( strUrl, strBody, hashtable );

				DebugTool.Log( "strHashString = " + strHashString );
				DebugTool.Log( "strJsonText = " + strJsonText );
				DebugTool.Log( "strUrl = " + strUrl );

				// Paired with SubNetworkAccess, which stateConnectWait calls on each of its exit
				// paths.
				DialogManager.Instance.AddNetworkAccess();

				// Start time for the timeout check; realtimeSinceStartup keeps counting regardless
				// of Time.timeScale.
				m_fTime = Time.realtimeSinceStartup;

				m_nState = STATE_CONNECT_WAIT;
			}
			else
			{
				m_pConnectList.RemoveAt( 0 );

				m_nState = STATE_REQUEST_WAIT;
			}
		}
		else
		{
			m_pConnectList.RemoveAt( 0 );

			m_nState = STATE_REQUEST_WAIT;
		}
	}


	/// <summary>
	/// Builds a flat JSON object by hand from the parameter list, then passes it through
	/// NetTool.Encode. For example, a=1 as VALUE_TYPE_INT and b=x as VALUE_TYPE_STRING give { "a" :
	/// 1, "b" : "x" } before encoding. Integers go in unquoted, strings are wrapped in quotes, and
	/// an empty list gives { }.
	/// </summary>
	private string createJsonText( WWWParam pWWWParam )
	{
		string strJsonText = string.Empty;

		strJsonText += "{";

		if( pWWWParam != null )
		{
			for( int i = 0; i < pWWWParam.pList.Count; ++i )
			{
				strJsonText += " ";
				strJsonText += "\"";
				strJsonText += pWWWParam.pList[ i ].strKey;
				strJsonText += "\"";
				strJsonText += " ";
				strJsonText += ":";
				strJsonText += " ";

				switch( pWWWParam.pList[i].nValueType )
				{
				case KeyValue.VALUE_TYPE_INT:
					strJsonText += pWWWParam.pList[i].strValue;
					break;
				case KeyValue.VALUE_TYPE_STRING:
					strJsonText += "\"";
					strJsonText += pWWWParam.pList[i].strValue;
					strJsonText += "\"";
					break;
				}

				// Adds a comma only between entries, so the last entry has none.
				if( ( i + 1 ) < pWWWParam.pList.Count )
				{
					strJsonText += ",";
				}
			}
		}

		strJsonText += " ";

		strJsonText += "}";

		// The encoded text, not the raw JSON, is used both as the POST body and inside the request
		// hash.
		strJsonText = new NetTool().Encode( strJsonText );

		return strJsonText;
	}


	/// <summary>
	/// Polls the transfer started by stateConnect and reports its outcome to the head request's
	/// callback. It then removes that request and returns to waiting.
	/// </summary>
	private	void	stateConnectWait()
	{
		if( m_pWWW != null )
		{
			float fPassTime = Time.realtimeSinceStartup - m_fTime;

			if( m_pWWW.isDone == true )
			{
				// An empty body is treated like a transport error, so the callback gets CONNECT
				// with empty text even when no error string is set.
				if( string.IsNullOrEmpty( m_pWWW.error ) == false || string.IsNullOrEmpty( m_pWWW.text ) == true )
				{
					if( m_pConnectList[0].callback != null )
					{
						m_pConnectList[0].callback( NetErrorID.CONNECT, string.Empty );
					}
				}
				else
				{
					if( m_pConnectList[0].callback != null )
					{
						m_pConnectList[0].callback( NetErrorID.SUCCESS, m_pWWW.text );
					}
				}

				// The callback runs before the entry is removed, so a connect call made from
				// inside the callback queues behind the current head.
				m_pConnectList.RemoveAt( 0 );

				m_nState = STATE_REQUEST_WAIT;

				m_pWWW.Dispose();

				DialogManager.Instance.SubNetworkAccess();
			}
			else if( fPassTime >= NetManager.TIME_OUT )
			{
				if( m_pConnectList[0].callback != null )
				{
					m_pConnectList[0].callback( NetErrorID.TIME_OUT, string.Empty );
				}

				m_pConnectList.RemoveAt( 0 );

				m_nState = STATE_REQUEST_WAIT;

				m_pWWW.Dispose();

				DialogManager.Instance.SubNetworkAccess();
			}
		}
		else
		{
			// Reached when no transfer object exists; the request fails with CONNECT.
			if( m_pConnectList[0].callback != null )
			{
				m_pConnectList[0].callback( NetErrorID.CONNECT, string.Empty );
			}

			m_pConnectList.RemoveAt( 0 );

			m_nState = STATE_REQUEST_WAIT;

			DialogManager.Instance.SubNetworkAccess();
		}
	}


	// 連続送信を行わず、1回送信ごとにリクエスト待ち状態にする
	private const int STATE_REQUEST_WAIT	= 0;
	private const int STATE_CONNECT			= 1;
	private const int STATE_CONNECT_WAIT	= 2;
	
	/// <summary>
	/// Not the same as NetErrorID.TIME_OUT, which is the result code reported when this limit is
	/// reached.
	/// </summary>
	private const float TIME_OUT = 60.0f; // 単位は秒

	/// <summary>
	/// FIFO queue; index 0 is the request currently being sent or waited on.
	/// </summary>
	private List<WWWParam> m_pConnectList;

	/// <summary>
	/// Holds one of the STATE_ constants above; update dispatches on it.
	/// </summary>
	private int m_nState;

	/// <summary>
	/// Live transfer for the head request; it is disposed once the transfer completes or times out.
	/// </summary>
	private WWW m_pWWW;

	private float m_fTime;

	/// <summary>
	/// One request parameter; nValueType decides whether createJsonText quotes the value.
	/// </summary>
	public class KeyValue
	{
		public const int VALUE_TYPE_STRING = 0;
		public const int VALUE_TYPE_INT = 1;
		public const int SENDTYPE_POST = VALUE_TYPE_STRING;

		public string strKey;
		public string strValue;
		public int nValueType;

		public KeyValue( string _strKey, string _strValue, int _nValueType )
		{
			strKey = _strKey;
			strValue = _strValue;
			nValueType = _nValueType;
		}
		/// <summary>
		/// The two-argument form defaults to a quoted string value.
		/// </summary>
		public KeyValue( string _strKey, string _strValue ) : this( _strKey, _strValue, VALUE_TYPE_STRING ) {}
	}

	/// <summary>
	/// One queued request: the API path appended to the base URL, its parameters, and the callback
	/// for the result. Both strApiName and pList must be non-empty, or the request is dropped
	/// unsent.
	/// </summary>
	public class WWWParam
	{
		public string strApiName;
		public List<KeyValue> pList;
		public NetCallback callback;

		public WWWParam()
		{
			strApiName = string.Empty;
			pList = new List<KeyValue>();
			callback = null;
		}
	}
}
