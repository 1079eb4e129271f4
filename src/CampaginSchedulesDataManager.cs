/*
 * Answers campaign questions by scanning the "campaign_schedules" table for a row whose
 * campaign_type equals a type number read from GameConstantDataManager and whose start_at to
 * end_at window holds a given moment. GetSchduleData is the shared lookup, returning the first
 * active row of a type, and most Is* methods only ask it about DateTime.Now. The per-id checks for
 * gachas and items repeat the window test inline so they can also match target_id. Every check
 * parses the stored date strings with DateTime.Parse, which throws on a string it cannot read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;
using UnityEngine;

/// <summary>
/// Campaign Schedules Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class CampaginSchedulesDataManager : ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>
{
	public CampaginSchedulesDataManager() : base("campaign_schedules", 1)
	{
		
	}

	/// <summary>
	/// Tests the passed date, not the current time. Only the first active exp row is looked at, so
	/// if that row has target_id 0 the result is false even when a later active row has a nonzero
	/// target.
	/// </summary>
	public static bool IsExpDouble(DateTime _date)
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
		CampaginSchedulesData data = GetSchduleData(_date, expType);
		if(data != null)
		{
			if (data.target_id == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsSale()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_ITEM_SALE").intValue;

		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shares the chance-up constant with IsGachaWeightUp but ignores target_id, so any active
	/// chance-up row counts.
	/// </summary>
	public static bool IsGacha()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	public static bool IsWebView()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_WEB_VIEW").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}
	
	public static bool IsLoginViewExp()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_EXP").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	
	public static bool IsLoginViewExpSupple()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	public static bool IsLoginViewExp3Supple()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_EXP3_SUPPLE").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}
	
	public static bool IsLoginViewSilverGacha()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_SILVER_GACHA").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	public static bool IsLoginViewCupStamina()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_CUP_STAMINA").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	public static bool IsLoginViewNightCup()
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_NIGHT_CUP").intValue;
		
		if(GetSchduleData(System.DateTime.Now, expType) != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike IsGacha, this keeps scanning past active rows aimed at other gachas and is true only
	/// when some active chance-up row targets gachaId.
	/// </summary>
	public static bool IsGachaWeightUp(int gachaId)
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP").intValue;

		foreach( CampaginSchedulesData data in AllData)
		{
			if(data.campaign_type == expType)
			{
				TimeSpan startToday = System.DateTime.Now - System.DateTime.Parse(data.start_at);
				TimeSpan endToday = System.DateTime.Parse(data.end_at) - System.DateTime.Now;

				// Start is inclusive and end exclusive: a row running from 10:00 to 12:00 matches
				// at exactly 10:00 but no longer at 12:00.
				if (startToday.TotalSeconds >= 0 && endToday.TotalSeconds > 0)
				{
					if (data.target_id == gachaId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool IsGachaPrice(int gachaId)
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_SALE").intValue;
		
		foreach( CampaginSchedulesData data in AllData)
		{
			if(data.campaign_type == expType)
			{
				TimeSpan startToday = System.DateTime.Now - System.DateTime.Parse(data.start_at);
				TimeSpan endToday = System.DateTime.Parse(data.end_at) - System.DateTime.Now;
				
				if (startToday.TotalSeconds >= 0 && endToday.TotalSeconds > 0)
				{
					if (data.target_id == gachaId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool IsGachaInitPrice(int gachaId)
	{
		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_INIT_PRICE").intValue;
		
		foreach( CampaginSchedulesData data in AllData)
		{
			if(data.campaign_type == expType)
			{
				TimeSpan startToday = System.DateTime.Now - System.DateTime.Parse(data.start_at);
				TimeSpan endToday = System.DateTime.Parse(data.end_at) - System.DateTime.Now;
				
				if (startToday.TotalSeconds >= 0 && endToday.TotalSeconds > 0)
				{
					if (data.target_id == gachaId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false early when no sale is active, then looks for an active sale row whose
	/// target_id equals itemId; the early IsSale call walks the table a second time.
	/// </summary>
	public static bool IsSaleItemId(int itemId)
	{
		if(!IsSale())
		{
			return false;
		}

		int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_ITEM_SALE").intValue;
		
		foreach( CampaginSchedulesData data in AllData)
		{
			if(data.campaign_type == expType)
			{
				TimeSpan startToday = System.DateTime.Now - System.DateTime.Parse(data.start_at);
				TimeSpan endToday = System.DateTime.Parse(data.end_at) - System.DateTime.Now;
				
				if (startToday.TotalSeconds >= 0 && endToday.TotalSeconds > 0)
				{
					if (data.target_id == itemId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds display text for the first campaign of expType active at _date, or returns an empty
	/// string when none is active.
	/// </summary>
	public static string GetExpCampaignTime(DateTime _date, int expType)
	{
		CampaginSchedulesData schedulesData = GetSchduleData(_date, expType);
		if(schedulesData == null)
		{
			return string.Empty;
		}

		string startTime = schedulesData.start_at;
		string endTime = schedulesData.end_at;
		string tiemText = string.Empty;
		int seccode = 3;
		// Cuts the last three characters from each time string, so one ending "10:00:00" becomes
		// one ending "10:00"; a string shorter than three characters makes Remove throw.
		startTime = startTime.Remove(startTime.Length-seccode, seccode);
		endTime = endTime.Remove(endTime.Length-seccode, seccode);
		tiemText = string.Format ("{0} 〜 {1}", startTime, endTime);

		// A non-empty text field replaces the computed range entirely.
		if (!string.IsNullOrEmpty(schedulesData.text))
		{
			tiemText = schedulesData.text;
		}
		return tiemText;
	}

	/// <summary>
	/// Returns the first row, in AllData order, of the given type whose window holds _date, or
	/// null; the same inclusive start and exclusive end apply.
	/// </summary>
	public static CampaginSchedulesData GetSchduleData(DateTime _date, int expType)
	{
		foreach( CampaginSchedulesData data in AllData)
		{
			if(data.campaign_type == expType)
			{
				TimeSpan startToday = _date - System.DateTime.Parse(data.start_at) ;
				TimeSpan endToday = System.DateTime.Parse(data.end_at) -_date;
		
				if (startToday.TotalSeconds >= 0 && endToday.TotalSeconds > 0)
				{
					return data;
				}
			}
		}
		return null;
	}

}
