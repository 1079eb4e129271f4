using DataBase;

/// <summary>
/// The legend-mode texts, key to text, read like TextDataManager.Change.
/// </summary>
public class LegendTextDataManager : ManagerBase<LegendTextDataManager, LegendTextData>
{
	public LegendTextDataManager() : base("legend_texts", 1)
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
