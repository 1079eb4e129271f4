using DataBase;

/// <summary>
/// Legend levels by team power.
/// </summary>
public class LegendLevelsDataManager : ManagerBase<LegendLevelsDataManager, LegendLevelsData>
{
	public LegendLevelsDataManager() : base("legend_levels", 1)
	{
	}

	/// <summary>
	/// The level whose power band holds power; below every band the lowest level, above every band
	/// the highest.
	/// </summary>
	public static int GetLegendLevel(int power)
	{
		LegendLevelsData lowest = null;
		LegendLevelsData highest = null;
		foreach (var data in AllData) {
			if (data.GetAdequate(power)) {
				return data.level;
			}
			if (lowest == null || data.min_player_power < lowest.min_player_power) {
				lowest = data;
			}
			if (highest == null || data.max_player_power > highest.max_player_power) {
				highest = data;
			}
		}
		if (lowest == null) {
			return 0;
		}
		return (power < lowest.min_player_power) ? lowest.level : highest.level;
	}

	/// <summary>
	/// The legend club power of a level; 0 for an unknown level.
	/// </summary>
	public static int GetLegendPower(int level)
	{
		foreach (var data in AllData) {
			if (data.level == level) {
				return data.legend_player_power;
			}
		}
		return 0;
	}
}
