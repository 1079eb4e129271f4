/*
 * Connects the game to a native Android SDK through Unity's Java interop and reacts to the SDK's
 * replies. Each action method in UnionSDK hands the current activity to a Java bridge class and
 * then calls the same-named method on the bridge's static instance. Each query method reads a
 * static field of that class. UnionSDKCallBackClz.UnionSDKCallBack receives every reply as a JSON
 * string, handles generic error codes first and then dispatches on the reply type. Steps chain
 * this way: INIT success starts a login, and login success stores the user id, queries
 * anti-addiction status and notifies a login server. UnionSDKConstants and UnionSDKStatusCode hold
 * the strings and codes that both classes compare against.
 */
using System;
using UnityEngine;
using LitJson;
using Zalrarel;

/// <summary>
/// Every member is static, so the two Java references below are created once and shared by all
/// callers.
/// </summary>
public static class UnionSDK
{
	/// <summary>
	/// Static field initializers run in textual order, so this handle exists before the next line
	/// reads the bridge's static unionSDK field from it.
	/// </summary>
	public static AndroidJavaClass unionSDKClass = new AndroidJavaClass ("com.unionsdk.u3d.bridge.UnionSDKBridge");
	/// <summary>
	/// Read once, when the class is first used; every action method calls into this stored
	/// reference instead of fetching the field again.
	/// </summary>
	private static AndroidJavaObject unionSDK = unionSDKClass.GetStatic<AndroidJavaObject>("unionSDK");
	
	/// <summary>
	/// The callback class calls this from Awake, and Unity runs Awake before the Start that calls
	/// doInit.
	/// </summary>
	public static void setUnionSDKListener ()
	{
		unionSDKClass.CallStatic ("setUnionSDKListener");
	}
	
