/*
 * Holds the legend mode state that the server returns and checks stage missions after a match. The
 * four DataSet methods copy server result dictionaries into LegendCircleResult and
 * LegendMissionResult objects, counting entries into circle_now, pre_circle_now, stage_now and
 * pre_stage_now. After a match, callers set formation_id, rarity_sum, finish_pattern_ids,
 * skill_ids and both scores, then call GetMissionResultHash. That method runs CheckMissionSuccess,
 * which loads the current stage's four missions and has SetMissionSuccess mark each one as met or
 * not, then hashes the achieved stage id together with those values.
 */
using Network;
using System.Collections.Generic;
using System.Text;


/// <summary> レジェンド戦サーバーレスポンスの受け取りをまとめたもの</summary>
public class LegendCircleResult
{
	/// <summary>
	/// A plain copy of one ResLegendCircleResult entry, filled field by field in CircleDataSet and
	/// PreCircleDataSet.
	/// </summary>
	public int legend_circle_id;
	public int circle_number;
	public int legend_level;
	public int item_id;
	public int entry_viewed;
	public int result_viewed;
	public int sloat_flag;
	public int goal_diff;
	public int win;
	public int lose;
	public int draw;

	public LegendCircleResult() { }

}
public class LegendMissionResult
{
	/// <summary>
	/// A plain copy of one ResLegendMissionResult entry, filled by MissionDataSet and
	/// PreMissionDataSet.
	/// </summary>
	public int legend_circle_id;
	public int legend_mission_id;
	public int circle_number;
	public int mission_number;
	public int challenge_cnt;
	public int success_cnt;

	public LegendMissionResult() { }

}

public class LegendUserFootBallerPower
{
	public int id;
	public int type;
	public int power;

	public LegendUserFootBallerPower() { }
}

public class FP_CorrectionParam
{
	public int[] param = new int [9];

	public FP_CorrectionParam() { }
}

public class GK_CorrectionParam
{
	public int[] param = new int [5];

	public GK_CorrectionParam() { }
}

/// <summary>
/// レジェンド情報　変数名・型情報等はサーバーのレスポンスに準拠しています
/// </summary>
public class LegendInfo {
	/// <summary>
	/// These bounds sort mission ids into kinds and are always compared exclusively: 1001-1099
	/// formation, 1101-1999 star count, 2001-2099 finish pattern, 2101-2999 activated skill.
	/// </summary>
	private const int FORMATION_START   = 1000;
	private const int FORMATION_END_STAR= 1100;
	private const int STAR_END_FINISH	= 2000;
	private const int FINISH_END_SKILL	= 2100;
	private const int SKILL_END			= 3000;

	public int legend_schedule_id;
	public int previous_legend_schedule_id;
	public int next_legend_schedule_id;
	public int legend_level;
	public int pre_legend_level;
	public int circle_now;
	public int pre_circle_now;
	public int stage_old = 1;
	public int stage_now;
	public int pre_stage_now;
	
	public int circle_id;
	/// <summary>
	/// mission_id holds the current stage's four mission ids. SetMissionSuccess sets result_id[i]
	/// to the same id when that mission is met and to 0 when it is checked and not met.
	/// </summary>
	public int[] mission_id = new int[4];
	public int[] result_id = new int[4];
	public int formation_id;
	public int rarity_sum;
	/// <summary>
	/// These hold raw ids; SetMissionSuccess adds 2000 or 2100 to them before comparing with
	/// mission ids.
	/// </summary>
	public List<int> finish_pattern_ids = new List<int>();
	public List<int> skill_ids = new List<int>();

	/// <summary>
	/// Keys are taken from the server dictionaries as given; GetNowCircleId and GetPreCircleId read
	/// the entry whose key equals the dictionary's count.
	/// </summary>
	public Dictionary<int, LegendCircleResult> legend_circle_result = new Dictionary<int, LegendCircleResult>();
	public Dictionary<int, LegendMissionResult> legend_mission_result = new Dictionary<int, LegendMissionResult>();
	public Dictionary<int, LegendCircleResult> previous_legend_circle_result = new Dictionary<int, LegendCircleResult>();
	public Dictionary<int, LegendMissionResult> previous_legend_mission_result = new Dictionary<int, LegendMissionResult>();

