using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The start: Logo → Initial → Login → the StartGame chain → Top, against the server stand-in.
    public class StartTests
    {
        [Fact]
        public void ANewPlayerAcceptsTheTermsGetsTheDummyClubAndReachesTop()
        {
            using (var g = new GameHarness())
            {
                Assert.True(g.StartToTop());
                var account = g.Server.World.Accounts.Single();
                Assert.Equal(NetworkManager.Instance.Uiid, account.Uuid);
                Assert.Equal("SOLMELOR", account.User.club_name);
                Assert.Equal(1, account.User.use_agreement);
                var sent = g.Server.Received.ToList();
                Assert.True(sent.IndexOf("save_use_agreement2") < sent.IndexOf("create_dummy_user"));
                Assert.Contains("get_user_item_stacks", sent);
            }
        }

        [Fact]
        public void AReturningPlayerLogsStraightInAndTopShowsTheClubFromTheServer()
        {
            string runDir;
            var server = new GameServer.Server(0) { Quiet = true };
            server.Start();
            using (var g = new GameHarness(null, server)) { Assert.True(g.StartToTop()); runDir = g.RunDir; }
            var user = server.World.Accounts.Single().User;
            user.tutorial = -1;
            user.club_name = "Harness Rovers";
            user.money = 4321;
            server.Received.Clear();
            using (var g = new GameHarness(runDir, server))
            {
                Assert.True(g.StartToTop());
                Assert.True(g.RunUntil(() => g.Tree().Contains("\"Harness Rovers\""), 60));
                Assert.Equal("Top", Application.loadedLevelName);
                Assert.Contains("\"4321\"", g.Tree());
                Assert.DoesNotContain("save_use_agreement2", server.Received);
                Assert.Single(server.World.Accounts);
            }
        }
    }
}
