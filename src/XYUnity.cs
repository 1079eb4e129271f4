/*
 * Keeps this component across scene loads only when ZalrarelCore.isChannelSDK is 12, and destroys
 * its GameObject otherwise; a static event declares a purchase-result callback taking one string.
 */
using UnityEngine;
using LitJson;

public class XYUnity : MonoBehaviour
{

    /// <summary>
    /// 购买结果回调
    /// </summary>
    public delegate void XYBuyResultMethods(string msg);
    public static event XYBuyResultMethods XYBuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 12:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

}
