/*
 * Defines a named constant row whose text value is parsed after setup into string, long, int and
 * float forms, and a manager that finds a constant by exact name match.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Globalization;

[Serializable]
public class GameConstantData : DataBase.DataBasis
{
	public readonly string name;
	public readonly string value;
	public readonly string description;
	[NonSerialized] public string stringValue;
	[NonSerialized] public int intValue;
	[NonSerialized] public long longValue;
	[NonSerialized] public float floatValue;
	
	private GameConstantData()
	{
	}
	
    protected GameConstantData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// The parses are independent. "3.5" fails the long parse, so longValue and intValue stay
	/// unchanged, but floatValue becomes 3.5. A value that fits a long but not an int sets
	/// longValue, then the checked cast throws, so intValue stays unchanged.
	/// </summary>
	public override void AfterSetup()
	{
		stringValue = value;
		
		try
		{
			longValue = long.Parse(stringValue);
			intValue = checked((int)longValue);
		}
		catch (Exception)
		{
		}
		
		try
		{
			floatValue = float.Parse(stringValue, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
		}
	}
}

public class GameConstantDataManager : DataBase.ManagerBase<GameConstantDataManager, GameConstantData>
{
	public GameConstantDataManager() : base("game_constants", 1, "name")
	{
	}
	
	public static GameConstantData GetConstantData(string name)
	{
		foreach (var data in AllData)
		{
			if (data.name == name)
			{
				return data;
			}
		}
		
		return null;
	}
}
