/*
 * Holds a team lineup read from JSON as eleven nullable player IDs, where null means an empty
 * slot. AfterSetup and the TradeOut variants copy these into the working fields fieldPlayers and
 * goalKeeper, where 0 means empty. WorkToParam writes the working values back, turning 0 into
 * null, so edits to the working fields reach the nullable fields only after that call. CopyFrom
 * and Clone carry both forms.
 */
using UnityEngine;

/// <summary>
/// チームデータ
/// </summary>
[JsonSerializable]
public class TutorialTeamData : IDataAfterSetup
{
	/// <summary>
	/// チームID
	/// </summary>
	public int id;

	/// <summary>
	/// エンブレムID
	/// </summary>
	public int emblem_id;

	/// <summary>
	/// フォーメーションID
	/// </summary>
	public int formation_id;

	/// <summary>
	/// チーム名
	/// </summary>
	public string name;

	/// <summary>
	/// ユーザー所有選手ID1
	/// </summary>
	public long? user_footballer_id1 = null;

	/// <summary>
	/// ユーザー所有選手ID2
	/// </summary>
	public long? user_footballer_id2 = null;

	/// <summary>
	/// ユーザー所有選手ID3
	/// </summary>
	public long? user_footballer_id3 = null;

	/// <summary>
	/// ユーザー所有選手ID4
	/// </summary>
	public long? user_footballer_id4 = null;

	/// <summary>
	/// ユーザー所有選手ID5
	/// </summary>
	public long? user_footballer_id5 = null;

	/// <summary>
	/// ユーザー所有選手ID6
	/// </summary>
	public long? user_footballer_id6 = null;

	/// <summary>
	/// ユーザー所有選手ID7
	/// </summary>
	public long? user_footballer_id7 = null;

	/// <summary>
	/// ユーザー所有選手ID8
	/// </summary>
	public long? user_footballer_id8 = null;

	/// <summary>
	/// ユーザー所有選手ID9
	/// </summary>
	public long? user_footballer_id9 = null;

	/// <summary>
	/// ユーザー所有選手ID10
	/// </summary>
	public long? user_footballer_id10 = null;

	/// <summary>
	/// ユーザー所有選手ID（キーパー）
	/// </summary>
	public long? user_footballer_id_keeper = null;

	/// <summary>
	/// ゴールキーパー
	/// </summary>
	[JsonNonSerialized]
	public long goalKeeper = 0;
	
	/// <summary>
	/// フィールド
	/// </summary>
	[JsonNonSerialized]
	public long[] fieldPlayers = new long[10];

	/// <summary>
	/// Json読み込み後の処理
	/// </summary>
	public void AfterSetup()
	{
		ParamToWork ();
	}
	public void AfterSetupTradeOut()
	{
		ParamToWork (true);
	}
	public void AfterSetupCupTradeOut()
	{
		ParamToWorkCup (true);
	}

	/// <summary>
	/// パラーメーターをワーク変数に変換
	/// </summary>
	public void ParamToWork ( bool trade_out=false )
	{
		// A new array replaces the old one instead of being filled, so any other holder of the
		// previous fieldPlayers array no longer sees updates. Slots 1 to 10 map to indices 0 to 9.
		fieldPlayers = new long[] {
			ToLong(user_footballer_id1)
			, ToLong(user_footballer_id2)
			, ToLong(user_footballer_id3)
			, ToLong(user_footballer_id4)
			, ToLong(user_footballer_id5)
			, ToLong(user_footballer_id6)
			, ToLong(user_footballer_id7)
			, ToLong(user_footballer_id8)
			, ToLong(user_footballer_id9)
			, ToLong(user_footballer_id10)
		};
		goalKeeper = ToLong (user_footballer_id_keeper);
	}
	/// <summary>
	/// Produces the same working values as ParamToWork, and AfterSetupCupTradeOut enters through
	/// here.
	/// </summary>
	public void ParamToWorkCup ( bool trade_out=false )
	{
		fieldPlayers = new long[] {
			ToLong(user_footballer_id1)
			, ToLong(user_footballer_id2)
			, ToLong(user_footballer_id3)
			, ToLong(user_footballer_id4)
			, ToLong(user_footballer_id5)
			, ToLong(user_footballer_id6)
			, ToLong(user_footballer_id7)
			, ToLong(user_footballer_id8)
			, ToLong(user_footballer_id9)
			, ToLong(user_footballer_id10)
		};
		goalKeeper = ToLong (user_footballer_id_keeper);
	}

