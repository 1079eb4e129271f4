/*
 * Maps each numeric result code to a named value, grouped by feature in ranges: the 20s for
 * friends, 30s for transactions, 40s for purchases, 120s for cups, 2000s for the legend event and
 * 3000s for profile names. Every member carries an explicit number, so the numbers, not the
 * declaration order, define the mapping. Members from 10000 up form a separate PascalCase block.
 * It is named for missing or malformed HTML, JSON, status code and server time, time gaps,
 * bonus-point assignment, a manager and asset bundle downloads.
 */
namespace Network {
/// <summary>
/// The underlying type is int, so casting any int to StatusCode succeeds even when no member has
/// that number. Enum.IsDefined tells whether a received number is listed, and ToString of an
/// unlisted value yields just its digits.
/// </summary>
public enum StatusCode {

	/// <summary>
	/// Zero is also default(StatusCode), so a field or array element that is never assigned reads
	/// as Success rather than as Non.
	/// </summary>
	Success = 0,

	// エラー
	UNKNOWN_ERROR = 1,

	// json値がない
	INVALID_JSON = 2,

	// セッション異常
	SESSION_ERROR = 3,

	// リクエストhash値異常
	INVALID_REQUEST_HASH = 4,

	// リクエストParamater値が異常
	INVALID_REQUEST_PARAMETER = 5,

	// ユーザがいない場合
	USER_NOT_FOUND = 6,

	// すでに登録しているユーザ
	USER_ALREADY_EXISTS = 7,

	// userFootballerIdに対応するuserFootballerが存在しない
	USER_FOOTBALLER_NOT_FOUND = 8,

	// userClubIdに対応するuserClubが存在しない
	USER_CLUB_NOT_FOUND = 9,

	// TPが足りない
	NOT_ENOUGH_TRAINING_POINT = 10,

	// MPが足りない
	NOT_ENOUGH_MATCH_POINT = 11,

	// BPが足りない
	NOT_ENOUGH_BONUS_POINT = 12,

	/// <summary>
	/// No member takes 18 or 19, so the general block ends at 17 and the friend block starts at 20.
	/// </summary>
	TOO_MANY_USER_FOOTBALLERS = 13,


	// 戦術成長が使えない時間
	TACTICAL_TRAINING_NOT_AVAILABLE = 14,

	// 戦術成長が達成前なので取得できない
	TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE = 15,

	// 戦術成長が達成済みなので２度と取得できない
	TACTICAL_TRAINING_ALREADY_COMPLETED = 16,

	// すでに贈呈選手として選ばれている選手です
	HAS_SAME_FOOTBALLER = 17,

	/////////////////////////////////
	// フレンド
	/////////////////////////////////

	// 相手は皆さんとフレンドである
	ALREADY_FRIEND = 20,

	// 相手は皆さんなのフレンドでない
	NOT_FRIEND = 21,

	// 相手から招待をうけているので、招待できない
	ALREADY_INVITING = 22,

	// 皆かさんは相手から招待をうけている
	ALREADY_INVITED = 23,

	// 皆さんは相手に招待していないのに、相手から招待されている。
	INCONSISTENT = 24,

	//相手はフレンド人数が満員なので、招待できない
	TARGET_REACHED_MAX_NUM_FRIEND = 25,

	//あなたはフレンド人数が満員なので、招待できない
	INVITER_REACHED_MAX_NUM_FRIEND = 26,

	//不正な状態変更を行った。たとえば、fromId -> toIdに送ったが、toId -> fromIdに送っていない
	INVALID_FRIEND_STATE = 27,

	/////////////////////////////////
	// トランザクション
	/////////////////////////////////

	// トランザクションが見つからない
	TRANSACTION_NOT_FOUND = 30,

	// トランザクションがすでにcommitされている
	TRANSACTION_ALREADY_COMMITTED = 31,

	// 不正なトランザクション状態
	INVALID_TRANSACTION_STATE = 32,


	/////////////////////////////////
	// 課金
	/////////////////////////////////

	SHOP_ITEM_NOT_FOUND = 40,

	// すでに購入している
	ALREADY_PURCHASED = 41,

	// 不正な支払方法
	INVALID_PAYMENT_METHOD = 42,