	/// <summary>
	/// Every action method below follows this same pattern. It gets the running activity from
	/// UnityPlayer, passes it to setCurrentActivity, and then calls the instance method with it.
	/// The using blocks dispose both Java references once the call returns.
	/// </summary>
	public static void doInit ()
	{
		AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                // The activity is registered again on every call, so the bridge holds the activity
                // that is current at the moment of the call.
                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // Nothing is returned here; the outcome arrives later through UnionSDKCallBack as
                // a reply of type INIT.
                unionSDK.Call("doInit", activity);

            }
        }
    }

    /// <summary>
    /// 登陆调用
    /// </summary>
    public static void doLogin()
    {
        // The outcome arrives as a LOGIN reply, which UnionSDKCallBack handles by storing the uid
        // and notifying the login server.
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");



        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doLogin", activity);
            }
        }
    }

    /// <summary>
    /// 注册调用
    /// </summary>
    public static void doRegister()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doRegister", activity);
            }
        }
    }

    /// <summary>
    /// 暂停调用
    /// </summary>
    public static void doPause()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doPause", activity);
            }
        }
    }

    /// <summary>
    /// 继续调用
    /// </summary>
    public static void doResume()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doResume", activity);
            }
        }
    }

    /// <summary>
    /// 支付调用
    /// </summary>
    /// <param name="payInfo"></param>
    public static void doPayment(AndroidJavaObject payInfo)
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // payInfo is forwarded as a second argument after the activity. The result comes
                // back as a PAYMENT reply, which raises UnionSDKBuyResultEvent for every final
                // code.
                unionSDK.Call("doPayment", activity, payInfo);
            }
        }
    }

    /// <summary>
    /// 登出调用
    /// </summary>
    public static void doLogout()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doLogout", activity);
            }
        }
    }

    /// <summary>
    /// 销毁调用
    /// </summary>
    public static void doDestory()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // This string is the Java method name and must match it exactly, spelled doDestory
                // as written.
                unionSDK.Call("doDestory", activity);
            }
        }
    }

    /// <summary>
    /// 退出调用
    /// </summary>
    public static void doExit()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // The reply arrives as an EXIT callback: SUCCESS quits the application, and either
                // back-out code calls ChangeCancel.
                unionSDK.Call("doExit", activity);
            }
        }
    }

    /// <summary>
    /// 显示浮动按钮
    /// </summary>
    /// <param name="site"></param>
    public static void doShowFloatButton(string site)
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // site is one of the UnionSDKConstants position strings; the callback handler
                // passes LEFT_TOP after a login succeeds.
                unionSDK.Call("doShowFloatButton", activity, site);
            }
        }
    }

    /// <summary>
    /// 关闭浮动按钮
    /// </summary>
    public static void doCloseFloatButton()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doCloseFloatButton", activity);
            }
        }
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    public static void doSwitchAccount()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // The reply comes back as a SWITCH_ACCOUNT callback, and each of its handled
                // success codes resets the game to the Logo scene.
                unionSDK.Call("doSwitchAccount", activity);
            }
        }
    }

    /// <summary>
    /// 显示用户中心
    /// </summary>
    public static void doShowUserCenter()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doShowUserCenter", activity);
            }
        }
    }

    /// <summary>
    /// 显示应用论坛
    /// </summary>
    public static void doShowAppBBS()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                unionSDK.Call("doShowAppBBS", activity);
            }
        }
    }

    /// <summary>
    /// 强制实名制注册
    /// </summary>
    public static void doRealNameRegister()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // The callback handler also calls this on its own when an anti-addiction query
                // reports no real-name data for the user.
                unionSDK.Call("doRealNameRegister", activity);
            }
        }
    }

    /// <summary>
    /// 防沉迷查询
    /// </summary>
    public static void doAntiAddiction()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // SetUid starts this right after each successful login, and the answer comes back
                // as an ANTI_ADDICTION reply.
                unionSDK.Call("doAntiAddiction", activity);
            }
        }
    }

    /// <summary>
    /// 游戏角色信息
    /// </summary>
    /// <param name="gameRoleInfo"></param>
    public static void doReportRoleInfo(AndroidJavaObject gameRoleInfo)
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using (player)
        {

            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            using (activity)
            {

                unionSDKClass.CallStatic("setCurrentActivity", activity);
                // gameRoleInfo is passed through after the activity, the same way doPayment passes
                // payInfo.
                unionSDK.Call("doReportRoleInfo", activity, gameRoleInfo);
            }
        }
    }

    /********************************参数信息*************************************/
    /// <summary>
    /// 当前渠道Id
    /// </summary>
    /// <returns></returns>
    public static int currentChannelId()
    {
        // Unlike the action methods, these queries read static fields of the bridge class directly
        // and involve no activity.
        return unionSDKClass.GetStatic<int>("currentChannelId");
    }
    /// <summary>
    /// 登陆信息
    /// </summary>
    /// <returns></returns>
    public static bool isLogin()
    {
        // Reads the bridge's own flag. It is separate from UnionSDKCallBackClz.isLogin, which only
        // the callback handler sets.
        return unionSDKClass.GetStatic<bool>("isLogin");
    }
    /// <summary>
    /// 是否初始化
    /// </summary>
    /// <returns></returns>
    public static bool isInit()
    {
        return unionSDKClass.GetStatic<bool>("isInit");
    }

    /****************** 接口支持情况 ******************/
    /// <summary>
    /// 是否有初始化功能
    /// </summary>
    /// <returns></returns>
    public static bool hasInit()
    {
        // Each has* query returns the bridge's static boolean of the same name, which tells
        // whether the matching action is available.
        return unionSDKClass.GetStatic<bool>("hasInit");
    }
    /// <summary>
    /// 是否有登陆功能
    /// </summary>
    /// <returns></returns>
    public static bool hasLogin()
    {
        return unionSDKClass.GetStatic<bool>("hasLogin");
    }
    /// <summary>
    /// 是否有支付功能
    /// </summary>
    /// <returns></returns>
    public static bool hasPayment()
    {
        return unionSDKClass.GetStatic<bool>("hasPayment");
    }
    /// <summary>
    /// 是否有暂停功能
    /// </summary>
    /// <returns></returns>
    public static bool hasPause()
    {
        return unionSDKClass.GetStatic<bool>("hasPause");
    }
    /// <summary>
    /// 是否有继续功能
    /// </summary>
    /// <returns></returns>
    public static bool hasResume()
    {
        return unionSDKClass.GetStatic<bool>("hasResume");
    }
    /// <summary>
    /// 是否有登出功能
    /// </summary>
    /// <returns></returns>
    public static bool hasLogout()
    {
        return unionSDKClass.GetStatic<bool>("hasLogout");
    }
    /// <summary>
    /// 是否注册功能
    /// </summary>
    /// <returns></returns>
    public static bool hasRegister()
    {
        return unionSDKClass.GetStatic<bool>("hasRegister");
    }
    /// <summary>
    /// 是否充值功能
    /// </summary>
    /// <returns></returns>
    public static bool hasCharge()
    {
        return unionSDKClass.GetStatic<bool>("hasCharge");
    }
    /// <summary>
    /// 是否用户信息变更功能
    /// </summary>
    /// <returns></returns>
    public static bool hasChangeUserInfo()
    {
        return unionSDKClass.GetStatic<bool>("hasChangeUserInfo");
    }
    /// <summary>
    /// 是否用户中心功能
    /// </summary>
    /// <returns></returns>
    public static bool hasUserCenter()
    {
        return unionSDKClass.GetStatic<bool>("hasUserCenter");
    }
    /// <summary>
    /// 是否应用论坛功能
    /// </summary>
    /// <returns></returns>
    public static bool hasAppBBS()
    {
        return unionSDKClass.GetStatic<bool>("hasAppBBS");
    }
    /// <summary>
    /// 是否切换账号功能
    /// </summary>
    /// <returns></returns>
    public static bool hasSwitchAccount()
    {
        return unionSDKClass.GetStatic<bool>("hasSwitchAccount");
    }
    /// <summary>
    /// 是否显示浮动按钮
    /// </summary>
    /// <returns></returns>
    public static bool hasShowFloatButton()
    {
        return unionSDKClass.GetStatic<bool>("hasShowFloatButton");
    }
    /// <summary>
    /// 是否关闭浮动按钮
    /// </summary>
    /// <returns></returns>
    public static bool hasCloseFloatButton()
    {
        return unionSDKClass.GetStatic<bool>("hasCloseFloatButton");
    }
    /// <summary>
    /// 是否实名注册
    /// </summary>
    /// <returns></returns>
    public static bool hasRealNameRegister()
    {
        return unionSDKClass.GetStatic<bool>("hasRealNameRegister");
    }
    /// <summary>
    /// 是否防沉迷查询
    /// </summary>
    /// <returns></returns>
    public static bool hasAntiAddiction()
    {
        return unionSDKClass.GetStatic<bool>("hasAntiAddiction");
    }
    /// <summary>
    /// 是否报告游戏角色
    /// </summary>
    /// <returns></returns>
    public static bool hasReportRoleInfo()
    {
        return unionSDKClass.GetStatic<bool>("hasReportRoleInfo");
    }
    /// <summary>
    /// 是否销毁
    /// </summary>
    /// <returns></returns>
    public static bool hasDestory()
    {
        return unionSDKClass.GetStatic<bool>("hasDestory");
    }
    /// <summary>
    /// 是否退出功能
    /// </summary>
    /// <returns></returns>
    public static bool hasExit()
    {
        return unionSDKClass.GetStatic<bool>("hasExit");
    }
}

