/*
 * Holds one player's cup results split into four phases, each field kept as an array indexed by
 * PHASE_INDEX with NUM as its length. Convert maps the server's flat phase_1 to phase_4 fields
 * onto indexes 0 to 3, turning absent values into 0 or false. When the response is null, Convert
 * clears the object instead. GetGroupNumber reads the group for a 1-based phase, but only when the
 * stored cup number matches.
 */
using System;
using Network;


/// <summary>カップ戦成績情報</summary>
/// <remarks>カップ戦開催中は進行中のものが、スケジュール終了直後は終了時点のものが格納される</remarks>
public class CupResultInfo {
	public int cup_number;

	public int user_id;
	public int region_id;
	public int block_id;
	public int area_id;
	public int hometown_id;

	/// <summary>
	/// Each per-phase array has PHASE_INDEX.NUM (4) slots, one per phase from hometown to final.
	/// </summary>
	public int[] level = new int[(int)PHASE_INDEX.NUM];
	public int[] group_number = new int[(int)PHASE_INDEX.NUM];
	public int[] win_point = new int[(int)PHASE_INDEX.NUM];
	public int[] ranking = new int[(int)PHASE_INDEX.NUM];
	/// <summary>ステージクリアしているかどうか</summary>
	public PASSED[] passed = new PASSED[(int)PHASE_INDEX.NUM];
	public int[] win_cnt = new int[(int)PHASE_INDEX.NUM];
	public int[] lose_cnt = new int[(int)PHASE_INDEX.NUM];
	public int[] draw_cnt = new int[(int)PHASE_INDEX.NUM];
	public bool[] result_viewed = new bool[(int)PHASE_INDEX.NUM];
	public int[] score_diff = new int[(int)PHASE_INDEX.NUM];

	public enum PASSED {
		LOSE			= 1,
		WIN				= 2,
		WIN_BY_DEFAULT	= 3,
	}
	public enum PHASE_INDEX {
		INDEX_HOMETOWN	= 0,
		INDEX_AREA		= 1,
		INDEX_BLOCK		= 2,
		INDEX_FINAL		= 3,
		NUM				= 4,
	}

	/// <summary>初期化</summary>
	public CupResultInfo() {
		// Field initializers create the arrays before this body runs, so Clear can write into
		// them.
		Clear();
	}

	/// <summary>クリア</summary>
	public void Clear() {
		cup_number = 0;

		user_id = 0;
		region_id = 0;
		area_id = 0;
		hometown_id = 0;

		for(int i = 0; i < (int)PHASE_INDEX.NUM; ++i) {
			level[i] = 0;
			group_number[i] = 0;
			win_point[i] = 0;
			ranking[i] = 0;
			// Cleared phases read as LOSE, not as 0.
			passed[i] = PASSED.LOSE;
			win_cnt[i] = 0;
			lose_cnt[i] = 0;
			draw_cnt[i] = 0;
			result_viewed [i] = false;
		}
	}

