/*
 * Forwards InitSDK, Login and Pay to static methods with the same names on an Android Java class
 * through callSdkApi, which logs each call before making it.
 */
using UnityEngine;

public class ZSY_Android_Sdk
{
	//包名 + 主Activity名
	private const string SDK_JAVA_CLASS = "com.zz.sdk.unity3d.ZSYGameSdk";

	public ZSY_Android_Sdk ()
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
		log ("Unity3D " + apiName + " calling...");

		// Each call wraps a new AndroidJavaClass in using, so the Java class reference is released
		// after CallStatic returns.
		using (AndroidJavaClass sdk = new AndroidJavaClass (SDK_JAVA_CLASS)) {
			sdk.CallStatic (apiName, args);
		}
	}

	private static void log (string msg)
	{
		Debug.Log (msg);
	}
}
