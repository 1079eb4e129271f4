namespace PlayerAvatar
{
	/// <summary>
	/// アニメーションID。
	/// </summary>
	public enum AnimationId
	{
		/// <summary> フィールドプレーヤー・立ち </summary>
		[Label( "stand" )]
		F_Stand,

		/// <summary> フィールドプレーヤー・歩行 </summary>
		[Label( "walk" )]
		F_Walk,

		/// <summary> フィールドプレーヤー・半速 </summary>
		[Label( "halfspeed" )]
		F_Halfspeed,

		/// <summary> フィールドプレーヤー・全速 </summary>
		[Label( "fullspeed" )]
		F_Fullspeed,

		/// <summary> フィールドプレーヤー・スライディング右足 </summary>
		[Label( "slidingRight" )]
		F_SlidingRight,

		/// <summary> フィールドプレーヤー・スライディング左足 </summary>
		[Label( "slidingLeft" )]
		F_SlidingLeft,

		/// <summary> フィールドプレーヤー・ボレーシュート無し外れ落下Ａ </summary>
		[Label( "jumpA" )]
		F_JumpA,

		/// <summary> フィールドプレーヤー・ボレーシュート無し外れ落下Ｂ </summary>
		[Label( "jumpB" )]
		F_JumpB,

		/// <summary> フィールドプレーヤー・トラップＡリバースアラウンド右 </summary>
		[Label( "trapARight" )]
		F_TrapARight,

		/// <summary> フィールドプレーヤー・トラップＡリバースアラウンド左 </summary>
		[Label( "trapALeft" )]
		F_TrapALeft,

		/// <summary> フィールドプレーヤー・トラップＢリバースアラウンド右 </summary>
		[Label( "trapBRight" )]
		F_TrapBRight,

		/// <summary> フィールドプレーヤー・トラップＢリバースアラウンド左 </summary>
		[Label( "trapBLeft" )]
		F_TrapBLeft,

		/// <summary> フィールドプレーヤー・ダイレクトシュート右足 </summary>
		[Label( "directshotRight" )]
		F_DirectshotRight,


		/// <summary>フィールドプレーヤー・ダイレクトシュート左足</summary>
		[Label( "directshotLeft" )]
		F_DirectshotLeft,

		/// <summary>フィールドプレーヤー・ボレーシュート右足</summary>
		[Label( "VolleyshotRight" )]
		F_VolleyshotRight,

		/// <summary>フィールドプレーヤー・ボレーシュート左足</summary>
		[Label( "VolleyshotLeft" )]
		F_VolleyshotLeft,

		/// <summary>フィールドプレーヤー・ヘディング</summary>
		[Label( "heading" )]
		F_Heading,

		/// <summary>フィールドプレーヤー・ダイビングヘッド</summary>
		[Label( "divinghead" )]
		F_Divinghead,

		/// <summary>フィールドプレーヤー・ドリブルＡ</summary>
		[Label( "dribbleA" )]
		F_DribbleA,

		/// <summary>フィールドプレーヤー・ドリブルＢ</summary>
		[Label( "dribbleB" )]
		F_DribbleB,

		/// <summary>フィールドプレーヤー・ドリブルシュート右足</summary>
		[Label( "dribbleshotRight" )]
		F_DribbleshotRight,

		/// <summary>フィールドプレーヤー・ドリブルシュート左足</summary>
		[Label( "dribbleshotLeft" )]
		F_DribbleshotLeft,

		/// <summary>フィールドプレーヤー・ターン右</summary>
		[Label( "turnRight" )]
		F_TurnRight,

		/// <summary>フィールドプレーヤー・ターン左</summary>
		[Label( "turnLeft" )]
		F_TurnLeft,

		/// <summary>フィールドプレーヤー・エラシコ右</summary>
		[Label( "pathRight" )]
		F_PathRight,

		/// <summary>フィールドプレーヤー・エラシコ左</summary>
		[Label( "pathLeft" )]
		F_PathLeft,

		/// <summary>フィールドプレーヤー・クロスシュート右足</summary>
		[Label( "crossshotRight" )]
		F_CrossshotRight,

		/// <summary>フィールドプレーヤー・クロスシュート左足</summary>
		[Label( "crossshotLeft" )]
		F_CrossshotLeft,

		/// <summary>フィールドプレーヤー・コケ</summary>
		[Label( "trip" )]
		F_Trip,

		/// <summary>フィールドプレーヤー・プレーセット右</summary>
		[Label( "playsetRight" )]
		F_PlaysetRight,

		/// <summary>フィールドプレーヤー・プレーセット左</summary>
		[Label( "playsetLeft" )]
		F_PlaysetLeft,

		/// <summary>フィールドプレーヤー・立ちB</summary>
		[Label( "standB" )]
		F_StandB,

		/// <summary>フィールドプレーヤー・歓喜</summary>
		[Label( "joy" )]
		F_Joy,

		/// <summary>フィールドプレーヤー・悔恨</summary>
		[Label( "decline" )]
		F_Decline,

		/// <summary>フィールドプレーヤー・拍手</summary>
		[Label( "applause" )]
		F_Applause,


		/// <summary>ゴールキーパー・右にジャンプ</summary>
		[Label( "jumpRightGK" )]
		G_JumpRight,

		/// <summary>ゴールキーパー・左にジャンプ</summary>
		[Label( "jumpLeftGK" )]
		G_JumpLeft,

		/// <summary>ゴールキーパー・右に飛ぶ</summary>
		[Label( "highjumpRightGK" )]
		G_HighjumpRight,

		/// <summary>ゴールキーパー・左に飛ぶ</summary>
		[Label( "highjumpLeftGK" )]
		G_HighjumpLeft,

		/// <summary>ゴールキーパー・垂直にジャンプ</summary>
		[Label( "verticaljumpGK" )]
		G_Verticaljump,

		/// <summary>ゴールキーパー・キャッチ直立</summary>
		[Label( "catchFrontGK" )]
		G_CatchFront,

		/// <summary>ゴールキーパー・キャッチ右</summary>
		[Label( "catchRightGK" )]
		G_CatchRight,

		/// <summary>ゴールキーパー・キャッチ左</summary>
		[Label( "catchLeftGK" )]
		G_CatchLeft,

		/// <summary>ゴールキーパー・こけ</summary>
		[Label( "pratfallGK" )]
		G_Pratfall,

		/// <summary>ゴールキーパー・悔しがる</summary>
		[Label( "frustratedGK" )]
		G_Frustrated,

		/// <summary>ゴールキーパー・拍手</summary>
		[Label( "applauseGK" )]
		G_Applause,

		/// <summary>ゴールキーパー・歩行</summary>
		[Label( "walk" )]
		G_Walk,

		/// <summary>ゴールキーパー・構え</summary>
		[Label( "ready" )]
		G_Ready,

		/// <summary>ゴールキーパー・倒れ状態</summary>
		[Label( "lieGK" )]
		G_Lie,

		/// <summary>ゴールキーパー・脇に避ける</summary>
		[Label( "jumpout" )]
		G_Jumpout,

		/// <summary>ゴールキーパー・立ち上がり</summary>
		[Label( "standupGK" )]
		G_Standup,


		/// <summary>キャラ選択画面用・歩行</summary>
		[Label( "walk" )]
		C_Walk,

		/// <summary>キャラ選択画面用・選択時</summary>
		[Label( "select" )]
		C_Select,

		/// <summary>キャラ選択画面用・トロフィーＡ受け</summary>
		[Label( "trophy_A" )]
		C_TrophyA,

		/// <summary>キャラ選択画面用・トロフィーＢ受け</summary>
		[Label( "trophy_B" )]
		C_TrophyB,

		/// <summary>キャラ選択画面用・トロフィーＡ掲げ</summary>
		[Label( "trophy_hurrayA" )]
		C_TrophyHurrayA,

		/// <summary>キャラ選択画面用・トロフィーＢ掲げ</summary>
		[Label( "trophy_hurrayB" )]
		C_TrophyHurrayB,

		/// <summary>キャラ選択画面用・トロフィーＡ掲げ（ジャンプ）</summary>
		[Label( "trophy_jumpA" )]
		C_TrophyJumpA,

		/// <summary>キャラ選択画面用・トロフィーＢ掲げ（ジャンプ）</summary>
		[Label( "trophy_jumpB" )]
		C_TrophyJumpB,

		/// <summary>キャラ選択画面用・トロフィー片手持ち</summary>
		[Label( "trophy_onehand" )]
		C_TrophyOnehand,





		/// <summary>アニメーションの要素数</summary>
		Kind
	}
}
