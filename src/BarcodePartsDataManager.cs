using System;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// BarcodeParts Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class BarcodePartsDataManager : ManagerBase<BarcodePartsDataManager, BarcodePartsData>
{
	public BarcodePartsDataManager() : base("barcode_parts", 1)
	{

	}

	/// <summary>
	/// Returns every part of the given type in stored order. The array is empty when none match.
	/// </summary>
	public static BarcodePartsData[] GetPartsList(BarcodePartsData.Type _type)
	{
		List<BarcodePartsData> partList = new List<BarcodePartsData>();
		foreach (var data in AllData)
		{
			if (_type == data.type)
			{
				partList.Add(data);
			}
		}
		return partList.ToArray();
	}

}
