/*
 * Defines client-side state enums for guidance dialogs, scene access history, the long and short
 * tutorials, help pages, avatar types, opponents, owned footballers and shop categories.
 */
using Network;

public enum GuidanceState
{
	NONE, 

	GACHAPON_FIRST_DIALOG,

	BARCODE_FIRST_DIALOG,
	BARCODE_PUSH_BUTTON_READ,
	BARCODE_NEW_FOOTBALLER_EFFECT,
	BARCODE_NEW_FOOTBALLER_INPUT,
	BARCODE_EXIST_FOOTBALLER_EFFECT,
	BARCODE_FINISH,

	MEMBER_CHANGE_FIRST_DIALOG,
	MEMBER_CHANGE_PUSH_BUTTON_RETURN,
	MEMBER_CHANGE_NOTHING_BENCH_MEMBER,

	UNIFORM_FIRST_DIALOG,
	UNIFORM_CONFIRM,

	EMBLEM_FIRST_DIALOG,
	EMBLEM_CONFIRM,
	LEAGUE_FIRST_DIALOG,
	TACTICAL_TRAINING_FIRST_DIALOG,
	FORMATION_FIRST_DIALOG,
	BONUS_POINT_FIRST_DIALOG,
	BONUS_POINT_NOTHING_POINT,
	SELF_TRAINING_FIRST_DIALOG,
	REPRESENTATION_GAME_FIRST_DIALOG,
}

public enum SceneAccessHistoryState
{
	None,
	Shop,
	Top,
	Team,
	Training,
	SelfTraining,
	Match,
	Barcode,
	Gacha,
	Friend,
	Item,
	Inbox,
	Record,
	PlyaerList,
	Settings,
	Cup
}

public enum TutorialState
{
	START,

	/// <summary>
	/// Tutorial steps are numbered in blocks of a thousand per area with hundreds for sub-steps, so
	/// the gacha steps run 1000, 1100, 1200 and 1300.
	/// </summary>
	TOP_PUSH_ICON_GACHAPON = 1000,

	GACHAPON_PUSH_BUTTON_PREMIUM = 1100,

	GACHAPON_PUSH_BUTTON_PLAY = 1200,

	GACHAPON_PLAY_RESULT = 1300,

	TOP_PUSH_ICON_MATCH = 2000,

	MATCH_PUSH_BUTTON_MATCH = 2100,

	MACTH_STARTING_MEMBER_CHANGE = 2200,

	/// <summary>
	/// Its value 3 lies numerically between START at 0 and 1000, even though it is declared among
	/// the 2000 steps.
	/// </summary>
	MEMBER_CHANGE_TUTORIAL_3 = 3,

	MATCH_PUSH_BUTTON_START = 2300,

	TOP_PUSH_ICON_TRAINING = 3000,

	TRAINING_PUSH_BUTTON_TRAINING1 = 3100,

	TRAINING_PUSH_BUTTON_TRAINING2 = 3110,

	TRAINING_PUSH_BUTTON_TRAINING3 = 3120,

	TRAINING_PUSH_BUTTON_TRAINING_WAIT = 3200,

	TRAINING_PUSH_BUTTON_MATCH = 3500,

	TRAINING_STARTING_MEMBER_CHANGE = 3600,

	TRAINING_MATCH_PUSH_BUTTON_START = 3700,

	TRAINING_FINISH = 3900,

	TOP_PUSH_ICON_BARCODE = 4000,

	BARCODE_PUSH_BUTTON_READ = 4100,

	BARCODE_NEW_FOOTBALLER_EFFECT = 4200,

	BARCODE_NEW_FOOTBALLER_INPUT = 4300,

	BARCODE_EXIST_FOOTBALLER_EFFECT = 4500,

	BARCODE_FINISH = 4900,

	CREATECLUB = 8000,
	TUTORIAL_FINISH = 9000,
	/// <summary>
	/// COMPLETION is -1, below START at 0, so it compares lower than every other step.
	/// </summary>
	COMPLETION = -1
}

public enum ShortTutorialState
{
	START,

	PURPOSE = 10,

	MATCH_PUSH_BUTTON_START = 11,

	MATCH_START = 40,

	MATCH_END = 50,

	TOP_PUSH_ICON_GACHAPON = 51,
	TOP_PUSH_ICON_GACHAPON_ERROR = 52,

	GACHAPON_PUSH_BUTTON_PREMIUM = 53,

	/// <summary>
	/// Each position gets its own block of ten, 100 for DF, 110 for MF and 120 for FW, with play,
	/// effect and result at offsets 0, 1 and 2.
	/// </summary>
	GACHAPON_PUSH_BUTTON_PLAY_DF = 100,
	GACHAPON_EFFECT_DF = 101,
	GACHAPON_PLAY_RESULT_DF = 102,

	GACHAPON_PUSH_BUTTON_PLAY_MF = 110,
	GACHAPON_EFFECT_MF = 111,
	GACHAPON_PLAY_RESULT_MF = 112,

	GACHAPON_PUSH_BUTTON_PLAY_FW = 120,
	GACHAPON_EFFECT_FW = 121,
	GACHAPON_PLAY_RESULT_FW = 122,

	CREATECLUB = 123,

	SUMMARY = 160,

	GUIDE_TOUR = 170
}

public enum HelpFlag
{
	Top,
	Team,
	TeamTraining,
	SelfTraining,
	League,
	Stats,
	Friends,
	Inventory,
	Shop,
	Config,
	Barcode,
	Gachapon,
	Inbox,
	PrepareGame_RepresentationGame,
	/// <summary>
	/// Kind takes the next implicit value and so equals the number of help flags before it, 14.
	/// </summary>
	Kind
}

public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE
}

public enum PlayerAvatarType
{
	FieldPlayer,
	GoalKeeper,
	Kind
}

public enum OpponentType
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 matches no named opponent type.
	/// </summary>
	NpcTeam = 1,
	UserTeam = 2,
	LegendTeam = 3
}

public enum SelectPlayerState
{
	StateInfo,
	StateSelect
}

public enum OwnedFootballerType
{
	Pc = 1,
	Barcode = 2
}

public enum ShopItemCategoryId
{
    ITEM=1,
    GACHA=2,
    AVATAR_SET=3,
    /// <summary>
    /// Values 4 and 5 are not named, so EMBLEM is 6.
    /// </summary>
    EMBLEM=6,
}
