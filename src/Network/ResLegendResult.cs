namespace Network
{
	/// <summary>
	/// One circle of a legend schedule as the server sends it (get_legend_info). Every key must be
	/// present; only item_id may be null.
	/// </summary>
	[JsonSerializable]
	public class ResLegendCircleResult
	{
		public int? legend_circle_id;
		public int? circle_number;
		public int? legend_level;
		public int? item_id;
		public int? entry_viewed;
		public int? result_viewed;
		public int? slot_flg;
		public int? goal_diff;
		public int? win;
		public int? lose;
		public int? draw;
	}

	/// <summary>
	/// One mission (stage) of a legend circle as the server sends it (get_legend_info).
	/// </summary>
	[JsonSerializable]
	public class ResLegendMissionResult
	{
		public int? legend_circle_id;
		public int? legend_mission_id;
		public int? circle_number;
		public int? mission_number;
		public int? challenge_cnt;
		public int? success_cnt;
	}
}
