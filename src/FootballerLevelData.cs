using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "footballer_levels" table: for a rarity and level, the experience that fills the level.
/// </summary>
[Serializable]
public class FootballerLevelData : DataBasis
{
	public readonly int id;
	public readonly int rarity_id;
	public readonly int level;
	public readonly int experience;

	private FootballerLevelData(){}

	protected FootballerLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