/// <summary>
/// Unity Received Message
/// 接收UnionSDK的回调结果
/// </summary>
public class UnionSDKCallBackClz : MonoBehaviour
{
	/// <summary>
	/// Subscribers receive only the raw data string of a PAYMENT reply, not its code.
	/// </summary>
	public delegate void UnionSDKBuyResultMethods(string msg);
	/// <summary>
	/// Handlers take no arguments and are raised through ChangeCancel.
	/// </summary>
	public delegate void ChangeModeMethods();
	
	/// <summary>
	/// Raised for every PAYMENT reply that passes the generic error checks, except PAYMENT_ON_PAY,
	/// whether the payment succeeded or not.
	/// </summary>
	public static event UnionSDKBuyResultMethods UnionSDKBuyResultEvent;
	public static event ChangeModeMethods ChangeModeEvent;
	
	/// <summary>
	/// Set to true on a guest login or a full login success; nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool isLogin = false;
	
	/// <summary>
	/// Destroys the persistent managers, the sound object and the object named Black, then loads
	/// the Logo scene. This receiver survives the reload because Awake marked it DontDestroyOnLoad,
	/// so later replies still reach it.
	/// </summary>
	private void ResetGame()
	{
		Destroy (DialogManager.Instance.gameObject);
		Destroy (GameStateManager.Instance.gameObject);
		Destroy (NetworkManager.Instance.gameObject);
		Destroy (Sound.GetInstance ().gameObject);
		Destroy (GameObject.Find ("Black"));
		Application.LoadLevel ("Logo");
	}
	
