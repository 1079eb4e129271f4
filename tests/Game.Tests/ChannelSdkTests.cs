using System.IO;
using AndroidStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The channel SDK glue as the game joins it: the Java side (stubs/Android) answers through
    // UnitySendMessage to UnionSDKCallBackClz / Android_Utils, which set the user and move the game on.
    public class ChannelSdkTests
    {
        const string DeviceUser = "sdk-device-user-1";

        // The device's signed-in account, as the SDK stand-in keeps it in the run folder.
        static GameHarness StartSignedInAs(string uid)
        {
            var g = new GameHarness();
            Directory.CreateDirectory(Path.Combine(g.RunDir, "persistent"));
            File.WriteAllText(Path.Combine(g.RunDir, "persistent", "sdk_user_id.txt"), uid);
            return g.Start();
        }

        [Fact]
        public void SdkLoginSetsTheUserAndLetsTheLogoGoOnAtOnce()
        {
            using (var g = StartSignedInAs(DeviceUser))
            {
                // Without the login the logo waits 2.1 s (63 frames) before "Initial".
                Assert.True(g.RunUntilScene("Initial", 30));
                Assert.Equal(DeviceUser, NetworkManager.Instance.Uiid);
                Assert.Equal(DeviceUser, Android_Core.uuid);
                Assert.True(g.RunUntil(() => g.Server.World.LoginNotifies.Count > 0, 30));
                Assert.StartsWith("plchid=8008&pfuid=" + DeviceUser + "&token=", g.Server.World.LoginNotifies[0]);
            }
        }

        [Fact]
        public void SdkAccountSwitchResetsTheGameToLogo()
        {
            using (var g = StartSignedInAs(DeviceUser))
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