	public int user_score;
	public int opponent_score;
	public int result_mission_id;
	/// <summary>
	/// Set true by CheckMissionSuccess when all four missions are met.
	/// </summary>
	public bool f_stamp = false;

	public int TeamPower = 2600;

	public int correctionValue;
	public bool plus_minus;
	public List<FP_CorrectionParam> FP_Param = new List<FP_CorrectionParam>();
	public GK_CorrectionParam GK_Param = new GK_CorrectionParam();

	public LegendMissionResult previous_mission = new LegendMissionResult();

	void Start()
	{

	}
	
	void Update()
	{
	}

	public void Clear()
	{
		// Resets the current-schedule circle and mission data and the match inputs, so the DataSet
		// methods can Add again. The previous_ dictionaries and pre_ counters are left as they
		// are.
		legend_schedule_id = 0;
		circle_now = 0;
		stage_now = 0;
		legend_circle_result.Clear();
		legend_mission_result.Clear();
		formation_id = 0;
		rarity_sum = 0;
		finish_pattern_ids.Clear();
		skill_ids.Clear();
		user_score = 0;
		opponent_score = 0;
	}

	public int GetNowCircleId()
	{
		// Assumes keys run from 1 to Count: with keys 1, 2 and 3 it returns the circle id stored
		// under key 3. A dictionary with no key equal to its count throws KeyNotFoundException.
		int cnt = legend_circle_result.Count;
		return legend_circle_result[cnt].legend_circle_id;
	}

	public int GetPreCircleId()
	{
		int cnt = previous_legend_circle_result.Count;
		return previous_legend_circle_result[cnt].legend_circle_id;
	}

	public int GetEntryFlag()
	{
		// Reads the entry keyed 0, which must exist or KeyNotFoundException is thrown.
		return legend_circle_result[0].entry_viewed;
	}

	public bool CircleDataSet( Dictionary<int, ResLegendCircleResult> temp_info )
	{
		if( temp_info == null ){ return false; }
		
		// circle_now is the number of circle entries received, not a key or an id.
		circle_now	= temp_info.Count;
		DebugTool.Log( "<color=green>circle_now = </color>" + circle_now );
		
		LegendCircleResult onecircle;
		foreach( int key in temp_info.Keys )
		{
			onecircle = new LegendCircleResult();
			
			DebugTool.Log( "<color=green>key = </color>" + key );
			
			// Each .Value throws InvalidOperationException if the server left that field null;
			// only item_id falls back to 0.
			onecircle.legend_circle_id   = temp_info[key].legend_circle_id.Value;
			
			onecircle.circle_number		 = temp_info[key].circle_number.Value;
			
			onecircle.legend_level		 = temp_info[key].legend_level.Value;
			// Overwritten on every pass, so legend_level ends up with the level of the last entry
			// enumerated.
			legend_level = temp_info[key].legend_level.Value;
			DebugTool.Log( "<color=green>legend_level = </color>" + legend_level );
			
			if( !temp_info[key].item_id.HasValue ){ onecircle.item_id = 0; }
			else{ onecircle.item_id				 = temp_info[key].item_id.Value;}
			
			onecircle.entry_viewed		 = temp_info[key].entry_viewed.Value;
			
			onecircle.result_viewed		 = temp_info[key].result_viewed.Value;
			
			onecircle.sloat_flag		 = temp_info[key].slot_flg.Value;
			
			onecircle.goal_diff			 = temp_info[key].goal_diff.Value;
			
			onecircle.win				 = temp_info[key].win.Value;
			
			onecircle.lose				 = temp_info[key].lose.Value;
			
			onecircle.draw				 = temp_info[key].draw.Value;

			// Add throws ArgumentException if the key is already present, so data from an earlier
			// call must be cleared first.
			legend_circle_result.Add( key, onecircle );
			onecircle = null;
		}
		return true;
	}

