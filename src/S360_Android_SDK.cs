/*
 * Static wrappers that call same-named static methods on the Java class SDK_JAVA_CLASS, passing
 * the arguments in order. S360_CallbackMessage fills s360_Token after a successful login.
 */
using UnityEngine;
using LitJson;

public class S360_Android_SDK {
    public static string s360_UserID = string.Empty;
    public static string s360_Token = string.Empty;
    private const string SDK_JAVA_CLASS = "calsaren.solmelor.qmzq.qihoo360.ExtendedUnityPlayerActivity";

    public static void Login()
    {
        callSdkApi("Login", new object[0]);
    }

    public static void Exit()
    {
        callSdkApi("Exit", new object[0]);
    }

    public static void Pay(int amount, string uiid, string ClubName, string ClubID, string customInfo, string notifyUrl)
    {
		callSdkApi ("Pay", new object[]{amount, uiid, ClubName, ClubID, customInfo, notifyUrl});
    }

    /// <summary>
    /// Creates a new AndroidJavaClass for each call and disposes of it when the using block ends.
    /// </summary>
    private static void callSdkApi(string apiName, params object[] args)
    {

        Debug.Log("Unity3D " + apiName + " calling...");
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(apiName, args);
        }
    }
}
