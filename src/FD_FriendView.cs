/// <summary>
/// Holds the shortcut kinds that a friend row's buttons report to the friend scenes. The
/// friend-match scene uses the same kinds under FM_FriendView.
/// </summary>
public class FD_FriendView
{
	public enum SHORTCUT_TYPE
	{
		NONE,
		INVITING,				// 申請する
		INVITING_CANCEL,		// 申請を取り消す
		INVITED_ACCEPT,			// 申請を承認する
		INVITED_CANCEL,			// 申請を断る
		GREETING,				// あいさつする
		GREETING_SKIP,			// あいさつを省略して送る
		VISIT,					// クラブを見る
		INVITED_COMPETITION,	// 対戦を申し込む
	}
}
