/// <summary>アイテムの所持履歴＋α</summary>
/// <remarks>GetUserItemsで使うよ〜</remarks>
[JsonSerializable]
public class ItemStack {
	/// <summary>
	/// item_id is fixed at construction; cnt stays writable so the count can change later.
	/// </summary>
	public readonly int item_id;
	public int cnt;

	/// <summary>通常のコンストラクタは使用不可</summary>
	private ItemStack() { }

	/// <summary>カウントを1として初期化</summary>
	public ItemStack(int itemId) {
		item_id = itemId;
		cnt = 1;
	}

	/// <summary>個数付きで初期化</summary>
	public ItemStack(int itemId, int count) {
		// count is stored as given, with no check for 0 or negative values.
		item_id = itemId;
		cnt = count;
	}
}
