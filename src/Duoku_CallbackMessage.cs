/*
 * Dispatches this channel's JSON results by CallbackType to the login, logout and payment
 * handlers, each of which parses the message again and switches on Data. A successful login stores
 * user_id from the nested Object JSON in NetworkManager and Android_Core. A failed login, or any
 * logout outcome other than SUCCESS, starts the SDK login again. A successful logout exits through
 * GameStateManager.
 */
using LitJson;
using UnityEngine;
using System;

/// <summary>
/// 多酷SDK Callback消息
/// </summary>
public class Duoku_CallbackMessage  {
    static Duoku_CallbackMessage instance;

    public static Duoku_CallbackMessage Instance {
        get {
            if (instance == null) {
                instance = new Duoku_CallbackMessage();
            }
            return instance;
        }
    }

	public void OnGameSdkCallback(string jsonstr)
	{
		Debug.LogError ("w4e Duoku Callback = " + jsonstr);
		JsonData data = JsonMapper.ToObject(jsonstr);
		string callbackType = (string)data["CallbackType"];
		Debug.LogError ("w4e callbackType = " + callbackType);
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
		string mString = (string)data["Data"];
		// SUCCESS reports -1 and FAIL reports -2 to Android_PaymentUtils; other values report
		// nothing.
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
	
	private void Logout_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		switch (mString) 
		{
		case "SUCCESS":
			GameStateManager.ExitGame(false);
			break;
			
		default:
			Duoku_Android_Sdk.Login();
			break;
		}
	}
	
	private void Login_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		// Only FAIL retries; an unrecognised Data value changes nothing and starts no new login.
		switch (mString) 
		{
		case "SUCCESS":
			Debug.LogError ("w4e login success");
			bLogined = true;
			LogoScene.bLogined = true;
			// Object is JSON text: {"user_id":"5"} sets Uiid and Android_Core.uuid to "5" and
			// clears the token.
			string objStr = (string)data["Object"];
			Debug.LogError ("w4e Object="+objStr);
			JsonData data1 = JsonMapper.ToObject(objStr);
			string uid = (string)data1["user_id"];
			Debug.LogError ("w4e uid="+uid);
			LogoScene.bLogined = true;
			NetworkManager.Instance.Uiid = uid;
			Android_Core.uuid = uid;
			Android_Core.token = string.Empty;
			break;
			
		case "FAIL":
			Duoku_Android_Sdk.Login();
			break;
			
		default:
			break;
		}
	}
	
	bool bLogined = false;
}
