using DataBase;
using System;

/// <summary>
/// Web pages of the cup screens by period.
/// </summary>
public class CupNewsDataManager : ManagerBase<CupNewsDataManager, CupNewsData>
{
	public CupNewsDataManager() : base("cup_news", 1)
	{
	}

	/// <summary>
	/// The row whose period holds date (start_at inclusive, end_at exclusive); null when none does.
	/// </summary>
	public static CupNewsData GetData(DateTime date)
	{
		foreach (var data in AllData) {
			if (DateTime.Parse(data.start_at) <= date && date < DateTime.Parse(data.end_at)) {
				return data;
			}
		}
		return null;
	}
}
