using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "friend_matches" table: a friend match kind, its match point cost and rewards.
/// </summary>
[Serializable]
public class FriendMatchData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly string image_id;
	public readonly int match_point_cost;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;

	private FriendMatchData(){}

	protected FriendMatchData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
