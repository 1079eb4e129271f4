/*
 * Enumerates the server API commands the client can issue, each tagged with a UrlAttribute holding
 * its endpoint path, plus a short list of error categories. Commands are numbered implicitly from
 * 0 in declaration order, so inserting or moving a member shifts the value of every member after
 * it. Endpoints for a feature are declared together, with begin, start and save groups for each
 * kind of match.
 */
namespace Network
{
	public enum Command
	{
		/// <summary>
		/// アプリケーション状態の取得
		/// </summary> 
		[UrlAttribute("get_application_status")]
		GetApplicationStatus,
		/// <summary>
		/// マスターの取得
		/// </summary> 
		[UrlAttribute("get_master_versions")]
		GetMasterVersions,
		/// <summary>
		/// GetMasters is 2, following GetApplicationStatus at 0 and GetMasterVersions at 1 in the
		/// implicit numbering.
		/// </summary>
		[UrlAttribute("get_masters")]
		GetMasters,
		
		/// <summary>
		/// Paths are lowercase snake case regardless of the member's casing, so GetURLRedirect maps
		/// to get_url_redirect.
		/// </summary>
		[UrlAttribute("get_url_redirect")]
		GetURLRedirect,
	
		/// <summary>
		/// UUIDの取得
		/// </summary>
		[UrlAttribute("login")]
		Login,
		[UrlAttribute("sign_up")]
		SignUp,
		/// <summary>
		/// The member is named SignUpDummy but its path is create_dummy_user, so match server
		/// routes by path rather than by member name.
		/// </summary>
		[UrlAttribute("create_dummy_user")]
		SignUpDummy,

		/// <summary>
		/// ユーザー情報
		/// </summary>
		[UrlAttribute("get_user")]
		GetUser,
		[UrlAttribute("save_user")]
		SaveUser,

		/// <summary>
		/// チーム情報の取得
		/// </summary>
		[UrlAttribute("get_user_team")]
		GetUserTeam,

		/// <summary>
		/// 選手情報のセーブ
		/// </summary>
		[UrlAttribute("save_user_team")]
		SaveUserTeam,
		/// <summary>
		/// Barcode footballer listing sits with the team commands, apart from the barcode check and
		/// creation commands declared further down.
		/// </summary>
		[UrlAttribute("get_barcode_footballers")]
		GetBarcodeFootballers,

		// タクティカル
		[UrlAttribute("get_tactical_training_states")]
		GetTacticalTrainingStates,
		/// <summary>
		/// Tactical training uses three paths: one reads states, one begins a transaction and one
		/// saves a single state.
		/// </summary>
		[UrlAttribute("begin_tactical_training_transaction")]
		BeginTacticalTrainingTransaction,
		[UrlAttribute("save_tactical_training_state")]
		SaveTacticalTrainingState,

		/// <summary>
		/// Training matches use begin, start and save paths, and AssignBonusPoints is declared in
		/// the same group.
		/// </summary>
		[UrlAttribute("begin_training_match_transaction")]
		BeginTrainingMatchTransaction,
		[UrlAttribute("start_training_match")]
		StartTrainingMatch,
		[UrlAttribute("save_training_match")]
		SaveTrainingMatch,
		[UrlAttribute("assign_bonus_points")]
		AssignBonusPoints,

		// セルフトレーニング
		[UrlAttribute("begin_individual_training_transaction")]
		BeginIndividualTraining,
		/// <summary>
		/// Self training's paths use the individual_training stem, so the heading and the path
		/// names differ.
		/// </summary>
		[UrlAttribute("start_individual_training")]
		StartIndividualTraining,
		[UrlAttribute("save_individual_training")]
		SaveIndividualTraining,

		// ショップ関連
		[UrlAttribute("purchase_shop_item")]
		PurchaseShopItem,
		[UrlAttribute("purchase_money")]
		PurchaseMoney,
		/// <summary>
		/// Purchases are split by path, with purchase_money and a separate purchase_money_android.
		/// </summary>
		[UrlAttribute("purchase_money_android")]
		PurchaseMoneyAndroid,

