/// <summary>カップ戦順位用情報</summary>
public class CupRankingInfo {
	/// <summary>ユーザ情報</summary>
	public UserData user;
	/// <summary>成績情報</summary>
	public CupResultInfo info;
	/// <summary>カップ戦順位</summary>
	public int phase_ranking;
	/// <summary>リーグ成績順位</summary>
	public int league_ranking;
	/// <summary>フレンドステータス</summary>
	public int friend_status;

	/// <summary>初期化付きコンストラクタ</summary>
	public CupRankingInfo(UserData _user, CupResultInfo _info, int _phase_rank, int _league_rank, int _status) {
		// Stores the user and result references as passed, without copying the objects, together
		// with the two rankings and the friend status.
		user = _user;
		info = _info;
		phase_ranking = _phase_rank;
		league_ranking = _league_rank;
		friend_status = _status;
	}
}
