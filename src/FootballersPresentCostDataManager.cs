using DataBase;

/// <summary>
/// Footballer present costs.
/// </summary>
public class FootballersPresentCostDataManager : ManagerBase<FootballersPresentCostDataManager, FootballersPresentCostData>
{
	public FootballersPresentCostDataManager() : base("footballers_present_costs", 1)
	{
	}

	/// <summary>
	/// The cost row of a kind and rarity; null when there is none.
	/// </summary>
	public static FootballersPresentCostData Get(int footballerType, int rarity)
	{
		foreach (var data in AllData) {
			if (data.footballer_type == footballerType && data.rarity_id == rarity) {
				return data;
			}
		}
		return null;
	}
}
