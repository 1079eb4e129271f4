using DataBase;

/// <summary>
/// Per-position stat bonuses, keyed by the position bonus id FieldPlayer computes.
/// </summary>
public class PositionBonusDataManager : ManagerBase<PositionBonusDataManager, PositionBonusData>
{
	public PositionBonusDataManager() : base("position_bonuses", 1)
	{
	}
}
