/*
 * Static bridge that runs the static Java method of the same name on the channel's activity class.
 * The class is looked up on each call and released by the using block. Pay sends the amount as a
 * Java float, and results return later through Anzhi_CallbackMessage.
 */
using UnityEngine;

/// <summary>
/// 与Android原生SDK通信转换接口
/// </summary>
public class Anzhi_Android_Sdk {
	private const string SDK_JAVA_CLASS = "com.calsaren.solmelor.anzhi.ExtendedUnityPlayerActivity";

	// 初始化sdk
	public static void InitSDK() {
		callSdkApi("InitSDK");
	}

	
	// 登陆
	public static void Login() {
		callSdkApi("Login");
	}

    // 充值
	public static void Pay(float amount, string customInfo,string notifyUrl) {
		callSdkApi("Pay", amount, customInfo, notifyUrl);
	}

    private static void callSdkApi(string apiName, params object[] args)
	{
		Debug.Log ("Unity3D " + apiName + " calling...");
		using(AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			jc.CallStatic(apiName, args);
		}
	}
}
