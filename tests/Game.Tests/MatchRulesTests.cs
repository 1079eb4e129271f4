using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataBase;
using UnityEngine;
using Xunit;
using Result = FinishPattern.Result;

namespace Game.Tests
{
    // The rules a match result rests on, through TheGame as the program joins it: the match tables loaded,
    // the two teams as TeamManager leaves them ("Player Team" / "Opposing Team", roles from team_tactics),
    // TheGame with its FinishPattern prefab, and the second half started as GameStartButton does (re-arm,
    // StartingGame): it divides and plays its chances and records the result, with no server round trip.
    // HostWorld.Reset puts Random back to its start, so runs repeat; the rules asserted hold for any draw, and
    // the halves are many enough that every outcome a test looks for occurs.
    public class MatchRulesTests : IDisposable
    {
        // { field, finishing, keeper, defending } strengths of a side.
        static readonly int[] Strong = { 200, 200, 200, 200 }, Weak = { 10, 10, 10, 10 };
        // Open game: nobody defends, so both sides reach shots; the player side shoots better and keeps better.
        static readonly int[] Sharp = { 200, 120, 120, 10 }, Blunt = { 200, 80, 80, 10 }, Even = { 200, 100, 100, 10 };

        public MatchRulesTests()
        {
            HostWorld.RunDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            HostWorld.EchoLog = false;
            HostWorld.RegisterPrefab("Tests/FinishPattern", typeof(FinishPattern));
        }

        public void Dispose() { HostWorld.Reset(); }

        static int Const(string name) { return ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(name).intValue; }

        static void MakeTeam(string name, int[] s)
        {
            var team = new GameObject(name).AddComponent<Team>();
            team.DefineTheRole(0);
            for (int i = 0; i < 10; i++)
            {
                var fp = new GameObject(name + " " + (i + 2)).AddComponent<FieldPlayer>();
                fp.Speed = fp.Toughness = fp.Agility = fp.Assist = fp.Control = fp.Stamina = s[0];
                fp.ShotPower = fp.Header = s[1];
                fp.Defense = s[3];
                fp.NumberInTheClub = i + 2;
                team.fieldPlayers[i] = fp.gameObject;
            }
            var gk = new GameObject(name + " 1").AddComponent<GoalKeeper>();
            gk.Saving = gk.Jump = gk.Defense = s[2];
            gk.NumberInTheClub = 1;
            team.goalKeeper = gk.gameObject;
        }

        // A fresh world with the match tables and the teams; then `halves` second halves, each checked when its
        // result is in. firstHalf (a constant's name, or null for 1) / matchCap: what the first half left.
        static void PlaySecondHalves(int[] player, int[] opponent, string firstHalf, string matchCap, int halves, Action<TheGame> check)
        {
            HostWorld.Reset();
            MatchConstantDataManager.Instance.LocalSetup();
            GameConstantDataManager.Instance.LocalSetup();
            TeamTacticsDataManager.Instance.LocalSetup();
            SkillDataManager.Instance.LocalSetup();
            MakeTeam("Player Team", player);
            MakeTeam("Opposing Team", opponent);
            var game = new GameObject("TheGame").AddComponent<TheGame>();
            game.finishPatternPreafab = ((GameObject)Resources.Load("Tests/FinishPattern")).GetComponent<FinishPattern>();
            game.matchType = TheGame.MatchType.SelectedMatch;   // the one type whose result is not sent: no server needed
            game.is2ndHalf = true;
            game.firstHalfChanceTimes = firstHalf == null ? 1 : Const(firstHalf);
            game.maxChancesInThisGame = Const(matchCap);
            for (int h = 0; h < halves; h++)
            {
                GameResult.ResetThemAll();
                game.isStarting = false;
                game.StartingGame();
                for (int i = 0; i < 300 && GameResult.result == GameResult.Result.NULL; i++) HostWorld.RunFrame();
                Assert.NotEqual(GameResult.Result.NULL, GameResult.result);
                check(game);
            }
        }

        static bool Scored(FinishPattern c) { return c.LevelOfSuccess == Result.Goaled || c.LevelOfSuccess == Result.Fauled && c.result_PK == Result.Goaled; }

