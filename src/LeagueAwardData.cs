/*
 * Defines league award rows and a manager that gathers the award rows for one award id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class LeagueAwardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int award_id;
	public readonly int footballer_id;
	public readonly int item_id;
	public readonly int cnt;

	private LeagueAwardData()
	{
	}

    protected LeagueAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class LeagueAwardDataManager : DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>
{
	public LeagueAwardDataManager() : base("league_awards", 1)
	{
	}

	/// <summary>
	/// Compares league with each row's award_id and returns matches in AllData order, or an empty
	/// array when none match.
	/// </summary>
	public static LeagueAwardData[] MakeList(int league)
	{
		List<LeagueAwardData> awards = new List<LeagueAwardData>();

		foreach (var award in AllData)
		{
			if (award.award_id == league)
			{
				awards.Add(award);
			}
		}

		return awards.ToArray();
	}
}
