/*
 * Lazily created singleton that parses JSON callbacks from the native SDK and dispatches them by
 * CallbackType to the init, login, logout and pay handlers. A successful login records the Sid and
 * Token and flags LogoScene as logged in, and any other login result asks the SDK to log in again.
 * Pay results become Android_PaymentUtils.PayResult codes.
 */
using UnityEngine;
using System;
using LitJson;

public class WDJ_CallbackMessage
{
    static WDJ_CallbackMessage instance;
    private bool bLogined = false;

    /// <summary>
    /// Creates the single instance on first access; every later read returns the same object.
    /// </summary>
    public static WDJ_CallbackMessage Instance {
        get {
            if (instance == null)
            {
                instance = new WDJ_CallbackMessage();
            }
            return instance ;
        }
    }

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.LogError("w4e wdj Callback = " + jsonstr);
        // The payload must be a JSON object with a string CallbackType; a type not listed below
        // matches no case and nothing happens.
        JsonData jsonData = JsonMapper.ToObject(jsonstr);

        string callbackType = (string)jsonData["CallbackType"];
        Debug.LogError("w4e callbackType = " + callbackType);
        switch (callbackType)
        {
            case "Init_Callback":
                WDJ_Init_Result(jsonstr);
                break;
            case "Login_Callback":
                //注册和登录共有
                WDJ_Login_Result(jsonstr);
                break;
            case "Logout_Callback":
                WDJ_Logout_Result(jsonstr);
                break;
            case "Pay_Callback":
                WDJ_Pay_Result(jsonstr);
                break;
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonstr">Jsonstr.</param>
    void WDJ_Init_Result(string jsonstr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonstr);
        // Data holds the status string; only "SUCCESS" has an effect, a log line, while "FAIL" and
        // other values do nothing.
        string code = (string)jsonData["Data"];
        switch (code)
        {
            case "SUCCESS":
                Debug.LogError("w4e Init Success");
                break;
            //初始化失败
            case "FAIL":

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 登出
    /// </summary>
    /// <param name="jsonstr">Jsonstr.</param>
    void WDJ_Logout_Result(string jsonstr)
    {

    }


    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="jsonstr">Jsonstr.</param>
    void WDJ_Login_Result(string jsonstr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonstr);
        string code = (string)jsonData["Data"];
        switch (code)
        {
            case "SUCCESS":
                Debug.LogError("w4e login success");
                bLogined = true;
                // Both this object's flag and LogoScene's static flag mark the session as logged
                // in.
                LogoScene.bLogined = true;

                // Object is itself a JSON string, so it is parsed a second time; for example an
                // Object of {"Sid":"s1","Token":"t"} gives uuid "s1" and token "t".
                string json_object = (string)jsonData["Object"];

                JsonData jsonObjectData = JsonMapper.ToObject(json_object.ToString());
                string uuid = (string)jsonObjectData["Sid"];
                string token = (string)jsonObjectData["Token"];
                Debug.LogError("w4e Sid=" + uuid + "  Token received = " + !string.IsNullOrEmpty(token));

                LogoScene.bLogined = true;
                NetworkManager.Instance.Uiid = uuid;
                Android_Core.uuid = uuid;
                // A null Token is stored as an empty string, so Android_Core.token is never null
                // after a successful login.
                Android_Core.token = token ?? string.Empty;
                break;
            case "FAIL":
                // A failure or any unrecognised status starts a new SDK login at once, so the
                // login is requested again until one succeeds.
                WDJ_Android_Sdk.Login();
                break;

            default:
                WDJ_Android_Sdk.Login();
                break;

        }
    }


    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="jsonstr">Jsonstr.</param>
    void WDJ_Pay_Result(string jsonstr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonstr);
        string code = (string)jsonData["Data"];
        switch (code)
        {
            //支付成功
            case "SUCCESS":
                Debug.LogError("w4e Pay Success");
                // -1 reports success and -2 failure to Android_PaymentUtils.PayResult; any other
                // status reports nothing.
                Android_PaymentUtils.PayResult(-1);
                break;
            //支付失败
            case "FAIL":
                Debug.LogError("w4e Pay Failed");
                Android_PaymentUtils.PayResult(-2);
                break;
            default:
                break;
        }
    }


}
