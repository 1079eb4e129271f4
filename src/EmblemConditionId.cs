/// <summary>
/// Emblem condition ids: ordinary kinds 1 to 9, and representative ranks 1001 to 1003.
/// </summary>
public enum EmblemConditionId
{
	/* 通常 */
	Initial	= 1,
	ShopBuy = 2,
	LeagueClear	= 3,
	SupporterCount = 4,
	LoginCount = 5,
	GreetingCount = 6,
	TotalGameCount = 7,
	FriendCount = 8,
	GamePoint = 9,
	
	Representative1Rank = 1001,
	Representative2Rank = 1002,
	Representative3Rank = 1003,
}
