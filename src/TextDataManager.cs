using DataBase;

/// <summary>
/// The interface texts, key to text. It is the one table that also ships inside the application
/// (Resources/DataBase), so texts exist before the first master download.
/// </summary>
public class TextDataManager : ManagerBase<TextDataManager, TextData>
{
	public TextDataManager() : base("texts", 1)
	{
	}

	/// <summary>
	/// The text for key. An unknown key (or a table not yet loaded) gives the key itself, so the
	/// screen shows which text is missing, and is logged.
	/// </summary>
	public static string Change(string key)
	{
		if (string.IsNullOrEmpty(key)) {
			return string.Empty;
		}
		if (IsExistInstance && ContainsId(key)) {
			return Get(key).text;
		}
		if (DataDefine.IsNoTextWarning) {
			DebugTool.LogWarning(managerName + " no text key=[" + key + "]");
		}
		return key;
	}
}
