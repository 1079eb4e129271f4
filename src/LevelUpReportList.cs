/*
 * Keeps report entries in insertion order, with helpers that compare data from before and after a
 * request and append entries for what went up. StartReport hands the whole list to LevelUpReport,
 * which shows the entries in order. IsExistLvUpTeam tells the reporter whether a ClubLevelUp entry
 * is present, which decides whether the image screen plays first.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
// 能力上昇などのリスト（構成要素：LevelUpReportData）
//----------------------------------------
public class LevelUpReportList
{
	private List<LevelUpReportData> list = new List<LevelUpReportData>();

	public LevelUpReportList()
	{
	}
	
	/// <summary>
	/// Accepts null entries; the reporter and IsExistLvUpTeam skip them.
	/// </summary>
	public void Add(LevelUpReportData data) {
		list.Add(data);
	}

	public int Count {
		get {
			return list.Count;
		}
	}

	public LevelUpReportData this[int index] {
		get {
			return list[index];
		}
		set {
			list[index] = value;
		}
	}

	// レポート表示開始
	public void StartReport(LevelUpReport.Callback callback = null)
	{
		LevelUpReport.StartReport(this, callback);
	}

	// 送信前から受信後で特定のものを比較して送信すべきレポートを作る
	public void AutoAddFootballerLevelUp(Dictionary<long, OwnedFootballerData> oldOwnedFootballerData, Dictionary<long, OwnedFootballerData> newOwnedFootballerData)
	{
		// Every footballer who went up in one comparison goes into this single list, so they all
		// appear together in one dialog.
		List<LevelUpReportData.ListItemParam> itemParams = new List<LevelUpReportData.ListItemParam>();

		// 送信後で送信前の選手データがあり、レベルアップしている場合はリストに追加する
		foreach (OwnedFootballerData ownedFootballer in newOwnedFootballerData.Values) {
			// Footballers found only in the new data are skipped, since there is no old level to
			// compare with.
			if (oldOwnedFootballerData.ContainsKey(ownedFootballer.id) == false) continue;

			OwnedFootballerData oldOwnedFootballer = (OwnedFootballerData)oldOwnedFootballerData[ownedFootballer.id];
			// Only a strict rise adds a row: level 5 to 7 adds a row showing 5 and 7, while 7 to 7
			// adds nothing.
			if (oldOwnedFootballer.level < ownedFootballer.level) {
				LevelUpReportData.ListItemParam param = new LevelUpReportData.ListItemParam(ownedFootballer.commonData.name, oldOwnedFootballer.level, ownedFootballer.level);
				itemParams.Add(param);
			}
		}
		// 1件以上は同時に表示
		if (itemParams.Count > 0) {
			LevelUpReportData data = LevelUpReportData.CreateFootballerLevelUp(itemParams);
			Add(data);
		}
	}

	// 送信前から送信後でクラブレベルがあがっていたらリストに追加する
	public void AutoAddClubLevelUp(UserData oldUserData, UserData newUserData)
	{
		// Only a higher level adds an entry; an equal or lower level adds nothing.
		if (oldUserData.level < newUserData.level) {
			LevelUpReportData data = LevelUpReportData.CreateClubLevelUp(oldUserData.level, newUserData.level);
			Add(data);
		}
	}
	
	public void AutoAddLeagueUp(UserData oldUserData, UserData newUserData)
	{
		// Any change of league id adds a LeagueUp entry, whichever direction it moves.
		if (oldUserData.league_id != newUserData.league_id) {
			LevelUpReportData data = LevelUpReportData.CreateLeagueUp(oldUserData.league_id, newUserData.league_id);
			Add(data);
		}
	}
	
	// 送信前から受信後で特定のものを比較して送信すべきレポートを作る
	public void AutoAddHomeTownStadiumLevelUp(UserData oldUserData, UserData newUserData)
	{
		// 送信前から送信後でクラブレベルがあがっていたらリストに追加する
		ClubLevelData oldClb	= ClubLevelDataManager.Get(oldUserData.level);
		// Both records come from club-level master data, so the hometown and stadium checks depend
		// only on the two club levels.
		ClubLevelData newClb	= ClubLevelDataManager.Get(newUserData.level);
		
		// Background and stadium are checked separately, so one level rise can add up to two
		// entries. Ids with no message come back null and are not added.
		if( oldClb.background_id != newClb.background_id ) {
			LevelUpReportData data	= LevelUpReportData.CreateHomeTownLevelUp( newClb.background_id );
			if( data != null ) {
				Add( data );
			}
		}
		
		if( oldClb.stadium_id != newClb.stadium_id ) {
			LevelUpReportData data	= LevelUpReportData.CreateStadiumLevelUp( newClb.stadium_id );
			if( data != null ) {
				Add( data );
			}
		}
	}

	/// <summary>
	/// Returns true at the first non-null ClubLevelUp entry, which includes hometown and stadium
	/// entries since they share that type.
	/// </summary>
	public bool IsExistLvUpTeam()
	{
		bool ret = false;

		for( int i = 0; i < this.list.Count; ++i ) {
			LevelUpReportData data = this.list[i];
			if( data == null )
			{
				continue;
			}

			if( data.type == LevelUpReportData.ReportType.ClubLevelUp ) {
				ret = true;
				break;
			}
		}

		return ret;
	}
}
