/*
 * Lazily created singleton that parses the native SDK's JSON, reads CallbackType and code, and
 * routes login and pay callbacks. The bLogined field records whether a login has succeeded, so
 * later CANCEL or EXIT_SDK codes ask for a new login only before that.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 桌上娱SDK
/// </summary>
public class ZSY_CallbackMessage
{
    private bool bLogined = false;
    static ZSY_CallbackMessage instance;

    public static ZSY_CallbackMessage Instance {
        get {
            if (instance == null) {
                instance = new ZSY_CallbackMessage ();
            }
            return instance;
        }
    }

    public void OnGameSdkCallback (string jsonstr)
    {
        JsonData jsonData = JsonMapper.ToObject (jsonstr);
        string callbackType = (string)jsonData ["CallbackType"];
        // code is read from the top level for every callback before dispatch; callback types other
        // than login and pay are ignored.
        string code = (string)jsonData ["code"];
        switch (callbackType) {
        //登录注册相关回调接口
        case "Login_Callback":
                ZSY_Login_Result (code, jsonstr);
                break;

        case "Pay_Callback":
                ZSY_Pay_Callback (code);
                break;

        }
    }


    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="code">Code.</param>
    void ZSY_Pay_Callback (string code)
    {
        // SUCCESS maps to -1; CANCEL, EXIT_SDK and FAILED all map to -2; any other code reports
        // nothing.
        switch (code) {
        //支付成功
        case "SUCCESS":
                Android_PaymentUtils.PayResult (-1);
                break;
        //取消支付 
        case "CANCEL":
                Android_PaymentUtils.PayResult (-2);
                break;

        case "EXIT_SDK":
                Android_PaymentUtils.PayResult (-2);
                break;

        case "FAILED":
                Android_PaymentUtils.PayResult (-2);
                break;

        }
    }

    /// <summary>
    /// 登录回调
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="jsonstr">Jsonstr.</param>
    void ZSY_Login_Result (string code, string jsonstr)
    {
        switch (code) {
        //登录账户相关签名验证成功
        case "SUCCESS":
                JsonData jsonData = JsonMapper.ToObject (jsonstr);
                // The session id comes from the top-level "sid" key; no token is read, so
                // Android_Core.token is set to empty.
                string uuid = (string)jsonData ["sid"];
                bLogined = true;
                LogoScene.bLogined = true;
                NetworkManager.Instance.Uiid = uuid;
                Android_Core.uuid = uuid;
                Android_Core.token = string.Empty;
                break;

        case "CANCEL":
                // A cancel before any successful login opens the SDK login again; after a login it
                // is ignored.
                if (!bLogined) {
                    ZSY_Android_Sdk.Login ();
                }
                break;

        //退出登录
        case "EXIT_SDK":
                // Before a login this reopens the SDK login; after one it only sets
                // LogoScene.bLogined and logs.
                if (!bLogined) {
                    ZSY_Android_Sdk.Login ();
                } else {
                    LogoScene.bLogined = true;
                    Debug.LogError ("w4e login exit");
                }
                break;

        case "FAILED":
                if (!bLogined) {
                }
                break;
        }
    }
}
