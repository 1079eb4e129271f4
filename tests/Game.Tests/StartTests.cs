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
                // The terms are saved before the dummy club is created.
                Assert.True(sent.IndexOf("save_use_agreement2") < sent.IndexOf("create_dummy_user"));
                Assert.Contains("get_user_item_stacks", sent);
            }
        }

        [Fact]
        public void ANewPlayerPlaysTheWholeTutorialAndThenLogsStraightInToTheFullMenu()
        {
            string runDir;
            // The server outlives both harnesses, so its World keeps the account between the two
            // starts.
            var server = new GameServer.Server(0) { Quiet = true };
            server.Start();
            using (var g = new GameHarness(null, server))
            {
                Assert.True(g.StartToTop());
                g.PlayTutorial("Boot Rovers");
                // Kept so the second harness starts from this run's local data.
                runDir = g.RunDir;
            }
            var account = server.World.Accounts.Single();
            Assert.Equal(-1, account.User.tutorial);
            Assert.Equal("Boot Rovers", account.User.club_name);
            // The first match is started but never saved, and costs no match point.
            Assert.Contains("start_league_match", server.Received);
            Assert.DoesNotContain("save_league_match", server.Received);
            Assert.Equal(account.Match.Max, account.Match.Value);
            // The tutorial sends exactly three gacha draws.
            Assert.Equal(3, server.Received.Count(x => x == "play_gacha"));
            // Cleared so the checks below see only the second start's commands.
            server.Received.Clear();
            using (var g = new GameHarness(runDir, server))
            {
                Assert.True(g.StartToTop());
                Assert.DoesNotContain("save_use_agreement2", server.Received);
                Assert.Contains("\"Boot Rovers\"", g.Tree());
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Shop");
                Assert.True(g.RunUntilScene("Shop", 300));
            }
            server.Stop();
        }
    }
}
