/*
 * Defines legend circle rows with a schedule id, costs, win, loss, draw and finish rewards, and
 * three skill ids with ratios. The manager has two lookups that return the first match in AllData.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class LegendCirclesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int legend_schedule_id;
	public readonly string description;
	public readonly int circle_number;
	public readonly int adjustment_value;
	public readonly int legend_point_cost;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int skill_id1;
	public readonly int skill_id2;
	public readonly int skill_id3;
	public readonly int skill_id1_ratio;
	public readonly int skill_id2_ratio;
	public readonly int skill_id3_ratio;

	private LegendCirclesData()
	{
	}

    protected LegendCirclesData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class LegendCirclesDataManager : DataBase.ManagerBase<LegendCirclesDataManager, LegendCirclesData>
{	
	public LegendCirclesDataManager() : base("legend_circles", 1)
	{
	}

	/// <summary>
	/// Returns the first row with this id, or null when none matches.
	/// </summary>
	public static LegendCirclesData GetData(int _id)
	{
		foreach (var data in AllData)
		{
			if (data.id == _id)
			{
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// Maps a legend_schedule_id to the id of the first circle row for it, and returns 0 when none
	/// matches. So a caller cannot tell a missing schedule from a circle whose id is 0.
	/// </summary>
	public static int GetCircleId(int _id)
	{
		foreach (var data in AllData)
		{
			if (data.legend_schedule_id == _id)
			{
				return data.id;
			}
		}
		return 0;
	}
}