	public bool PreCircleDataSet( Dictionary<int, ResLegendCircleResult> temp_info )
	{
		if( temp_info == null ){ return false; }
		
		// Same copy as CircleDataSet, but into the previous_ dictionary and the pre_ fields.
		pre_circle_now	= temp_info.Count;
		DebugTool.Log( "<color=green>pre_circle_now = </color>" + pre_circle_now );
		
		LegendCircleResult onecircle;
		foreach( int key in temp_info.Keys )
		{
			onecircle = new LegendCircleResult();
			
			DebugTool.Log( "<color=green>key = </color>" + key );
			
			onecircle.legend_circle_id   = temp_info[key].legend_circle_id.Value;
			
			onecircle.circle_number		 = temp_info[key].circle_number.Value;
			
			onecircle.legend_level		 = temp_info[key].legend_level.Value;
			// As with legend_level, the last entry enumerated wins.
			pre_legend_level = temp_info[key].legend_level.Value;
			DebugTool.Log( "<color=green>pre_legend_level = </color>" + pre_legend_level );
			
			if( !temp_info[key].item_id.HasValue ){ onecircle.item_id = 0; }
			else{ onecircle.item_id				 = temp_info[key].item_id.Value;}
			
			onecircle.entry_viewed		 = temp_info[key].entry_viewed.Value;
			
			onecircle.result_viewed		 = temp_info[key].result_viewed.Value;
			
			onecircle.sloat_flag		 = temp_info[key].slot_flg.Value;
			
			onecircle.goal_diff			 = temp_info[key].goal_diff.Value;
			
			onecircle.win				 = temp_info[key].win.Value;
			
			onecircle.lose				 = temp_info[key].lose.Value;
			
			onecircle.draw				 = temp_info[key].draw.Value;

			// Clear does not empty this dictionary, so a second call with overlapping keys throws
			// on Add.
			previous_legend_circle_result.Add( key, onecircle );
			onecircle = null;
		}
		return true;
	}

	public bool MissionDataSet( Dictionary<int, ResLegendMissionResult> temp_info )
	{
		if( temp_info == null ){ return false; }
		
		// stage_now counts the mission entries received; CheckMissionSuccess later uses it as the
		// stage number.
		stage_now = temp_info.Count;
		DebugTool.Log( "<color=lime>現在のステージ数 = </color>" + stage_now );
		
		LegendMissionResult onecircle;
		foreach( int key in temp_info.Keys )
		{
			onecircle = new LegendMissionResult();

			DebugTool.Log( "<color=lime>key = </color>" + key );
			
			// Every field is read through .Value, so any null field in the response throws
			// InvalidOperationException.
			onecircle.legend_circle_id   = temp_info[key].legend_circle_id.Value;
			onecircle.legend_mission_id  = temp_info[key].legend_mission_id.Value;
			onecircle.circle_number		 = temp_info[key].circle_number.Value;
			onecircle.mission_number	 = temp_info[key].mission_number.Value;
			onecircle.challenge_cnt		 = temp_info[key].challenge_cnt.Value;
			onecircle.success_cnt		 = temp_info[key].success_cnt.Value;
			legend_mission_result.Add( key, onecircle );

			onecircle = null;
		}
		return true;
	}

	public bool PreMissionDataSet( Dictionary<int, ResLegendMissionResult> temp_info )
	{
		if( temp_info == null ){ return false; }
		
		// Same copy as MissionDataSet, into previous_legend_mission_result and pre_stage_now.
		pre_stage_now = temp_info.Count;
		DebugTool.Log( "<color=lime>pre_stage_now = </color>" + pre_stage_now );
		
		LegendMissionResult onecircle;
		foreach( int key in temp_info.Keys )
		{
			onecircle = new LegendMissionResult();
			
			DebugTool.Log( "<color=lime>key = </color>" + key );
			
			onecircle.legend_circle_id   = temp_info[key].legend_circle_id.Value;
			onecircle.legend_mission_id  = temp_info[key].legend_mission_id.Value;
			onecircle.circle_number		 = temp_info[key].circle_number.Value;
			onecircle.mission_number	 = temp_info[key].mission_number.Value;
			onecircle.challenge_cnt		 = temp_info[key].challenge_cnt.Value;
			onecircle.success_cnt		 = temp_info[key].success_cnt.Value;
			previous_legend_mission_result.Add( key, onecircle );
			
			onecircle = null;
		}
		return true;
	}

