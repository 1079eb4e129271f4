/*
 * Holds the server addresses, client identity values and timeouts shared by the network code.
 * URL_API_BASE is derived from URL_SERVER and the API version path, and each method that changes
 * URL_SERVER rebuilds it. Setup resets both from the core SERVER_URL, SetSeverURL switches to
 * another server, and SetupTimeOutValue replaces the timeouts with game constants.
 */
using System;
using UnityEngine;

namespace Network
{
    /// <summary>
    /// 通信定義
    /// </summary>
    public static class NetworkDefine
    {
        // テストサーバかどうか判定
        public static bool IS_TEST_SERVER = false;


        // ステージングサーバかどうか判定
        public static readonly bool IS_STAGE_SERVER = false;

        // チェックサーバかどうか判定
        public static readonly bool IS_CHECK_SERVER = false;

        // サーバURL
        public static string URL_SERVER = Zalrarel.ZalrarelCore.SERVER_URL;

        public static readonly string URL_API_VER = "api/v1/";

        /// <summary>
        /// Computed once at type initialization, so it only follows URL_SERVER when Setup or
        /// SetSeverURL rebuilds it. For a server value S ending in a slash, the base is S followed
        /// by api/v1/.
        /// </summary>
        public static string URL_API_BASE = URL_SERVER + URL_API_VER;

        // クライアントタイプ
        public static int CLIENT_TYPE = 2;

        // クライアントバージョン
        public static readonly int CLIENT_VERSION = 31;


        // タイムアウト
        public static int TIMEOUT_READ_WRITE = 60000;
        public static int TIMEOUT_OPEN_STREAM = 60000;

        public static readonly string USER_AGENT = "SOLMELOR";

        // サーバとクライアント間のタイムの差異の許容度
        public static readonly TimeSpan LIMIT_SERVER_TIME_GAP = new TimeSpan(0, 5, 0);

        // 前フレームとの許容度
        public static readonly TimeSpan LIMIT_PREV_FRAME_TIME_GAP = new TimeSpan(0, 0, 10);

        // 初期化
        public static void Setup()
        {
            // BFBのみの実装
            AssetBundleLoader.SetUrl( Zalrarel.ZalrarelCore.SERVER_URL );

            // The test-server flag follows the debug build setting, overriding its initial false.
            IS_TEST_SERVER = DebugTool.isDebugBuild;
            URL_SERVER = Zalrarel.ZalrarelCore.SERVER_URL;

            URL_API_BASE = URL_SERVER + URL_API_VER;
        }

        // サーバーURLを設定
        public static void SetSeverURL( string _url )
        {
			DebugTool.Log( "SetSeverURL:" + URL_SERVER + " -> " + _url );

            // A null or empty URL is ignored; the old server stays and the network key is not
            // refreshed.
            if (!string.IsNullOrEmpty(_url))
            {
                URL_SERVER = _url;

                URL_API_BASE = URL_SERVER + URL_API_VER;

                // The network key feeds the request hash that NetManager computes, so it is
                // refreshed whenever the server changes.
                NetworkManager.Instance.SetKeyNetWork();
            }
        }

        public static bool IsUseReleaseServerURL()
        {
            // True while URL_SERVER still equals the core SERVER_URL, that is, until SetSeverURL
            // installs a different one.
            return Zalrarel.ZalrarelCore.SERVER_URL.Equals(URL_SERVER);
        }

        public static void SetupTimeOutValue()
        {
			// Both timeouts are replaced by the integer values of the named game constants; the
			// 60000 defaults apply only before this runs.
			GameConstantData writingData = GameConstantDataManager.Get("TIMEOUT_READ_WRITE");
            TIMEOUT_READ_WRITE = writingData.intValue;

			GameConstantData connectingData = GameConstantDataManager.Get("TIMEOUT_OPEN_STREAM");
            TIMEOUT_OPEN_STREAM = connectingData.intValue;
        }
    }
}
