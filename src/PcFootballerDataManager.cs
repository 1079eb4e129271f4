using DataBase;

/// <summary>
/// The obtainable (PC) footballers.
/// </summary>
public class PcFootballerDataManager : ManagerBase<PcFootballerDataManager, PcFootballerData>
{
	public PcFootballerDataManager() : base("pc_footballers", 1)
	{
	}

	/// <summary>
	/// Like Get, but an unknown id gives null instead of the broken-data dialog.
	/// </summary>
	public static PcFootballerData GetPcFootBaller(int id)
	{
		if (!ContainsId(id.ToString())) {
			return null;
		}
		return Get(id);
	}
}
