/*
 * Handles login, logout and payment messages from the Android SDK through one lazily created
 * instance. OnGameSdkCallback reads CallbackType and passes the raw JSON to a handler, which
 * parses it again and branches on Data. A successful login stores the user id in the session
 * fields, and a failure runs Mi_Android_SDK.Login again. Payment results become codes for
 * Android_PaymentUtils.PayResult.
 */
using LitJson;
using UnityEngine;

public class Mi_CallbackMessage
{
    private static Mi_CallbackMessage instance;

    private bool bLogined;

    public Mi_CallbackMessage()
    {
    }

    public static Mi_CallbackMessage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Mi_CallbackMessage();
            }
            return instance;
        }
    }

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.LogError("w4e Mi Callback = " + jsonstr);
        JsonData data = JsonMapper.ToObject(jsonstr);

        string callbackType = (string)data["CallbackType"];
        Debug.LogError("w4e callbackType = " + callbackType);
        // Types other than these three, including any init message, are ignored.
        switch (callbackType)
        {
            case "Login_Callback":
                Login_Result(jsonstr);
                break;
            case "Logout_Callback":
                Logout_Result(jsonstr);
                break;
            case "Pay_Callback":
                Pay_Result(jsonstr);
                break;
        }
    }

    private void Pay_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        // SUCCESS maps to -1 and FAIL to -2; any other Data value reports nothing.
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e Pay Success");
                Android_PaymentUtils.PayResult(-1);
                break;
            case "FAIL":
                Debug.LogError("w4e Pay Failed");
                Android_PaymentUtils.PayResult(-2);
                break;
            default:
                break;
        }
    }

    private void Logout_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        // Only a successful logout ends the game. Any other result, including a null Data, starts
        // a new login.
        switch (result)
        {
            case "SUCCESS":
                GameStateManager.ExitGame(false); //小米在退出登陆会退出游戏(小米所谓用户体验问题)  
                break;
            default:
                Mi_Android_SDK.Login();
                break;
        }
    }

    private void Login_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        // Anything but SUCCESS runs the login again, so each failure prompts once more.
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e login success");
                // Here Object is the user id itself rather than nested JSON, so "Object":"42"
                // gives uid "42".
                string uid = (string)data["Object"];
                Debug.LogError("w4e uid=" + uid);
                LogoScene.bLogined = true;
                NetworkManager.Instance.Uiid = uid;
                Android_Core.uuid = uid;
                Android_Core.token = string.Empty;
                break;
            case "FAIL":
                Mi_Android_SDK.Login();
                break;
            default:
                Mi_Android_SDK.Login();
                break;
        }
    }
}