        [Fact]
        public void TheStrongerTeamGetsMostOfTheMatchsChancesAndEachChanceFacesTheOtherKeeper()
        {
            // The first half between such teams leaves the strong side its half cap, the weak side one chance.
            foreach (bool playerStrong in new[] { true, false })
                PlaySecondHalves(playerStrong ? Strong : Weak, playerStrong ? Weak : Strong,
                    playerStrong ? "LEVEL_7_MAX_CHANCES_HALF" : null, playerStrong ? "LEVEL_7_MAX_CHANCES_FULL" : "LEVEL_1_MAX_CHANCES_FULL", 1, game =>
                {
                    // The strong side earns every chance of the half, up to what the match cap leaves it; the weak
                    // side keeps its one sure chance. Over the match the strong side has the most.
                    int half = game.Chances.Count(c => c.team == game.playerTeam), match = game.firstHalfChanceTimes + half;
                    Assert.Equal(playerStrong ? Math.Min(game.ChanceTimes, game.maxChancesInThisGame - game.firstHalfChanceTimes) : 1, half);
                    Assert.Equal(playerStrong, match > 2 * game.ChanceTimes - match);
                    foreach (var c in game.Chances)
                        Assert.Same(c.team == game.playerTeam ? game.opposingTeam.goalKeeper : game.playerTeam.goalKeeper, c.TheGoalKeeper);
                });
        }

        [Fact]
        public void AShotThatBeatsTheKeeperEitherScoresOrMissesAndOneTheKeeperOutdoesIsSaved()
        {
            var outcomes = new List<string>();
            PlaySecondHalves(Sharp, Blunt, null, "LEVEL_4_MAX_CHANCES_FULL", 20, game =>
            {
                foreach (var c in game.Chances.Where(c => c.degreesOfSuccess[FinishPattern.STAGE_SHOT] > 0 && c.LevelOfSuccess != Result.Fauled))
                    outcomes.Add((c.team == game.playerTeam ? "sharp " : "blunt ") + c.LevelOfSuccess);
            });
            Assert.DoesNotContain("sharp Saved", outcomes);
            Assert.DoesNotContain("blunt Missed", outcomes);
            Assert.Contains("sharp Goaled", outcomes);
            Assert.Contains("sharp Missed", outcomes);
            Assert.Contains("blunt Saved", outcomes);
        }

        [Fact]
        public void GameResultRecordsEachSidesGoalsScorersAndTheResult()
        {
            var results = new HashSet<GameResult.Result>();
            PlaySecondHalves(Even, Even, null, "LEVEL_4_MAX_CHANCES_FULL", 40, game =>
            {
                var goals = game.Chances.Where(Scored).ToList();
                var ours = goals.Where(c => c.team == game.playerTeam).Select(c => (c.LevelOfSuccess == Result.Goaled ? c.shooter : c.shooter_PK).name).ToArray();
                var theirs = goals.Where(c => c.team == game.opposingTeam).Select(c => (c.LevelOfSuccess == Result.Goaled ? c.shooter : c.shooter_PK).name).ToArray();
                Assert.Equal(ours.Length, GameResult.playerTeamScore);
                Assert.Equal(theirs.Length, GameResult.opposingTeamScore);
                Assert.Equal(ours, GameResult.playerTeamsScoreres.Take(ours.Length));
                Assert.Equal(theirs, GameResult.opposingTeamsScoreres.Take(theirs.Length));
                Assert.Equal(ours.Length > theirs.Length ? GameResult.Result.WIN : ours.Length < theirs.Length ? GameResult.Result.Loss : GameResult.Result.Draw, GameResult.result);
                Assert.Same(game.Chances, GameResult.SecondHalfResults);
                results.Add(GameResult.result);
            });
            Assert.Equal(3, results.Count);
        }

        [Fact]
        public void AWinLiftsEveryRatingByAHalfAndACleanSheetTheKeepersByAnotherHalf()
        {
            PlaySecondHalves(Sharp, Blunt, null, "LEVEL_4_MAX_CHANCES_FULL", 20, game =>
            {
                float win = GameResult.result == GameResult.Result.WIN ? 0.5f : 0f;
                float clean = GameResult.opposingTeamScore == 0 ? 0.5f : 0f;
                Assert.Equal(game.playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay + win + clean, GameResult.playerTeamRatings[0]);
                for (int i = 0; i < 10; i++)
                    Assert.Equal(game.playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>().ratingOnThePlay + win, GameResult.playerTeamRatings[i + 1]);
            });
        }
    }
}