		//ランキング
		[UrlAttribute("get_league_match_stats")]
		GetLeagueMatchStats,
		[UrlAttribute("get_league_match_stats_of_users")]
		GetLeagueMatchStatsOfUsers,
		
		// 対戦リーグ
		[UrlAttribute("get_league_match_opponents")]
		GetLeagueMatchOpponents,
		/// <summary>
		/// League, friend, cup, night cup and legend matches each repeat the pattern of a begin
		/// transaction path, a start match path and a save match path.
		/// </summary>
		[UrlAttribute("begin_league_match_transaction")]
		BeginLeagueMatchTransaction,
		[UrlAttribute("start_league_match")]
		StartLeagueMatch,
		[UrlAttribute("save_league_match")]
		SaveLeagueMatch,

		//フレンド
		[UrlAttribute("get_friend_match_opponents")]
		GetFriendMatchOpponents,
		[UrlAttribute("begin_friend_match_transaction")]
		BeginFriendMatchTransaction,
		[UrlAttribute("start_friend_match")]
		StartFriendMatch,
		[UrlAttribute("save_friend_match")]
		SaveFriendMatch,

		//カップ
		[UrlAttribute("get_cup_info")]
		GetCupInfo,
		[UrlAttribute("save_cup_result_viewed")]
		SaveCupResultViewed,
		[UrlAttribute("get_cup_calculated_flags")]
		GetCupCalculatedFlags,
		[UrlAttribute("get_cup_rank_users")]
		GetCupRankUsers,
		[UrlAttribute("get_user_cup_results")]
		GetUserCupResults,
		[UrlAttribute("get_cup_helpers")]
		GetCupHelpers,
		[UrlAttribute("get_cup_match_opponent")]
		GetCupMatchOpponent,
		/// <summary>
		/// SaveAccessHistory is declared inside the cup group, but its path carries no cup prefix.
		/// </summary>
		[UrlAttribute("save_access_history")]
		SaveAccessHistory,
		//トランザクション
		[UrlAttribute("begin_cup_match_transaction")]
		BeginCupMatchTransaction,
		[UrlAttribute("start_cup_match")]
		StartCupMatch,
		[UrlAttribute("save_cup_match")]
		SaveCupMatch,

		//ナイトカップ
		[UrlAttribute("get_night_cup_info")]
		GetNightCupInfo,
		[UrlAttribute("get_night_cup_match_opponent")]
		GetNightCupMatchOpponent,
		[UrlAttribute("save_night_cup_result_viewed")]
		SaveNightCupResultViewed,
		[UrlAttribute("get_user_night_cup_results")]
		GetUserNightCupResults,
		[UrlAttribute("get_night_cup_rank_users")]
		GetNightCupRankUsers,
		[UrlAttribute("get_night_cup_calculated_flags")]
		GetNightCupCalculatedFlags,
		/// <summary>
		/// Night cup commands mirror the cup commands with a night_cup stem, including their own
		/// begin, start and save group.
		/// </summary>
		[UrlAttribute("begin_night_cup_match_transaction")]
		BeginNightCupMatchTransaction,
		[UrlAttribute("start_night_cup_match")]
		StartNightCupMatch,
		[UrlAttribute("save_night_cup_match")]
		SaveNightCupMatch,

		// バーコード
		[UrlAttribute("check_barcode_id")]
		CheckBarcodeId,
		[UrlAttribute("create_barcode_footballer")]
		CreateBarcodeFootballer,

		//-----フレンド申請、解除関連-----

		/// <summary>
		/// フレンド取得(申請一覧)
		/// </summary>
		[UrlAttribute("get_friendships")]
		GetFriendships,

		/// <summary>
		/// フレンド取得(候補一覧)
		/// </summary>
		[UrlAttribute("get_friend_candidates")]
		GetFriendCandidates,

		/// <summary>
		/// フレンド申請
		/// </summary>
		[UrlAttribute("propose_friendships")]
		ProposeFriendships,

		/// <summary>
		/// フレンド申請取り消し
		/// </summary>
		[UrlAttribute("withdraw_friendship_proposals")]
		WithdrawFriendshipProposals,

