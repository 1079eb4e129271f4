using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The menu bar's choice of scene (GameMenuBar.OnListSelectGotoScene → GameStateManager.GotoSceneFromMenuBar,
    // with the L_*_LOCK texts of the server's master data) and the short tutorial as the scenes drive it
    // (ShortTutorialManager from TopScene, GachaScene and CreateClubScene; the state saved on the server).
    public class MenuAndTutorialTests : IDisposable
    {
        const string Menu = "GameMenuBar(Clone)/menuList/";
        readonly GameServer.Server server = new GameServer.Server(0) { Quiet = true };

        public MenuAndTutorialTests() { server.Start(); }
        public void Dispose() { server.Stop(); }

        GameServer.User User { get { return server.World.Accounts.Single().User; } }
        static int Saved(ShortTutorialState state) { return (int)state << 16; }

        // "1" in an L_*_LOCK row of the served texts locks that place (before the first start, so every start loads it).
        void Lock(params string[] keys)
        {
            foreach (var key in keys) server.Masters.Csv["texts"] = server.Masters.Csv["texts"].Replace("1," + key + ",0", "1," + key + ",1");
        }

        [Fact]
        public void HiddenMenuItemsShiftTheLaterOnesOntoTheirOwnScenes()
        {
            Lock("L_CAMPAIGN2_LOCK", "L_LEGEND_LOCK", "L_BARCODE_LOCK");
            using (var g = GameHarness.Club(null, "Home FC", server))
            {
                g.Run("frames 5");
                var list = ((GameMenuBar)UnityEngine.Object.FindObjectOfType(typeof(GameMenuBar))).menuList;
                // Challenge (no challenge under way), Lottery, Legend and Barcode are left out.
                Assert.Equal("Top Daily Gachapon Inbox Blank Training League RepresentationGame NightRepresentationGame Trade Shop " +
                    "Inventory Friends FriendMatchList PlayerList Stats Config",
                    string.Join(" ", Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).gameObject.name)));
                g.Run("click " + Menu + "Stats");
                Assert.True(g.RunUntilScene("Stats", 60));
                Assert.Equal(GameScene.Stats, GameStateManager.Scene);
            }
        }

        [Fact]
        public void ALockedPlaceShowsItsDescriptionInsteadOfOpening()
        {
            Lock("L_LEGEND_LOCK");
            using (var g = GameHarness.Club(null, "Home FC", server))
            {
                // A daily mission's go-button for the Legend, as DailyScene wires it (InitGo with the mission's target 5).
                var mission = new GameObject("DailyMission").AddComponent<DailyMissionTemplate>();
                mission.Button = new GameObject("Go");
                mission.Button.transform.parent = mission.transform;
                mission.InitGo(5);
                g.Run("click DailyMission/Go", "frames 30");
                Assert.Equal("Top", Application.loadedLevelName);
                Assert.Equal(GameScene.Top, GameStateManager.Scene);
                Assert.Contains("\"" + TextDataManager.Change("L_LEGEND_DESCRIPTION") + "\"", g.Tree());
            }
        }

        [Fact]
        public void DuringTheTutorialTheMenuOpensOnlyTheGacha()
        {
            using (var g = new GameHarness(null, server))
            {
                Assert.True(g.StartToTop());
                g.PlayTutorial("Home FC", ShortTutorialState.TOP_PUSH_ICON_GACHAPON);
                Assert.True(g.RunUntil(() => GameObject.Find(Menu + "Gachapon/PushIcon") != null, 30));
                g.Run("click " + Menu + "Shop", "frames 30");
                Assert.Equal("Top", Application.loadedLevelName);
                g.Run("click " + Menu + "Gachapon");
                Assert.True(g.RunUntilScene("Gachapon", 60));
                Assert.True(g.RunUntil(() => User.tutorial == Saved(ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM), 60));
            }
        }
    }
}
