/*
 * Defines a serializable row holding an id and a high and a low gacha group id, and a manager
 * whose lookup scans every loaded row for a matching id.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class GachaElevensData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int gacha_group_id_high;
	public readonly int gacha_group_id_low;

	private GachaElevensData()
	{
	}

    protected GachaElevensData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class GachaElevensDataManager : DataBase.ManagerBase<GachaElevensDataManager, GachaElevensData>
{
	
	public GachaElevensDataManager() : base("gacha_elevens", 1)
	{
	}

	/// <summary>
	/// Checks AllData in order and returns the first row whose id matches, or null when none does.
	/// </summary>
	public static GachaElevensData GetGachaElevensData(int id)
    {
        foreach (GachaElevensData data in AllData)
        {
            if (data.id == id)
            {
                return data;
            }
        }

        return null;
    }
}
