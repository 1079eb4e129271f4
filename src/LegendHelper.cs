/// <summary>カップ戦助っ人情報</summary>
public class LegendHelper {
	public UserData user;
	public OwnedFootballerData user_footballer;
	public OwnedFootballerType footballer_type;
	public int footballer_id;
	public BarcodeFootballerData footballer;

	public LegendHelper() {}

	/// <summary>フットボーラー情報のセットアップ</summary>
	public void Setup() {
		// user_footballer must be set before this call, since SetupHelper runs on it with
		// footballer as the argument.
		user_footballer.SetupHelper(footballer);
	}
}