	/// <summary>通信データを変換</summary>
	public bool Convert(ResCupResultInfo _info) {
		if(_info == null) {
			// A null response resets the object and returns false, so callers can tell that no
			// data arrived.
			Clear();
			return false;
		}

		cup_number = ConvertInt(_info.cup_number);

		user_id = ConvertInt(_info.user_id);
		region_id = ConvertInt(_info.region_id);
		block_id = ConvertInt(_info.block_id);
		area_id = ConvertInt(_info.area_id);
		hometown_id = ConvertInt(_info.hometown_id);

		// The phase_1 fields fill index 0 (INDEX_HOMETOWN), and so on up to phase_4 at index 3
		// (INDEX_FINAL).
		level[0] = ConvertInt(_info.phase_1_level);
		group_number[0] = ConvertInt(_info.phase_1_group);
		win_point[0] = ConvertInt(_info.phase_1_point);
		ranking[0] = ConvertInt(_info.phase_1_ranking);
		// A missing passed value converts to (PASSED)0, which is none of LOSE, WIN or
		// WIN_BY_DEFAULT.
		passed[0] = (PASSED)ConvertInt(_info.phase_1_passed);
		win_cnt[0] = ConvertInt(_info.phase_1_win);
		lose_cnt[0] = ConvertInt(_info.phase_1_lose);
		draw_cnt[0] = ConvertInt(_info.phase_1_draw);
		result_viewed[0] = ConvertBool(_info.phase_1_result_viewed);
		score_diff[0] = ConvertInt(_info.phase_1_goal_diff);

		level[1] = ConvertInt(_info.phase_2_level);
		group_number[1] = ConvertInt(_info.phase_2_group);
		win_point[1] = ConvertInt(_info.phase_2_point);
		ranking[1] = ConvertInt(_info.phase_2_ranking);
		passed[1] = (PASSED)ConvertInt(_info.phase_2_passed);
		win_cnt[1] = ConvertInt(_info.phase_2_win);
		lose_cnt[1] = ConvertInt(_info.phase_2_lose);
		draw_cnt[1] = ConvertInt(_info.phase_2_draw);
		result_viewed[1] = ConvertBool(_info.phase_2_result_viewed);
		score_diff[1] = ConvertInt(_info.phase_2_goal_diff);

		level[2] = ConvertInt(_info.phase_3_level);
		group_number[2] = ConvertInt(_info.phase_3_group);
		win_point[2] = ConvertInt(_info.phase_3_point);
		ranking[2] = ConvertInt(_info.phase_3_ranking);
		passed[2] = (PASSED)ConvertInt(_info.phase_3_passed);
		win_cnt[2] = ConvertInt(_info.phase_3_win);
		lose_cnt[2] = ConvertInt(_info.phase_3_lose);
		draw_cnt[2] = ConvertInt(_info.phase_3_draw);
		result_viewed[2] = ConvertBool(_info.phase_3_result_viewed);
		score_diff[2] = ConvertInt(_info.phase_3_goal_diff);

		level[3] = ConvertInt(_info.phase_4_level);
		group_number[3] = ConvertInt(_info.phase_4_group);
		win_point[3] = ConvertInt(_info.phase_4_point);
		ranking[3] = ConvertInt(_info.phase_4_ranking);
		passed[3] = (PASSED)ConvertInt(_info.phase_4_passed);
		win_cnt[3] = ConvertInt(_info.phase_4_win);
		lose_cnt[3] = ConvertInt(_info.phase_4_lose);
		draw_cnt[3] = ConvertInt(_info.phase_4_draw);
		result_viewed[3] = ConvertBool(_info.phase_4_result_viewed);
		score_diff[3] = ConvertInt(_info.phase_4_goal_diff);

		return true;
	}

	/// <summary>グループ番号取得</summary>
	/// <param name="_cup_number">カップ戦番号</param>
	/// <param name="_phase_number">フェーズ番号 [1, 4]</param>
	public int GetGroupNumber(int _cup_number, int _phase_number) {
		// Results from another cup yield 0, the same value returned for a bad phase number.
		if(cup_number != _cup_number) { return 0; }
		if(_phase_number < 1 || _phase_number > (int)PHASE_INDEX.NUM) { return 0; }

		// Phase numbers are 1-based: phase 2 reads group_number[1], while 0 or 5 already returned
		// 0 above.
		return group_number[_phase_number - 1];
	}

	/// <summary>通信でintに変換</summary>
	private int ConvertInt(int? _data) {
		// A null nullable becomes 0, so an absent field and a real 0 look the same afterwards.
		if(_data.HasValue) { return _data.Value; }
		else { return 0; }
	}

	/// <summary>通信でboolに変換</summary>
	private bool ConvertBool(bool? _data) {
		// Absent flags become false.
		if(_data.HasValue) { return _data.Value; }
		else { return false; }
	}
}
