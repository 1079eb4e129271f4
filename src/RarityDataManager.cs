using System.Collections.Generic;
using DataBase;

/// <summary>
/// Footballer rarities.
/// </summary>
public class RarityDataManager : ManagerBase<RarityDataManager, RarityData>
{
	public RarityDataManager() : base("rarities", 1)
	{
	}

	/// <summary>
	/// Draws one row with rand, weighted by barcode_rate, walking the rows in id order so that the same
	/// seed always gives the same row. Null when every weight is 0.
	/// </summary>
	public RarityData GetRandom(System.Random rand)
	{
		var list = new List<RarityData>(AllData);
		list.Sort(delegate(RarityData a, RarityData b) { return a.id - b.id; });
		int total = 0;
		foreach (var data in list) {
			total += data.barcode_rate;
		}
		if (total <= 0) {
			return null;
		}
		int value = rand.Next(total);
		foreach (var data in list) {
			value -= data.barcode_rate;
			if (value < 0) {
				return data;
			}
		}
		return null;
	}
}
