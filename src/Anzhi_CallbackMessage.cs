/*
 * Handles this channel's login, logout and payment results, switching first on CallbackType and
 * then on the Data field (SUCCESS or FAIL). A successful login copies the user id into
 * NetworkManager and Android_Core and flags LogoScene as logged in. Any other login result starts
 * the SDK login again. Payments are reported to Android_PaymentUtils, and a successful logout
 * reloads the Logo scene.
 */
using LitJson;
using UnityEngine;
using System;

/// <summary>
/// 安智SDK Callback消息
/// </summary>
public class Anzhi_CallbackMessage  {
    static Anzhi_CallbackMessage instance;

    /// <summary>
    /// Created on first access and reused afterwards, so bLogined persists across later callbacks.
    /// </summary>
    public static Anzhi_CallbackMessage Instance {
        get {
            if (instance == null) {
                instance = new Anzhi_CallbackMessage();
            }
            return instance;
        }
    }

    public void OnGameSdkCallback(string jsonstr)
    {
		Debug.LogError ("w4e Anzhi Callback = " + jsonstr);
        JsonData data = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)data["CallbackType"];
		Debug.LogError ("w4e callbackType = " + callbackType);
        // An unrecognised CallbackType is ignored.
        switch (callbackType) 
		{

		case "Login_Callback":
			Anzhi_Login_Result(jsonstr);
            break;
		case "Logout_Callback":
			Anzhi_Logout_Result(jsonstr);
            break;
		case "Pay_Callback":
			Anzhi_Pay_Result(jsonstr);
            break;
        }
    }

	private void Anzhi_Pay_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		// SUCCESS is reported as -1 and FAIL as -2; any other Data value reports nothing.
		switch (mString) {
			case "SUCCESS":
			Debug.LogError ("w4e Pay Success");
			Android_PaymentUtils.PayResult(-1);
                    break;

			case "FAIL":
			Debug.LogError ("w4e Pay Failed");
			Android_PaymentUtils.PayResult(-2);
                    break;

                default:
                    break;
        }
    }

	private void Anzhi_Logout_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		switch (mString) {
			case "SUCCESS":                
			UnityEngine.Application.LoadLevel ("Logo");
                    break;

			case "FAIL":
                    break;

                default:
                    break;
        }
    }

	private void Anzhi_Login_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		Debug.Log ("Anzhi_Login_Result_code="+jsonstr);
		switch (mString) {
			case "SUCCESS":
			Debug.LogError ("w4e login success");
			bLogined = true;
			LogoScene.bLogined = true;
			// Object holds a second JSON document encoded as a string, so it is parsed again. For
			// example, {"uid":"42","login_name":"p"} sets Uiid and Android_Core.uuid to "42" and
			// empties the token.
			string objStr = (string)data["Object"];
			JsonData data1 = JsonMapper.ToObject(objStr);
			string uid = (string)data1["uid"];
			string username = (string)data1["login_name"];
			Debug.LogError ("w4e uid="+uid+"  name="+username);
			NetworkManager.Instance.Uiid = uid;
			Android_Core.uuid = uid;
			Android_Core.token = string.Empty;
                    break;

			case "FAIL":
			Anzhi_Android_Sdk.Login();
                    break;
			
                default:
			Anzhi_Android_Sdk.Login();
                    break;
        }
    }

	bool bLogined = false;
}