	// お金がたりない
	NOT_ENOUGH_MONEY = 43,

	// GPがたりない
	NOT_ENOUGH_GAME_POINT = 44,

	// 招待ポイントがたりない
	NOT_ENOUGH_INVITATION_POINT = 45,

	/// <summary>
	/// FAILED_GACHA and NOT_ENOUGH_FRIEND_POINT have no comment of their own; their values 46 and
	/// 47 place them in the 40s purchase range.
	/// </summary>
	FAILED_GACHA = 46,

	NOT_ENOUGH_FRIEND_POINT = 47,

	// AppStoreのレシート検証に失敗
	APP_STORE_RECEIPT_VERIFICATOIN_ERROR = 48,

	// Android 検証に失敗
	ANDROID_VERIFICATION_ERROR = 49,

    /////////////////////////////////
	// 限定選手バーコードカード
	/////////////////////////////////

    // ガチャの結果選ばれた選手で同じカードがすでに所持されている
    HAS_SAME_BARCODE_FOOTBALLER = 50,

    //文字巣がサポートされていない文字コード
    NOT_SUPPORTED_CHARACTER = 51,

    //入力されたバーコードが見つからない際、「無効化コード」で返却される
    INVALID_BARCODE = 52,

    	/////////////////////////////////
	// BOX
	/////////////////////////////////

	// ユーザーボックスアイテムが見つからない
	USER_BOX_ITEM_NOT_FOUND = 60,

	// ユーザーボックスアイテムはすでに受け取っている
	USER_BOX_ITEM_ALREADY_RECEIVED = 61,

	// ユーザーボックスレベルが反映されていない
	USER_BOX_RAISED_LEVEL = 62,


	/////////////////////////////////
	//挨拶メッセージ
	/////////////////////////////////

	// 今日もう送った
	ALREADY_SENT_GREETING_MESSAGE = 70,


	/////////////////////////////////
	// 招待
	/////////////////////////////////

	INVITATION_ID_NOT_FOUND = 80,

	// 招待ポイントボーナスをもらっているので、もう使えない
	INVITATION_BONUS_ALREADY_RECEIVED = 81,

	/////////////////////////////////
	// プレゼント
	/////////////////////////////////

	// プレゼント:発送者がプレゼント受け付けてない
	PRESENT_BLACKLIST_USER_FROM = 88,

	// プレゼント:受信者がプレゼント受け付けてない
	PRESENT_BLACKLIST_USER_TO = 89,

	/////////////////////////////////
	// プレゼント受け取り
	/////////////////////////////////
	GIFT_NOT_FOUND = 90,

	/*
		バグによる相性補正値持ち選手利用禁止状態を拡張用に変更し、
		使用不可であるエラーに変更した。
	*/
	ITEM_CANNOT_BE_USED = 91,

	//　アイテム使用数不正
	ITEM_COUNT_NOT_ENOUGH = 92,

	//　使用不要なアイテムを使用しようとした
	ITEM_NEED_NOT_BE_USED = 93,

	//　売却禁止アイテム
	ITEM_CANNOT_SELL = 94,

	//　売却禁止状態（バーコード選手取得チャレンジ権、黄金ガチャチケット）
	ITEM_CANNOT_SELL_STATE = 95,

	//　使用禁止状態（バーコード選手取得チャレンジ権、黄金ガチャチケット）
	ITEM_CANNOT_GIFT_STATE = 96,

	//　使用禁止状態（カップ戦実施中はアイテム使用不可）
	ITEM_CANNOT_SELL_IN_CUP_MATCH = 97,

	//　交渉中商品アイテム禁止
	ITEM_CANNOT_SELL_ON_TRADE = 98,

	/////////////////////////////////
	// メンテナンス
	/////////////////////////////////

	MAINTAINANCE = 100,

	// 指定された時間内にクライアント側の再送がなかった
	REQUEST_TIMEOUT = 101,

	/////////////////////////////////
	// その他
	/////////////////////////////////

	// email紹介完了した
	ALREADY_SPREAD = 110,

	/////////////////////////////////
	// カップ戦
	/////////////////////////////////

