/*
 * Survives scene loads when the channel id is 7; for any other channel Awake destroys the
 * GameObject. It declares a static purchase-result event.
 */
using UnityEngine;
using LitJson;

public class iToolsUnity : MonoBehaviour {

	/// <summary>
	/// 购买结果回调
	/// </summary>
	public delegate void iToolsBuyResultMethods(string msg);
	public static event iToolsBuyResultMethods iToolsBuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;


	private void Awake()
	{
		var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
		switch (m_channel)
		{
		case 7:
			DontDestroyOnLoad(this);
			break;
		default:
			Destroy(gameObject);
			break;
		}
	}

}
