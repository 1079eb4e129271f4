using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "night_cup_schedules" table: a step of a night cup (cup_number), its period, match
/// cost and rewards, and the schedule that follows it.
/// </summary>
[Serializable]
public class NightCupScheduleData : ScheduleDataBasis
{
	public readonly int id;
	public readonly int cup_number;
	public readonly int phase_number;
	public readonly string name;
	public readonly string phase_name;
	public readonly string award_name;
	public readonly int next_night_cup_schedule_id;
	public readonly int max_games;
	public readonly int max_legend;
	public readonly int match_point_cost;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;

	private NightCupScheduleData(){}

	protected NightCupScheduleData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// The first and the last step of a night cup.
	/// </summary>
	public enum STEP
	{
		START = 1,
		END = 4,
	}

	/// <summary>
	/// The cup name, followed by the phase name when withPhase.
	/// </summary>
	public string GetCupName(bool withPhase = false)
	{
		if (withPhase && !string.IsNullOrEmpty(phase_name)) {
			return name + " " + phase_name;
		}
		return name;
	}

	/// <summary>
	/// The name of the cup's award, after the cup name when withCupName.
	/// </summary>
	public string GetAwardName(bool withCupName = false)
	{
		if (withCupName) {
			return GetCupName(false) + " " + award_name;
		}
		return award_name;
	}
}
