/*
 * Login marks the player as logged in and sets the same session fields as the successful login
 * handlers of the other SDKs, using a fixed id instead of a Java call. InitSDK and Pay do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class w4e_Android_Sdk
{
    private const string SDK_JAVA_CLASS = "co.jp.calsaren.w4e.ExtendedUnityPlayerActivity";

    public static void InitSDK()
    {
    }
    
    public static void Login()
    {
        LogoScene.bLogined = true;
        NetworkManager.Instance.Uiid = "1007888888";
        Android_Core.uuid = "1007888888";
        Android_Core.token = string.Empty;
    }

    public static void Pay(float amount, string customInfo, string notifyUrl)
    {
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