	public string GetMissionResultHash()
	{
		TextLoginfo textLogInfo = new TextLoginfo();

		LogInfoParam param1 = new LogInfoParam();
		LogInfoParam param2 = new LogInfoParam();
		LogInfoParam param3 = new LogInfoParam();
		LogInfoParam param4 = new LogInfoParam();
		LogInfoParam param5 = new LogInfoParam();
		LogInfoParam param6 = new LogInfoParam();

		// Each value is added under its field name, so the hashed text depends on formation_id,
		// rarity_sum, both id lists and both scores as they stand at this call.
		param1.SetInfoParam( "formation_id",		1, string.Empty, formation_id );
		textLogInfo.ParamAdd( param1 );

		param2.SetInfoParam( "rarity_sum",			1, string.Empty, rarity_sum );
		textLogInfo.ParamAdd( param2 );

		param3.SetInfoParam( "finish_pattern_ids",	2, string.Empty, 0, finish_pattern_ids );
		textLogInfo.ParamAdd( param3 );

		param4.SetInfoParam( "skill_ids",			2, string.Empty, 0, skill_ids );
		textLogInfo.ParamAdd( param4 );

		param5.SetInfoParam( "user_score",			1, string.Empty, user_score );
		textLogInfo.ParamAdd( param5 );

		param6.SetInfoParam( "opponent_score",		1, string.Empty, opponent_score );
		textLogInfo.ParamAdd( param6 );

		// Must run before the string is built, because it sets result_mission_id, which is placed
		// in front of the JSON.
		CheckMissionSuccess();         

		// result_mission_id is 0 when any mission failed, so the prefix also records whether the
		// stage was cleared.
		string log = result_mission_id + textLogInfo.TextLogToJson();
		DebugTool.Log( "<color=lime>*******************result_json******************</color>" );
		DebugTool.Log( "<color=lime>Json = </color>" + log );
			
		// The UTF-8 bytes of the string are hashed with SHA-256 and returned as hex text.
		byte[] bs = Utility.CalcSha256( Encoding.UTF8.GetBytes( log ) );
		string hash = Utility.BytesToHexString( bs );
			
		DebugTool.Log( "<color=lime>Hash = </color>" + hash );
		return hash;
	}

	public void CheckMissionSuccess()
	{
		// The stage is looked up by the current circle id and stage_now, so circle and mission
		// data must both be loaded already.
		LegendMissionsData stageData = LegendMissionsDataManager.GetStageData( GetNowCircleId(), stage_now );
		mission_id[0] = stageData.mission_type_id1;
		mission_id[1] = stageData.mission_type_id2;
		mission_id[2] = stageData.mission_type_id3;
		mission_id[3] = stageData.mission_type_id4;

		// Fills result_id from the four mission ids just copied, so it must come after them.
		SetMissionSuccess();

		// One unmet mission ends the loop, sets result_mission_id to 0 and leaves f_stamp
		// untouched.
		for( int i = 0; i < 4; i ++ )
		{
			if( mission_id[i] != result_id[i] )
			{
				result_mission_id = 0;
				return;
			}
		}
		f_stamp = true;
		// With all four met, the stage's own id becomes result_mission_id.
		result_mission_id = stageData.id;
	}

