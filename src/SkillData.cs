using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "skills" table: one level of a skill. id is skill_id * 10 + level (skill 3 at level 2
/// is 32), the value footballers carry in skill_id1..3. logic_skill_id is the effect the match
/// engine applies, possibility the trigger chance, intensity the strength; item_id the skill ball
/// that teaches this level (0 for none).
/// </summary>
[Serializable]
public class SkillData : DataBasis
{
	public readonly int id;
	public readonly int skill_id;
	public readonly int level;
	public readonly string name;
	public readonly int logic_skill_id;
	public readonly int possibility;
	public readonly int intensity;
	public readonly int item_id;

	private SkillData(){}

	protected SkillData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