		/// <summary>
		/// フレンド解除
		/// </summary>
		[UrlAttribute("cancel_friendships")]
		CancelFriendships,

		/// <summary>
		/// フレンド承認
		/// </summary>
		[UrlAttribute("accept_friendship_proposals")]
		AcceptFriendshipProposals,

		/// <summary>
		/// フレンド申請拒否
		/// </summary>
		[UrlAttribute("decline_friendship_proposals")]
		DeclineFriendshipProposals,

		/// <summary>
		/// 挨拶(よろしく送信)
		/// </summary>
		[UrlAttribute("greeting")]
		Greeting,

		[UrlAttribute("get_activity")]
		GetActivity,

		/// <summary>
		/// 招待フレンド記入
		/// </summary>
		[UrlAttribute("invite")]
		Invite,

		/// <summary>
		/// ガチャ報酬日別取得
		/// </summary>
		[UrlAttribute("get_gacha_play_histories")]
		GetGachaPlayHistories,

		/// <summary>
		/// ガチャ実行(1回引き)
		/// </summary>
		[UrlAttribute("play_gacha")]
		PlayGacha,

		/// <summary>
		/// ガチャ実行(11回引き)
		/// </summary>
		[UrlAttribute("play_gacha_eleven")]
		PlayGachaEleven,

		/// <summary>
		/// 選手登場リスト一覧取得
		/// </summary>
		[UrlAttribute("get_gacha_footballer_histories")]
		GetGachaListHistories,

		/// <summary>
		/// 選手BOX一覧取得
		/// </summary>
		[UrlAttribute("get_user_box_items")]
		GetUserBoxItems,

		/// <summary>
		/// 選手BOXを受け取る
		/// </summary>
		[UrlAttribute("receive_user_box_item")]
		ReceiveUserBoxItem,

		/// <summary>
		/// 選手BOXを売却する
		/// </summary>
		[UrlAttribute("sell_user_box_item")]
		SellUserBoxItem,

		/// <summary>
		/// 受信BOX履歴取得
		/// </summary>
		[UrlAttribute("get_user_box_histories")]
		GetUserBoxHistoryItems,

		/// <summary>
		/// 送信BOX履歴取得
		/// </summary>
		[UrlAttribute("get_user_box_histories")]
		GetUserBoxSendHistoryItems,

		/// <summary>
		/// UUID変更
		/// </summary>
		[UrlAttribute("change_uuid")]
		GetChange_uuid,

		/// <summary>
		/// アイテムボックス一覧取得
		/// </summary>
		[UrlAttribute("get_user_item_stacks")]
		GetUserItemStacks,

		/// <summary>
		/// アイテム使用(トレーニング用)
		/// </summary>
		[UrlAttribute("use_item")]
		UseItem,

		/// <summary>
		/// アイテム使用(レベルアップ用)
		/// </summary>
		[UrlAttribute("use_item_footballer_level_up")]
		UseLevelupItem,

		/// <summary>
		/// アイテム使用(ステータスリセット用)
		/// </summary>
		[UrlAttribute("use_item_footballer_status_reset")]
		UseStatusResetItem,

		/// <summary>
		/// アイテム売却
		/// </summary>
		[UrlAttribute("sell_item")]
		SellItem,

		/// <summary>
		/// アイテム受け取り
		/// </summary>
		[UrlAttribute("get_gifts")]
		GetGifts,

		/// <summary>
		/// アイテム贈り物送信
		/// </summary>
		[UrlAttribute("send_gift")]
		SendGift,


        // フレンドトレード
		[UrlAttribute("get_trade_status_of_friends")]
		GetTradeStatusOfFriend,
		[UrlAttribute("propose_trade")]
		ProposeTrade,
		[UrlAttribute("cancel_trade")]
		CancelTrade,
		[UrlAttribute("accept_trade")]
		AcceptTrade,
		[UrlAttribute("get_trade")]
		GetTrade,              // トレード成立後のフレンド側
		/// <summary>
		/// TradeNotify maps to notify_trade, with the verb first in the path but last in the member
		/// name.
		/// </summary>
		[UrlAttribute("notify_trade")]
		TradeNotify,

