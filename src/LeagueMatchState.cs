/// <summary>リーグ戦の勝敗状態</summary>
[JsonSerializable]
public class LeagueMatchState {
	/// <summary>リーグ戦番号</summary>
	public readonly int league_id;
	/// <summary>勝利数</summary>
	public int win_cnt;
	/// <summary>敗北数</summary>
	public int lose_cnt;
	/// <summary>引き分け数</summary>
	public int draw_cnt;

	/// <summary>通常のコンストラクタは封印</summary>
	private LeagueMatchState() { }

	/// <summary>初期化付きコンストラクタ</summary>
	public LeagueMatchState(int idnt) {
		// Binds the record to one league id that cannot change afterwards and starts all three
		// counts at 0. The private constructor keeps callers from skipping the id.
		league_id	= idnt;
		win_cnt		= 0;
		lose_cnt	= 0;
		draw_cnt	= 0;
	}

	public override string ToString() {
		return Utility.ToDefaultString(this);
	}
}
