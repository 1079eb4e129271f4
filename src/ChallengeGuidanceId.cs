public enum ChallengeGuidanceId
{
	/// <summary>
	/// NONE is -1, leaving 0 to LOGIN_BONUS. Every value is set explicitly.
	/// </summary>
	NONE = -1,
	LOGIN_BONUS		= 0,	// ログインボーナス
	TRAINING			= 1,	// トレーニング
	MEMBER_CHANGE		= 2,	// メンバー変更
	EMBLEM			= 3,	// エンブレム
	TACTICAL_TRAINING 	= 4,	// タクティカルスタンス
	FORMATION			= 5,	// フォーメーション
	BONUS_POINT 		= 6,	// ボーナスポイント
	SELF_TRAINING		= 7,	// セルフ手裏を行う
	REPRESENTATION_GAME	= 8,	// 代表戦に参加する
	UNIFORM			= 9,	// ユニフォーム
}