	/// <summary>
	/// The listener is registered here and init is left to Start, so registration always comes
	/// first.
	/// </summary>
	private void Awake ()
	{
		// Keeps this callback receiver alive across scene loads, including the reload that
		// ResetGame performs.
		DontDestroyOnLoad (this);
		Debug.Log (".....................................UnionSDK.setUnionSDKListener begin.....................................");
		UnionSDK.setUnionSDKListener ();
		Debug.Log (".....................................UnionSDK.setUnionSDKListener end.....................................");
	}
	
	void Start ()
	{
		Debug.Log (".....................................UnionSDK.doInit begin.....................................");
		// Starts the chain of steps: an INIT reply with SUCCESS calls UnionSDKPlugin.Login.
		UnionSDK.doInit ();
		Debug.Log (".....................................UnionSDK.doInit end.....................................");
	}
	
	/// <summary>
	/// Handles every SDK reply. The JSON needs string fields type, message and data, and an integer
	/// code. Generic failure codes stop before any type branch runs. For example, a PAYMENT reply
	/// with code 100009 (CANCEL) passes the error chain, enters the payment else branch and raises
	/// UnionSDKBuyResultEvent, then reaches the final CANCEL check, which calls ChangeCancel.
	/// </summary>
	public void UnionSDKCallBack (string jsonstr)
	{
		JsonData jsonData = JsonMapper.ToObject (jsonstr);
		string type = (string)jsonData ["type"];
		int code = (int)jsonData ["code"];
		string message = (string)jsonData ["message"];
		string data = (string)jsonData ["data"];
		
		string Msg = "回调类型: " + jsonData ["type"] + "\r\n回调CODE: " + jsonData ["code"] + "\r\n回调信息: " + jsonData ["message"] + "\r\n回调数据: " + jsonData ["data"] + "\r\n";
		Debug.Log ("UnionSDK_CallBack - UnionSDKCallBack message: type=" + type + "  code=" + code);
		
		// data is parsed before any code is checked, so even error replies need a data field that
		// parses as JSON.
		JsonData jd = JsonMapper.ToObject (data);
		//错误码
		if (code == UnionSDKStatusCode.NO_INIT) {
			Debug.Log ("UnionSDK未初始化, 建议退出游戏, 进行重新初始化");
		} else if (code == UnionSDKStatusCode.NONSUPPORT) {
			Debug.Log ("功能不支持");
		} else if (code == UnionSDKStatusCode.SYSTEM_ERROR
				|| code == UnionSDKStatusCode.PARAMS_ERROR
				|| code == UnionSDKStatusCode.CHANNEL_ERROR) {
			Debug.Log ("功能错误, 建议返回游戏, 记录错误");
		} else if (code == UnionSDKStatusCode.NETWORK_ERROR) {
			Debug.Log ("网络连接错误, 建议提示用户检查网络, 或稍后重试");
		} else if (code == UnionSDKStatusCode.FAIL) {
			ChangeCancel ();
			Debug.Log ("功能执行失败, 建议返回当前游戏页面, 记录错误, 并联系UnionSDK技术");
		} else
		//初始化回调
		if (type == UnionSDKConstants.INIT) {
			if (code == UnionSDKStatusCode.SUCCESS) {
				// Only INIT success moves on to login; other INIT codes do nothing here.
				UnionSDKPlugin.Login ();
			}
		}
		//登录回调
		else if (type == UnionSDKConstants.LOGIN) {
			// Built before the code is checked, so every LOGIN reply, even one in progress or
			// cancelled, must carry channelId, uid and token in data. The uid and token are
			// percent-escaped, so a uid of a b becomes a%20b.
			string url = ZalrarelCore.GetUrlDomainName (ZalrarelCore.PaymentQuery) + "/plloginnotify?plchid=" + (int)jd ["channelId"] + "&pfuid=" + Uri.EscapeDataString ((string)jd ["uid"]) + "&token=" + Uri.EscapeDataString ((string)jd ["token"]);
	
			// Guest and normal success take the same steps and differ only in whether the notify
			// request or the float button comes first.
			if (code == UnionSDKStatusCode.LOGIN_GUEST_SUCCESS) {
				isLogin = true;
				Debug.Log ("游客登录成功, 建议进行账号登录或注册");
				// SetUid also starts the anti-addiction query, whose answer arrives later as an
				// ANTI_ADDICTION reply.
				SetUid ((string)jd ["uid"], (int)jd ["channelId"]);
				// The login server is notified in a coroutine, and its response is only logged.
				StartCoroutine (SetList (url));
				UnionSDK.doShowFloatButton (UnionSDKConstants.LEFT_TOP);
			} else if (code == UnionSDKStatusCode.LOGIN_ON_LOGIN) {
				Debug.Log ("登录进行中");
			} else if (code == UnionSDKStatusCode.SUCCESS) {
				isLogin = true;
				Debug.Log ("用户登录成功");
				SetUid ((string)jd ["uid"], (int)jd ["channelId"]);
				UnionSDK.doShowFloatButton (UnionSDKConstants.LEFT_TOP);
				StartCoroutine (SetList (url));
			} else if (code == UnionSDKStatusCode.CANCEL) {
				Debug.Log ("登录取消，建议退出游戏");
				// The early return skips the final CANCEL check, so a cancelled login does not
				// call ChangeCancel.
				return;
			}
		}
		//切换账号
		else if (type == UnionSDKConstants.SWITCH_ACCOUNT) {
			// Each of the three handled switch codes resets the game to the Logo scene; any other
			// code falls through to the final CANCEL check.
			if (code == UnionSDKStatusCode.SWITCH_ACCOUNT_SUCCESS_TO_LOGIN) {
				Debug.Log ("切换账号功能调用成功, 请自行退出到渠道登录页");
				ResetGame ();
			} else if (code == UnionSDKStatusCode.SWITCH_ACCOUNT_SUCCESS_AND_LOGIN) {
				Debug.Log ("切换账号功能调用成功, 并由渠道自行转入到登陆页, 在登录之前无需切换到游戏角色选择页");
				ResetGame ();
			} else if (code == UnionSDKStatusCode.SUCCESS) {
				//如果渠道返回的是切换成功
				Debug.Log ("直接跳入角色选择页");
				ResetGame ();
			}
		}
		//支付回调
		else if (type == UnionSDKConstants.PAYMENT) {
			// PAYMENT_ON_PAY only logs and raises no event.
			if (code == UnionSDKStatusCode.PAYMENT_ON_PAY) {
				Debug.Log ("支付进行中, 建议提示用户查看消息, 并返回游戏页面");
			} else if (code == UnionSDKStatusCode.SUCCESS) {
				// Only channel id 1006 has the float button shown again after a successful
				// payment.
				if ((int)jd ["channelId"] == 1006)
					UnionSDK.doShowFloatButton (UnionSDKConstants.LEFT_TOP);
				Debug.Log ("成功参宿回调模型");
					UnionSDKBuyResultEvent (data);
			} else {
				// Every other code, including CANCEL and NO_LOGIN, also raises the event with the
				// same raw data. Since the code is not passed along, subscribers can only tell
				// success from failure by reading data.
				UnionSDKBuyResultEvent (data);
				Debug.Log ("支付失败");
			}
		}
		//退出游戏
		else if (type == UnionSDKConstants.EXIT) {
			// Backing out of the exit, whether straight back or into the channel forum, calls
			// ChangeCancel; only SUCCESS quits the application.
			if (code == UnionSDKStatusCode.EXIT_BACK) {
				Debug.Log ("取消退出并返回, 建议直接返回游戏页面");
				ChangeCancel ();
			} else if (code == UnionSDKStatusCode.EXIT_TO_BBS) {
				Debug.Log ("取消退出并进入渠道论坛, 建议不做处理");
				ChangeCancel ();
			} else if (code == UnionSDKStatusCode.SUCCESS) {
				Application.Quit ();
				Debug.Log ("UnionSDKStatusCode.SUCCESS......");
			}
		}
		//实名制防沉迷
		else if (type == UnionSDKConstants.ANTI_ADDICTION) {
			// With no real-name data on record, real-name registration starts at once; underage
			// and adult users get a dialog instead.
			if (code == UnionSDKStatusCode.ANTI_ADDICTION_NO_DATA) {
				Debug.Log ("暂无此用户实名数据, 建议调用实名注册");
				UnionSDK.doRealNameRegister ();
			} else if (code == UnionSDKStatusCode.ANTI_ADDICTION_UNDERAGE) {
				Debug.Log ("此用户为未成年, 建议游戏根据自己业务规则采取防沉迷策略!");
				// Passing true makes the dialog's callback call GameStateManager.ExitGame(true),
				// so an underage user leaves the game after confirming; adults only see the
				// notice.
				ShowDlg ("请不要长时间的沉迷游戏 合理利用课余时间", true);
			} else if (code == UnionSDKStatusCode.ANTI_ADDICTION_ADULT) {
				Debug.Log ("此用户已成年, 建议适当提醒用户");
				ShowDlg ("适度游戏益脑 沉迷游戏伤身 合理安排时间 享受健康生活!", false);
			} else if (code == UnionSDKStatusCode.SUCCESS) {
				Debug.Log ("UnionSDKStatusCode.SUCCESS...");
			}
		}
		//操作取消
		if (code == UnionSDKStatusCode.CANCEL) {
			Debug.Log ("操作取消, 建议返回当前游戏页面, 不做任何处理");
			ChangeCancel ();
		}
	}
	
