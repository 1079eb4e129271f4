using System.Collections.Generic;
using DataBase;

/// <summary>
/// Block Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class BlockDataManager : ManagerBase<BlockDataManager, BlockData>
{
	public BlockDataManager() : base("blocks", 1)
	{

	}

	/// <summary>
	/// Returns only the blocks in the current game region.
	/// </summary>
	public static BlockData[] MakeList()
	{
		var region = GameTotalDataManager.Region;
		var list = new List<BlockData>();
		foreach( var it in AllData )
		{
			if(region != it.region_id) continue; 
			list.Add(it);
		}
		return list.ToArray();
	}

}
