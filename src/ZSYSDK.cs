/*
 * Kept only for channel id 4. userLoginSuccess turns the SDK's uiid into a channel-suffixed id and
 * stages it with the old one, and SenduuidMethods posts both when LoginScene raises SenduuidEvent
 * while the component is enabled.
 */
using UnityEngine;
using LitJson;
using Zalrarel;

public class ZSYSDK : MonoBehaviour {
	/// <summary>
	/// 充值成功回调
	/// </summary>
	/// <param name="msg"></param>
	public delegate void rechargeSuccessMethods(string msg);
	public static event rechargeSuccessMethods rechargeSuccessEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;



	private void Awake()
	{
		var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
		switch (m_channel)
		{
		case 4:
			DontDestroyOnLoad(this);
			break;
		default:
			Destroy(gameObject);
			break;
		}
	}


	/// <summary>
	/// 退出应用程序
	/// </summary>
	/// <param name="msg"></param>
	public void platformExit(string msg)
	{
	}

	void userLoginSuccess(string uiid)
	{
		// With channel 4, a uiid of "u1" becomes "u1_4", and that value goes to both
		// NetworkManager.Instance.Uiid and new_uuid.
		string new_uiid = string.Format("{0}_{1}", uiid, ZalrarelCore.isChannelSDK);
		NetworkManager.Instance.Uiid = new_uiid;
		_sendParameterPurchaseShopSOLMELORPoint.new_uuid = new_uiid;
		// old_uuid takes MyUiid, so the message carries the previous identifier next to the new
		// one.
		_sendParameterPurchaseShopSOLMELORPoint.old_uuid = NetworkManager.Instance.MyUiid;
	}

	void SenduuidMethods()
	{
		new MessageUiidSend(message =>
		{
			if (message.IsSuccess){
				Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>uuid提交完成");
			}
			// True is returned whether or not the send succeeded; only success is logged.
			return true;
		}, _sendParameterPurchaseShopSOLMELORPoint).Send();
	}

	private void OnEnable()
	{
		// Joining the static event here and leaving it in OnDisable keeps a disabled or destroyed
		// component from being called.
		LoginScene.SenduuidEvent += SenduuidMethods;
	}

	private void OnDisable()
	{
		LoginScene.SenduuidEvent -= SenduuidMethods;
	}

	/// <summary>
	/// 充值回调
	/// </summary>
	/// <param name="msg"></param>
	public void rechargeSuccess(string msg)
	{

	}
	/// <summary>
	/// Modes the change.
	/// </summary>
	public delegate void ChangeModeMethods2();
	public static event ChangeModeMethods2 ChangeModeEvent;
}
