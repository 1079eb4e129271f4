using System.Collections.Generic;
using DataBase;

/// <summary>
/// Area Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class AreaDataManager : ManagerBase<AreaDataManager, AreaData>
{
	public AreaDataManager() : base("areas", 1)
	{

	}

	/// <summary>
	/// Returns only the areas in the current game region, in stored order.
	/// </summary>
	public static AreaData[] MakeList()
	{
		var region = GameTotalDataManager.Region;
		var list = new List<AreaData>();
		foreach( var it in AllData )
		{
			if(region != it.region_id) continue; 
			list.Add(it);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Returns the areas whose block matches, with no region filter. An unknown block gives an
	/// empty array.
	/// </summary>
	public static AreaData[] MakeList(int block)
	{
		var list = new List<AreaData>();
		foreach( var it in AllData )
		{
			if(it.block_id == block)
			{
				list.Add(it);
			}
		}
		return list.ToArray();
	}

}
