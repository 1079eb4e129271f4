/*
 * Survives scene loads when the channel id is 5 and otherwise destroys its GameObject during
 * Awake; it also declares a static purchase-result event taking a message string.
 */
using UnityEngine;
using LitJson;

public class KYUnity : MonoBehaviour
{

    /// <summary>
    /// 游戏购买结果回调
    /// </summary>
    /// <param name="msg"></param>
    public delegate void KYBuyResultMethods(string msg);
    public static event KYBuyResultMethods KYBuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;

    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 5:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }
   
}
