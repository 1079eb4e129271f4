using System;
using System.IO;
using System.Linq;
using AndroidStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Each channel family's own path, with the Java-side stand-in set to a channel (SDK_CHANNEL):
    // UnionSDK (UnionSDKCallBackClz) and the vendor SDKs (Android_Utils → <Vendor>_CallbackMessage).
    public class ChannelPathsTests
    {
        static GameHarness OnChannel(string channel, string uid)
        {
            Environment.SetEnvironmentVariable("SDK_CHANNEL", channel);
            var g = new GameHarness();
            Directory.CreateDirectory(Path.Combine(g.RunDir, "persistent"));
            File.WriteAllText(Path.Combine(g.RunDir, "persistent", "sdk_user_id.txt"), uid);
            return g;
        }

        [Fact]
        public void UnionSdkChannelSignsInSendsItsIdAndExitsThroughItsDialog()
        {
            try
            {
                using (var g = OnChannel("21", "oppo-union-1"))
                {
                    Assert.True(g.StartToTop());
                    // The LOGIN answer set the id and the channel; Start sent the id change (Android_Utils) before
                    // the game signed up with that id.
                    Assert.Equal(21, Zalrarel.ZalrarelCore.isChannelSDK);
                    Assert.Equal("oppo-union-1", NetworkManager.Instance.Uiid);
                    var sent = g.Server.Received.ToList();
                    Assert.InRange(sent.IndexOf("change_uuid"), 0, sent.IndexOf("create_dummy_user"));
                    Assert.Equal("oppo-union-1", g.Server.World.Accounts.Single().Uuid);
                    // The device's back key on the Login screen of the next start: a channel other than 8008 asks first; Yes
                    // asks the SDK to exit, which quits.
                    g.Start();
                    Assert.True(g.RunUntilScene("Login"));
                    g.Run("frames 10", "back", "frames 3");
                    Assert.Contains(TextDataManager.Change("C_EXITGAME_MESSAGE_CONFIRM_CANCEL"), g.Run("tree active"));
                    Assert.False(HostWorld.QuitRequested);
                    Assert.Equal("", g.Answer("Yes"));
                    Assert.True(g.RunUntil(() => HostWorld.QuitRequested, 30));
                }
            }
            finally { Environment.SetEnvironmentVariable("SDK_CHANNEL", null); }
        }

        [Fact]
        public void VendorSdkPaymentAnswersUnpaidThenLogoutAndExit()
        {
            Environment.SetEnvironmentVariable("SDK_CHANNEL", "21");
            try
            {
                using (var g = GameHarness.Club())
                {
                    var user = g.Server.World.Accounts.Single().User;
                    int money = user.money;
                    g.Run("send GameStatusBar(Clone) OnButtonClickMoneyAdd");
                    Assert.True(g.RunUntilScene("Shop", 60));
                    g.Run("frames 5");
                    var shop = (ShopScene)UnityEngine.Object.FindObjectOfType(typeof(ShopScene));
                    shop.m_SOLMELORPointCoverFlowList.SelectIndex = 0;
                    g.Run("send SceneState OnClickBuy", "frames 5", "send SceneState OnClickBuyOk", "frames 5");
                    // Channel 21 starts nothing from C#: the vendor's own pay screen answers (unpaid) through Android_Utils.
                    OppoActivity.Pay(100, 1, "order", "");
                    Assert.True(g.RunUntil(() => shop.m_labelResult.Text == TextDataManager.Change("C_SHOP_TEXT_BUY_FAILURE"), 60));
                    Assert.Contains("支付未完成，请再次尝试以完成支付！", g.Run("tree active"));
                    Assert.Equal(money, user.money);
                    Assert.Empty(g.Server.World.PaidOrders);
                    // The vendor reports a logout: Oppo goes back to Logo.
                    AndroidJavaBridge.UnitySendMessage("AndroidUtil", "OnAndroidUtilCallback",
                        "{\"MessageType\":\"OppoGameSDK\",\"CallbackType\":\"Logout_Callback\",\"Data\":\"SUCCESS\"}");
                    Assert.True(g.RunUntilScene("Logo", 5));
                    // 360's exit answer quits the game.
                    Qihoo360Activity.Exit();
                    Assert.True(g.RunUntil(() => HostWorld.QuitRequested, 5));
                }
            }
            finally { Environment.SetEnvironmentVariable("SDK_CHANNEL", null); }
        }
    }
}