	/// <summary>
	/// Raises ChangeModeEvent only when it has subscribers; with none, the call does nothing.
	/// </summary>
	private void ChangeCancel ()
	{
		if (ChangeModeEvent != null) {
			Debug.Log ("========ChangeModeEvent begin========");
			ChangeModeEvent ();
			Debug.Log ("========ChangeModeEvent end========");
		}
	}
	
	/// <summary>
	/// Shows a confirm dialog with a single OK button. When children is true, the dialog's callback
	/// exits the game whatever result it reports.
	/// </summary>
	private void ShowDlg (string msg, bool children)
	{
		SystemDialog dlg = DialogManager.Instance.CallAppliDialog (msg, SystemDialog.AppearanceType.Confirm,
	             SystemDialog.ButtonType.Ok, delegate(Dialog dr, int result) {
			if (children) {
				GameStateManager.ExitGame (true);
			}
		});
		dlg.SetButtonLabel (SystemDialog.Result.Ok, "确定");
	}
	
	/// <summary>
	/// Stores the logged-in identity where the rest of the game reads it: the network manager,
	/// Android_Core and ZalrarelCore. The anti-addiction query is started first.
	/// </summary>
	void SetUid (string Uid, int channelId)
	{
		Debug.Log (".....................................Uid=" + Uid + "  channelId=" + channelId + ".....................................");
		Debug.Log(".....................................加载防沉迷 begin.......................................................");
		UnionSDK.doAntiAddiction();
		Debug.Log(".....................................加载防沉迷 end.......................................................");
		LogoScene.bLogined = true;
		NetworkManager.Instance.Uiid = Uid;
		Android_Core.uuid = Uid;
		// The token is cleared here, not copied from the login data; only the uid is kept on
		// Android_Core.
		Android_Core.token = string.Empty;
		// isChannelSDK is assigned the integer channel id from the login data.
		ZalrarelCore.isChannelSDK = channelId;
	}
	
