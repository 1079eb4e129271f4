/*
 * Holds one footballer's base data as received from the server: rarity, position, nationality,
 * name, twelve stat values and three skill ids, all read-only once constructed. AfterSetup
 * resolves rarity and nationality master data into rarityData and nationalityData; the short
 * constructor runs that step itself but leaves rarity unresolved. IsValid checks that the received
 * values fit the stat layout for the position. IsState reads Present_sale_state as a set of bit
 * flags. LoadPositionIcon is a static helper that loads a position's icon texture from Resources.
 */
using System;
using DataBase;
using UnityEngine;

/// <summary>
/// サーバから受け取るフットボーラー基礎情報
/// </summary>
[Serializable]
[JsonSerializable]
public class CommonFootballerData : DataBasis {
	/// <summary>
	/// Matches the three skill id fields, skill_id1 to skill_id3.
	/// </summary>
	public static readonly int SKILL_COUNT = 3;

	// --- 通信 ---

	public readonly int rarity_id;
	public readonly FootballerPositionType position_id;
	public readonly int nationality_id;
	public readonly string name;
	public readonly int kick;
	public readonly int heading;
	public readonly int speed;
	public readonly int toughness;
	public readonly int finish;
	public readonly int assist;
	public readonly int control;
	public readonly int defense;
	public readonly int strategy;
	public readonly int stamina;
	public readonly int jump;
	public readonly int saving;
	public readonly int skill_id1;
	public readonly int skill_id2;
	public readonly int skill_id3;

	// ResPresentFootballerInfo個別で用意
	[NonSerialized]
	[JsonNonSerialized]
	public PersonAvatarInfomation person = null;

	// --- ダウンロード ---

	[NonSerialized]
	[JsonNonSerialized]
	public RarityData rarityData = null;

	[NonSerialized]
	[JsonNonSerialized]
	public NationalityData nationalityData = null;

	/// <summary>フットボーラー交換ラインナップ上でのステータス</summary>
	[NonSerialized]
	[JsonNonSerialized]
	public int Present_sale_state = 0;

	/// <summary>デシリアライズ特化コンストラクタ</summary>
	protected CommonFootballerData() { }

	/// <summary>サーバから受け取る情報以外は自動的に取得</summary>
	public CommonFootballerData(
		int rarity_id, // レアリティID
		FootballerPositionType position_id, // フットボーラーポジションタイプ
		int nationality_id,
		string name,
		int kick,
		int heading,
		int speed,
		int toughness,
		int finish,
		int assist,
		int control,
		int defense,
		int strategy,
		int stamina,
		int jump,
		int saving,
		int skill_id1,
		int skill_id2,
		int skill_id3
	) {
		// Stores the values only; rarityData and nationalityData stay null until AfterSetup is
		// called.
		this.rarity_id = rarity_id;
		this.position_id = position_id;
		this.nationality_id = nationality_id;
		this.name = name;
		this.kick = kick;
		this.heading = heading;
		this.speed = speed;
		this.toughness = toughness;
		this.finish = finish;
		this.assist = assist;
		this.control = control;
		this.defense = defense;
		this.strategy = strategy;
		this.stamina = stamina;
		this.jump = jump;
		this.saving = saving;
		this.skill_id1 = skill_id1;
		this.skill_id2 = skill_id2;
		this.skill_id3 = skill_id3;
	}

	public CommonFootballerData(
		int rarity_id,
		FootballerPositionType position_id, // フットボーラーポジションタイプ
		int nationality_id,
		string name,
		PersonAvatarInfomation person
	) {
		// Every stat and skill id stays at 0 with this constructor, so IsValid returns false for
		// any object built here.
		this.rarity_id = rarity_id;
		this.position_id = position_id;
		this.nationality_id = nationality_id;
		this.name = name;
		this.person = person;

		// Passing true resolves only nationalityData, so rarityData stays null.
		AfterSetup(true);
	}

	public override void AfterSetup() {
		AfterSetup(false);
	}
	/// <summary>
	/// skipRarity is true only from the short constructor; the public AfterSetup passes false so
	/// both lookups run.
	/// </summary>
	private void AfterSetup(bool skipRarity) {
		if(!skipRarity) {
			rarityData = RarityDataManager.Get(rarity_id);
		}
		nationalityData = NationalityDataManager.Get(nationality_id);
	}

	public static Texture LoadPositionIcon(FootballerPositionType position) {
		Texture icon = null;
		// Non returns null without loading or logging anything.
		if(position != FootballerPositionType.Non) {
			string path = position.GetLabel();
			icon = Resources.Load(path) as Texture;
			// A missing resource is logged and null is still returned, so callers must handle a
			// null texture.
			if(icon == null) {
				DebugTool.LogError("CommonFootballerData#LoadPositionIcon not found path=" + path);
			}
		}
		return icon;
	}

	public bool IsValid() {
		if(rarity_id <= 0) { return false; }
		// Any position value at or below Non is rejected.
		if(position_id <= FootballerPositionType.Non) { return false; }
		if(nationality_id <= 0) { return false; }
		if(string.IsNullOrEmpty(name)) { return false; }
		// Outfield players need all ten field stats above zero, with jump and saving exactly zero.
		// Keepers need toughness, defense, stamina, jump and saving above zero and the other seven
		// exactly zero. Skill ids are not checked.
		if(position_id != FootballerPositionType.GK) {
			if(kick <= 0) { return false; }
			if(heading <= 0) { return false; }
			if(speed <= 0) { return false; }
			if(toughness <= 0) { return false; }
			if(finish <= 0) { return false; }
			if(assist <= 0) { return false; }
			if(control <= 0) { return false; }
			if(defense <= 0) { return false; }
			if(strategy <= 0) { return false; }
			if(stamina <= 0) { return false; }
			if(jump != 0) { return false; }
			if(saving != 0) { return false; }
		} else {
			if(toughness <= 0) { return false; }
			if(defense <= 0) { return false; }
			if(stamina <= 0) { return false; }
			if(jump <= 0) { return false; }
			if(saving <= 0) { return false; }
			if(kick != 0) { return false; }
			if(heading != 0) { return false; }
			if(speed != 0) { return false; }
			if(finish != 0) { return false; }
			if(assist != 0) { return false; }
			if(control != 0) { return false; }
			if(strategy != 0) { return false; }
		}
		return true;
	}

	
	/// <summary>フットボーラーが指定の状態かどうか</summary>
	public bool IsState(FootballerInfoType state) {
		int stateIndex = (int)state;
		// State 0 means no flag is set, so it matches only when Present_sale_state is 0.
		if(Present_sale_state == 0 && stateIndex == 0) {
			return true;
		}
		// A state n above zero maps to bit n-1; state 0 with flags set, or a negative state,
		// returns false.
		if(stateIndex > 0) {
			stateIndex--;
		} else {
			return false;
		}
		// Example: state 3 gives flag 1 << 2 = 4, and Present_sale_state 5 (binary 101) has that
		// bit set, so the result is true.
		int flag = (1 << stateIndex);
		if((Present_sale_state & flag) != 0) {
			return true;
		}
		return false;
	}
}
