using DataBase;

/// <summary>
/// Match-engine constants keyed by name (Get("BASE_TACTICAL_BONUS_FACTOR")).
/// </summary>
public class MatchConstantDataManager : ManagerBase<MatchConstantDataManager, MatchConstantData>
{
	public MatchConstantDataManager() : base("match_constants", 1, "name")
	{
	}
}
