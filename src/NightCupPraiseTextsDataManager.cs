using DataBase;

/// <summary>
/// Night cup result comments.
/// </summary>
public class NightCupPraiseTextsDataManager : ManagerBase<NightCupPraiseTextsDataManager, NightCupPraiseTextsData>
{
	public NightCupPraiseTextsDataManager() : base("night_cup_praise_texts", 1)
	{
	}
}
