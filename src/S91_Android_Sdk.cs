/*
 * Static wrappers that call same-named static methods on the Java class SDK_JAVA_CLASS; InitSDK
 * always passes false as its only argument.
 */
using UnityEngine;

using LitJson;

public class S91_Android_Sdk
{

    private const string SDK_JAVA_CLASS = "calsaren.solmelor.qmzq.nd.ExtendedUnityPlayerActivity";
    public static void InitSDK()
    {
        bool isDebug = false;
        callSdkApi("InitSDK", new object[] { isDebug });
    }

    public static void Login()
    {
        callSdkApi("Login", new object[0]);
    }

    /// <summary>
    /// The price goes across as a float, unlike the int amount in S360_Android_SDK.Pay.
    /// </summary>
    public static void Pay(float price, string customInfo, string notifyUrl)
    {
        callSdkApi("Pay", new object[] { price, customInfo, notifyUrl });
    }

    private static void callSdkApi(string apiName, params object[] args)
    {

        Debug.Log("Unity3D " + apiName + " calling...");
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(apiName, args);
        }
    }
}
