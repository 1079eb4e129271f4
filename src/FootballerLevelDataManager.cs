using DataBase;

/// <summary>
/// Footballer level table per rarity.
/// </summary>
public class FootballerLevelDataManager : ManagerBase<FootballerLevelDataManager, FootballerLevelData>
{
	public FootballerLevelDataManager() : base("footballer_levels", 1)
	{
	}

	/// <summary>
	/// Highest level per rarity, indexed by rarity_id (0 where a rarity has no rows).
	/// </summary>
	public int[] LevelMax { get; private set; }

	/// <summary>
	/// The row for a rarity and level; null when there is none.
	/// </summary>
	public static FootballerLevelData Get(int rarity, int level)
	{
		foreach (var data in AllData) {
			if (data.rarity_id == rarity && data.level == level) {
				return data;
			}
		}
		return null;
	}

	public override void AfterSetup()
	{
		int maxRarity = 0;
		foreach (var data in Dictionary.Values) {
			maxRarity = System.Math.Max(maxRarity, data.rarity_id);
		}
		int[] levelMax = new int[maxRarity + 1];
		foreach (var data in Dictionary.Values) {
			levelMax[data.rarity_id] = System.Math.Max(levelMax[data.rarity_id], data.level);
		}
		LevelMax = levelMax;
	}
}
