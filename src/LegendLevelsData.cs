/*
 * Defines a legend level row whose min and max player power bound the powers that fit it.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class LegendLevelsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int level;
	public readonly string description;
	public readonly int min_player_power;
	public readonly int max_player_power;
	public readonly int legend_player_power;

	private LegendLevelsData()
	{
	}

    protected LegendLevelsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// Both ends are inclusive: with a range of 100 to 200, powers 100 and 200 pass and 201 fails.
	/// </summary>
	public bool GetAdequate(int pow)
	{
		return (pow >= min_player_power) && (pow <= max_player_power);
	}
}
