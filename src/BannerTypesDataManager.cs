using DataBase;
using UnityEngine;

/// <summary>
/// BannerTypes Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class BannerTypesDataManager : ManagerBase<BannerTypesDataManager, BannerTypesData>
{
	public BannerTypesDataManager() : base("banner_types", 1)
	{

	}

	/// <summary>
	/// Find Banner_Data.
	/// </summary>
	public static BannerTypesData GetBannerData(int in_banner_id)
	{
		BannerTypesData ret = null;
		// Does a linear search and returns the first banner with the id, or null.
		foreach(BannerTypesData it_data in AllData)
		{
			if(it_data.id == in_banner_id){
				ret = it_data;
				break;
			}
		}
		return ret;
	}

	public static int getLength()
	{
		return (int)AllData.Count;
	}
}