		// カップ用ヘルパー設定
		[UrlAttribute("get_user_cup_helper_setting")]
		GetUserCupHelperSetting,     // カップ用ヘルパー設定 選手配置一覧取得
		/// <summary>
		/// SaveCupHelperSetting drops the User its path save_user_cup_helper_setting keeps, unlike
		/// the neighbouring get command.
		/// </summary>
		[UrlAttribute("save_user_cup_helper_setting")]
		SaveCupHelperSetting,    // カップ用ヘルパー設定 選手配置一覧セーブ
		[UrlAttribute("get_user_cup_helper_footballer")]
		GetUserCupHelperFootballer,    // カップ用ヘルパー設定 選手情報取得
		[UrlAttribute("save_user_cup_helper_footballer")]
		SaveUserCupHelperFootballer,    // カップ用ヘルパー設定 選手情報セーブ

		[UrlAttribute("spread_result")]
		SpreadResult,

		// シリアル読込
		[UrlAttribute("activate_serial")]
		Serial,

		[UrlAttribute("get_device_model_info")]
		GetDeviceModelInfo,

		[UrlAttribute("create_payload")]
		CreatePayload,

		// 初回起動
		[UrlAttribute("save_first_boot")]
		SaveFirstBoot,

		// 利用規約解除
		[UrlAttribute("save_use_agreement2")]
		SaveUseAgreement2,

		// チュートリアルやり直し
		[UrlAttribute("restart_tutorial")]
		RestartTutorial,

		// チュートリアル用チーム登録
		[UrlAttribute("get_tutorial_team")]
		GetTutorialTeam,

		// クラブ名登録処理
		[UrlAttribute("save_team_established")]
		SaveTeamEstablished,

		// ユニフォーム
		[UrlAttribute("save_user_uniform")]
		SaveUserUniform,

		// 追加分
		[UrlAttribute("get_legend_info")]
		GetLegendInfo,
		/// <summary>
		/// Legend commands follow the cup layout: info, result viewed, helpers and a begin, start
		/// and save group, then team save and load.
		/// </summary>
		[UrlAttribute("save_legend_result_viewed")]
		SaveLegendResultViewed,
		[UrlAttribute("get_legend_helpers")]
		GetLegendHelpers,
		[UrlAttribute("begin_legend_match_transaction")]
		BeginLegendMatchTransaction,
		[UrlAttribute("start_legend_match")]
		StartLegendMatch,
		[UrlAttribute("save_legend_match")]
		SaveLegendMatch,
		[UrlAttribute("save_Legend_user_team")]
		SaveLegendUserTeam,
		[UrlAttribute("get_legend_user_team")]
		GetLegendUserTeam,

		// レジェンド用ヘルパー設定
		[UrlAttribute("get_user_legend_helper_setting")]
		GetUserLegendHelperSetting,
		/// <summary>
		/// Legend helper settings mirror the cup helper group, with get and save paths for both the
		/// setting and the footballer.
		/// </summary>
		[UrlAttribute("save_user_legend_helper_setting")]
		SaveUserLegendHelperSetting,
		[UrlAttribute("get_user_legend_helper_footballer")]
		GetUserLegendHelperFootballer,
		[UrlAttribute("save_user_legend_helper_footballer")]
		SaveUserLegendHelperFootballer,


		//スキルスロット
		[UrlAttribute("play_skill_slot")]
		GetPlaySkillSlot,
		/// <summary>
		/// Nickname get and save sit under the skill slot heading, and GetPlaySkillSlot maps to
		/// play_skill_slot despite its Get prefix.
		/// </summary>
		[UrlAttribute("get_user_nicknames")]
		GetNickNames,
		[UrlAttribute("save_user_nicknames")]
		SaveNickName,

		// スキルスロットアイテム
		[UrlAttribute("use_item_footballer_give_skill")]
		GetUseItemFootballerGiveSkill,
		/// <summary>
		/// Giving and deleting skills use use_item_footballer paths, like the level up and status
		/// reset item commands.
		/// </summary>
		[UrlAttribute("use_item_footballer_del_skill")]
		GetUseItemFootballerDelSkill,

