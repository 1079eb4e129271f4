/*
 * Keeps this component alive across scene loads only when the channel is CHANNEL_11_360; for any
 * other channel, Awake destroys its game object.
 */
using UnityEngine;

public class ASUnity : MonoBehaviour {
	private MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;

	//奇虎平台相关功能;
	
	public delegate void ChangeModeMethods();
	public static event ChangeModeMethods ChangeModeEvent;

	public delegate void ASBuyResultMethods(string msg);
	public static event ASBuyResultMethods ASBuyResultEvent;


	void Awake()
	{
		int channel = Zalrarel.ZalrarelCore.isChannelSDK;
		switch (channel){
		case Zalrarel.ZalrarelChannelDefine.CHANNEL_11_360:
			DontDestroyOnLoad(this);		
			break;
		default:
			Destroy (gameObject);
			break;
		}
	}
}
