using System.Collections.Generic;
using DataBase;

/// <summary>
/// Which field players take each tactical role.
/// </summary>
public class TeamTacticsDataManager : ManagerBase<TeamTacticsDataManager, TeamTacticsData>
{
	public TeamTacticsDataManager() : base("team_tactics", 1)
	{
	}

	/// <summary>
	/// The field player indices that take role in formation; empty when the table has no row.
	/// </summary>
	public static int[] roleActorsNumbers(int formation, int role)
	{
		foreach (var data in AllData) {
			if (data.formation_id == formation && data.role_id == role) {
				var list = new List<int>();
				foreach (string part in (data.actors ?? string.Empty).Split(';')) {
					if (part.Trim().Length > 0) {
						list.Add(int.Parse(part.Trim()));
					}
				}
				return list.ToArray();
			}
		}
		return new int[0];
	}
}
