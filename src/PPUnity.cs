/*
 * Kept only for channel id 2. The native login callback stores a hash of the uiid in
 * ZalrarelCore._sign and stages the new and old uuids. SenduuidMethods submits them whenever
 * LoginScene raises SenduuidEvent while this component is enabled.
 */
using UnityEngine;
using LitJson;
using Zalrarel;

public class PPUnity : MonoBehaviour
{

    /// <summary>
    /// Pps购买结果回调
    /// </summary>
    public delegate void BuyResultMethods(string msg);
    public static event BuyResultMethods BuyResultEvent;
	MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;



    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 2:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

	/// <summary>
	/// U3d_logins the call back.
	/// </summary>
	/// <param name="uiid">Uiid.</param>
	void U3D_loginCallBack(string uiid)
	{
		// GetMD5Hash hashes the ASCII bytes of the uiid and returns uppercase hex, so _sign is a
		// 32-character string.
		ZalrarelCore._sign = ZalrarelCore.GetMD5Hash(string.Format("{0}", uiid));
		// The chained assignment gives NetworkManager.Instance.Uiid and new_uuid the raw uiid,
		// with no channel suffix appended.
		_sendParameterPurchaseShopSOLMELORPoint.new_uuid = NetworkManager.Instance.Uiid = uiid;
		_sendParameterPurchaseShopSOLMELORPoint.old_uuid = NetworkManager.Instance.MyUiid;
	}

	void SenduuidMethods()
	{
		new MessageUiidSend(message =>
		{
			if (message.IsSuccess){
				Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>uuid提交完成");
			}
			// The handler returns true whether or not the submission succeeded; only success is
			// logged.
			return true;
		}, _sendParameterPurchaseShopSOLMELORPoint).Send();
	}

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable stops the static LoginScene event from
		// calling a disabled or destroyed instance.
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
