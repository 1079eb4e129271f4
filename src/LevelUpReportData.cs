/*
 * Defines one report entry: its type, the dialog message and optional list rows. Static factories
 * build each kind of entry by reading text templates from TextDataManager and master data from the
 * data managers, filling in names, levels and award items. The hometown, stadium and
 * league-preview factories can return null when there is nothing to show, so callers check the
 * result before adding it. ListItemParam carries either a name with old and new levels or an item
 * id with a count, matching the two row kinds LevelUpReport draws.
 */
using System.Collections.Generic;
using System.Linq;

//----------------------------------------
// 能力上昇のリストを構成する要素
//----------------------------------------
public class LevelUpReportData
{
	/// <summary>
	/// The type picks both the dialog appearance and how itemParams are drawn in LevelUpReport.
	/// </summary>
	public enum ReportType : int
	{
		FootballerLevelUp,
		ClubLevelUp,
		FormationGet,
		LeagueUp,
	}


	// 表示メッセージ
	public ReportType type;
	public string message;
	/// <summary>
	/// Null for entries that show only the message.
	/// </summary>
	public List<ListItemParam> itemParams;

	public LevelUpReportData(ReportType type, string message, List<ListItemParam> itemParams = null)
	{
		this.type = type;
		this.message = message;
		this.itemParams = itemParams;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	//----------------------------------------
	// インスタンス生成
	//----------------------------------------
	// 選手のレベルアップ
	public static LevelUpReportData CreateFootballerLevelUp(List<ListItemParam> itemParams)
	{
		// The message is the same fixed text however many footballers are listed.
		string message = TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_PLAYER");
		return new LevelUpReportData(ReportType.FootballerLevelUp, message, itemParams);
	}

	/// <summary>
	/// Wraps one footballer in a one-row list and delegates to the list overload.
	/// </summary>
	public static LevelUpReportData CreateFootballerLevelUp(string name, int oldLevel, int newLevel)
	{
		List<ListItemParam> list = new List<ListItemParam>();
		ListItemParam param = new ListItemParam(name, oldLevel, newLevel);
		list.Add(param);
		return CreateFootballerLevelUp(list);
	}

	// クラブランクアップ
	public static LevelUpReportData CreateClubLevelUp(int oldLevel, int newLevel)
	{	
		// The new level is format argument {0} and the old level is {1}; the stat lines below use
		// the same order.
		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_CLUB"), newLevel ,oldLevel);

		ClubLevelData cldNext = ClubLevelDataManager.Get(newLevel);
		ClubLevelData cldOld = ClubLevelDataManager.Get(oldLevel);

		// Each stat line is appended only when that value differs between the two levels. Example:
		// equal match points but different footballer counts add just the footballer line.
		if( cldNext.max_training_point != cldOld.max_training_point ) {
			message += "\n" + string.Format( TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_TRAINING_COST"), cldNext.max_training_point, cldOld.max_training_point );
		}
		if( cldNext.max_match_point != cldOld.max_match_point ) {
			message += "\n" + string.Format( TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_MATCH_COST"),    cldNext.max_match_point, cldOld.max_match_point );
		}
		if( cldNext.max_footballer_cnt != cldOld.max_footballer_cnt ) {
			message += "\n" + string.Format( TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_FOOTBALLER"),  cldNext.max_footballer_cnt, cldOld.max_footballer_cnt );
		}


		return new LevelUpReportData(ReportType.ClubLevelUp, message, null);
	}

	// フォーメーション入手
	public static LevelUpReportData CreateFormationGet(int formation)
	{
		FormationData formationData = FormationDataManager.Get(formation);
		string message;

		// The tutorial wording is used while ShortTutorialManager reports it is running.
		if( ShortTutorialManager.IsExec() ) {
			message = string.Format(TextDataManager.Change("C_TUTORIAL_MESSAGE_MASTERED_FORMATION"), formationData.name);
		} else {
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_MASTERED_FORMATION"), formationData.name);
		}

		return new LevelUpReportData(ReportType.FormationGet, message, null);
	}
	
	// ランクアップ
	public static LevelUpReportData CreateLeagueUp(int oldLeague, int newLeague)
	{
		LeagueData leagueData = LeagueDataManager.Get(oldLeague);
		LeagueData newLeagueData = LeagueDataManager.Get(newLeague);
		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_RANKUP_LEAGUE"), newLeagueData.name, leagueData.name);
		// Awards come from the old league's award_id. CreateLeaguePreview reads the new league's
		// awards instead.
		LeagueAwardData[] awardList = LeagueAwardDataManager.MakeList(leagueData.award_id);
		List<ListItemParam> list = new List<ListItemParam>();
		foreach(LeagueAwardData data in awardList) {
			ListItemParam param = new ListItemParam(data.item_id, data.cnt);
			list.Add(param);
		}
		return new LevelUpReportData(ReportType.LeagueUp, message, list);
	}
	
	// プレビュー
	public static LevelUpReportData CreateLeaguePreview(int oldLeague, int newLeague)
	{
		LeagueData oldleagueData = LeagueDataManager.Get(oldLeague);
		LeagueData newleagueData = LeagueDataManager.Get(newLeague);
		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_PREVIEW_LEAGUE"), newleagueData.name, oldleagueData.name);
		LeagueAwardData[] awardList = LeagueAwardDataManager.MakeList(newleagueData.award_id);
		List<ListItemParam> list = new List<ListItemParam>();
		foreach(LeagueAwardData data in awardList) {
			ListItemParam param = new ListItemParam(data.item_id, data.cnt);
			list.Add(param);
		}
		// A preview whose league has no awards returns null. CreateLeagueUp keeps entries with an
		// empty list.
		if (list.Count <= 0) return null;
		return new LevelUpReportData(ReportType.LeagueUp, message, list);
	}

	// 自宅のレベルアップ
	public static LevelUpReportData CreateHomeTownLevelUp(int newLevel)
	{
		string message = null;

		// Only levels 2, 3 and 4 build a message, from the key prefix plus the level (level 3
		// gives the key ending in _3). Any other level leaves message null, so the method returns
		// null.
		switch( newLevel ) {
		case 1:
			break;

		case 2:
		case 3:
		case 4:
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_HOMETOWN_" + newLevel));
			break;

		default:
			break;
		}

		if( string.IsNullOrEmpty(message)) {
			return null;
		}

		// Typed as ClubLevelUp, so it uses the club dialog appearance and also triggers the image
		// screen in LevelUpReport.
		return new LevelUpReportData(ReportType.ClubLevelUp, message, null);
	}
	
	// スタジアムのレベルアップ
	public static LevelUpReportData CreateStadiumLevelUp(int newID)
	{
		string message = null;
		
		// Only ids 2 to 5 map to a text key; any other id returns null.
		switch( newID ) {
		case 2:
		case 3:
		case 4:
		case 5:
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_STADIUM_" + newID));
			break;
			
		default:
			break;
		}
		
		if( string.IsNullOrEmpty(message)) {
			return null;
		}
		
		return new LevelUpReportData(ReportType.ClubLevelUp, message, null);
	}
	
	/// <summary>
	/// Each constructor sets only its own fields, and the rest keep their defaults (null or 0).
	/// </summary>
	public class ListItemParam
	{
		public string name;
		public int oldLevel;
		public int newLevel;
		
		public int itemId;
		public int itemCount;

		public ListItemParam(string name, int oldLevel, int newLevel)
		{
			this.name = name;
			this.oldLevel = oldLevel;
			this.newLevel = newLevel;
		}

		public ListItemParam( int itemId, int itemCount )
		{
			this.itemId = itemId;
			this.itemCount = itemCount;
		}
	}
}
