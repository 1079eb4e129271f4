// Stand-in for the Android device under the Java-side stand-ins: the signed-in user the SDKs
// report, the channel setting and the way back to Unity (UnitySendMessage on a later frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace AndroidStandIn
{
    internal static class Device
    {
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        /// <summary>GameObject that carries Android_Utils (LogoScene's AndroidUtil field).</summary>
        internal const string ANDROID_UTIL = "AndroidUtil";
        internal const string ANDROID_UTIL_METHOD = "OnAndroidUtilCallback";

        /// <summary>
        /// The channel id the device reports: setting SDK_CHANNEL (an integer), default 8008
        /// (CHANNEL_8008_UNION, the UnionSDK path as LogoScene starts it). See UnionSDKBridge.cs.
        /// </summary>
        internal static int ChannelId()
        {
            string s = Environment.GetEnvironmentVariable("SDK_CHANNEL");
            int id;
            if (string.IsNullOrEmpty(s)) return 8008;
            if (int.TryParse(s.Trim(), out id)) return id;
            Debug.LogError("SDK_CHANNEL='" + s + "' is not a channel id; using 8008");
            return 8008;
        }

        /// <summary>The account signed in on this device: made once, kept in the run folder.</summary>
        internal static string UserId()
        {
            string path = Path.Combine(Application.persistentDataPath, "sdk_user_id.txt");
            if (File.Exists(path))
            {
                string id = File.ReadAllText(path).Trim();
                if (id.Length > 0) return id;
            }
            string made = "sdk" + Guid.NewGuid().ToString("N").Substring(0, 16);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, made);
            return made;
        }

        /// <summary>A JSON object from name, value pairs (values: string, int, bool, ...).</summary>
        internal static string Json(params object[] nameValues)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2) d[(string)nameValues[i]] = nameValues[i + 1];
            return JsonSerializer.Serialize(d, s_json);
        }

        /// <summary>UnityPlayer.UnitySendMessage: delivered at the start of the next frame.</summary>
        internal static void ToUnity(string gameObject, string method, string message)
        {
            Debug.Log("[Android stand-in] " + gameObject + "." + method + " " + message);
            AndroidJavaBridge.UnitySendMessage(gameObject, method, message);
        }
    }
}