	CUP_NOT_OPEN = 120,
	/// <summary>
	/// The cup codes run without gaps from 120 to 130, and the promotion codes continue directly at
	/// 131.
	/// </summary>
	USER_NOT_JOINED_CUP = 121,
	USER_NOT_REACHED_PHASE = 122,
	USER_PASSED_BY_DEFAULT = 123,
	CANNOT_JOIN_REGISTRATION_CUP_MATCH = 124,
	USER_NOT_LEVEL = 125,
  	USER_NOT_CONTRACT = 126,
   	USER_TRADE_LIMIT = 127,
	USER_CLUB_TEAM = 128,
	USER_FOOTBLLER_TRADE = 129,

    USER_DEFAULT_TRADE = 130,

    //プロモーション
    CAMPAIGN_ID_IS_NOT_FOUND = 131,
    /// <summary>
    /// Campaign codes fill 131 to 138 in order, and FOOTBLLER_HAVE_BUY takes 139 before the trade
    /// block starts at 141.
    /// </summary>
    CAMPAIGN_ID_AND_SERIAL_NOT_MATCH = 132,
    CAMPAIGN_EXPIRED = 133,
    CAMPAIGN_ALREADY_USED = 134,
    CAMPAING_SERIAL_IS_NOT_FOUND = 135,
    CAMPAIGN_SERIAL_ALREADY_USED = 136,
    CAMPAIGN_USER_ALREADY_USED = 137,
    CAMPAIGN_SERIAL_DIFFER_PLATFORM = 138,

    // 選手すでに買取済み
    FOOTBLLER_HAVE_BUY = 139,

    //トレード
    TRADE_IS_ALREADY_OPEN = 141,
    TRADE_IS_ANOTHER_PROPOSE = 142,
    TRADE_IS_CANCELED_FROM_USER = 143,
    TRADE_IS_ALREADY_COMPLETED = 144,
    TRADE_IS_CANCELED_DEAD = 145,
    TRADE_STATE_IS_INVALID = 146,
    TRADE_STATE_INVALID_USER = 147,
    /// <summary>
    /// The trade blacklist pair skips 148 to 150 and mirrors PRESENT_BLACKLIST_USER_FROM and
    /// PRESENT_BLACKLIST_USER_TO at 88 and 89, with one code for the sender side and one for the
    /// receiver side.
    /// </summary>
    TRADE_BLACKLIST_USER_FROM = 151,
    TRADE_BLACKLIST_USER_TO = 152,

   /////////////////////////////////
   // アイテム使用時エラー
   /////////////////////////////////
   // lv加算禁止状態 
    USE_ITEM_FOOTBALLER_MAX_LEVEL = 201,
    /// <summary>
    /// Item-use failures take the 200s, starting at 201 rather than 200.
    /// </summary>
    USE_ITEM_FOOTBALLER_NO_STATUS_BONUS = 202,

	/////////////////////////////////
	// 機種変更時エラー
	/////////////////////////////////
	//入力されたパスワードが、不正なフォーマットである
	USER_PASSWORD_FORMAT_ERROR = 301,
	//過去に利用したパスワードを使用している
	USER_PASSWORD_IS_EQUAL = 302,
	//新規クラブ登録時チェック
	USER_PASSWORD_NEW_CLUB_REGIST_ERROR = 303,
	//機種変更が無効化されたクラブである
	TERMINAL_CHANGE_DISABLED = 311,
	//UUIDがすでに登録済みである
	TERMINAL_CHANGE_UUID_ALREADY_EXIST = 312,
	//機種変更用のパスワードが未登録の状態で、機種変更を行っている。
	TERMINAL_CHANGE_USER_PASSWORD_NOT_SET = 313,
	//不正なユーザからの利用のため、利用を禁止する
	TERMINAL_CHANGE_USER_BANNED = 314,
	//DBのパスワード履歴情報に不整合がている
	TERMINAL_CHANGE_USER_PASSWORD_BANNED = 315,
	//入力されたパスワードが間違っている
	TERMINAL_CHANGE_USER_PASSWORD_IS_NOT_CORRECT = 316,
	//ブラックリストに登録された不正入力が検知されたため、利用を禁止する。
	TERMINAL_CHANGE_BLACK_LIST_USER = 317,

