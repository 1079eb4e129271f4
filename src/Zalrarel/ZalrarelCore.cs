using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;
using Zalrarel;
using Network;


namespace Zalrarel
{
	public class ZalrarelCore
	{
		public static ServerInfo serverInfo;
		public bool tstsfs;
		/// <summary>
		/// 数据统计功能，false为关，true则开
		/// </summary>
		public static bool Stats = false;
		public static string _sign = string.Empty;
		public static string deviceToken = string.Empty;
		/// <summary>
		/// 安卓服务器列表地址，平时不跑这个地址
		/// </summary>
		public static string ServerListUrl = "http://global.game-server.example/ser/getAllSerData?group=android";
		/// <summary>
		/// 苹果服务器列表地址
		/// </summary>
		public static string AppleServerListUrl = "http://global.game-server.example/ser/getAllSerData?group=android1";
		/// <summary>
		/// 安卓服务器前缀
		/// </summary>
		public static string Android_Server_Url = "http://s1.game-server.example/";//android
		public static int SHFWQ = 0;
		/// <summary>
		/// 查想支付专用域名
		/// </summary>
		public static string PaymentQuery = "http://pay.game-server.example/paynotify";
		/// <summary>
		/// 支付服务器
		/// </summary>
		public static string PaymentServer = "s1";
		public static string PaymentServerName = string.Empty;
		public static bool isEncode = true;
		/// <summary>
		/// 直接支付
		/// </summary>
		public static string PaymentOrder = string.Empty;
		/// <summary>
		/// 订单金额
		/// </summary>
		public static string money = string.Empty;
		public static bool PP_UserCenter = false;


		/// <summary>
		/// 检查版本
		/// </summary>
		public static string checkURL = "http://as1.test.game-server.example/api/checkVersion.php";


		/// <summary>
		/// 渠道Id标识
		///0： iOS91,
		///1：iOSTEST91,
		///2：PP,
		///3：TB,
		///4：ZSY,
		///5：KY,
		///6：HM,
		///7：ITOOLS
		///8: WDJ
		///9: JG
		///10:HMBuild
		/// </summary>
		public static int isChannelSDK = 0;

		/// <summary>
		/// 服务器的地址
		/// </summary>
		public static string SERVER_URL = Android_Server_Url;



		/// <summary>
		/// Always returns true. Neither argument is read.
		/// </summary>
		public static bool GetVersion(string download_file, int version)
		{
			return true;
		}
			
		/// <summary>
		/// Returns the uppercase hex MD5 of the ASCII bytes, 32 characters. Non-ASCII characters
		/// become '?' before hashing, so such inputs can collide.
		/// </summary>
		public static string GetMD5Hash(string input)
		{
			 MD5 md5Hasher = MD5.Create();

        	// Convert the input string to a byte array and compute the hash.
        	byte[] data = Encoding.ASCII.GetBytes(input);

        	// Loop through each byte of the hashed data 
        	// and format each one as a hexadecimal string.
			byte[] hash = md5Hasher.ComputeHash(data);
			StringBuilder sBuilder = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sBuilder.Append(hash[i].ToString("X2"));
			}
			return sBuilder.ToString();
		}


		/// <summary>
		/// 获取域名
		/// </summary>
		/// <param name="Url"></param>
		/// <returns></returns>
		public static string GetUrlDomainName(string Url)
		{
			if (!Url.Contains("://"))
			{
				Url = "http://" + Url;
			}

			// The result always uses http, even when the input used another scheme.
			return "http://" + new System.Uri(Url).Authority;
		}
	}
}