	/// <summary>
	/// Coroutine that sends the login notify request and logs the response, returning nothing to
	/// callers. An HTTP error is only logged. If the try block throws, the coroutine starts a new
	/// copy of itself with the same URL.
	/// </summary>
	System.Collections.IEnumerator SetList (string url)
	{
		// Logs only the part of the URL before &token=, so ...?plchid=3&pfuid=u1&token=t is logged
		// as ...?plchid=3&pfuid=u1 and the token stays out of the log.
		Debug.Log (".....................................发送登录服务器验证信息：" + url.Split (new string[] { "&token=" }, StringSplitOptions.None) [0] + ".....................................");
		WWW www = new WWW (url);
		// Yielding a WWW resumes the coroutine once the request finishes, whether it succeeded or
		// failed.
		yield return www;
		if (www.isDone) {
			try {
				if (!string.IsNullOrEmpty (www.error)) {
					Debug.Log (www.error);
				}
				if (!string.IsNullOrEmpty (www.text)) {
					// The response body is URL-unescaped before it is logged.
					string results = WWW.UnEscapeURL (www.text);
					Debug.Log (".....................................登录服务器验证结果：" + results + ".....................................");
				}
			} catch (Exception ex) {
				StartCoroutine (SetList (url));
			}
		}
	}
}

