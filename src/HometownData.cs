/*
 * Defines hometown rows that, after setup, link to their area row and that area's block, and a
 * manager that lists hometowns by area id.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class HometownData : DataBase.DataBasis
{
	public readonly int id;
	public readonly DataBase.Region region_id;
	public readonly int area_id;
	public readonly string name;

	[NonSerialized, JsonNonSerialized]
	public AreaData areaData;
	[NonSerialized, JsonNonSerialized]
	public BlockData blockData;

    private HometownData()
	{
	}

    protected HometownData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// Relies on the area row for area_id being available from AreaDataManager when this runs,
	/// because its blockData is copied at once.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		areaData = AreaDataManager.Get(area_id);
		blockData = areaData.blockData;	
	}
}

public class HometownDataManager : DataBase.ManagerBase<HometownDataManager, HometownData>
{
	
	public HometownDataManager() : base("hometowns", 1)
	{
	}
	
	/// <summary>
	/// Returns the rows whose area_id equals area, in AllData order; the array is empty when none
	/// match.
	/// </summary>
	public static HometownData[] MakeList(int area)
	{
		var hometowns = new System.Collections.Generic.List<HometownData>();

		foreach (var hometown in AllData)
		{
			if (hometown.area_id == area)
			{
				hometowns.Add(hometown);
			}
		}

		return hometowns.ToArray();
	}
}
