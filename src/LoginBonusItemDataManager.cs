using System.Collections.Generic;
using DataBase;

/// <summary>
/// Login bonus rewards.
/// </summary>
public class LoginBonusItemDataManager : ManagerBase<LoginBonusItemDataManager, LoginBonusItemData>
{
	public LoginBonusItemDataManager() : base("login_bonus_items", 1)
	{
	}

	/// <summary>
	/// The rewards of one login bonus level in id order (empty when there are none).
	/// </summary>
	public static LoginBonusItemData[] MakeItemList(int level)
	{
		var list = new List<LoginBonusItemData>();
		foreach (var data in AllData) {
			if (data.level == level) {
				list.Add(data);
			}
		}
		list.Sort(delegate(LoginBonusItemData a, LoginBonusItemData b) { return a.id - b.id; });
		return list.ToArray();
	}
}