	public void SetMissionSuccess()
	{
		// In the finish-pattern and skill branches, result_id is reset to 0 before the ids are
		// checked.
		for( int i = 0; i < 4; i ++ )
		{
			// Ids that fit none of the branches below, such as 0 or 3000, leave result_id[i] as it
			// was.
			DebugTool.Log( "<color=lime>mission_id[i] = </color>" + mission_id[i] );
			// Formation and star-count missions always count as met here; no match data is
			// checked.
			if( 	mission_id[i] > FORMATION_START && 
					mission_id[i] < FORMATION_END_STAR )
			{
				result_id[i] = mission_id[i];
				DebugTool.Log( "<color=lime>フォーメーション成功</color>" );
			}
			else if(	mission_id[i] > FORMATION_END_STAR && 
						mission_id[i] < STAR_END_FINISH )
			{
				result_id[i] = mission_id[i];
				DebugTool.Log( "<color=lime>星数成功</color>" );
			}
			else if(	mission_id[i] > STAR_END_FINISH && 
						mission_id[i] < FINISH_END_SKILL )
			{
				result_id[i] = 0;
				foreach( int j in finish_pattern_ids )
				{
					DebugTool.Log( "<color=lime>finish_pattern_ids = </color>" + j );
					// Finish pattern 5 matches mission id 2005. Any match in the list sets
					// result_id, and later non-matches do not undo it.
					if( mission_id[i] == j + STAR_END_FINISH )
					{
						result_id[i] = mission_id[i];
						DebugTool.Log( "<color=lime>フィニッシュパターン成功</color>" );
					}
					else
					{
						DebugTool.Log( "<color=led>フィニッシュパターン失敗</color>" );
					}
				}
			}
			else if(	mission_id[i] > FINISH_END_SKILL && 
						mission_id[i] < SKILL_END )
			{
				result_id[i] = 0;
				foreach( int j in skill_ids )
				{
					DebugTool.Log( "<color=lime>skill_ids = </color>" + j );
					DebugTool.Log( "<color=lime>mission_id[i] = </color>" + mission_id[i] );
					DebugTool.Log( "<color=lime>buf = </color>" + ( j + FINISH_END_SKILL ) );
					// Skill id 12 matches mission id 2112, with the same any-match rule as finish
					// patterns.
					if( mission_id[i] == j + FINISH_END_SKILL )
					{
						result_id[i] = mission_id[i];
						DebugTool.Log( "<color=lime>発動スキル成功</color>" );
					}
					else
					{
						DebugTool.Log( "<color=led>発動スキル失敗</color>" );
					}
				}
			}
			// 勝利　勝：3001
			else if(	mission_id[i] == 3001 )
			{
				// Only a strict win counts; a draw gives 0.
				if( user_score > opponent_score )
				{
					result_id[i] = mission_id[i];
					DebugTool.Log( "<color=lime>勝利成功</color>" );
				}
				else
				{
					result_id[i] = 0;
				}
			}

			// 全勝
			//   1点以上：3101, 2点以上：3102, 3点以上：3103, 4点以上：3104, 5点以上：3105
			// シャットアウト（負けない）
			//   完封：3201, 1失点以内：3202, 2失点以内：3203
			// クインテットWin
			//   2点差以上：3301, 3点差以上：3302, 4点差以上：3303, 5点差以上：3304
			else if(	mission_id[i] > 3100 && mission_id[i] < 3400 )
			switch( mission_id[i] )
			{
			case 3101:
				// 3101 to 3105 need at least 1 to 5 goals scored, whatever the opponent scored.
				if( user_score >= 1 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3102:
				if( user_score >= 2 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3103:
				if( user_score >= 3 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3104:
				if( user_score >= 4 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3105:
				if( user_score >= 5 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3201:
				// 3201 to 3203 need at most 0, 1 or 2 goals conceded, win or not.
				if( opponent_score == 0 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3202:
				if( opponent_score <= 1 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3203:
				if( opponent_score <= 2 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3301:
				// 3301 to 3304 need a goal margin of at least 2 to 5. Example: a 4-1 result gives
				// a margin of 3, meeting 3301 and 3302 but not 3303.
				if( user_score - opponent_score >= 2 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3302:
				if( user_score - opponent_score >= 3 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3303:
				if( user_score - opponent_score >= 4 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			case 3304:
				if( user_score - opponent_score >= 5 )
				{
					result_id[i] = mission_id[i];
				}
				else
				{
					result_id[i] = 0;
				}
				break;
			// Ids from 3101 to 3399 that no case names, such as 3106, are marked unmet.
			default : result_id[i] = 0;
				break;
			}
		}
	}

}
