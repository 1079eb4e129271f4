namespace PlayerAvatar
{
	/// <summary>
	/// プレーヤーのタイプ。
	/// </summary>
	public enum PlayerType
	{
		/// <summary> フィールドプレーヤー </summary>
		FieldPlayer = 0,

		/// <summary> ゴールキーパー </summary>
		GoalKeeper,

		/// <summary> 種類数 </summary>
		Kind
	}
}
