/*
 * Static bridge to the channel's Java activity class: each call runs the static Java method of the
 * same name. InitSDK also passes a screen-location code, and Pay sends the amount as a Java float.
 */
using UnityEngine;

/// <summary>
/// 与Android原生SDK通信转换接口
/// </summary>
public class Dangle_Android_Sdk {
	private const string SDK_JAVA_CLASS = "calsaren.solmelor.qmzq.Downjoy.ExtendedUnityPlayerActivity";

	/// <summary>
	/// Location codes 0 to 7 for the native init call. Only LOCATION_LEFT_TOP (0) is passed here,
	/// and these statics are not readonly.
	/// </summary>
	public static int LOCATION_LEFT_TOP = 0;
	public static int LOCATION_LEFT_CENTER_VERTICAL = 1;
	public static int LOCATION_LEFT_BOTTOM = 2;
	public static int LOCATION_RIGHT_TOP = 3;
	public static int LOCATION_RIGHT_CENTER_VERTICAL = 4;
	public static int LOCATION_RIGHT_BOTTOM = 5;
	public static int LOCATION_CENTER_HORIZONTAL_TOP = 6;
	public static int LOCATION_CENTER_HORIZONTAL_BOTTOM = 7;

	// 初始化sdk
	public static void InitSDK() {
		callSdkApi("InitSDK", LOCATION_LEFT_TOP);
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
