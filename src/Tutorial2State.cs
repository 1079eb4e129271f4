/*
 * Tracks tutorial missions as bit flags: bit n-1 of status means mission n is achieved, and
 * effect_status marks it as already shown. clear_status is not serialized and collects missions
 * that were newly achieved. CopyFrom sets those bits by comparing the old status with the incoming
 * one before it overwrites it. IsClear(int) reports one of them and then clears it, so each new
 * achievement is reported once.
 */
using UnityEngine;
using System;

[JsonSerializable]
public class Tutorial2State : ICloneable
{
	public int progress;
	public int status;
	public int effect_status;
	[JsonNonSerialized]
	public int clear_status;

	public enum MISSION
	{
		NONE = 0,
		M2_GET_LOGIN_BONUS		= 1,
		M10_STRENGTHENING_TEAM	= 2,
		M5_CHANGE_MEMBER		= 3,
		M8_GET_LEAGUE_WIN		= 4,
		M12_USE_POINT			= 5,
		M14_GREETING_FRIEND		= 6,
		M3_PLAY_FRIEND_GACHA	= 7,
		M13_PLAY_SELFTRAINING	= 8,
		M11_GET_FORMATION_442D	= 9,
		MISSION_NUM = 9,
		MISSION_TOTAL_NUM = 9,
	}
	public enum PROGRESS
	{
		NONE			= 0,
		START			= 1,
		END				= 2,
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	
	public object Clone()
	{
		Tutorial2State cloneData = new Tutorial2State ();
		cloneData.CopyFrom (this);
		return cloneData;
	}
	
	public void CopyFrom(Tutorial2State src)
	{
		for (int i = 0; i < (int)MISSION.MISSION_NUM; i++) {
			// Only the first nine bits are compared because the loop stops at MISSION_NUM. For
			// example, old status 0b001 and new 0b011 set clear bit 1, which is mission 2.
			int nowstatus = (status & (1 << i));
			int newstatus = src.status & (1 << i);
			DebugTool.Log(i+ "old:" + nowstatus + " new:" + newstatus);
			if(nowstatus == 0 && newstatus != 0)
			{
				this.clear_status |= (1 << i );
			}
		}	
		progress = src.progress;
		status = src.status;
		effect_status = src.effect_status;
	}
	//指定ミッションが達成されているかチェック（表示側での利用を想定）
	public bool IsClear(int _no )
	{
		bool ret = false;
		// Mission numbers are 1-based, and 0, negatives or numbers above 9 return false.
		if (_no > 0 && _no <= (int)MISSION.MISSION_NUM) {
			ret = (( clear_status & (1 << (_no -1))) != 0);
			if(ret){
				clear_status &= ~(1 << (_no -1));
			}
		}
		return ret;
	}
	public bool IsClear()
	{
		return ( clear_status > 0 );
	}
	public void InitializeClearStatus()
	{
		clear_status = 0;
	}
	//全ミッションが達成されているかチェック
	public bool IsComplete()
	{
		for (int i = 0; i < (int)MISSION.MISSION_NUM; i++) {
			if(( status & (1 << i)) == 0){
				return false;
			}
		}
		return true;
	}
	//指定ミッションが達成されているかチェック（表示側での利用を想定）
	public bool GetState(int _no )
	{
		bool ret = false;
		if (_no > 0 && _no <= (int)MISSION.MISSION_NUM) {
			ret = (( status & (1 << (_no -1))) != 0);
		}
		return ret;
	}
	//指定ミッションが演出済みかどうかチェック（表示側での利用を想定）
	public bool GetEffectState(int _no )
	{
		bool ret = false;
		if (_no > 0 && _no <= (int)MISSION.MISSION_NUM) {
			ret = (( effect_status & (1 << (_no -1))) != 0);
		}
		return ret;
	}
}
