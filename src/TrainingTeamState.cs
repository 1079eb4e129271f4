using UnityEngine;

/// <summary>
/// 戦術トレーニングのチーム状態
/// </summary>
[JsonSerializable]
public class TrainingTeamState
{
	/// <summary>
	/// 戦術トレーニングID
	/// </summary>
	public readonly int tactical_training_id;

	/// <summary>
	/// ステータス
	/// </summary>
	public Status status;

	/// <summary>
	/// スポーター取得数
	/// </summary>
	public int supporter_cnt;
	

	/// <summary>
	/// ステータス
	/// </summary>
	public enum Status
	{
		/// <summary>
		/// Lock is 0, so a state whose status is never set reads as locked.
		/// </summary>
		Lock = 0,	//ロック
		Unlock,		//アンロック
		Master,		//マスター
		Kind,		//親善
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private TrainingTeamState()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TrainingTeamState(int idnt)
	{
		// A new state always starts locked with no supporters; only the id comes from the caller.
		this.tactical_training_id	= idnt;
		status						= Status.Lock;
		supporter_cnt				= 0;
	}
	
	/// <summary>
	/// 出力
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
