using DataBase;

/// <summary>
/// Club levels, keyed by level.
/// </summary>
public class ClubLevelDataManager : ManagerBase<ClubLevelDataManager, ClubLevelData>
{
	public ClubLevelDataManager() : base("club_levels", 1)
	{
	}

	/// <summary>
	/// The highest club level in the table.
	/// </summary>
	public int LevelMax { get; private set; }

	public override void AfterSetup()
	{
		int max = 0;
		foreach (var data in Dictionary.Values) {
			max = System.Math.Max(max, data.id);
		}
		LevelMax = max;
	}
}
