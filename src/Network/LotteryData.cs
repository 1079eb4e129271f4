/// <summary>
/// The lottery board (get_lottery_award): 18 cells and the seconds left until it refreshes. A cell
/// with item_type "0" is an item, any other a footballer.
/// </summary>
[JsonSerializable]
public class LotteryAward
{
	public string leave_time;
	public System.Collections.Generic.List<VipItem> item;
}

/// <summary>
/// The user's lottery counters and costs (get_user_lottery_info), all as numeric text.
/// </summary>
[JsonSerializable]
public class LotteryNumInfo
{
	public string refresh_num_free;
	public string limit_refresh_num_free;
	public string refresh_num_free_vip;
	public string limit_refresh_num_free_vip;
	public string refresh_num_fee;
	public string limit_refresh_num_fee;
	public string refresh_need;
	public string lottery_num_free;
	public string limit_lottery_num_free;
	public string lottery_num_fee;
	public string limit_lottery_num_fee;
	public string lottery_need;
}
