using DataBase;

/// <summary>
/// Words forbidden in club and footballer names.
/// </summary>
public class NgWordDataManager : ManagerBase<NgWordDataManager, NgWordData>
{
	public NgWordDataManager() : base("ng_words", 1)
	{
	}

	/// <summary>
	/// False when name contains any forbidden word, ignoring case.
	/// </summary>
	public static bool IsValid(string name)
	{
		if (name == null) {
			return true;
		}
		foreach (var data in AllData) {
			if (!string.IsNullOrEmpty(data.word) && name.IndexOf(data.word, System.StringComparison.OrdinalIgnoreCase) >= 0) {
				return false;
			}
		}
		return true;
	}
}
