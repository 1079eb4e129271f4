/// <summary>
/// One gift of a holiday (get_holiday_award / save_holiday_award). item_type "0" is an item,
/// any other a footballer; the numbers come as text.
/// </summary>
[JsonSerializable]
public class HolidayAward
{
	public string item_id;
	public string item_type;
	public string holiday_award_cnt;
}

/// <summary>
/// Filters of the friend list request (get_friendships filter_type).
/// </summary>
public class MyFriendListRequestObject
{
	public enum REQUEST_TYPE
	{
		ALL = 0,
		INITIAL = 1,	// filter_value is the first letter of the club name
	}
}

/// <summary>
/// Categories sent as to_id of save_access_history (1 is the shop).
/// </summary>
public class AccessHintConstant
{
	public const int CATEGORY_ID_ACCESS_HELP = 2;
}

/// <summary>
/// Help pages sent as scene_id of save_access_history under CATEGORY_ID_ACCESS_HELP.
/// </summary>
public class AccessHintHelpConstant
{
	public const int HELP_ID_HINT_MATCH_POINT = 1;
}

/// <summary>
/// Shop screens sent as scene_id of save_access_history under category 1 (the shop).
/// </summary>
public class AccessHistoryCategory
{
	public enum SHOP_ACCESS_CATEGORY
	{
		HEAL_ITEM_WINDOW = 1,
	}
}

namespace Network
{
	/// <summary>
	/// One nickname of the user (get_user_nicknames "nicknames").
	/// </summary>
	[JsonSerializable]
	public class CNickNameData
	{
		public int id;
		public string nickname;
	}
}
