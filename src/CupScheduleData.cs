using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "cup_schedules" table: one phase (phase_number, CupPhase 1 hometown to 4 final) of a
/// cup (cup_number), its period, entry rules (registration, levels, friends, deck limits), how
/// many ranks go on to the next phase, and the cost and rewards of a match.
/// </summary>
[Serializable]
public class CupScheduleData : ScheduleDataBasis
{
	public readonly int id;
	public readonly int cup_number;
	public readonly int disp_cup_number;
	public readonly int phase_number;
	public readonly int japan_cup_flag;
	public readonly string name;
	public readonly string phase_name;
	public readonly string award_name;
	public readonly int registration;
	public readonly int next_phase_ranking;
	public readonly int min_level;
	public readonly int max_level;
	public readonly int max_friends;
	public readonly int max_games;
	public readonly int max_reserves;
	public readonly int deck_cost;
	public readonly int max_rarities;
	public readonly int min_barcode;
	public readonly int nationality;
	public readonly int nationality_foreigner;
	public readonly int max_legend;
	public readonly int award_footballer1;
	public readonly int award_footballer2;
	public readonly int rare7_legend_num;
	public readonly int rare6_legend_num;
	public readonly int rare5_legend_num;
	public readonly int match_point_cost;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;

	private CupScheduleData(){}

	protected CupScheduleData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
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
