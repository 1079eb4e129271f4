/*
 * Wraps the UnionSDK login and payment calls. Pay builds a PayInfo through getPayInfo, attaches a
 * UserInfo carrying role data from setRoleInfo, and passes the resulting Java object to
 * UnionSDK.doPayment. Role data comes from the loaded player record, NetworkManager.Instance.Uiid
 * and the payment server fields as they stand at the time of the call.
 */
using UnityEngine;

public class UnionSDKPlugin
{

	public static void Login()
	{
		Debug.Log(".....................................UnionSDK.doLogin begin.....................................");
        UnionSDK.doLogin();
		Debug.Log(".....................................UnionSDK.doLogin end.....................................");
	}

    public static void Pay(int amount, int goodsCount, string customInfo, string PaymentOrder)
	{
		Debug.Log(".....................................UnionSDK.doPayment begin.....................................");
        Debug.Log("amount=" + amount + "  goodsCount=" + goodsCount + "customInfo=" + customInfo + " PaymentOrder=" + PaymentOrder);

        UnionSDK.doPayment(getPayInfo(amount, goodsCount, customInfo, PaymentOrder));

        Debug.Log(".....................................UnionSDK.doPayment end.....................................");
	}

    private static AndroidJavaObject getPayInfo(int amount, int goodsCount, string customInfo, string PaymentOrder)
	{
		PayInfo payInfo = new PayInfo();

        // PaymentOrder fills both the item id and the back info, and customInfo fills both the
        // name and the description.
        payInfo.setItemId(PaymentOrder);
        payInfo.setItemName(customInfo);
        // The count is fixed at 1, and goodsCount travels only inside the item type text, so
        // goodsCount 60 gives a type ending in ":60". The amount is used as both the price and the
        // original price.
        payInfo.setItemCount(1);
        payInfo.setItemPrice(amount);
        payInfo.setItemOrginalPrice(amount);
        payInfo.setItemType("SOLMELOR:"+goodsCount);
        payInfo.setItemDescription(customInfo);
        payInfo.setBackInfo(PaymentOrder);
        
		UserInfo userInfo = new UserInfo();

        RoleInfo roleInfo = setRoleInfo();//RoleInfo
        userInfo.setGameRoleInfo(roleInfo.getJavaRoleInfo());
		payInfo.setChannelUserInfo(userInfo.getJavaUserInfo());

		return payInfo.getJavaPayInfo();
	}

    public static RoleInfo setRoleInfo()
    {
        UserData user_Info = GameStateManager.UserData.Value;

        RoleInfo roleInfo = new RoleInfo();

        Debug.Log(".....................................setRoleId=" + NetworkManager.Instance.Uiid + "...setRoleName=" + user_Info.club_name + "..setZoneId=" + Zalrarel.ZalrarelCore.PaymentServer + "...setZoneName=" + Zalrarel.ZalrarelCore.PaymentServerName + "...setLevel="+ user_Info.level.ToString() + "..........................");
        // The login handlers set Uiid, so a payment made before login sends whatever Uiid holds at
        // that moment as the role id.
        string roleid= NetworkManager.Instance.Uiid;
        roleInfo.setRoleId(roleid);// 角色信息的roleId属性，为角色唯一标识 #
        roleInfo.setRoleName(user_Info.club_name);// 角色信息的roleName属性 #
        roleInfo.setZoneId(Zalrarel.ZalrarelCore.PaymentServer);// 会影响到角色信息数据的提交以及充值的金额档位划分 #
        roleInfo.setZoneName(Zalrarel.ZalrarelCore.PaymentServerName);// 会影响到角色信息数据的提交 #
        roleInfo.setLevel(user_Info.level.ToString());// 角色信息的level属性 #

        return roleInfo;
    }
}