	/// <summary>
	/// ワーク変数をパラメータに変換
	/// </summary>
	public void WorkToParam()
	{
		// fieldPlayers must have at least ten entries. A working value of 0 becomes null, so
		// fieldPlayers[0] = 0 leaves user_footballer_id1 null, while 12345 stores 12345.
		user_footballer_id1 = ToLongNull (fieldPlayers[0]);
		user_footballer_id2 = ToLongNull (fieldPlayers[1]);
		user_footballer_id3 = ToLongNull (fieldPlayers[2]);
		user_footballer_id4 = ToLongNull (fieldPlayers[3]);
		user_footballer_id5 = ToLongNull (fieldPlayers[4]);
		user_footballer_id6 = ToLongNull (fieldPlayers[5]);
		user_footballer_id7 = ToLongNull (fieldPlayers[6]);
		user_footballer_id8 = ToLongNull (fieldPlayers[7]);
		user_footballer_id9 = ToLongNull (fieldPlayers[8]);
		user_footballer_id10 = ToLongNull (fieldPlayers[9]);
		user_footballer_id_keeper = ToLongNull (goalKeeper);
	}

	/// <summary>
	/// Long?をlongに
	/// </summary>
	private static long ToLong(long? val)
	{
		// Null maps to 0, so in the working fields an empty slot and an ID of 0 cannot be told
		// apart.
		return (val.HasValue)? val.Value : 0;
	}

	/// <summary>
	/// longをlong?に
	/// </summary>
	private static long? ToLongNull(long val)
	{
		// This is the inverse of ToLong: 0 maps back to null, so a round trip keeps empty slots
		// empty.
		return ( 0 != val )? val : (long?)null;
	}

	/// <summary>
	/// 出力
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	/// <summary>
	/// テストデータ作成
	/// </summary>
	public TutorialTeamData SetTest()
	{
		// Only the formation is set before AfterSetup runs, so every slot ends up 0 because all
		// player IDs are still null.
		this.formation_id = 1;
		AfterSetup ();
		return this;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		// The new instance gets a ten-element fieldPlayers array from its initializer, and
		// CopyFrom then fills it.
		TutorialTeamData clodeData = new TutorialTeamData();
		clodeData.CopyFrom(this);
		return clodeData;
	}

	/// <summary>
	/// データコピー
	/// </summary>
	public void CopyFrom(TutorialTeamData src)
	{
		id                        = src.id;
		emblem_id                 = src.emblem_id;
		formation_id              = src.formation_id;
		name                      = src.name;
		user_footballer_id1       = src.user_footballer_id1;
		user_footballer_id2       = src.user_footballer_id2;
		user_footballer_id3       = src.user_footballer_id3;
		user_footballer_id4       = src.user_footballer_id4;
		user_footballer_id5       = src.user_footballer_id5;
		user_footballer_id6       = src.user_footballer_id6;
		user_footballer_id7       = src.user_footballer_id7;
		user_footballer_id8       = src.user_footballer_id8;
		user_footballer_id9       = src.user_footballer_id9;
		user_footballer_id10      = src.user_footballer_id10;
		user_footballer_id_keeper = src.user_footballer_id_keeper;

		int i = 0;
		// Values are copied element by element into this instance's existing array, so the copy is
		// bounded by that array's length and src.fieldPlayers must be at least as long. The array
		// itself is not shared with src.
		for(i = 0; i < fieldPlayers.Length; ++i) {
			fieldPlayers[i] = src.fieldPlayers[i];
		}

		goalKeeper = src.goalKeeper;
	}
}
