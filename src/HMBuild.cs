/*
 * Destroys its own GameObject in Awake unless ZalrarelCore.isChannelSDK is 10, in which case it
 * survives scene loads; it also declares a static purchase-result event that takes a message
 * string.
 */
using UnityEngine;
using LitJson;

public class HMBuild : MonoBehaviour {

    /// <summary>
    /// 购买结果回调
    /// </summary>
    public delegate void BuyResultMethods(string msg);
    public static event BuyResultMethods BuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 10:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

}
