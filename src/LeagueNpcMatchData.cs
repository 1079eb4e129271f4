/*
 * Defines rows that pair a league with an NPC club, formation, category and possibility value, and
 * a manager that lists the rows for one league.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class LeagueNpcMatchData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int league_id;
	public readonly int category_id;
	public readonly int possibility;
	public readonly int npc_club_id;
	public readonly int formation_id;

	private LeagueNpcMatchData()
	{
	}

    protected LeagueNpcMatchData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class LeagueNpcMatchDataManager : DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>
{
	public LeagueNpcMatchDataManager() : base("league_npc_matches", 1)
	{
	}

	/// <summary>
	/// Filters by league_id in AllData order and returns an empty array when the league has no
	/// rows. No weighting by possibility is applied here.
	/// </summary>
	public static LeagueNpcMatchData[] MakeList(int league)
	{
		List<LeagueNpcMatchData> matches = new List<LeagueNpcMatchData>();

		foreach (var match in AllData)
		{
			if (match.league_id == league)
			{
				matches.Add(match);
			}
		}

		return matches.ToArray();
	}
}
