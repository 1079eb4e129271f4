/*
 * End-to-end tests of the league, cup, night cup, legend and option screens, each driven through a
 * harness against a local game server. A test first arranges the server's world in a callback that
 * runs before login, so the client's login chain reads that state. It then opens screens from the
 * menu bar, sends messages to scene objects or clicks them, and plays matches. Finally it checks
 * on-screen labels alongside the world the server updated. Tests that must move the cup calendar
 * run their own server on a private copy of the master data, then restart the client against it so
 * the new schedule is read at login.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LeagueCupLegendTests
    {
        /// <summary>A club past its tutorial on Top; arrange changes the world, then the game starts again to Top (so the login chain reads it).</summary>
        static GameHarness Club(Action<World, Account> arrange) { return GameHarness.Club((s, a) => arrange(s.World, a)); }

        /// <summary>
        /// Creates a second club that takes its hometown and uniform items from the first account,
        /// then sets its tutorial to -1. The account is returned so callers can add records or cup
        /// decks for it.
        /// </summary>
        static Account Rival(World w, string name)
        {
            // Accounts[0] is treated as the player's club throughout this class, so rivals must be
            // created after it.
            User me = w.Accounts[0].User;
            Account a = w.CreateUser("rival-" + name, new User { club_name = name, emblem_id = 2, hometown_id = me.hometown_id,
                field_uniform_items = me.field_uniform_items, keeper_uniform_items = me.keeper_uniform_items }, DateTime.Now);
            a.User.tutorial = -1;
            return a;
        }

        /// <summary>
        /// Returns null both when the object is missing and when it has no Label, so a comparison
        /// with an expected string fails instead of throwing.
        /// </summary>
        static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            Label l = go == null ? null : go.GetComponent<Label>();
            return l == null ? null : l.Text;
        }

        /// <summary>Taps OK on the open system dialog.</summary>
        static void Ok(GameHarness g)
        {
            // The tests treat an empty reply from Answer as an accepted tap; the 30 frames let the
            // dialog close before the next step.
            Assert.Equal("", g.Answer("Ok"));
            g.Run("frames 30");
        }

        static void Menu(GameHarness g, string item, string scene)
        {
            g.Settle();
            // Fixed waits before the click and after the scene loads give the scene time to settle
            // before callers read its labels.
            g.Run("frames 90", "click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/" + item);
            // No timeout is passed here, so the harness's own default limit applies.
            Assert.True(g.RunUntilScene(scene));
            g.Run("frames 150");
        }

        /// <summary>
        /// Returns null when no instance exists; the cast of null is harmless, and callers test for
        /// null.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

        [Fact]
        public void League_ShowsPointsAndAUserOpponent_ThenTheMatchCountsAndTheOpenLegendIsAnnounced()
        {
            using (var g = Club((w, me) =>
            {
                Account rival = Rival(w, "Rival FC");
                // One played match makes the next a user match (user_match_cnt 10): 3 points of the league's 10.
                w.Matches.Add(new MatchRecord { Id = 1, UserId = me.User.id, Kind = "league", LeagueId = 1, OpponentType = 1, OpponentId = 1, UserScore = 2, OpponentScore = 0, CreatedAt = DateTime.Now });
                // The rival's 0-1 loss is what the league page shows as its record (1 lost, 0
                // won), while the player's 2-0 win gives 1 win and 3 points.
                w.Matches.Add(new MatchRecord { Id = 2, UserId = rival.User.id, Kind = "league", LeagueId = 1, OpponentType = 1, OpponentId = 1, UserScore = 0, OpponentScore = 1, CreatedAt = DateTime.Now });
            }))
            {
                Menu(g, "League", "League");
                Assert.Equal("1", Text("LeagueManager/winCountR"));
                Assert.Equal("3", Text("LeagueManager/gamePointsR"));
                Assert.Equal("3", Text("LeagueManager/neededWinsR"));   // 7 points short: 3 wins
                Assert.Equal("Rival FC", Text("LeagueManager/opponentNameLabel"));
                Assert.Equal("1", Text("LeagueManager/opponentLosts"));
                Assert.Equal("0", Text("LeagueManager/opponentWins"));
                g.Run("send LeagueManager GoToLockerRoom");
                g.PlayBothHalves();
                Assert.True(g.RunUntilScene("League", 1500));
                // save_league_match: the result is recorded and counts in the points the league page shows again.
                var played = g.Server.World.Matches.Last();
                Assert.Equal(new[] { "league", "Rival FC" }, new[] { played.Kind, played.OpponentName });
                Assert.Equal(new[] { GameResult.playerTeamScore, GameResult.opposingTeamScore }, new[] { played.UserScore, played.OpponentScore });
                // Expected points after the match are the 3 already held plus the new result: a
                // win adds 3, a draw 1, a loss 0. For example, a 1-1 draw gives 4, which is
                // checked once the result screen is closed.
                int points = 3 + (played.UserScore > played.OpponentScore ? 3 : played.UserScore == played.OpponentScore ? 1 : 0);
                Assert.True(g.RunUntil(() => Find<GameResultScreen>() != null, 300));   // the result first, then the page
                Assert.Equal(played.OpponentScore.ToString(), Find<GameResultScreen>().opponentScore.text);
                // The open legend challenge not yet seen is announced over the result (get_legend_info): its appearance plays,
                // a tap ends it, and the dialog's OK saves the entry as viewed.
                g.Settle();
                // Reads a private field by reflection; if it were renamed, GetField would return
                // null and GetValue would throw, failing the wait.
                var ended = typeof(CLegendAppearanceScene).GetField("m_isEffectEnd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Assert.True(g.RunUntil(() => Find<CLegendAppearanceScene>() != null && (bool)ended.GetValue(Find<CLegendAppearanceScene>()), 1500));
                Assert.Equal("", g.Run("click CLegendAppearanceScene(Clone)", "frames 10"));
                Assert.Equal("Legend message mission start: Legend Player 33", Text("LegendDialog(Clone)/m_mainTextLabel"));
                g.Run("send LegendDialog(Clone) OnClickOK");
                // The legend circle keyed 1 is the one the dialog's OK marks as viewed on the
                // server.
                Assert.True(g.RunUntil(() => g.Server.World.Accounts[0].LegendCircles[1].EntryViewed, 300));
                g.Settle();
                // The path is quoted because the object name contains a space.
                Assert.Equal("", g.Run("click \"Result Screen(Clone)/closeButton\""));
                Assert.True(g.RunUntil(() => Text("LeagueManager/gamePointsR") == points.ToString(), 900));
            }
        }

        [Fact]
        public void Cup_NewsPagesOldRecordsByYearAndTheHealItemButtonLeadsToTheInventory()
        {
            using (var g = Club((w, me) =>
            {
                // CupRecordOf takes true when arranging records and false when reading them back
                // later.
                w.CupRecordOf(me.User.id, "cup", 11, true).Win = 2;
                me.Match.Value = 1;
                me.AddItem(2, 1);   // a match drink
            }))
            {
                Menu(g, "RepresentationGame", "RepresentationGame");
                g.Settle();
                Ok(g);   // the first visit's guidance
                // History, schedule and awards open the cup_news pages (this debug build: history's url, the others' sta_url).
                var web = NewsView.Instance.webView;
                // Each entry pairs a button suffix, appended to OnClick, with the url the web view
                // must load.
                foreach (var page in new[] { "History https://web.example/cup/news", "Schedule https://web.example/sta/cup/schedule", "Award https://web.example/sta/cup/awards" })
                {
                    g.Run("send RepresentationGameScene OnClick" + page.Split(' ')[0], "frames 5");
                    Assert.True(NewsView.Instance.IsOpen());
                    Assert.Equal(page.Split(' ')[1], web.url);
                    // Closing after each page makes the IsOpen check prove that the next button
                    // reopens the view.
                    NewsView.Instance.Close();
                    g.Run("frames 30");
                }
                // Old records (get_user_cup_results): a tab for each year, the cups of the year listed under it.
                g.Run("send RepresentationGameScene OnClickRecord");
                g.Settle();
                // TabButtons0 is the first year tab; its text must be the year of the arranged
                // record.
                Assert.Equal("2036", GameObject.Find("RepresentationGameScene/TabButtons0").GetComponent<LabelButton>().Text);
                Assert.Equal("■Cup 1", Text("RepresentationGameScene/ListGame/CupMatchListGeneratorRow(Clone)/labelName"));
                // The heal button: with a drink in stock and the gauge not full, it offers the inventory.
                g.Run("send RepresentationGameScene OnClickBackButton");
                g.Settle();
                g.Run("send RepresentationGameScene OnClickItemButton", "frames 5");
                Assert.Contains("\"Cup message confirm use item\"", g.Tree());
                Assert.Equal("", g.Answer("Yes"));
                Assert.True(g.RunUntilScene("Inventory"));
            }
        }

        /// <summary>Cup 3 and night cup 3 ended in 2019 (schedule masters): this club second behind a rival.</summary>
        [Theory]
        [InlineData("cup", 31, "RepresentationGame", typeof(CupResultDialog))]
        [InlineData("night_cup", 3, "NightRepresentationGame", typeof(NightCupResultDialog))]
        public void AnEndedCupsUnviewedResultIsShownOnceAndSavedAsViewed(string kind, int scheduleId, string scene, Type dialogType)
        {
            // Captured from the arrange callback, so the checks after login see the same record
            // object the server marks as viewed.
            CupRecord mine = null;
            using (var g = Club((w, me) =>
            {
                mine = w.CupRecordOf(me.User.id, kind, scheduleId, true);
                mine.Win = 1;
                w.CupRecordOf(Rival(w, "Rival FC").User.id, kind, scheduleId, true).Win = 2;
            }))
            {
                Menu(g, scene, scene);
                g.Settle();
                Assert.True(mine.Viewed);   // save_<kind>_result_viewed
                var dialog = UnityEngine.Object.FindObjectOfType(dialogType);
                Assert.NotNull(dialog);
                // Rank, praise, awards and the next phase's notice, a tap each, then it closes.
                for (int i = 0; i < 10 && UnityEngine.Object.FindObjectOfType(dialogType) != null; i++) { g.Run("frames 120", "send " + dialog.name + " OnClickButton"); g.Settle(); }
                Assert.Null(UnityEngine.Object.FindObjectOfType(dialogType));
                // Seen once: the next visit goes to the cup's top page (its pages hide the menu bar: back leads home).
                g.Run("send " + scene + "Scene OnClickBackButton");
                Assert.True(g.RunUntilScene("Top"));
                Menu(g, scene, scene);
                g.Settle();
                Assert.Null(UnityEngine.Object.FindObjectOfType(dialogType));
                // Exactly one save across both visits shows the second visit did not report the
                // result as viewed again.
                Assert.Equal(1, g.Server.Received.Count(x => x == "save_" + kind + "_result_viewed"));
            }
        }

        /// <summary>A server on its own copy of the master data, so that a test can let time pass on the cup's calendar.</summary>
        static Server OwnCalendar()
        {
            // A fresh directory named by a GUID keeps this test's edits to the schedule away from
            // the shared master data and from other tests.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(MasterData.FindDir())) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            // Quiet is set on the server before Start.
            var s = new Server(0, dir) { Quiet = true };
            s.Start();
            return s;
        }

        /// <summary>Time passes until Cup 1's first phase has begun (its rows start a minute ago), then the player starts the game
        /// again (the master data is read at login).</summary>
        static GameHarness CupBegins(GameHarness g)
        {
            string p = Path.Combine(g.Server.Masters.Dir, "cup_schedules.csv.txt");
            // Every occurrence of the fixed start time becomes one minute ago; for example, at
            // 12:00:00 the rows start at 11:59:00, so the first phase has begun.
            File.WriteAllText(p, File.ReadAllText(p).Replace("2036-01-01 00:00:00", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss")));
            // The server reloads the edited file, but the client reads master data only at login,
            // so the game must be started again.
            g.Server.Masters.Reload();
            return StartAgain(g);
        }

        /// <summary>The same player starts the game again.</summary>
        static GameHarness StartAgain(GameHarness g)
        {
            Server s = g.Server;
            string run = g.RunDir;
            // The old harness is disposed before the server restarts; the same server object and
            // its World are kept, so arranged accounts survive.
            g.Dispose();
            s.Stop();
            s.Start();
            // Reusing the run directory lets the same player log in again; StartToTop must succeed
            // before the new harness is handed back.
            var next = new GameHarness(run, s);
            Assert.True(next.StartToTop());
            return next;
        }

        [Fact]
        public void Cup_ANewClubSignsUpItsDeckBeforeTheCup_ThenPlaysTheOtherEntrantAndTheRecordCounts()
        {
            Account me = null;
            // A using block is not possible here because g is replaced by CupBegins and
            // StartAgain; the finally block disposes whichever harness is current and stops this
            // private server.
            Server server = OwnCalendar();
            GameHarness g = GameHarness.Club((s, a) => me = a, server: server);
            try
            {
                // Before Cup 1's first phase (its registration time) the page offers the deck sign-up; the team screen registers it.
                Menu(g, "RepresentationGame", "RepresentationGame");
                g.Settle();
                Ok(g);   // the first visit's guidance
                Assert.True(Find<RepresentationGameScene>().TeamSignUpButton.gameObject.activeInHierarchy);
                // Cup decks are keyed by the cup's number; before sign-up there is none for cup 1.
                Assert.False(me.CupDecks.ContainsKey(1));
                g.Run("send RepresentationGameScene OnClickTeamSignUpButton");
                Assert.True(g.RunUntilScene("Team"));
                g.Settle();
                g.Run("frames 60", "send ScoutButton ScoutOpponent");
                Assert.True(g.RunUntil(() => me.CupDecks.ContainsKey(1), 300));   // save_user_team with the cup's number
                Assert.Equal(me.Team.user_footballer_id_keeper, me.CupDecks[1].user_footballer_id_keeper);

                g = CupBegins(g);
                // No other entrant: a walkover, no match.
                Menu(g, "RepresentationGame", "RepresentationGame");
                // Two presses of Next reach the opponent page; the last request sent must be the
                // opponent lookup, and with no other entrant the name label stays empty or
                // missing.
                g.Run("send RepresentationGameScene OnClickNextButton", "frames 100", "send RepresentationGameScene OnClickNextButton", "frames 100");
                Assert.Equal("get_cup_match_opponent", g.Server.Received.Last());
                Assert.True(string.IsNullOrEmpty(Text("RepresentationGameScene/LabelOpponentCulbName")));

                // Another club enters: it is the opponent; the match is played and counts in the phase's record (my page).
                Account rival = Rival(server.World, "Rival FC");
                // The rival's cup 1 deck is written directly on the server; restarting makes the
                // client fetch the opponent anew.
                rival.CupDecks[1] = rival.Team;
                g = StartAgain(g);
                Menu(g, "RepresentationGame", "RepresentationGame");
                g.Run("send RepresentationGameScene OnClickNextButton", "frames 100", "send RepresentationGameScene OnClickNextButton", "frames 100");
                Assert.Equal("Rival FC", Text("RepresentationGameScene/LabelOpponentCulbName"));
                g.Run("send RepresentationGameScene OnClickMatchStart", "frames 30");
                Ok(g);
                g.PlayBothHalves();
                Assert.True(g.RunUntilScene("RepresentationGame", 1500));
                // The match counts in schedule 11's record, read without creating it.
                var rec = server.World.CupRecordOf(me.User.id, "cup", 11, false);
                Assert.Equal(1, rec.Win + rec.Lose + rec.Draw);
                Assert.Equal(GameResult.playerTeamScore - GameResult.opposingTeamScore, rec.GoalDiff);
                Assert.True(g.RunUntil(() => Find<GameResultScreen>() != null, 300));
                g.Settle();
                Assert.Equal("", g.Run("click GameResultScreen(Clone)/closeButton"));
                g.Settle();
                g.Run("send RepresentationGameScene OnClickNextButton");
                // Expected text is win, lose, draw, points (3 per win plus 1 per draw) and goal
                // difference; for example, a 2-1 win gives "1 0 0 3 1".
                string record = string.Format("Cup value record4: {0} {1} {2} {3} {4}", rec.Win, rec.Lose, rec.Draw, 3 * rec.Win + rec.Draw, rec.GoalDiff);
                Assert.True(g.RunUntil(() => Text("RepresentationGameScene/LabelMyPageNowCupRecord") == record, 900), Text("RepresentationGameScene/LabelMyPageNowCupRecord"));
            }
            finally
            {
                g.Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void NightCup_OpponentAndRecordFromTheServer_ThenTheMatchIsPlayedAndCounts()
        {
            using (var g = Club((w, me) =>
            {
                Rival(w, "Night FC");
                // The arranged loss plus the match played below makes two results in total.
                w.CupRecordOf(me.User.id, "night_cup", 1, true).Lose = 1;
            }))
            {
                Menu(g, "NightRepresentationGame", "NightRepresentationGame");
                g.Run("send NightRepresentationGameScene OnClickNextButton", "frames 100");
                g.Run("send NightRepresentationGameScene OnClickNextButton", "frames 100");
                Assert.Equal("Night FC", Text("NightRepresentationGameScene/LabelOpponentCulbName"));
                Assert.Equal("1", Text("NightRepresentationGameScene/ValueMyLose"));
                g.Run("send NightRepresentationGameScene OnClickMatchStart", "frames 30");
                g.PlayBothHalves();
                Assert.True(g.RunUntilScene("NightRepresentationGame", 1500));
                // The record is read back from the world, where the night cup match save lands.
                var rec = g.Server.World.CupRecordOf(g.Server.World.Accounts[0].User.id, "night_cup", 1, false);   // save_night_cup_match
                Assert.Equal(2, rec.Win + rec.Lose + rec.Draw);
                Assert.True(g.RunUntil(() => Find<GameResultScreen>() != null, 300));
                g.Settle();
                Assert.Equal("", g.Run("click GameResultScreen(Clone)/closeButton"));
                g.Settle();
                g.Run("send NightRepresentationGameScene OnClickNextButton", "frames 100", "send NightRepresentationGameScene OnClickNextButton");
                Assert.True(g.RunUntil(() => Text("NightRepresentationGameScene/ValueMyLose") == rec.Lose.ToString() && Text("NightRepresentationGameScene/ValueMyWin") == rec.Win.ToString(), 600));
            }
        }

        [Fact]
        public void Legend_StageFromTheServerResults_ThenTheLegendDeckIsSignedUp()
        {
            Account me = null;
            using (var g = Club((w, a) =>
            {
                me = a;
                me.LegendCircles[1] = new LegendCircleRecord { CircleId = 1, CircleNumber = 1, EntryViewed = true };
                // The first value stays 1 and the second is the cleared flag, which the match test
                // below checks under the same key 11.
                me.LegendMissions[11] = new[] { 1, 1 };   // stage 1 cleared
            }))
            {
                Menu(g, "Legend", "LegendMissionScene");
                Assert.Equal("Legend mission number: 2 3", Text("LegendMissionScene/pStageNum"));
                Assert.Equal("Deck cost up to 25", Text("LegendMissionScene/pMissionName3"));
                Assert.Contains("get_legend_helpers", g.Server.Received);
                Assert.Null(me.LegendTeam);
                g.Run("send LegendMissionScene OnClickTeamSignUpButton");
                Assert.True(g.RunUntilScene("Team"));
                g.Run("frames 60", "send ScoutButton ScoutOpponent");
                Assert.True(g.RunUntil(() => me.LegendTeam != null, 300));
                Assert.Equal(me.Team.user_footballer_id_keeper, me.LegendTeam.user_footballer_id_keeper);
            }
        }

        [Fact]
        public void Legend_OpenedBeforeTheLeagueHasAnnouncedIt_WaitsForTheChallenge()
        {
            using (var g = Club((w, a) => { }))
            {
                Menu(g, "Legend", "LegendMissionScene");
                g.Settle();
                // Before the league has announced the legend, only the disabled variant of the
                // next button exists.
                Assert.True(GameObject.Find("LegendMissionScene/NotNextButton") != null && GameObject.Find("LegendMissionScene/NextButton") == null);
                Assert.Contains("get_legend_helpers", g.Server.Received);
            }
        }

        [Fact]
        public void Legend_AMatchIsPlayedAndItsMissionResultHashIsCheckedByTheServer()
        {
            Account me = null;
            using (var g = Club((w, a) =>
            {
                me = a;
                me.LegendCircles[1] = new LegendCircleRecord { CircleId = 1, CircleNumber = 1, EntryViewed = true };
                // The legend deck is set to the main team so the match can start without the
                // sign-up screen.
                me.LegendTeam = me.Team;
            }))
            {
                Menu(g, "Legend", "LegendMissionScene");
                g.Settle();
                g.Run("send LegendMissionScene GoToLockerRoom");
                g.PlayBothHalves();
                Assert.True(g.RunUntilScene("LegendMissionScene", 1500));
                // save_legend_match carries the hash of the missions' outcome: the server takes the stage as cleared only when
                // the hash says every mission succeeded (stage 1: win, two goals, a clean sheet, the formation).
                Assert.Equal(1, me.LegendMissions[11][0]);
                // Mirrors the stage's score conditions on the final score: 2-0 gives cleared,
                // while 3-1 (a goal conceded) and 1-0 (one goal) do not.
                bool cleared = GameResult.playerTeamScore > GameResult.opposingTeamScore && GameResult.playerTeamScore >= 2 && GameResult.opposingTeamScore == 0;
                Assert.Equal(cleared ? 1 : 0, me.LegendMissions[11][1]);
            }
        }

        [Fact]
        public void ClubComment_APickedPhraseIsSavedThroughSaveUser()
        {
            Account me = null;
            using (var g = Club((w, a) => me = a))
            {
                Menu(g, "Config", "Option");
                // phraseChoice1 opens the first phrase list, which must exist before the list item
                // is clicked.
                g.Run("send OptionScene OnButtonClickClubPhraseChange", "frames 30", "click TP_ChangeCommentView(Clone)/phraseChoice1", "frames 5");
                // The first phrase list opens; pick its second phrase.
                Assert.Contains("ListItem(Clone) {UIListItem} \"Nice to meet you\"", g.Tree());
                Assert.Equal("", g.Run("click TP_ChangeCommentView(Clone)/phraseList1/ListItem(Clone)[2]"));
                g.Run("frames 5", "send TP_ChangeCommentView(Clone) OnClickButtonOK");
                // Succeeds once the server stores phrase 12 in the first slot; on failure, the
                // message lists the last four commands the server received.
                Assert.True(g.RunUntil(() => me.User.club_phrases_id1 == 12, 300), string.Join(",", g.Server.Received.Skip(g.Server.Received.Count - 4)));
            }
        }
    }
}