		//LegendEntryViewed
		[UrlAttribute("save_legend_entry_viewed")]
		SaveLegendEntryViewed,

		// ガチャレート確認
		[UrlAttribute("get_spec_status")]
		GetItemExpRate,

		// チャレンジクエスト
		[UrlAttribute("get_user_challenge_status")]
		GetTutorial2Progress,

		/// <summary>
		/// Kind carries no UrlAttribute and, since numbering starts at 0 without gaps, equals the
		/// count of commands declared above it.
		/// </summary>
		Kind,

		// 追加分
		[UrlAttribute("get_auction_market")]
		GetAuctionMarket,

		/// <summary>
		/// GetAuctionMarket is Kind plus one and each later command adds one more, so any range
		/// that stops at Kind leaves all of them out.
		/// </summary>
		[UrlAttribute("get_auction_user_footballer")]
		GetAuctionUserFootballer,

		[UrlAttribute("save_auction_user_footballer")]
		SaveAuctionUserFootballer,

		[UrlAttribute("save_buy_auction_footballer")]
		SaveBuyAuctionFootballer,



		// ログインルーレット取得
		[UrlAttribute("get_daily_active")]
		GetDailyActive,

		// ログインルーレットユーザー情報取得
		[UrlAttribute("get_daily_active_user_info")]
		GetDailyActiveUserInfo,

		// ログインルーレット報酬取得
		[UrlAttribute("save_daily_active_award")]
		SaveDailyActiveAward,



		/// <summary>
		/// Paths use the sginin spelling as written, with GetSginin, GetSgininUser and SaveSginin
		/// mapping onto get_sginin, get_sginin_user and save_sginin.
		/// </summary>
		[UrlAttribute("get_sginin")]
		GetSginin,
		[UrlAttribute("get_sginin_user")]
		GetSgininUser,
		[UrlAttribute("save_sginin")]
		SaveSginin,

		/// <summary>
		/// Holiday awards use a get and save pair, like several other reward groups here.
		/// </summary>
		[UrlAttribute("get_holiday_award")]
		GetHolidayAward,
		[UrlAttribute("save_holiday_award")]
		SaveHolidayAward,

		/// <summary>
		/// Gacha present, gacha free time and award tip commands each map to a get_ path.
		/// </summary>
		[UrlAttribute("get_gacha_present_active")]
		GetGachaPresentActive,
		[UrlAttribute("get_gacha_free_time")]
		GetGachaFreeTime,
		[UrlAttribute("get_award_tips")]
		GetAwardTips,

		// VIP情報取得
		[UrlAttribute("get_user_vip_info")]
		GetUserVipInfo,
		/// <summary>
		/// VIP has separate reads for info, level and award user info, with SaveVipAward as its
		/// only save path.
		/// </summary>
		[UrlAttribute("get_user_vip_level")]
		GetUserVipLevel,
		[UrlAttribute("save_vip_award")]
		SaveVipAward,
		[UrlAttribute("get_vip_award_user_info")]
		GetVipAwardUserInfo,

		// ルーレット報酬取得
		[UrlAttribute("get_lottery_award")]
		GetLotteryAward,
		/// <summary>
		/// Lottery commands pair an award read with a reset read, a user info read and SaveLottery
		/// as the save path.
		/// </summary>
		[UrlAttribute("get_reset_lottery_award")]
		GetResetLotteryAward,

		[UrlAttribute("get_user_lottery_info")]
		GetUserLotteryInfo,

		[UrlAttribute("save_lottery")]
		SaveLottery,

		/// <summary>
		/// The sign-in add info and award pair extend the sginin group but are declared last, so
		/// their values are the highest in the enum.
		/// </summary>
		[UrlAttribute("get_sginin_add_info")]
		GetSgininAddInfo,
		[UrlAttribute("save_sginin_add_award")]
		SaveSgininAddAward,
	}
	/// <summary>
	/// Non is 0 through Session at 4, so Kind is 5, the count of the categories above it.
	/// </summary>
	public enum ErrorType
	{
		Non,
		Connect,
		Etc,
		Maintainance,
		Session,
		Kind
	}
}
