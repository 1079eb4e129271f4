using System;
using System.Linq;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Team, training, self training and match playback through the screens: a club past its tutorial on Top,
    // the menu bar, the scene buttons (by the names their prefabs call), the server stand-in's state.
    public class TeamTrainingMatchTests
    {
        const string Menu = "click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/";

        /// <summary>A club past its tutorial on Top; the server's account set up before the second start.</summary>
        static void Play(Action<GameServer.Account> setup, Action<GameHarness, GameServer.Account> body)
        {
            using (var g = GameHarness.Club((s, a) => setup(a))) { g.Run("frames 30"); body(g, g.Server.World.Accounts.Single()); }
        }

        static SystemDialog Dialog()
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(SystemDialog)).Cast<SystemDialog>().LastOrDefault(d => d.gameObject.activeInHierarchy);
        }

        /// <summary>Taps the club's level-up screen once it asks for a tap, then OK (or Yes) on every open dialog
        /// (level-up reports, confirmations).</summary>
        static void CloseDialogs(GameHarness g)
        {
            if (Find<ImageScreenForLevelUp>() != null)
                Assert.True(g.RunUntil(() => { g.Run("click ImageScreenForLevelUp(Clone)/screenButton"); return Find<ImageScreenForLevelUp>() == null; }, 600));
            for (int count = 0; Dialog() != null && count < 10; count++)
            {
                if (g.Answer("Ok").Length > 0) Assert.Equal("", g.Answer("Yes"));
                g.Run("frames 5");
            }
        }

        static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

        static void TeamReady(GameHarness g)
        {
            Assert.True(g.RunUntilScene("Team"));
            Assert.True(g.RunUntil(() => Find<TeamManager>() != null && Find<TeamManager>().teamSetUp && Find<TeamManager>().dAndD.enabled, 1500));
        }

        [Fact]
        public void DrillsFillUpThenATrainingMatchIsPlayedOverBothHalvesAndItsResultIsSavedAndShown()
        {
            Play(a => { }, (g, acc) =>
            {
                g.Run(Menu + "Training");
                Assert.True(g.RunUntilScene("Training"));
                var drill = TacticalTrainingDataManager.Get(1);
                // Each session gives 10-20 supporters: the drill reaches its target (100) and is saved
                // (begin_tactical_training_transaction + save_tactical_training_state) before the points run out.
                for (int i = 0; i < 10 && acc.Tactical[1][1] < drill.target_point; i++) { g.Run("send TrainingScene OnButtonClickTeamStartTraining", "frames 40"); CloseDialogs(g); }
                Assert.Equal(drill.target_point, acc.Tactical[1][1]);
                Assert.InRange(acc.User.game_point, 50, 2000);
                Assert.Equal(drill.target_point, GameStateManager.TrainingTeamState.Value[1].supporter_cnt);
                Assert.Equal(drill.target_point + "/" + drill.target_point, Find<TrainingScene>().teamLabelProgressValue.Text);
                Assert.Equal(2, acc.User.level);   // the club's supporters passed club level 1's 100 on the way
                int points = acc.Training.Value;

                // The match button: confirm, Team with the NPC club of the drill.
                g.Run("send TrainingScene OnButtonClickTeamStartGame", "frames 5");
                CloseDialogs(g);
                TeamReady(g);
                var game = Find<TheGame>();
                Assert.Equal(TheGame.MatchType.TrainingMatch, game.matchType);
                Assert.Equal(TextDataManager.Change("C_GAME_LABEL_START"), Find<GameStartButton>().label.text);
                // Scouting shows the opponent, quitting shows the own team again.
                var tm = Find<TeamManager>();
                g.Run("send TeamManager ScoutingOpposingTeam", "frames 10");
                Assert.Same(tm.opposingTeam, tm.nowShowing);
                g.Run("send TeamManager QuitScouting", "frames 10");
                Assert.Same(tm.playerTeam, tm.nowShowing);

                // First half: begin/start_training_match pay the drill's points; the chances play as cut scenes;
                // the skip button ends the half and half time goes back to Team.
                g.Run("send \"Game Start Button\" StartTheGame");
                Assert.True(g.RunUntilScene("LoadMotion", 300));
                Assert.True(g.RunUntil(() => Find<CutScene>() != null, 300));
                Assert.Equal(points - drill.training_point, acc.Training.Value);
                g.Run("frames 30", "send SceneSkipButton OnClickSkip");
                TeamReady(g);
                Assert.True(game.is2ndHalf);
                Assert.Equal(TextDataManager.Change("C_GAME_LABEL_SECOND"), Find<GameStartButton>().label.text);

                // Second half, then the result scene and Training with the result screen; save_training_match.
                g.Run("send \"Game Start Button\" StartTheGame");
                Assert.True(g.RunUntil(() => Find<CutScene>() != null, 300));
                g.Run("frames 30", "send SceneSkipButton OnClickSkip");
                Assert.True(g.RunUntil(() => Application.loadedLevelName.StartsWith("Result_"), 600));
                var result = GameResult.result;
                Assert.Equal("Result_" + (result == GameResult.Result.WIN ? "Win" : result == GameResult.Result.Loss ? "Loss" : "Draw"), Application.loadedLevelName);
                Assert.True(g.RunUntilScene("Training", 900));
                Assert.True(g.RunUntil(() => Find<GameResultScreen>() != null, 300));
                var screen = Find<GameResultScreen>();
                Assert.True((result == GameResult.Result.WIN ? screen.WIN : result == GameResult.Result.Loss ? screen.LOSS : screen.DRAW).activeSelf);
                Assert.Equal(GameResult.playerTeamScore.ToString(), screen.playerTeamScore.text);
                Assert.Equal(GameResult.opposingTeamScore.ToString(), screen.opponentScore.text);
                Assert.Contains("save_training_match", g.Server.Received);
                // A win masters the drill and gives its formation and the next rank's drills; otherwise it stays open.
                bool won = result == GameResult.Result.WIN;
                Assert.Equal(won ? 2 : 1, acc.Tactical[1][0]);
                Assert.Equal(won, acc.Formations.Contains(drill.formation_id));
                Assert.Equal(won ? TrainingTeamState.Status.Master : TrainingTeamState.Status.Unlock, GameStateManager.TrainingTeamState.Value[1].status);
            });
        }

        [Fact]
        public void DrillsLeftThroughTheMenuAreSavedFirst_TheGaugeCountsToFull_AndDrillsBeyondThePointsAreRefused()
        {
            Play(a => { }, (g, acc) =>
            {
                g.Run(Menu + "Training");
                Assert.True(g.RunUntilScene("Training"));
                g.Settle();
                // Two sessions level nobody up: they wait on the device, which has paid their points and added their club money.
                g.Run("send TrainingScene OnButtonClickTeamStartTraining", "frames 10", "send TrainingScene OnButtonClickTeamStartTraining", "frames 10");
                Assert.DoesNotContain("save_tactical_training_state", g.Server.Received);
                var user = GameStateManager.UserData.Value;
                Assert.Equal(8, user.training_Point);
                long money = user.game_point;
                // Leaving through the menu sends them first (the scene's hook), then goes on.
                g.Run(Menu + "Friends");
                Assert.True(g.RunUntilScene("FriendList", 600));
                g.Settle();
                Assert.Equal(1, g.Server.Received.Count(c => c == "save_tactical_training_state"));
                Assert.Equal(money, acc.User.game_point);
                // The server's gauge and the status bar agree: 8 of 10, full again in two points' time (600 s a point).
                user = GameStateManager.UserData.Value;
                Assert.Equal(new[] { 8, 8 }, new[] { acc.Training.Value, user.training_Point });
                Assert.InRange(user.seconds_to_recover_training_point, 2 * 600 - 60, 2 * 600);
                var bar = Find<GameStatusBar>();
                g.Run("frames 30");
                Assert.Contains(": 8 10", bar.costTrainingValue.Text);
                int left = user.seconds_to_recover_training_point;
                Assert.Equal(TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_VALUE").Replace("{0}", "0").Replace("{1}", (left / 60).ToString()).Replace("{2}", (left % 60).ToString()),
                    bar.healTrainingValue.Text);

                // A device whose gauge shows more points than the server holds (full: no seconds to recover) is refused
                // (10, NOT_ENOUGH_TRAINING_POINT), nothing paid.
                var t = Send(g, new MessageBeginTacticalTrainingTransaction(x => true)).TransactionId;
                var save = Send(g, new MessageSaveTacticalTrainingState(x => true, new MessageSaveTacticalTrainingState.SendParameter
                    { transaction_id = t, tactical_training_id = 1, experience = 20, seconds_to_recover_training_point = 0 }));
                Assert.False(save.IsSuccess);
                Assert.Equal((int)StatusCode.NOT_ENOUGH_TRAINING_POINT, Answer(g, "save_tactical_training_state"));
                Assert.Equal(8, acc.Training.Value);
            });
        }

        [Fact]
        public void TheTeamFromTheMenuKeepsAChosenFormationAndSavesItWhenLeaving()
        {
            Play(a => a.Formations.Add(2), (g, acc) =>
            {
                g.Run(Menu + "Blank");
                TeamReady(g);
                var tm = Find<TeamManager>();
                Assert.Null(Find<TheGame>());
                Assert.Equal(new[] { 1, 2 }, tm.playerTeam.formationList.ToArray());
                Assert.Equal(0, tm.playerTeam.SelectedFormationID);
                // The formation list's choice, then the return button: save_user_team, the saved dialog, back to Top.
                tm.SelectFormation(1, null);
                Assert.True(tm.isUpdated);
                g.Run("send ReturnButton OnClickReturnButton");
                Assert.True(g.RunUntil(() => Dialog() != null, 300));
                Assert.Equal(2, acc.Team.formation_id);
                Assert.Equal(acc.Team.user_footballer_id_keeper, GameStateManager.TeamData.Value.goalKeeper);
                CloseDialogs(g);
                Assert.True(g.RunUntilScene("Top"));
                // The server takes only the club's own footballers, each once, in an owned formation.
                var team = (TeamData)GameStateManager.TeamData.Value.Clone();
                foreach (var bad in new Action<TeamData>[] { t => t.formation_id = 3, t => t.fieldPlayers[1] = t.fieldPlayers[0], t => t.goalKeeper = 999 })
                {
                    var sent = (TeamData)team.Clone();
                    bad(sent);
                    sent.WorkToParam();
                    var m = new MessageSaveUserTeam(x => true, sent);
                    m.Send();
                    Assert.True(g.RunUntil(() => m.IsDone, 300));
                    Assert.False(m.IsSuccess);
                    CloseDialogs(g);
                }
                Assert.Equal(2, acc.Team.formation_id);
            });
        }

        static T Send<T>(GameHarness g, T m) where T : Message
        {
            m.Send();
            Assert.True(g.RunUntil(() => m.IsDone, 300));
            return m;
        }

        /// <summary>The result code the server answered the last such command with.</summary>
        static int Answer(GameHarness g, string command)
        {
            string line;
            lock (g.Server.Log) line = g.Server.Log.Last(l => l.Contains("api/v1/" + command + " -> "));
            string rest = line.Substring(line.IndexOf(" -> ") + 4);
            return int.Parse(rest.Substring(0, rest.IndexOf(' ')));
        }

        const string Members = "SelfTrainingScene/memberList/list/MemberListItem(Clone)";

        static void OpenSelfTraining(GameHarness g)
        {
            g.Run(Menu + "Training");
            Assert.True(g.RunUntilScene("Training"));
            g.Settle();
            g.Run("send TrainingScene OnButtonClickCommonSelfTraining");
            Assert.True(g.RunUntilScene("SelfTraining"));
            g.Settle();
        }

        /// <summary>Self training from the menu for the member in the nth row of the list (the rows share one name); his name.</summary>
        static string SelfTraining(GameHarness g, int row = 1)
        {
            OpenSelfTraining(g);
            Assert.Equal("", g.Run("frames 10", "click " + Members + "[" + row + "]", "frames 5"));
            g.Run("send SelfTrainingScene OnClickSelectPlayer", "frames 5", "send SelfTrainingScene OnClickConfirmTraining");
            return Find<SelfTrainingScene>().memberList.GetComponentsInChildren<MemberListItem>()[row - 1].labelName.Text;
        }

        [Fact]
        public void WhileThePlayerExpItemRunsSelfTrainingShowsTheDoubleRateForEachMemberChosen()
        {
            Play(a => a.PlayerExpUntil = DateTime.Now.AddHours(1), (g, acc) =>
            {
                OpenSelfTraining(g);
                Assert.Equal("", g.Run("frames 10", "click " + Members + "[1]", "frames 5", "click " + Members + "[2]", "frames 5", "click " + Members + "[1]", "frames 5"));
                Assert.Equal("2", Find<SelfTrainingScene>().m_objExpMagnificationText.Text);
            });
        }

        [Fact]
        public void SelfTrainingPaysForTheMiniGameAndSavesItsExperienceToThePlayer()
        {
            Play(a => a.User.game_point = 100, (g, acc) =>
            {
                int points = acc.Training.Value;
                string chosen = SelfTraining(g, 2);
                // begin/start_individual_training pay the level's game points and training points; the
                // mini-game plays out its time and save_individual_training brings its experience back.
                Assert.True(g.RunUntilScene("MiniGame", 300));
                var row = MinigameMain.TrainingData;
                Assert.Equal(100 - row.game_point, acc.User.game_point);
                Assert.Equal(points - row.training_point, acc.Training.Value);
                Assert.True(g.RunUntilScene("SelfTraining", 3000));
                Assert.True(g.RunUntil(() => !string.IsNullOrEmpty(Find<SelfTrainingScene>().labelResultExp.Text), 300));
                var player = acc.Footballers.Single(f => f.id == MinigameMain.PlayerId);
                Assert.Equal(chosen, "Player " + player.footballer_id);   // the member of the tapped row
                Assert.Equal(string.Format("{0}×1 = {0}", player.experience), Find<SelfTrainingScene>().labelResultExp.Text);
                Assert.Equal(new[] { "begin_individual_training_transaction", "start_individual_training", "save_individual_training" },
                    g.Server.Received.Where(c => c.Contains("individual")).ToArray());
                Assert.Contains("get_spec_status", g.Server.Received);
                Assert.Equal((acc.User.game_point).ToString(), GameStateManager.UserData.Value.game_point.ToString());
            });
        }

        [Fact]
        public void WithoutGamePointsSelfTrainingStopsAndTheServerKeepsTransactionsMatchPointsAndPromotion()
        {
            Play(a => { }, (g, acc) =>
            {
                // Three league wins already: one more reaches League 1's promotion score (3 a win).
                for (int i = 0; i < 3; i++)
                    g.Server.World.Matches.Add(new GameServer.MatchRecord { Id = i + 1, UserId = acc.User.id, Kind = "league", LeagueId = 1, UserScore = 1, CreatedAt = DateTime.Now });
                // No game points: self training says so and sends nothing.
                SelfTraining(g);
                g.Run("frames 5");
                Assert.Contains(TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_MONEY"), g.Tree());
                CloseDialogs(g);
                Assert.DoesNotContain(g.Server.Received, c => c.StartsWith("begin_"));

                // Transactions: unknown → 30; a drill short of its target → 15, nothing paid.
                var bogus = Send(g, new MessageSaveTrainingMatch(x => true, new MessageSaveTrainingMatch.SendParameter { transaction_id = "none", tactical_training_id = 1, result = MessageSaveTrainingMatch.Result.Win }));
                Assert.True(bogus.IsInvalidTransaction);
                var t = Send(g, new MessageBeginTrainingMatchTransaction(x => true)).TransactionId;
                Send(g, new MessageStartTrainingMatch(x => true, new MessageStartTrainingMatch.SendParameter { transaction_id = t, tactical_training_id = 1, training_point = 1 }));
                Assert.Equal((int)StatusCode.TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE, Answer(g, "start_training_match"));

                // League: save before start → 32; start pays the league's match points; the save records the match,
                // a resent save answers 31 with the same result; the fourth win promotes the club.
                t = Send(g, new MessageBeginLeagueMatchTransaction(x => true)).TransactionId;
                var save = new MessageSaveLeagueMatch.SendParameter { transaction_id = t, opponent_type = OpponentType.NpcTeam, opponent_id = 1, user_score = 2, opponent_score = 1 };
                Assert.False(Send(g, new MessageSaveLeagueMatch(x => true, save)).IsSuccess);
                Assert.Equal((int)StatusCode.INVALID_TRANSACTION_STATE, Answer(g, "save_league_match"));
                int matchPoints = acc.Match.Value;
                Assert.True(Send(g, new MessageStartLeagueMatch(x => true, new MessageStartLeagueMatch.SendParameter { transaction_id = t })).IsSuccess);
                Assert.Equal(matchPoints - LeagueDataManager.Get(1).match_point_cost, acc.Match.Value);
                var first = Send(g, new MessageSaveLeagueMatch(x => true, save));
                var again = Send(g, new MessageSaveLeagueMatch(x => true, save));
                Assert.True(first.IsSuccess && again.IsSuccess);
                Assert.Equal((int)StatusCode.TRANSACTION_ALREADY_COMMITTED, Answer(g, "save_league_match"));
                Assert.Equal(4, first.State.win_cnt);
                Assert.Equal(4, again.State.win_cnt);
                Assert.Equal("Rival Club 1", first.History.opponent_name);
                Assert.Equal(2, first.UserData.league_id);
                Assert.Equal(4, g.Server.World.Matches.Count);
            });
        }
    }
}
