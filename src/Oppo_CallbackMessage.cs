/*
 * Runs a two-step login from Android SDK messages: a successful Login_Callback calls
 * Oppo_Android_SDK.GetUserInfo, and a UserInfo_Callback supplies the Sid that is stored in
 * NetworkManager.Instance.Uiid and Android_Core.uuid. OnGameSdkCallback is reached through one
 * lazily created instance; it reads CallbackType and hands the raw JSON to a handler, which parses
 * it again and branches on Data. A failed step is retried by calling the same SDK method. Logout
 * reloads the Logo scene, and payment outcomes go to Android_PaymentUtils.PayResult as codes.
 */
using LitJson;
using UnityEngine;

public class Oppo_CallbackMessage
{
    private static Oppo_CallbackMessage instance;

    private bool bLogined;

    public Oppo_CallbackMessage()
    {
    }

    public static Oppo_CallbackMessage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Oppo_CallbackMessage();
            }
            return instance;
        }
    }

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.LogError("w4e oppo Callback = " + jsonstr);
        JsonData data = JsonMapper.ToObject(jsonstr);

        string callbackType = (string)data["CallbackType"];
        Debug.LogError("w4e callbackType = " + callbackType);
        // Init_Callback and unknown types take no action.
        switch (callbackType)
        {
            case "Init_Callback":
                break;
            case "Login_Callback":
                Login_Result(jsonstr);
                break;
            case "Logout_Callback":
                Logout_Result(jsonstr);
                break;
            case "UserInfo_Callback":
                UserInfo_Result(jsonstr);
                break;
            case "Pay_Callback":
                Pay_Result(jsonstr);
                break;
        }
    }

    private void UserInfo_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        switch (result)
        {
            case "SUCCESS":
                bLogined = true;
                LogoScene.bLogined = true;
                string resultstr = (string)data["Object"];
                // Object is a JSON document inside a string, so it is parsed a second time; for
                // example, {"Sid":"42"} gives uid "42".
                JsonData resultData = JsonMapper.ToObject(resultstr.ToString());
                string uid = (string)resultData["Sid"];
                Debug.LogError("w4e Sid=" + uid);
                LogoScene.bLogined = true;
                NetworkManager.Instance.Uiid = uid;
                Android_Core.uuid = uid;
                Android_Core.token = string.Empty;
                break;
            case "FAIL":
                // A failed lookup is requested again. Data values other than SUCCESS and FAIL are
                // dropped because there is no default case.
                Oppo_Android_SDK.GetUserInfo();
                break;
        }
    }

    private void Init_Result(string jsonstr)
    { 
    }
    private void Logout_Result(string jsonstr)
    {
        // Logout ignores the message content and only reloads the Logo scene.
        Application.LoadLevel("Logo");
    }
    private void Login_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        // Any result other than SUCCESS, null included, starts the login again.
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e login success");
                // Login success sets no session state here; the user id is stored only when a
                // UserInfo_Callback is handled.
                Oppo_Android_SDK.GetUserInfo();
                break;
            case "FAIL":
                Oppo_Android_SDK.Login();
                break;
            default:
                Oppo_Android_SDK.Login();
                break;
        }
    }

    private void Pay_Result(string jsonstr)
    {
        JsonData data = JsonMapper.ToObject(jsonstr);
        string result = (string)data["Data"];
        // SUCCESS sends -1 and FAIL sends -2; other values report nothing.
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

}
