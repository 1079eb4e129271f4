/*
 * Lists the game's scenes, each tagged with a Label attribute holding its string name, which for
 * some members differs from the member name.
 */
using UnityEngine;

public enum GameScene
{
	[Label("Top")]
	Top,
	[Label("Tutorial2")]
	Tutorial2,
	[Label("Lottery")]
	Lottery,
	[Label("Daily")]
	Daily,
	[Label("Gachapon")]
	Gachapon,
	[Label("Inbox")]
	Inbox,
	[Label("Blank")]
	Blank,
	[Label("Training")]
	Training,
	[Label("League")]
	League,
	[Label("RepresentationGame")]
	RepresentationGame,
	[Label("NightRepresentationGame")]
	NightRepresentationGame,
	/// <summary>
	/// Label text need not match the member: Legend carries LegendMissionScene, Trade carries
	/// Market and Config carries Option.
	/// </summary>
	[Label("LegendMissionScene")]
	Legend,
	[Label("Market")]
	Trade,
	[Label("Shop")]
	Shop,
	[Label("Inventory")]
	Inventory,
	[Label("FriendList")]
	Friends,
	[Label("FriendMatchList")]
	FriendMatchList,
	[Label("PlayerList")]
	PlayerList,
	[Label("Barcode")]
	Barcode,
	[Label("Stats")]
	Stats,
	[Label("Option")]
	Config,
	/// <summary>
	/// MenuKind has no Label and takes the next implicit value, 21, after Config at 20.
	/// </summary>
	MenuKind,

	// 追加分
	[Label("SelfTraining")]
	SelfTraining,
	[Label("RepresentationFriendSelect")]
	RepresentationFriendSelect,
	[Label("LoadMotion")]
	LoadMotion,
	[Label("Team")]
	Team,

	// 購入画面遷移
	[Label("PurchaseRecoveryScene")]
	PurchaseRecoveryScene,

	// Legend用
	[Label("LegendMissionFriendSelect")]
	LegendFriendSelect,
	[Label("SkillSlotScene")]
	LegendSkillSlot,

	[Label("ChallengeBlank")]
	ChallengeBlank,
	Kind,

	/// <summary>
	/// Vip is declared after Kind, so its value, 31, is one larger than Kind at 30.
	/// </summary>
	[Label("Vip")]
	Vip,
}
