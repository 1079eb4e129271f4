/*
 * Kept only for channel id 3. LoginResult builds a channel-suffixed uiid and stages it with the
 * previous one in the uuid send parameter, and SenduuidMethods posts that parameter when
 * LoginScene raises SenduuidEvent while this component is enabled.
 */
using UnityEngine;
using LitJson;
using Zalrarel;

public class TBUnity : MonoBehaviour
{

    /// <summary>
    /// 购买结果回调
    /// </summary>
    public delegate void BuyResultMethods(string msg);
    public static event BuyResultMethods BuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;
	bool isPay;


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 3:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

	/// <summary>
	/// Logins the result.
	/// </summary>
	public void LoginResult(string uiid)
	{
		// Appends the channel id, so uiid "abc" on channel 3 becomes "abc_3".
		string new_uiid = string.Format("{0}_{1}", uiid, ZalrarelCore.isChannelSDK);
        
		NetworkManager.Instance.Uiid = new_uiid;
		_sendParameterPurchaseShopSOLMELORPoint.new_uuid = new_uiid;
		// old_uuid comes from NetworkManager's MyUiid, so the submitted message holds both the
		// previous and the new identifier.
		_sendParameterPurchaseShopSOLMELORPoint.old_uuid = NetworkManager.Instance.MyUiid;
	}

	void SenduuidMethods()
	{
		new MessageUiidSend(message =>
		{
			if (message.IsSuccess){
				Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>uuid提交完成");
			}
			// True is returned on success and failure alike; only success is logged.
			return true;
		}, _sendParameterPurchaseShopSOLMELORPoint).Send();
	}

	private void OnEnable()
	{
		// The static event is joined here and left in OnDisable, so a disabled or destroyed
		// instance is not invoked.
		LoginScene.SenduuidEvent += SenduuidMethods;
	}

	private void OnDisable()
	{
		LoginScene.SenduuidEvent -= SenduuidMethods;
	}

	/// <summary>
	/// Modes the change.
	/// </summary>
	public delegate void ChangeModeMethods();
	public static event ChangeModeMethods ChangeModeEvent;
}
