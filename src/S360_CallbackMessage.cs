/*
 * Handles JSON messages from the 360 Java SDK. OnGameSdkCallback reads CallbackType and hands the
 * string to a handler that reads the Data field. A successful login stores the Object token in
 * S360_Android_SDK, NetworkManager and Android_Core, and sets LogoScene.bLogined. A failed login,
 * or a logout that is not SUCCESS, calls Login again. Payment results go to
 * Android_PaymentUtils.PayResult, and the exit callback quits the application.
 */
using UnityEngine;
using LitJson;
using System;


public class S360_CallbackMessage
{
	private static S360_CallbackMessage instance;

	public static S360_CallbackMessage Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new S360_CallbackMessage();
			}
			return instance;
		}
	}

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.LogError("w4e 360 Callback = " + jsonstr);
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)jd["CallbackType"];
        Debug.LogError("w4e callbackType = " + callbackType);
        // Unknown callback types reach the empty default case and are ignored.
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
            case "Exit_Callback":
                Exit_Result();
                break;
            default:

                break;
        }

    }

    private void Pay_Result(string jsonstr)
    {
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string result = (string)jd["Data"];
        // Any Data value other than SUCCESS or FAIL is ignored, so no payment event is raised.
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e Pay Success");
                Android_PaymentUtils.PayResult(Android_PaymentUtils.PAY_SUCCESS);
                break;
            case "FAIL":
                Debug.LogError("w4e Pay Failed");
                Android_PaymentUtils.PayResult(Android_PaymentUtils.PAY_FAILED);
                break;
            default:
                break;
        }
    }

	private void Logout_Result(string jsonstr)
	{
		JsonData jd = JsonMapper.ToObject(jsonstr);
		string result = (string)jd["Data"];
		// Only SUCCESS exits through GameStateManager.ExitGame(false); any other value starts a
		// new SDK login.
		switch (result)
		{
		case "SUCCESS":
            GameStateManager.ExitGame(false);
			break;
		default:
            S360_Android_SDK.Login();
			break;
		}
	}
	
	/// <summary>
	/// Sends the stored token as the Uiid. Each successful reply checks s360_UserID: if it is
	/// longer than two characters, the login is marked done; otherwise the method sends again. A
	/// failed reply does nothing.
	/// </summary>
	private void CheckUserID()
	{
		NetworkManager.Instance.Uiid = S360_Android_SDK.s360_Token;
		MessageUiidSend.SendParameter sendParameterPurchaseShopSOLMELORPoint = new MessageUiidSend.SendParameter ();
		new MessageUiidSend(delegate(Network.Message message) {
			if(message.IsSuccess)
			{
                if (S360_Android_SDK.s360_UserID.Length > 2)
                {
                    LogoScene.bLogined = true;
                    Debug.Log("w4e 360 token 提交完成");
                }
                else {
                    CheckUserID();
                }
			}
			return true;
		}, sendParameterPurchaseShopSOLMELORPoint).Send ();
	}

	private void Login_Result(string jsonstr)
	{
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string result = (string)jd["Data"];
		switch (result)
		{
		case "SUCCESS":
            Debug.LogError("w4e login success");
            // Object holds the token string itself, which becomes the network Uiid and both
            // Android_Core fields.
            string token = (string)jd["Object"];
            Debug.LogError("w4e token received");
            S360_Android_SDK.s360_Token = token;

            NetworkManager.Instance.Uiid = S360_Android_SDK.s360_Token;

            //临时，用户验证;
            LogoScene.bLogined = true;
			NetworkManager.Instance.Uiid = token;
            Android_Core.uuid = token;
			Android_Core.token = token;
            break;
		// FAIL and any unrecognised value both restart login.
		case "FAIL":
            Debug.LogError("w4e login fail");
			S360_Android_SDK.Login();
			break;
		default:
			S360_Android_SDK.Login();
			break;
		}
	}
	
	private static void Exit_Result()
	{
		Application.Quit();
	}
}
