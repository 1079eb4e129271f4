/*
 * Handles this channel's JSON results by CallbackType. A successful login reads Object as a plain
 * string and uses it directly as the user id, with the token emptied. A failed login, or any
 * logout result other than SUCCESS, starts the SDK login again. Payment outcomes go to
 * Android_PaymentUtils.
 */
using LitJson;
using UnityEngine;
using System;

/// <summary>
/// 金立SDK Callback消息
/// </summary>
public class Jinli_CallbackMessage  {
	static Jinli_CallbackMessage instance;
	public static Jinli_CallbackMessage Instance {
		get {
			if (instance == null) {
				instance = new Jinli_CallbackMessage();
			}
			return instance;
		}
	}
	
	public void OnGameSdkCallback(string jsonstr)
	{
		Debug.LogError ("w4e Jinli Callback = " + jsonstr);
		JsonData data = JsonMapper.ToObject(jsonstr);
		string callbackType = (string)data["CallbackType"];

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
		// SUCCESS reports -1 and FAIL reports -2.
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
		// A successful logout changes no state here.
		case "SUCCESS":                
			break;
			
		default:
			Jinli_Android_SDK.Login();
			break;
		}
	}
	
	private void Login_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		switch (mString) {
		case "SUCCESS":
			Debug.LogError ("w4e login success");

			// Object is used unparsed: a value of "9001" becomes the Uiid and Android_Core.uuid as
			// is.
			string objStr = (string)data["Object"];
			Debug.LogError ("w4e uid="+objStr);
			LogoScene.bLogined = true;
			NetworkManager.Instance.Uiid = objStr;
			Android_Core.uuid = objStr;
			Android_Core.token = string.Empty;
			break;
			
		case "FAIL":
			Jinli_Android_SDK.Login();
			break;
			
		// An unrecognised Data value neither logs in nor retries.
		default:
			break;
		}
	}
}
