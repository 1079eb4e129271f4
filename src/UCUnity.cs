/*
 * When Zalrarel.ZalrarelCore.isChannelSDK equals PLatform.Zalvevex_UC, keeps this object alive
 * across scene loads. Also converts payment result codes into the values
 * Android_PaymentUtils.PayResult takes.
 */
using UnityEngine;

public class UCUnity : MonoBehaviour
{
    public delegate void BuyResultMethods(string msg);
    public static event BuyResultMethods BuyResultEvent;

    public delegate void ChangeModeMethods();
    public static event ChangeModeMethods ChangeModeEvent;

    void Awake()
    {

        int SDKCode = Zalrarel.ZalrarelCore.isChannelSDK;
        if (SDKCode != (int)PLatform.Zalvevex_UC)
        {
        }
        else
        {
            // UnionSDK 代码为防止游戏进入后台时被销毁为了调用onPause 方法而设置的特殊方法，还需保留
            //只能调用一次
            // Do not destroy this object when your scene is changed
            DontDestroyOnLoad(this);
        }
    }

    void Start()
    {
    }

    public static void UCPayResult(int code)
    {
        // Only 0 counts as success and becomes -1. The code -500 and every other code become -2,
        // so 7 gives -2.
        switch (code)
        {
            case 0:
                Android_PaymentUtils.PayResult(-1);
                break;
            case -500:
                Android_PaymentUtils.PayResult(-2);
                break;
            default:
                Android_PaymentUtils.PayResult(-2);
                break;
        }
    }
}
