using DataBase;

/// <summary>
/// Cup result comments.
/// </summary>
public class CupPraiseTextsDataManager : ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>
{
	public CupPraiseTextsDataManager() : base("cup_praise_texts", 1)
	{
	}

	/// <summary>
	/// The comment for a phase and rank; null when none applies.
	/// </summary>
	public static string GetPraiseText(int phase, int rank)
	{
		foreach (var data in AllData) {
			if (data.phase_id == phase && data.min_rank <= rank && rank <= data.max_rank) {
				return data.text;
			}
		}
		return null;
	}
}
