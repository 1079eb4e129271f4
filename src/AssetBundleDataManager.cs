using System;
using DataBase;

/// <summary>
/// AssetBundle Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class AssetBundleDataManager : ManagerBase<AssetBundleDataManager, AssetBundleData>
{
	public AssetBundleDataManager() : base("assetbundles", 1)
	{
		
	}

	/// <summary>
	/// Finds the bundle whose download file name contains assetName and whose id range covers id.
	/// The name is expected to look like assetName_start_end.
	/// </summary>
	public static string GetAssetModelName(string assetName, int id)
	{
		string fileName = string.Empty;

		foreach(var data in AllData)
		{
			if (data != null)
			{
				fileName = AssetBundleLoader.Instance.GetDownloadFileName(data);
				int indexNumber = fileName.IndexOf(assetName, 0, fileName.Length);
				if (indexNumber != -1)
				{
					string modelNumber = fileName.Replace(assetName, string.Empty);
					// The remainder after removing assetName starts with an underscore, so
					// range[0] is empty. For example, "_100_199" splits into "", "100" and "199".
					string[] range = modelNumber.Split('_');
					
					// Both ends are inclusive. A name without two numeric parts is skipped.
					int start, end;
					if (range.Length > 2 && int.TryParse(range[1], out start) && int.TryParse(range[2], out end)
						&& id >= start && id <= end)
					{
						return data.file_name;
					}
					else
					{
						continue;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the entry at the given position in enumeration order, or null when the index is past
	/// the end.
	/// </summary>
	public static AssetBundleData GetData(int _index)
	{
		int index = 0;
		foreach (var data in AllData)
		{
			if (index == _index)
			{
				return data;
			}
			index ++;
		}
		return null;
	}

}
