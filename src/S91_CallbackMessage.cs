/*
 * Handles JSON messages from the 91 Java SDK, chosen by CallbackType. Init_Callback and
 * Logout_Callback change nothing. A successful login sets both bLogined flags and parses Object as
 * nested JSON to read Sid and Token, which are kept only in locals. FAIL or any other login result
 * calls Login again. Payment SUCCESS or FAIL is passed on to Android_PaymentUtils.PayResult.
 */
using UnityEngine;
using LitJson;
using System;

public class S91_CallbackMessage
{
    private static S91_CallbackMessage instance;
    /// <summary>
    /// Instance-level login flag, set together with the static LogoScene.bLogined.
    /// </summary>
    bool bLogined = false;

	public static S91_CallbackMessage Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new S91_CallbackMessage();
			}
			return instance;
		}
	}

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.LogError("w4e 91 Callback = " + jsonstr);
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)jd["CallbackType"];
        Debug.LogError("w4e callbackType = " + callbackType);
        switch (callbackType)
        {
            case "Init_Callback":
                break;
            case "Login_Callback":
                S91_Login_Result(jsonstr);
                break;
            case "Logout_Callback":
                S91_Logout_Result(jsonstr);
                break;
            case "Pay_Callback":
                S91_Pay_Result(jsonstr);
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Logs SUCCESS, ignores FAIL, and calls Login for any other Data value.
    /// </summary>
    private void S91_Init_Result(string jsonstr)
    {
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string result = (string)jd["Data"];
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e Init Success");

                break;
            case "FAIL":

                break;
            default:
                S91_Android_Sdk.Login();
                break;
        }
    }

    private void S91_Logout_Result(string jsonstr)
    {

    }

    private void S91_Login_Result(string jsonstr)
    {
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string result = (string)jd["Data"];
        switch (result)
        {
            case "SUCCESS":
                Debug.LogError("w4e login success");
                bLogined = true;

                LogoScene.bLogined = true;
                // Unlike the 360 handler, Object here is itself a JSON string, so it is parsed a
                // second time to read Sid and Token.
                string responseJson = (string)jd["Object"];

                JsonData resultJd = JsonMapper.ToObject(responseJson);

                string Sid = (string)resultJd["Sid"];
                string Token = (string)resultJd["Token"];

                Debug.LogError("w4e Sid and Token received");

                break;
            case "FAIL":
                S91_Android_Sdk.Login();
                break;
            default:
                S91_Android_Sdk.Login();
                break;
        }
    }

    private void S91_Pay_Result(string jsonstr)
    {
        JsonData jd = JsonMapper.ToObject(jsonstr);
        string result = (string)jd["Data"];
        // Values other than SUCCESS and FAIL raise no payment event.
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
}
