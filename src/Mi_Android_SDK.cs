/*
 * Calls static methods on a fixed Android Java class by name to start the SDK, log in and pay,
 * passing arguments positionally through callSdkApi.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mi_Android_SDK
{
    private const string SDK_JAVA_CLASS = "com.solmelor.qmzq.mi.ExtendedUnityPlayerActivity";
    /// <summary>
    /// This field has no initializer, so it is 0. The location values run from 0 to 7 and are
    /// static but not readonly, so they can be reassigned.
    /// </summary>
    public static int LOCATION_LEFT_TOP;
    public static int LOCATION_LEFT_CENTER_VERTICAL = 1;
    public static int LOCATION_LEFT_BOTTOM = 2;
    public static int LOCATION_RIGHT_TOP = 3;
    public static int LOCATION_RIGHT_CENTER_VERTICAL = 4;
    public static int LOCATION_RIGHT_BOTTOM = 5;
    public static int LOCATION_CENTER_HORIZONTAL_TOP = 6;
    public static int LOCATION_CENTER_HORIZONTAL_BOTTOM = 7;

    public static void InitSDK()
    {
        callSdkApi("InitSDK", new object[] { LOCATION_LEFT_TOP });
    }

    public static void Login()
    {
        callSdkApi("Login", new object[] { });
    }

    public static void Pay(int amount, string customInfo, string notifyUrl)
    {
        // Player data is read at call time, so it must already be loaded. The int casts drop any
        // fraction, so a level of 12.7 becomes "12".
        UserData user_Info = GameStateManager.UserData.Value;
        int money = (int)user_Info.money;
        string rolelevel = string.Empty+(int)user_Info.level;
        string vip_level= user_Info.club_name;
        string vip_nickname = user_Info.id.ToString();
        string server_id = Zalrarel.ZalrarelCore.SERVER_URL;//get url
        // The eight values are passed by position, so their order and types must match the Java
        // method's parameters.
        callSdkApi("Pay", new object[] { amount, customInfo, notifyUrl,money,rolelevel,vip_level, vip_nickname, server_id });
    }

    private static void callSdkApi(string apiName, params object[] args)
    {
        Debug.Log("Unity3D " + apiName + " calling...");
        // A new class handle is created for each call and is disposed by the using block.
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(apiName, args);
        }
    }
}
