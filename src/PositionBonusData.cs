using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "position_bonuses" table: the bonus rate a field position gives to each
/// stat, and the position's display name (description).
/// </summary>
[Serializable]
public class PositionBonusData : DataBasis
{
	public readonly int id;
	public readonly string description;
	public readonly float kick;
	public readonly float heading;
	public readonly float speed;
	public readonly float toughness;
	public readonly float finish;
	public readonly float assist;
	public readonly float control;
	public readonly float defense;
	public readonly float stamina;

	private PositionBonusData(){}

	protected PositionBonusData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
