// Stand-in for the UnionSDK channel bridge (Java class com.unionsdk.u3d.bridge.UnionSDKBridge, its
// unionSDK object and its PayInfo/RoleInfo/UserInfo): a sign-in and billing stand-in, not the SDK.
//
// SETTING  SDK_CHANNEL = the channel id the device reports in the LOGIN answer (an integer; it becomes
//          ZalrarelCore.isChannelSDK, so the matching channel wrapper keeps itself). Default 8008
//          (CHANNEL_8008_UNION: the UnionSDK path as LogoScene starts it). E.g. 11 = 360 (ASUnity),
//          6 = UC (UCUnity), 2 = PP, 3 = TB, 4 = ZSY, 21 = Oppo, 15 = Xiaomi.
//
// Answers go to UnionSDKCallBackClz.UnionSDKCallBack on the GameObject "UnionSDKCallBackClz", on the
// next frame, as {"type","code","message","data"} with data itself a JSON object string:
//   doInit   → INIT 100000.      doLogin → LOGIN 100000, data {channelId, uid, token}; uid is the
//   device's account (made once, kept in <run>/persistent/sdk_user_id.txt).
//   doPayment → PAYMENT 100006 (FAIL: unpaid) unless a test called BillingStandIn.MakeNextPaymentPaid(),
//   then PAYMENT 100000 with data {channelId, orderId, amount}.
//   doExit → EXIT 100000 (the player confirms in the channel's dialog). doAntiAddiction → 100000.
//   doLogout/doSwitchAccount/doRealNameRegister → 100000. doRegister/doShowUserCenter/doShowAppBBS →
//   100001 (NONSUPPORT). Float button, pause/resume, role info and destroy answer nothing.
using UnityEngine;

namespace AndroidStandIn
{
    [JavaClass("com.unionsdk.u3d.bridge.UnionSDKBridge")]
    public class UnionSDKBridge
    {
        const string CALLBACK_OBJECT = "UnionSDKCallBackClz";
        const string CALLBACK_METHOD = "UnionSDKCallBack";
        const int SUCCESS = 100000, NONSUPPORT = 100001, FAIL = 100006, NO_INIT = 100007, NO_LOGIN = 100008;

        public static readonly UnionSDKBridge unionSDK = new UnionSDKBridge();
        public static bool isInit, isLogin;
        public static int currentChannelId { get { return Device.ChannelId(); } }
        public static bool hasInit = true, hasLogin = true, hasPayment = true, hasPause = true, hasResume = true,
            hasLogout = true, hasRegister = false, hasCharge = false, hasChangeUserInfo = false, hasUserCenter = false,
            hasAppBBS = false, hasSwitchAccount = true, hasShowFloatButton = true, hasCloseFloatButton = true,
            hasRealNameRegister = true, hasAntiAddiction = true, hasReportRoleInfo = true, hasDestory = true, hasExit = true;

        static bool s_listening;
        static object s_activity;

        /// <summary>The last role the game reported (doReportRoleInfo).</summary>
        public static RoleInfo reportedRole;

        public static void setUnionSDKListener() { s_listening = true; }
        public static void setCurrentActivity(object activity) { s_activity = activity; }

        static void Answer(string type, int code, string message, string data)
        {
            if (!s_listening) { Debug.LogWarning("UnionSDK stand-in: no listener for " + type); return; }
            Device.ToUnity(CALLBACK_OBJECT, CALLBACK_METHOD, Device.Json("type", type, "code", code, "message", message, "data", data ?? "{}"));
        }

        public void doInit(object activity) { isInit = true; Answer("INIT", SUCCESS, "init success", null); }

        public void doLogin(object activity)
        {
            if (!isInit) { Answer("LOGIN", NO_INIT, "not initialised", null); return; }
            isLogin = true;
            Answer("LOGIN", SUCCESS, "login success", Device.Json("channelId", Device.ChannelId(), "uid", Device.UserId(),
                "token", System.Guid.NewGuid().ToString("N")));
        }

        public void doPayment(object activity, PayInfo payInfo)
        {
            if (!isLogin) { Answer("PAYMENT", NO_LOGIN, "not logged in", null); return; }
            bool paid = BillingStandIn.TakePaid();
            Answer("PAYMENT", paid ? SUCCESS : FAIL, paid ? "paid" : "payment failed", Device.Json("channelId", Device.ChannelId(),
                "orderId", payInfo == null ? "" : payInfo.backInfo, "amount", payInfo == null ? 0 : payInfo.itemPrice));
        }

        public void doExit(object activity) { Answer("EXIT", SUCCESS, "exit", null); }
        public void doLogout(object activity) { isLogin = false; Answer("LOGOUT", SUCCESS, "logout", null); }
        public void doSwitchAccount(object activity) { Answer("SWITCH_ACCOUNT", SUCCESS, "switch account", null); }
        public void doAntiAddiction(object activity) { Answer("ANTI_ADDICTION", SUCCESS, "anti addiction", null); }
        public void doRealNameRegister(object activity) { Answer("REAL_NAME_REGISTER", SUCCESS, "real name", null); }
        public void doRegister(object activity) { Answer("REGISTER", NONSUPPORT, "not supported", null); }
        public void doShowUserCenter(object activity) { Answer("SHOW_USER_CENTER", NONSUPPORT, "not supported", null); }
        public void doShowAppBBS(object activity) { Answer("SHOW_APP_BBS", NONSUPPORT, "not supported", null); }
        public void doShowFloatButton(object activity, string site) { }
        public void doCloseFloatButton(object activity) { }
        public void doPause(object activity) { }
        public void doResume(object activity) { }
        public void doDestory(object activity) { }
        public void doReportRoleInfo(object activity, RoleInfo roleInfo) { reportedRole = roleInfo; }
    }

    [JavaClass("com.unionsdk.u3d.bridge.PayInfo")]
    public class PayInfo
    {
        public string itemId, itemName, itemType, itemDescription, backInfo;
        public int itemCount, itemPrice, itemOrginalPrice;
        public UserInfo channelUserInfo;
        public void setItemId(string v) { itemId = v; }
        public void setItemName(string v) { itemName = v; }
        public void setItemCount(int v) { itemCount = v; }
        public void setItemPrice(int v) { itemPrice = v; }
        public void setItemOrginalPrice(int v) { itemOrginalPrice = v; }
        public void setItemType(string v) { itemType = v; }
        public void setItemDescription(string v) { itemDescription = v; }
        public void setBackInfo(string v) { backInfo = v; }
        public void setChannelUserInfo(UserInfo v) { channelUserInfo = v; }
    }

    [JavaClass("com.unionsdk.u3d.bridge.RoleInfo")]
    public class RoleInfo
    {
        public string roleId, roleName, zoneId, zoneName, level;
        public void setRoleId(string v) { roleId = v; }
        public void setRoleName(string v) { roleName = v; }
        public void setZoneId(string v) { zoneId = v; }
        public void setZoneName(string v) { zoneName = v; }
        public void setLevel(string v) { level = v; }
    }

    [JavaClass("com.unionsdk.u3d.bridge.UserInfo")]
    public class UserInfo
    {
        public RoleInfo gameRoleInfo;
        public void setGameRoleInfo(RoleInfo v) { gameRoleInfo = v; }
    }
}
