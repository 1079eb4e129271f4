using System.IO;
using System.Linq;
using AndroidStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The channel SDK glue as the game joins it: the Java side (stubs/Android) answers through
    // UnitySendMessage to UnionSDKCallBackClz / Android_Utils, which set the user and move the game on.
    public class ChannelSdkTests
    {
        // The account signed in on the device, as the SDK stand-ins keep it in the run folder.
        static void SignIn(GameHarness g, string uid)
        {
            Directory.CreateDirectory(Path.Combine(g.RunDir, "persistent"));
            File.WriteAllText(Path.Combine(g.RunDir, "persistent", "sdk_user_id.txt"), uid);
        }

        static GameHarness StartSignedInAs(string uid)
        {
            var g = new GameHarness();
            SignIn(g, uid);
            return g.Start();
        }

        [Fact]
        public void SdkLoginSetsTheUserAndLetsTheLogoGoOnAtOnce()
        {
            using (var g = StartSignedInAs("union-user-1"))
            {
                // Without the login the logo waits 2.1 s (63 frames) before "Initial".
                Assert.True(g.RunUntilScene("Initial", 30));
                Assert.Equal("union-user-1", NetworkManager.Instance.Uiid);
                Assert.Equal("union-user-1", Android_Core.uuid);
                Assert.True(g.RunUntil(() => g.Server.World.LoginNotifies.Count > 0, 30));
                Assert.StartsWith("plchid=8008&pfuid=union-user-1&token=", g.Server.World.LoginNotifies[0]);
            }
        }

        [Fact]
        public void VendorLoginThroughAndroidUtilsSetsTheUser()
        {
            using (var g = StartSignedInAs("union-user-2"))
            {
                Assert.True(g.RunUntil(() => Android_Core.uuid == "union-user-2", 5));
                // The player signs in with another account in the vendor's own app (Oppo): its activity reports
                // the login to Android_Utils, the game asks it for the user info, and that answer names the user.
                SignIn(g, "oppo-user-2");
                OppoActivity.Login();
                Assert.True(g.RunUntil(() => Android_Core.uuid == "oppo-user-2", 3));
                Assert.Equal("oppo-user-2", NetworkManager.Instance.Uiid);
                Assert.Equal("Logo", Application.loadedLevelName);
            }
        }

        [Fact]
        public void AnUnpaidPaymentLeavesTheShopUnpaid()
        {
            using (var g = GameHarness.Club())
            {
                var user = g.Server.World.Accounts.Single().User;
                int money = user.money;
                {
                    // The status bar's "+" next to the points: the shop opens on the points packs.
                    g.Run("send GameStatusBar(Clone) OnButtonClickMoneyAdd");
                    Assert.True(g.RunUntilScene("Shop", 60));
                    g.Run("frames 5");
                    var shop = (ShopScene)Object.FindObjectOfType(typeof(ShopScene));
                    shop.m_SOLMELORPointCoverFlowList.SelectIndex = 0;
                    // Buy, then OK on the confirmation: the channel SDK is asked to pay and answers unpaid.
                    g.Run("send SceneState OnClickBuy", "frames 5", "send SceneState OnClickBuyOk");
                    Assert.True(g.RunUntil(() => shop.m_labelResult.Text == TextDataManager.Change("C_SHOP_TEXT_BUY_FAILURE"), 60));
                    g.Run("frames 90");
                    Assert.Equal(money, GameStateManager.UserData.Value.money);
                    Assert.Equal(money, user.money);
                    Assert.Empty(g.Server.World.PaidOrders);
                }
            }
        }

        [Fact]
        public void SdkAccountSwitchResetsTheGameToLogo()
        {
            using (var g = StartSignedInAs("union-user-3"))
            {
                Assert.True(g.RunUntilScene("Initial", 30));
                GameObject state = GameStateManager.Instance.gameObject;
                // The player switches account in the channel's float menu: the SDK reports it.
                UnionSDKBridge.unionSDK.doSwitchAccount(null);
                Assert.True(g.RunUntilScene("Logo", 3));
                Assert.True(state == null);           // the managers went with the old game
                Assert.True(g.RunUntilScene("Initial", 30));   // signed in again, the game starts over
            }
        }
    }
}
