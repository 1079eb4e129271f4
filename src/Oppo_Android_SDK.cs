/*
 * Invokes static methods of a fixed Android Java class by name for user info, login and payment;
 * InitSDK does nothing.
 */
using UnityEngine;

public class Oppo_Android_SDK
{
    private const string SDK_JAVA_CLASS = "calsaren.solmelor.nearme.gamecenter.ExtendedUnityPlayerActivity"; 

    public static void InitSDK()
    {

    }

    public static void GetUserInfo()
    {
        callSdkApi("GetUserInfo", new object[] { });
    }

    public static void Login()
    {
        callSdkApi("Login", new object[] { });
    }

    public static void Pay(int amount, int goodsCount, string customInfo, string notifyUrl)
    {
        // The four values are passed by position, so their order must match the Java method's
        // parameters.
        callSdkApi("Pay", new object[] { amount, goodsCount, customInfo, notifyUrl });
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
