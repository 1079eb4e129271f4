/*
 * Static bridge to the channel's Java activity class for user info, login and payment: each call
 * runs the static Java method of the same name with its arguments, while InitSDK makes no native
 * call. The token field is filled by Huawei_CallbackMessage after a successful login.
 */
using UnityEngine;

/// <summary>
/// 与Android原生SDK通信转换接口
/// </summary>
public class Huawei_Android_SDK {
	private const string SDK_JAVA_CLASS = "com.qmzq.huawei.ExtendedUnityPlayerActivity";

	public static string token = string.Empty;
	public static string userID = string.Empty;

	// 初始化sdk
	public static void InitSDK() {
	}

	// 获取玩家基本信息
	public static void GetUserInfo() {
		callSdkApi("GetUserInfo");
	}
	
	// 登陆
	public static void Login() {
		callSdkApi("Login");
	}

	// 充值
	public static void Pay(int amount, string customInfo,string notifyUrl) {
		callSdkApi("Pay", amount, customInfo, notifyUrl);
	}

	//通用接口
    private static void callSdkApi(string apiName, params object[] args)
	{
		Debug.Log ("Unity3D " + apiName + " calling...");
		using(AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			jc.CallStatic(apiName, args);
		}
	}
}
