using DataBase;

/// <summary>
/// Skills, keyed by skill_id * 10 + level.
/// </summary>
public class SkillDataManager : ManagerBase<SkillDataManager, SkillData>
{
	public SkillDataManager() : base("skills", 1)
	{
	}

	/// <summary>
	/// The skill a skill-ball item teaches; null when the item teaches none.
	/// </summary>
	public static SkillData GetSkill(int itemId)
	{
		foreach (var data in AllData) {
			if (data.item_id == itemId) {
				return data;
			}
		}
		return null;
	}
}