	/////////////////////////////////
	// ガチャ
	/////////////////////////////////
	// ゴールドガチャチケットが所持されている状態でガチャを実行しようとした
	GACHA_MY_GOLD_GACHA_TICKET_EXIST = 401,

	/////////////////////////////////
	// 新規ユーザ登録時
	/////////////////////////////////
	// 新規ユーザ登録時、UUIDによる制限時閾値を超えた
	SAME_DEVICE_TOKEN_LIMIT  = 411,

	/// <summary>
	/// These follow SAME_DEVICE_TOKEN_LIMIT in the listing, but their 420s values place them beside
	/// GACHA_MY_GOLD_GACHA_TICKET_EXIST in the 400s.
	/// </summary>
	GACHA_NG_DIFF_SOLMELOR_POINT = 421,
	GACHA_NG_DIFF_CLUB_MOMEY = 422,
	GACHA_NG_DIFF_FRIEND_POINT = 423,

    //Login時に使用するエラーコードです。ブラックリスト検索に引っかかった template_idがここに入る
    LOGIN_BLACKLIST = 1000,

    //伝説イベントで利用
    LEGEND_NOT_OPEN = 2000, //開催日以外アクセス
    LEGEND_NOT_ENOUGH_POINT = 2001, //伝説ポイントが不足している
    LEGEND_INVALID_RESULT_HASH = 2002, //シミュレーション結果ハッシュが不正
    LEGEND_SKILL_POSITION_NOT_MATCH = 2003, //選んだ技のポジションが空いているポジションと一致していない。
    LEGEND_NOT_PARTICIPATION = 2004, //未参加状態で技の選択を行っている
    /// <summary>
    /// INVALID_SKILL_SLOT_STATE and ITEM_CANNOT_SELL_IN_LEGEND_MATCH lack the LEGEND prefix, yet
    /// they sit in the 2000s legend range, unlike ITEM_CANNOT_SELL_IN_CUP_MATCH at 97.
    /// </summary>
    INVALID_SKILL_SLOT_STATE = 2005, //スロットに所属先のclub_idと異なるclub_idを持つ技を挿入した
    ITEM_CANNOT_SELL_IN_LEGEND_MATCH = 2006, //伝説参加中の場合、選手相性イベント以外のアイテムは売却できない
	LEGEND_ENTRY_VIEWED = 2007, //エントリー済み
	LEGEND_RESULT_VIEWED = 2008, //結果閲覧済み

	LEGEND_SAME_LOGIC_SKILL_ID = 2009, //重複する技が存在

    //プロフィール名関係
    CLUBNAME_DUPLICATED = 3001, //プロフィール名が重複しているエラーコード
    NOT_TO_TIME = 3002, //利用禁止時間であるエラーコード

	/// <summary>
	/// From here, values are spaced by tens, hundreds and thousands rather than by one. A new
	/// member needs an explicit number chosen inside the matching sub-range, because an implicit
	/// one would take the previous value plus one, for example 10101 after DebugForceError.
	/// </summary>
	Non = 10000,
    DebugForceError = 10100,
	NothingHtml = 11000,
	WrongJson = 11010,
	/// <summary>
	/// In the 111xx range, each Nothing member is one below its Wrong partner. For example,
	/// NothingStatusCode is 11100 and WrongStatusCode is 11101, and NothingServerTime is 11110 and
	/// WrongServerTime is 11111.
	/// </summary>
	NothingStatusCode = 11100,
	WrongStatusCode = 11101,
	NothingServerTime = 11110,
	WrongServerTime = 11111,
	ServerTimeOverGapError = 12000,
	FrameTimeBackError = 12010,
	AssignBonusPointsNewFootballerError = 13000,
	AssignBonusPointsOwnedFootballerError = 13010,

	/// <summary>
	/// NetworkManagerError at 19999 is the last value below 20000, where the asset bundle download
	/// codes begin.
	/// </summary>
	NetworkManagerError = 19999,

    /// <summary>
    /// AssetBundleDownLoadTimeOutError at 21000 is the highest number in the enum.
    /// </summary>
    AssetBundleDownLoadError = 20000,
    AssetBundleDownLoadTimeOutError = 21000,
	};
}
