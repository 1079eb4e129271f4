/// <summary>助っ人フットボーラー成績情報</summary>
[JsonSerializable]
public class HelperFootballerResultData {
	public int from_user_id;
	public OwnedFootballerType footballer_type;
	public int footballer_id;
	public int score;

	/// <summary>
	/// This constructor leaves all four fields at their defaults; the other one sets them as given,
	/// without checks.
	/// </summary>
	public HelperFootballerResultData() { }

	public HelperFootballerResultData(int from_user_id, OwnedFootballerType footballer_type, int footballer_id, int score) {
		this.from_user_id = from_user_id;
		this.footballer_type = footballer_type;
		this.footballer_id = footballer_id;
		this.score = score;
	}

	// デバッグ用の文字列
	public override string ToString() {
		// The debug text comes from Utility.ToDefaultString.
		return Utility.ToDefaultString(this);
	}
}
