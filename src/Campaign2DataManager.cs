/*
 * Lists the "campaignzsy" rows whose start_at to end_at period holds the current time, logging
 * each add or skip. checkPeriod does the test with both ends inclusive, so a row is still listed
 * at the exact end moment.
 */
using System;
using System.Collections.Generic;
using DataBase;

public class Campaign2DataManager : ManagerBase<Campaign2DataManager, Campaign2Data>
{
	public Campaign2DataManager() : base("campaignzsy", 1)
	{

	}

	public static Campaign2Data[] MakeList()
	{
		var list = new List<Campaign2Data>();

		var now = DateTime.Now;
		foreach(var it in AllData)
		{
			if(checkPeriod(now, it)){
				list.Add(it);
				DebugTool.Log("CampaignDataManager.MakeList() add  " + it.name);
			} else {
				DebugTool.Log("CampaignDataManager.MakeList() skip " + it.name);
			}
		}
		return list.ToArray();
	}

	public static bool checkPeriod(DateTime in_date, Campaign2Data in_data)
	{
		bool check_ret = false;
		if( (in_date >= DateTime.Parse(in_data.start_at))
		   && (in_date <= DateTime.Parse(in_data.end_at)) ){
			check_ret = true;
		}
		return check_ret;
	}
}
