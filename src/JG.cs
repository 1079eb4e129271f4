/*
 * Keeps itself across scene loads when ZalrarelCore.isChannelSDK is 9 and destroys its GameObject
 * for any other channel; it declares a static purchase-result event carrying a message string.
 */
using UnityEngine;
using LitJson;

public class JG : MonoBehaviour
{

    /// <summary>
    /// 购买结果回调
    /// </summary>
    public delegate void JGBuyResultMethods(string msg);
    public static event JGBuyResultMethods JGBuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 9:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

}
