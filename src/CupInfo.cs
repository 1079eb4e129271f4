/*
 * Keeps the cup schedule ids, results and league ranking that the server returns, plus
 * registration states used for display. Clear resets the ids, rankings and registration states to
 * 0 and clears both result objects in place instead of replacing them. getRagistationCup picks the
 * schedule the player can register for, preferring the current one while it is open.
 */
using DataBase;
using System;

/// <summary> カップ戦ステータスデータ</summary>
public class CupInfo {

	// サーバからの返答を格納する

	//　現在の開催中スケジュールid
	public int current_cup_schedule_id;
	//　直近開催の終了済スケジュールid
	public int previous_cup_schedule_id;
	//　開催予定の次スケジュールid
	public int next_cup_schedule_id;
	// 現在の開催中スケジュール結果データ
	public CupResultInfo current_cup_result = new CupResultInfo();
	//　直近開催の終了済スケジュール結果データ
	public CupResultInfo previous_cup_result = new CupResultInfo();
	// 返却されない場合0に
	public int league_ranking_in_hometown;
	// 返却されない場合0に
	/// <summary>自身のリーグ戦順位</summary>
	public int league_ranking;

	// 以下は画面表示用に使用する

	// 次のスケジュールへの登録状態
	public int next_cup_schedule_registration_state;
	// 現在のスケジュールへの登録状態
	public int current_cup_schedule_registration_state;
	/// <summary>開催中のカップ戦登録状態</summary>
	/// <para>※次のスケジュールに登録していた場合この値は未登録状態となる</para>
	public enum CUP_RAGIST_STATE {
		NOT_RAGIST = 0,	// 未登録
		NOT_SIGNUP = 1,	// 登録可だが未登録
		SIGNUP = 2,		// 登録済み
		SIGNUP_NON_ENTRY = 5,	// 途中参加登録済み
		SIGNUP_ENTRY = 7, // 参加した
	};

	public void Clear() {
		current_cup_schedule_id = 0;
		previous_cup_schedule_id = 0;
		next_cup_schedule_id = 0;
		current_cup_result.Clear();
		previous_cup_result.Clear();
		league_ranking_in_hometown = 0;
		league_ranking = 0;

		next_cup_schedule_registration_state = 0;
		current_cup_schedule_registration_state = 0;
	}

	/// <summary>次回カップ戦が途中参加許可中かどうか</summary>
	public bool IsNextRagistStateNonEntry() {
		// 次大会を途中参加登録済み？
		if(next_cup_schedule_registration_state == 5) {
			// The value 5 compared above is CUP_RAGIST_STATE.SIGNUP_NON_ENTRY.
			return true;
		}
		return false;
	}
	/// <summary>現在参加登録可能なスケジュールを返す</summary>
	public CupScheduleData getRagistationCup() {
		// 次か現在か
		// 現在か次に参加登録可能なスケジュールがあったらそれのデータを返す
		CupScheduleData nowSchedule = null;
		CupScheduleData nextSchedule = null;
		// 現在のスケジュール
		if(current_cup_schedule_id > 0) {
			// An id of 0 or less means there is no schedule, so the lookup is skipped.
			nowSchedule = CupScheduleDataManager.Get(current_cup_schedule_id);
		}
		// 次のスケジュール
		if(next_cup_schedule_id > 0) {
			nextSchedule = CupScheduleDataManager.Get(next_cup_schedule_id);
		}

		if(nowSchedule != null && nowSchedule.isOpening(DateTime.Now)) {
			DebugTool.LogWarning("nowSchedule");
			return nowSchedule;
		}
		// The next schedule is returned whenever its id resolves, without checking its dates; null
		// means neither schedule applies.
		if(nextSchedule != null) {
			DebugTool.LogWarning("nextSchedule");
			return nextSchedule;
		}

		return null;
	}
}
