/*
 * Routes this channel's JSON callbacks by CallbackType. Login and payment results act; init,
 * logout and user-info messages are accepted and do nothing. A successful login takes Object as a
 * plain string and stores it as both the user id and the token. Any other login result starts the
 * SDK login again.
 */
using LitJson;
using UnityEngine;
using System;
public class Lenovo_CallbackMessage  {
	static Lenovo_CallbackMessage instance;
	
	/// <summary>
	/// Created lazily and shared by every callback.
	/// </summary>
	public static Lenovo_CallbackMessage Instance {
		get {
			if (instance == null) {
				instance = new Lenovo_CallbackMessage();
			}
			return instance;
		}
	}
	
	public void OnGameSdkCallback(string jsonstr)
	{
		Debug.LogError ("w4e Lenovo Callback = " + jsonstr);
		JsonData data = JsonMapper.ToObject(jsonstr);
		string callbackType = (string)data["CallbackType"];
		Debug.LogError ("w4e callbackType = " + callbackType);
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
		
	}
	
	private void Init_Result(string jsonstr)
	{
		
	}
	
	private void Logout_Result(string jsonstr)
	{
		
	}
	
	private void Login_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		switch (mString) 
		{
		case "SUCCESS":
			Debug.LogError ("w4e login success");
			// Object is used unparsed: "abc" sets Uiid, Android_Core.uuid and Android_Core.token
			// all to "abc".
			string objStr = (string)data["Object"];
			Debug.LogError ("w4e token received");
			NetworkManager.Instance.Uiid = objStr;
			LogoScene.bLogined = true;
			NetworkManager.Instance.Uiid = objStr;
			Android_Core.uuid = objStr;
			Android_Core.token = objStr;
			break;
			
		case "FAIL":
			Lenovo_Android_SDK.Login();
			break;
			
		default:
			Lenovo_Android_SDK.Login();
			break;
		}
	}
	
	private void Pay_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		// SUCCESS reports -1 and FAIL reports -2; other values are ignored.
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

	bool bLogined = false;
}
