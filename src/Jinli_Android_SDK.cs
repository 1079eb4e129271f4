/*
 * Static bridge to the channel's Java activity class: InitSDK, Login and Pay each run the static
 * Java method of the same name. Pay sends the amount as a Java int, followed by the two strings.
 */
using UnityEngine;

/// <summary>
/// 与Android原生SDK通信转换接口
/// </summary>
public class Jinli_Android_SDK {
	private const string SDK_JAVA_CLASS = "calsaren.solmelor.qmzq.Jinli.ExtendedUnityPlayerActivity";

	// 初始化sdk
	public static void InitSDK() {
		callSdkApi("InitSDK");
	}

	
	// 登陆
	public static void Login() {
		callSdkApi("Login");
	}

	// 充值
	public static void Pay(int amount, string customInfo,string notifyUrl) {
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
