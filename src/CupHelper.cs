/// <summary>カップ戦助っ人情報</summary>
public class CupHelper {
	public UserData user;
	public CupResultInfo cup_result;
	public int league_ranking;
	public OwnedFootballerData user_footballer;
	public OwnedFootballerType footballer_type;
	public int footballer_id;
	public BarcodeFootballerData footballer;
	public int rank_skip;

	public CupHelper() {}

	/// <summary>フットボーラー情報のセットアップ</summary>
	public void Setup() {
		// user_footballer must already be set, since SetupHelper is called on it with footballer
		// as the argument.
		user_footballer.SetupHelper(footballer);
	}
}
