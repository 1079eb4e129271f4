/*
 * Defines a serializable league row. It holds the match point cost, promotion score, match count,
 * supporter, game point and experience rewards for a win, loss, draw or finish, and an award_id.
 * Its manager only passes its arguments to the base constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class LeagueData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int match_point_cost;
	public readonly int promotion_score;
	public readonly int image_id;
	public readonly int user_match_cnt;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int award_id;

	private LeagueData()
	{
	}

    protected LeagueData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class LeagueDataManager : DataBase.ManagerBase<LeagueDataManager, LeagueData>
{
	
	public LeagueDataManager() : base("leagues", 1)
	{
	}
}
