/*
 * Turns this channel's JSON results into game state: CallbackType picks login, logout or payment
 * handling, and Data carries SUCCESS or FAIL. A successful login stores the MemberID from the
 * nested Object JSON as the user id. A successful logout exits through GameStateManager, and any
 * other login or logout outcome asks the SDK to log in again.
 */
using LitJson;
using UnityEngine;
using System;

/// <summary>
/// 当乐SDK Callback消息
/// </summary>
public class Dangle_CallbackMessage  {
    static Dangle_CallbackMessage instance;

    /// <summary>
    /// Created lazily on first access; the same instance serves every later callback.
    /// </summary>
    public static Dangle_CallbackMessage Instance {
        get {
            if (instance == null) {
                instance = new Dangle_CallbackMessage();
            }
            return instance;
        }
    }

    public void OnGameSdkCallback(string jsonstr)
    {
		Debug.LogError ("w4e Dangle Callback = " + jsonstr);
        JsonData data = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)data["CallbackType"];
		Debug.LogError ("w4e callbackType = " + callbackType);
        switch (callbackType) 
		{
			case "Login_Callback":
			Dangle_Login_Result(jsonstr);
			break;
			case "Logout_Callback":
			Dangle_Logout_Result(jsonstr);
			break;
			case "Pay_Callback":
			Dangle_Pay_Result(jsonstr);
			break;
        }
    }

	private void Dangle_Pay_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		// SUCCESS maps to -1 and FAIL to -2; other values are dropped.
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

	private void Dangle_Logout_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		// Any Data other than SUCCESS restarts the SDK login instead of exiting.
		switch (mString) 
		{
			case "SUCCESS":
			GameStateManager.ExitGame(false);
                    break;
			
                default:
			Dangle_Android_Sdk.Login();
                    break;
        }
    }

	private void Dangle_Login_Result(string jsonstr)
	{
		JsonData data = JsonMapper.ToObject(jsonstr);
		string mString = (string)data["Data"];
		switch (mString) 
		{
			case "SUCCESS":
			Debug.LogError ("w4e login success");
			// Object is JSON text: {"MemberID":"77"} makes Uiid and Android_Core.uuid "77" and
			// empties the token.
			string objStr = (string)data["Object"];
			JsonData data1 = JsonMapper.ToObject(objStr);
			string uid = (string)data1["MemberID"];
			Debug.LogError ("w4e uid="+uid);
			LogoScene.bLogined = true;
			NetworkManager.Instance.Uiid = uid;
			Android_Core.uuid = uid;
			Android_Core.token = string.Empty;
			bLogined = true;
                    break;

			case "FAIL":
			Dangle_Android_Sdk.Login();
                    break;
			
                default:
			Dangle_Android_Sdk.Login();
                    break;
        }
    }

	bool bLogined = false;
}
