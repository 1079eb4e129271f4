/*
 * Holds one league match result in read-only fields and derives date from the created_at string
 * once AfterSetup has run. Until then, date is default(DateTime).
 */
using System;

/// <summary>リーグ戦の対戦履歴</summary>
[JsonSerializable]
public class LeagueMatchHistory: IDataAfterSetup {
	/// <summary>リーグ番号</summary>
	public readonly int league_id;
	/// <summary>対戦相手のタイプ</summary>
	public readonly OpponentType opponent_type;
	/// <summary>対戦相手のユーザID or 公式チームID</summary>
	public readonly int opponent_id;
	/// <summary>対戦相手の名前</summary>
	public readonly string opponent_name;
	/// <summary>対戦相手のエンブレムID</summary>
	public readonly int opponent_emblem_id;
	/// <summary>自分のスコア</summary>
	public readonly int user_score;
	/// <summary>対戦相手のスコア</summary>
	public readonly int opponent_score;
	/// <summary>自分の得点者</summary>
	public readonly string user_scorer_footballer_name;
	/// <summary>相手の得点者</summary>
	public readonly string opponent_scorer_footballer_name;
	/// <summary>対戦日時 文字列</summary>
	public readonly string created_at;

	/// <summary>対戦日時</summary>
	[JsonNonSerialized]
	public DateTime date;

	/// <summary>初期化</summary>
	private LeagueMatchHistory() { }

	/// <summary>デシリアライズされた後の設定</summary>
	public void AfterSetup() {
		// DateTime.Parse uses the current culture and throws if created_at is null or is not a
		// recognizable date.
		date = DateTime.Parse(created_at);
	}

	public override string ToString() {
		// The debug text comes from Utility.ToDefaultString.
		return Utility.ToDefaultString(this);
	}
}
