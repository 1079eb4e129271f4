/*
 * Starts in-app payments for the current channel and reports their outcome through static events.
 * StartPayment does nothing for the channel IDs listed in its switch. For any other channel, it
 * builds an order ID, stores it and the price in ZalrarelCore, and calls UnionSDKPlugin.Pay. The
 * SDK callback classes later call PayResult. On success it raises BuyResultEvent with the stored
 * order ID; on failure it raises ChangeModeEvent.
 */
using System;
using Zalrarel;
using UnityEngine;
using Network;

public class Android_PaymentUtils
{
	public delegate void BuyResultMethods(string msg);
	public static event BuyResultMethods BuyResultEvent;

	public delegate void ChangeModeMethods();
	public static event ChangeModeMethods ChangeModeEvent;

	private static Android_PaymentUtils instance;
	
	public static Android_PaymentUtils Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new Android_PaymentUtils();
			}
			return instance;
		}
	}

	public static void Login()
	{
		
	}
	
    public static void StartPayment(IapShopItemData iapData)
    {
        Debug.LogError(" Android Payment Start");
        switch (ZalrarelCore.isChannelSDK)
        {
            case ZalrarelChannelDefine.CHANNEL_6_UCGAME://UC;
                break;
            case ZalrarelChannelDefine.CHANNEL_8_WANDOUJIA:
                break;
            case ZalrarelChannelDefine.CHANNEL_15_XIAOMI:

                break;
            case ZalrarelChannelDefine.CHANNEL_20_IMOBILEGAME:// 神州付;                        
                break;
            case ZalrarelChannelDefine.CHANNEL_21_OPPO:
                break;
            case ZalrarelChannelDefine.CHANNEL_22_LENOVO:
                break;
            case ZalrarelChannelDefine.CHANNEL_23_VIVO:

                break;
            case ZalrarelChannelDefine.CHANNEL_24_MIGU:

                break;
            case ZalrarelChannelDefine.CHANNEL_25_CTrelax:
                break;
            case ZalrarelChannelDefine.CHANNEL_26_TA913:
                break;

            case ZalrarelChannelDefine.CHANNEL_27_VTXTYZ:

                break;
            case ZalrarelChannelDefine.CHANNEL_31_HUAWEI:
                break;
            case 40:
                break;
            default:
                // The order ID is the local time to seven fractional-second digits, then "_", the
                // user id, "_" and PaymentServer. It is stored because PayResult reads it back
                // when the success callback arrives.
                ZalrarelCore.PaymentOrder = System.DateTime.Now.ToString("yyyyMMddHHmmssfffffff") + "_" + GameStateManager.UserData.Value.id + "_" + GetPaymentLabel();

                ZalrarelCore.money = iapData.price.ToString ();

                // The price is multiplied by 100 before it is sent, so a price of 6 is passed as
                // 600.
                UnionSDKPlugin.Pay (iapData.price * 100, iapData.quantity, iapData.description, ZalrarelCore.PaymentOrder);

                break;

        }
    }

	static string GetPaymentLabel()
	{
		return ZalrarelCore.PaymentServer;
	}

	public static string GetSPName()
	{
		string labelName = "[未知渠道]";

		return labelName;
	}

	/// <summary>
	/// Only writes a log line: 0 means success, 1 failure, 2 timeout, and anything else an error
	/// code. No state changes.
	/// </summary>
	public static void CheckPaymentResult(int resultCode)
	{
		string apkName = GetSPName();
		switch (resultCode)
		{
		case 0:
			Debug.Log("w4e ====================  查询结果  " + apkName + "  支付成功  ====================");
			break;
		case 1:
			Debug.Log("w4e ====================  查询结果  " + apkName + "  支付失败  ====================");
			break;
		case 2:
			Debug.Log("w4e ====================  查询结果  " + apkName + "  查询超时  ====================");
			break;
		default:
			Debug.Log("w4e ====================  错误信息码  ====================" );
			break;
		}
	}

    /// <summary>
    /// Negative codes passed in by the callback classes; PayResult ignores any other value.
    /// </summary>
    public const int PAY_SUCCESS = -1;
    public const int PAY_FAILED = -2;

    public static void PayResult(int result)
    {
        if (result == PAY_SUCCESS)
        {
            // Subscribers receive whatever ZalrarelCore.PaymentOrder holds, which StartPayment
            // sets in its default branch.
            BuyResultEvent(ZalrarelCore.PaymentOrder);
        }
        else if (result == PAY_FAILED)
        {
            ChangeModeEvent();
        }
    }
}
