/*
 * Static wrapper that forwards InitSDK, Login and Pay to static methods with the same names on an
 * Android Java class. Pay passes price, customInfo and notifyUrl through as arguments.
 */
using UnityEngine;

/// <summary>
/// 豌豆荚SDK
/// </summary>
public class WDJ_Android_Sdk
{
	private const string SDK_JAVA_CLASS = "calsaren.solmelor.qmzq.wdj.ExtendedUnityPlayerActivity";

	public WDJ_Android_Sdk ()
	{
	}
	//初始化
	public static void InitSDK ()
	{
		callSdkApi ("InitSDK");
	}
	//登录
	public static void Login ()
	{
		callSdkApi ("Login");
	}
	//支付
	public static void Pay (int price, string customInfo, string notifyUrl)
	{
		callSdkApi ("Pay", price, customInfo, notifyUrl);
	}

	private static void callSdkApi (string apiName, params System.Object[] args)
	{
		UnityEngine.Debug.Log ("Unity3D " + apiName + " calling...");
        
		// A new AndroidJavaClass is created for each call and disposed by the using block; this
		// runs only on an Android player.
		using (AndroidJavaClass sdk = new AndroidJavaClass (SDK_JAVA_CLASS)) {
			sdk.CallStatic (apiName, args);
		}
	}

}
