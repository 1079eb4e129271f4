/*
 * Survives scene loads only when the channel id is 1 and otherwise destroys its GameObject in
 * Awake; it also declares a purchase-result event and a static session91 flag that starts false.
 */
using UnityEngine;
using LitJson;

public class IOS_Test_91 : MonoBehaviour {

    /// <summary>
    /// 购买结果回调
    /// </summary>
    /// <param name="msg"></param>
    public delegate void BuyResultMethods(string msg);
    public static event BuyResultMethods BuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;
    public static bool session91 = false;


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 1:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }


}