/// <summary>
/// Strings that cross the bridge: float button positions for doShowFloatButton, and the reply type
/// names that UnionSDKCallBack compares with the type field.
/// </summary>
public class UnionSDKConstants
{
	//位置信息
	public const string LEFT_TOP = "leftTop"; //左上
	public const string RIGHT_TOP = "rightTop"; //右上
	public const string LEFT_MIDDLE = "leftMiddle"; //左中
	public const string RIGHT_MIDDLE = "rightMiddle"; //右中
	public const string LEFT_BOTTOM = "leftBottom"; //左下
	public const string RIGHT_BOTTOM = "rightBottom"; //右下
	
	//-------接口--------
	public const string INIT = "INIT";	//初始化
	/// <summary>
	/// UnionSDKCallBack has branches only for INIT, LOGIN, SWITCH_ACCOUNT, PAYMENT, EXIT and
	/// ANTI_ADDICTION; replies of other types get only the generic code checks.
	/// </summary>
	public const string LOGIN = "LOGIN";	//登录
	public const string PAUSE = "PAUSE";//暂停
	public const string RESUME = "RESUME";//继续
	public const string LOGOUT = "LOGOUT";	//登出
	public const string REGISTER = "REGISTER";//注册
	public const string PAYMENT = "PAYMENT";	//支付
	public const string SHOW_FLOAT_BUTTON = "SHOW_FLOAT_BUTTON"; //显示悬浮按钮
	public const string CLOSE_FLOAT_BUTTON = "CLOSE_FLOAT_BUTTON"; //关闭悬浮按钮
	public const string SHOW_USER_CENTER = "SHOW_USER_CENTER"; //显示用户中心
	public const string SHOW_APP_BBS = "SHOW_APP_BBS"; //显示应用论坛
	public const string SWITCH_ACCOUNT = "SWITCH_ACCOUNT";	//切换账号
	public const string REAL_NAME_REGISTER = "REAL_NAME_REGISTER";	//实名注册
	public const string ANTI_ADDICTION = "ANTI_ADDICTION";	//防沉迷
	public const string REPORT_ROLE_INFO = "REPORT_ROLE_INFO"; //角色信息
	public const string DESTORY = "DESTORY";	//销毁
	public const string EXIT = "EXIT";	//退出
	
	
}

/// <summary>
/// 状态码
/// </summary>
public class UnionSDKStatusCode {
    /// <summary>
    /// The 1000xx codes are generic and can arrive with any reply type; UnionSDKCallBack checks
    /// seven of them before it looks at the type.
    /// </summary>
    public  const int SUCCESS = 100000;         // 成功
    public const int NONSUPPORT = 100001;       // 功能不支持
    public const  int SYSTEM_ERROR = 100002;    // 系统错误
    public const int PARAMS_ERROR = 100003;     // 参数不合法
    public const  int CHANNEL_ERROR = 100004;   // 渠道错误
    public  const int NETWORK_ERROR = 100005;   // 网络连接失败
    public const  int FAIL = 100006;            // 功能执行失败
    public  const int NO_INIT = 100007;         // 没有初始化
    /// <summary>
    /// NO_LOGIN is not among the generic error checks, so a reply with this code goes on to the
    /// type branches.
    /// </summary>
    public  const int NO_LOGIN = 100008;        // 没有登录
    public  const int CANCEL = 100009;          // 操作取消
    
    /// <summary>
    /// Feature-specific codes are grouped by their first three digits: 201 login, 202 payment, 208
    /// exit, 212 switch account and 217 anti-addiction.
    /// </summary>
    public  const int LOGIN_GUEST_SUCCESS = 201001;       // 游客登录成功
    public  const int LOGIN_ON_LOGIN = 201002;           // 登录进行中
    
    public  const int PAYMENT_ON_PAY = 202001;           // 支付进行中
    
    
    public  const int EXIT_BACK = 208001;               // 退出取消
    public  const int EXIT_TO_BBS = 208002;              // 退出取消
   
    /// <summary>
    /// Both switch codes, like SUCCESS, make the handler reset the game.
    /// </summary>
    public const int SWITCH_ACCOUNT_SUCCESS_TO_LOGIN = 212001;    // 切换账号,返回已退出
    public  const int SWITCH_ACCOUNT_SUCCESS_AND_LOGIN = 212002;  // 切换账号,并已登录
    
    public  const int ANTI_ADDICTION_NO_DATA = 217001;           // 无此用户实名数据
    public  const int ANTI_ADDICTION_UNDERAGE = 217002;          // 未成年
    public  const int ANTI_ADDICTION_ADULT = 217003;            // 已成年
}
