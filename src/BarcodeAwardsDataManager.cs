using DataBase;

/// <summary>
/// BarcodeAwards Data collection.
/// Behaviour를 상속하지 않기때문에  메쏘드 호출이 안됨. 주의 할 것.
/// </summary>
public class BarcodeAwardsDataManager : ManagerBase<BarcodeAwardsDataManager, BarcodeAwardsData>
{
	public BarcodeAwardsDataManager() : base("barcode_awards", 1)
	{

	}
}
