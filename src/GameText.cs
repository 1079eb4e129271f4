/*
 * Looks up a skill's name under the key skillID * 10 + skillLevel, e.g. ID 12, level 3 gives 123.
 */
using UnityEngine;

public class GameText : MonoBehaviour
{
    public static string GetSkillNameByTypeAndLevel(int skillID, int skillLevel)
    {
        string name;
        SkillData sdt = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID * 10 + skillLevel);
        name = sdt.name;
        return name;
    }
}
