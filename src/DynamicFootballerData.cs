/*
 * Holds a footballer's twelve effective stats, each the sum of the owned footballer's own value
 * and its common base value.
 */
using System;

/// <summary>完負成の情報のみ格納したフットボーラーデータ</summary>
[Serializable]
[JsonSerializable]
public class DynamicFootballerData {
	public int kick;
	public int heading;
	public int speed;
	public int toughness;
	public int finish;
	public int assist;
	public int control;
	public int defense;
	public int strategy;
	public int stamina;
	public int jump;
	public int saving;

	/// <summary>
	/// Leaves every stat at 0.
	/// </summary>
	public DynamicFootballerData() { }

	public DynamicFootballerData(OwnedFootballerData owned) {
		// Fills all twelve stats at once through Setup.
		Setup(owned);
	}

	/// <summary>
	/// クラス情報の抽出
	/// </summary>
	/// <param name="owned">元となるオーナーフットボーラーデータ</param>
	public void Setup(OwnedFootballerData owned) {
		// Both owned and owned.commonData must be non-null. Example: owned.kick 12 plus
		// commonData.kick 50 stores kick 62.
		kick		= owned.kick + owned.commonData.kick;
		heading		= owned.heading + owned.commonData.heading;
		speed		= owned.speed + owned.commonData.speed;
		toughness	= owned.toughness + owned.commonData.toughness;
		finish		= owned.finish + owned.commonData.finish;
		assist		= owned.assist + owned.commonData.assist;
		control		= owned.control + owned.commonData.control;
		defense		= owned.defense + owned.commonData.defense;
		strategy	= owned.strategy + owned.commonData.strategy;
		stamina		= owned.stamina + owned.commonData.stamina;
		jump		= owned.jump + owned.commonData.jump;
		saving		= owned.saving + owned.commonData.saving;
	}

	// デバッグ用の文字列
	public override string ToString() {
		return Utility.ToDefaultString(this);
	}
}
