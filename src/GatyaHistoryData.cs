/// <summary>ガチャ履歴情報</summary>
[JsonSerializable]
public class GatyaHistoryData {
	/// <summary>
	/// Every field, including price and created_at, stays the raw string received; nothing here
	/// parses them.
	/// </summary>
	public readonly string id;
	public readonly string gacha_group_id;
	public readonly string pc_footballer_id;
	public readonly string rarity_id;
	public readonly string payment_type;
	public readonly string price;
	public readonly string created_at;

}
