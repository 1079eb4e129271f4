using UnityEngine;

/// <summary>
/// 游戏配置
/// </summary>
public static class UCConfig 
{
	/// <summary>
	/// 公司id cp id (需要游戏上线前让UC平台提供)
	/// </summary>
	public static int cpid = 45157;

	/// <summary>
	/// 游戏id 需要游戏上线前让UC平台提供
	/// </summary>
	public static int gameid = 548766;

	/// <summary>
	/// 大区id
	/// </summary>
	public static int serverid;

	/// <summary>
	/// 区服名字
	/// </summary>
	public static string servername = "test1";

	/// <summary>
	/// 调试模式
	/// </summary>
	public static bool debugMode = true;

	/// <summary>
	/// 参考定义 JUtilConstants.DEBUG_LEVEL_VERBOSE   2
	/// </summary>
	public static int logLevel = 2;

	/// <summary>
	/// 屏幕方向
	/// </summary>
	public static int orientation = 1; //游戏横竖屏,1横屏，0竖屏

	/// <summary>
	/// SDK 是否显示登录界面
	/// </summary>
	public static int loginUISwitch = 1;

	/// <summary>
	/// SDK 是否已经初始化完毕
	/// </summary>
	public static bool inited;

	/// <summary>
	/// 重复初始化的次数
	/// </summary>
	public static int initRetryTimes;

	/// <summary>
	/// SDK 是否已经登录
	/// </summary>
	public static bool logined;

	/// <summary>
	/// 支付是否成功
	/// </summary>
	public static bool bPaySucceed;

	/// <summary>
	/// 支付历史记录开关
	/// </summary>
	public static bool enablePayHistory;

	/// <summary>
	/// 切换账户符号
	/// </summary>
	public static bool enableLogout;
}
