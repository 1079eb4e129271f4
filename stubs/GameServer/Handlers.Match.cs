// Stand-in for the game's server: team line-up, tactical and individual training, and the match triples
// (begin_<kind>_match_transaction → start_<kind>_match → save_<kind>_match) for training and league matches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>The client's StatusCode values the match and training commands answer with.</summary>
    public static class MatchCode
    {
        public const int FootballerNotFound = 8, NotEnoughTrainingPoint = 10, NotEnoughMatchPoint = 11, TacticalNotAvailable = 14,
            TacticalNotReady = 15, TacticalCompleted = 16, TransactionNotFound = 30, TransactionCommitted = 31,
            InvalidTransactionState = 32, NotEnoughGamePoint = 44;
    }

    public partial class Server
    {
        void RegisterMatch()
        {
            Add("save_user_team", SaveUserTeam);
            Add("get_spec_status", (r, o) =>
            {
                o["player_exp_item"] = r.Now < r.Account.PlayerExpUntil ? 1 : 0;
                o["team_exp_item"] = r.Now < r.Account.TeamExpUntil ? 1 : 0;
                return Code.Success;
            });

            // Tactical training: sessions are played on the client and saved in sums under one transaction.
            Add("begin_tactical_training_transaction", (r, o) => Begin(r, o, "tactical_training"));
            Add("save_tactical_training_state", (r, o) => Commit(r, o, "tactical_training", false, SaveTactical));

            // Self training: begin, start (pays game points and training points), save (experience of one player).
            Add("begin_individual_training_transaction", (r, o) => Begin(r, o, "individual_training"));
            Add("start_individual_training", StartIndividual);
            Add("save_individual_training", (r, o) => Commit(r, o, "individual_training", true, SaveIndividual));

            MatchTriple("training", StartTrainingMatch, SaveTrainingMatch);
            MatchTriple("league", StartLeagueMatch, SaveLeagueMatch);
        }

        /// <summary>Registers begin_{kind}_match_transaction, start_{kind}_match and save_{kind}_match. start pays the
        /// entry (once per transaction); save runs once after a start, gets "user" and "user_footballers" added to its
        /// reply, and a resent save answers 31 with the same reply.</summary>
        public void MatchTriple(string kind, Func<Request, MatchTransaction, int> start, Func<Request, MatchTransaction, Dictionary<string, object>, int> save)
        {
            string k = kind + "_match";
            Add("begin_" + k + "_transaction", (r, o) => Begin(r, o, k));
            Add("start_" + k, (r, o) =>
            {
                MatchTransaction t = Open(r, k);
                if (t == null) return MatchCode.TransactionNotFound;
                if (t.Committed) return MatchCode.TransactionCommitted;
                if (t.Started) return Code.Success;
                int code = start(r, t);
                if (code == Code.Success) t.Started = true;
                return code;
            });
            Add("save_" + k, (r, o) => Commit(r, o, k, true, save));
        }

        int Begin(Request r, Dictionary<string, object> o, string kind)
        {
            o["transaction_id"] = World.BeginTransaction(r.Account, kind).Id;
            return Code.Success;
        }

        /// <summary>The user's own open transaction of that kind named by "transaction_id", else null.</summary>
        public MatchTransaction Open(Request r, string kind)
        {
            MatchTransaction t;
            string id = r.Str("transaction_id");
            return id != null && World.Transactions.TryGetValue(id, out t) && t.Kind == kind && t.UserId == r.Account.User.id ? t : null;
        }

        int Commit(Request r, Dictionary<string, object> o, string kind, bool needStart, Func<Request, MatchTransaction, Dictionary<string, object>, int> save)
        {
            MatchTransaction t = Open(r, kind);
            if (t == null) return MatchCode.TransactionNotFound;
            if (t.Committed) { foreach (var kv in t.Reply) o[kv.Key] = kv.Value; return MatchCode.TransactionCommitted; }
            if (needStart && !t.Started) return MatchCode.InvalidTransactionState;
            int code = save(r, t, o);
            if (code != Code.Success) return code;
            o["user"] = World.Refresh(r.Account, r.Now);
            o["user_footballers"] = r.Account.Footballers;
            t.Committed = true;
            t.Reply = new Dictionary<string, object>(o);
            return code;
        }

        /// <summary>save_user_team: every member one of the user's own footballers, none twice, an owned formation.</summary>
        int SaveUserTeam(Request r, Dictionary<string, object> o)
        {
            Account a = r.Account;
            Team team = BodyAs<Team>(r, "user_team");
            if (team == null || !a.Formations.Contains(team.formation_id)) return Code.InvalidParameter;
            long?[] ids = { team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4,
                team.user_footballer_id5, team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8, team.user_footballer_id9,
                team.user_footballer_id10, team.user_footballer_id_keeper, team.user_footballer_id_bench1, team.user_footballer_id_bench2,
                team.user_footballer_id_bench3, team.user_footballer_id_bench4, team.user_footballer_id_bench5 };
            var set = ids.Where(i => i.HasValue).Select(i => i.Value).ToList();
            if (set.Distinct().Count() != set.Count) return Code.InvalidParameter;
            if (set.Any(id => a.Footballers.All(f => f.id != id))) return MatchCode.FootballerNotFound;
            team.user_id = a.User.id;
            int cup = r.Int("cup_number");
            // A footballer new to the eleven (field and keeper) is the member change the challenge asks for.
            if (cup == 0 && Eleven(team).Except(Eleven(a.Team)).Any()) World.ClearMission(a, Mission.MemberChange, r.Now);
            if (cup != 0) a.CupDecks[cup] = team; else a.Team = team;
            o["user"] = World.Refresh(a, r.Now);
            return Code.Success;
        }

        static IEnumerable<long?> Eleven(Team t)
        {
            return new[] { t.user_footballer_id1, t.user_footballer_id2, t.user_footballer_id3, t.user_footballer_id4, t.user_footballer_id5, t.user_footballer_id6,
                t.user_footballer_id7, t.user_footballer_id8, t.user_footballer_id9, t.user_footballer_id10, t.user_footballer_id_keeper }.Where(i => i.HasValue);
        }

        Dictionary<string, string> Drill(int id)
        {
            return Masters.Row("tactical_trainings", id);
        }

        static int CeilDiv(int a, int b) { return b <= 0 ? 0 : (a + b - 1) / b; }

        object DrillState(Account a, int id)
        {
            int[] s = a.Tactical[id];
            return new Dictionary<string, object> { { "tactical_training_id", id }, { "status", s[0] }, { "supporter_cnt", s[1] } };
        }

        /// <summary>The sums of n sessions of an unlocked drill (n: the fewest that can give them), each kept within n × the drill's
        /// max; the training points paid are what the device's gauge shows spent (its seconds until full, sent with the sums, give
        /// the points it holds), refused when that gauge holds more than the server's (a point's turn, a second apart, aside);
        /// the drill's supporters rise up to its target.</summary>
        int SaveTactical(Request r, MatchTransaction t, Dictionary<string, object> o)
        {
            Account a = r.Account;
            int id = r.Int("tactical_training_id");
            var d = Drill(id);
            if (d == null || !a.Tactical.ContainsKey(id) || a.Tactical[id][0] == 0) return MatchCode.TacticalNotAvailable;
            int exp = Math.Max(0, r.Int("experience")), gp = Math.Max(0, r.Int("game_point")), sup = Math.Max(0, r.Int("supporter_cnt"));
            int n = Math.Max(1, new[] { CeilDiv(exp, MasterData.Int(d, "max_experience")), CeilDiv(gp, MasterData.Int(d, "max_game_point")),
                CeilDiv(sup, MasterData.Int(d, "max_supporter_cnt")) }.Max());
            World.Refresh(a, r.Now);
            int cost = a.Training.Value - (a.Training.Max - CeilDiv(r.Int("seconds_to_recover_training_point"), a.Training.Seconds));
            if (cost < -1) return MatchCode.NotEnoughTrainingPoint;
            cost = Math.Max(0, cost);
            a.Training.Value -= cost;
            foreach (Footballer f in a.Footballers) World.AddExperience(f, Math.Min(exp, n * MasterData.Int(d, "max_experience")));
            sup = Math.Min(sup, n * MasterData.Int(d, "max_supporter_cnt"));
            World.AddRewards(a, Math.Min(gp, n * MasterData.Int(d, "max_game_point")), sup);
            if (a.User.tutorial == -1 && Masters.Constant("SUPPORTERS_POINT_CAMPAIGN", 0) != 0)
                sup = (int)(sup * SupporterRatio());
            a.Tactical[id][1] = Math.Min(MasterData.Int(d, "target_point"), a.Tactical[id][1] + sup);
            a.User.tactical_training_id = id;
            World.ClearMission(a, Mission.TeamTraining, r.Now);
            o["user_tactical_training_state"] = DrillState(a, id);
            return Code.Success;
        }

        double SupporterRatio()
        {
            var row = Masters.Rows("game_constants").FirstOrDefault(c => MasterData.Cell(c, "name") == "SUPPORTERS_POINT_CAMPAIGN_RATIO");
            double v;
            return row != null && double.TryParse(MasterData.Cell(row, "value"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 1;
        }

        /// <summary>A training match needs an unlocked drill at its target and the drill's training points.</summary>
        int StartTrainingMatch(Request r, MatchTransaction t)
        {
            Account a = r.Account;
            int id = r.Int("tactical_training_id");
            var d = Drill(id);
            if (d == null || !a.Tactical.ContainsKey(id) || a.Tactical[id][0] == 0) return MatchCode.TacticalNotAvailable;
            if (a.Tactical[id][0] == 2) return MatchCode.TacticalCompleted;
            if (a.Tactical[id][1] < MasterData.Int(d, "target_point")) return MatchCode.TacticalNotReady;
            World.Refresh(a, r.Now);
            int cost = MasterData.Int(d, "training_point");
            if (a.Training.Value < cost) return MatchCode.NotEnoughTrainingPoint;
            a.Training.Value -= cost;
            t.Value = id;
            return Code.Success;
        }

        /// <summary>The match's rewards (within the drill's ranges) for every result; a win masters the drill, gives its
        /// formation and unlocks the drills of each rank whose unlockCriteria rank is now all mastered.</summary>
        int SaveTrainingMatch(Request r, MatchTransaction t, Dictionary<string, object> o)
        {
            Account a = r.Account;
            int id = r.Int("tactical_training_id"), result = r.Int("result");
            var d = Drill(id);
            if (id != t.Value || d == null || result < 1 || result > 3) return Code.InvalidParameter;
            int exp = Clamp(r.Int("experience"), d, "experience"), gp = Clamp(r.Int("game_point"), d, "game_point"), sup = Clamp(r.Int("supporter_cnt"), d, "supporter_cnt");
            foreach (Footballer f in a.Footballers) World.AddExperience(f, exp);
            World.AddRewards(a, gp, sup);
            var next = new List<int>();
            if (result == 1)
            {
                a.Tactical[id][0] = 2;
                int formation = MasterData.Int(d, "formation_id");
                if (!a.Formations.Contains(formation)) a.Formations.Add(formation);
                if (MasterData.Cell(Masters.Row("formations", formation), "name") == "4-4-2 diamond") World.ClearMission(a, Mission.Formation442Diamond, r.Now);
                var drills = Masters.Rows("tactical_trainings");
                foreach (var rank in Masters.Rows("tactical_training_ranks"))
                {
                    int need = MasterData.Int(rank, "unlockCriteria");
                    if (need == 0 || !drills.Where(x => MasterData.Int(x, "rank_id") == need).All(x => Status(a, MasterData.Int(x, "id")) == 2)) continue;
                    foreach (var x in drills.Where(x => MasterData.Int(x, "rank_id") == MasterData.Int(rank, "id")))
                    {
                        int xid = MasterData.Int(x, "id");
                        if (Status(a, xid) != 0) continue;
                        a.Tactical[xid] = new[] { 1, a.Tactical.ContainsKey(xid) ? a.Tactical[xid][1] : 0 };
                        next.Add(xid);
                    }
                }
            }
            o["user_tactical_training_state"] = DrillState(a, id);
            o["next_tactical_training_ids"] = next;
            return Code.Success;
        }

        static int Status(Account a, int id) { return a.Tactical.ContainsKey(id) ? a.Tactical[id][0] : 0; }

        static int Clamp(int value, Dictionary<string, string> row, string column)
        {
            return Math.Max(MasterData.Int(row, column), Math.Min(value, MasterData.Int(row, "max_" + column)));
        }

        /// <summary>Pays an individual_trainings row's game points and a whole multiple of its training points.</summary>
        int StartIndividual(Request r, Dictionary<string, object> o)
        {
            Account a = r.Account;
            MatchTransaction t = Open(r, "individual_training");
            if (t == null) return MatchCode.TransactionNotFound;
            if (t.Committed) return MatchCode.TransactionCommitted;
            int gp = r.Int("game_point"), tp = r.Int("training_point");
            var row = Masters.Rows("individual_trainings").FirstOrDefault(x => MasterData.Int(x, "game_point") == gp
                && MasterData.Int(x, "training_point") > 0 && tp > 0 && tp % MasterData.Int(x, "training_point") == 0);
            if (row == null) return Code.InvalidParameter;
            World.Refresh(a, r.Now);
            if (!t.Started)
            {
                if (a.User.game_point < gp) return MatchCode.NotEnoughGamePoint;
                if (a.Training.Value < tp) return MatchCode.NotEnoughTrainingPoint;
                a.User.game_point -= gp;
                a.Training.Value -= tp;
                t.Started = true;
                t.Value = tp / MasterData.Int(row, "training_point");
            }
            User u = World.Refresh(a, r.Now);
            o["game_point"] = u.game_point;
            o["training_point"] = u.training_point;
            o["max_training_point"] = u.max_training_point;
            o["seconds_to_recover_training_point"] = u.seconds_to_recover_training_point;
            return Code.Success;
        }

        /// <summary>The mini-game's experience for one own footballer, at most exp_per_save × multiplier × ball_cnt of the
        /// footballer's level row, doubled while a player double-experience item is in effect.</summary>
        int SaveIndividual(Request r, MatchTransaction t, Dictionary<string, object> o)
        {
            Account a = r.Account;
            long fid = r.Int("user_footballer_id");
            Footballer f = a.Footballers.FirstOrDefault(x => x.id == fid);
            if (f == null) return MatchCode.FootballerNotFound;
            var row = Masters.Rows("individual_trainings").Where(x => MasterData.Int(x, "id") <= f.level).OrderBy(x => MasterData.Int(x, "id")).LastOrDefault();
            double per;
            double.TryParse(MasterData.Cell(row, "exp_per_save"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out per);
            int max = (int)(per * t.Value) * MasterData.Int(row, "ball_cnt");
            int exp = Math.Max(0, Math.Min(r.Int("experience"), max));
            World.AddExperience(f, r.Now < a.PlayerExpUntil ? exp * 2 : exp);
            World.ClearMission(a, Mission.SelfTraining, r.Now);
            o["user_footballer"] = f;
            return Code.Success;
        }

        Dictionary<string, string> League(int id) { return Masters.Row("leagues", id); }

        /// <summary>A league match costs the user's league's match points; the short tutorial's match (tutorial not yet
        /// -1), which the client never saves, costs none.</summary>
        int StartLeagueMatch(Request r, MatchTransaction t)
        {
            Account a = r.Account;
            World.Refresh(a, r.Now);
            int cost = a.User.tutorial == -1 ? MasterData.Int(League(a.User.league_id), "match_point_cost", 1) : 0;
            if (a.Match.Value < cost) return MatchCode.NotEnoughMatchPoint;
            a.Match.Value -= cost;
            t.Value = a.User.league_id;
            return Code.Success;
        }

        /// <summary>Records the match in the league it was started in, gives the league's supporters by result and its
        /// game points, each own footballer its experience; 3 points a win and 1 a draw reaching promotion_score move
        /// the club to the next league (when there is one).</summary>
        int SaveLeagueMatch(Request r, MatchTransaction t, Dictionary<string, object> o)
        {
            Account a = r.Account;
            int type = r.Int("opponent_type"), oid = r.Int("opponent_id"), us = r.Int("user_score", -1), them = r.Int("opponent_score", -1);
            string name;
            int emblem;
            if (type == 1)
            {
                var npc = Masters.Row("npc_clubs", oid);
                if (npc == null) return Code.InvalidParameter;
                name = MasterData.Cell(npc, "name"); emblem = MasterData.Int(npc, "emblem_id");
            }
            else
            {
                Account other = World.ById(oid);
                if (type != 2 || other == null || other == a) return Code.InvalidParameter;
                name = other.User.club_name; emblem = other.User.emblem_id;
            }
            if (us < 0 || them < 0) return Code.InvalidParameter;
            var league = League(t.Value);
            string result = us > them ? "win" : us < them ? "lose" : "draw";
            var m = new MatchRecord
            {
                Id = World.Matches.Count + 1, UserId = a.User.id, Kind = "league", LeagueId = t.Value, OpponentType = type, OpponentId = oid,
                OpponentName = name, OpponentEmblemId = emblem, UserScore = us, OpponentScore = them,
                UserScorer = r.Str("user_scorer_footballer_name"), OpponentScorer = r.Str("opponent_scorer_footballer_name"), CreatedAt = r.Now,
            };
            World.Matches.Add(m);
            if (us > them) World.ClearMission(a, Mission.LeagueWin, r.Now);
            World.AddRewards(a, MasterData.Int(league, "award_game_point"), MasterData.Int(league, "award_" + result + "_supporter_cnt"));
            object list;
            if (r.Body.TryGetValue("experiences", out list) && list is List<object>)
                foreach (var e in ((List<object>)list).OfType<Dictionary<string, object>>())
                {
                    long fid = Convert.ToInt64(e.ContainsKey("user_footballer_id") ? e["user_footballer_id"] ?? 0L : 0L);
                    int exp = Convert.ToInt32(e.ContainsKey("experience") ? e["experience"] ?? 0L : 0L);
                    Footballer f = a.Footballers.FirstOrDefault(x => x.id == fid);
                    if (f != null) World.AddExperience(f, r.Now < a.TeamExpUntil ? exp * 2 : exp);
                }
            object stats;
            var all = LeagueStats(a.User.id);
            o["user_league_match_stat"] = all.TryGetValue(t.Value.ToString(), out stats) ? stats : null;
            var s = (Dictionary<string, object>)o["user_league_match_stat"];
            int points = 3 * (int)s["win_cnt"] + (int)s["draw_cnt"];
            var next = Masters.Rows("leagues").Where(l => MasterData.Int(l, "id") > t.Value).OrderBy(l => MasterData.Int(l, "id")).FirstOrDefault();
            if (next != null && a.User.league_id == t.Value && points >= MasterData.Int(league, "promotion_score", int.MaxValue))
                a.User.league_id = MasterData.Int(next, "id");
            o["league_match_history"] = new Dictionary<string, object>
            {
                { "league_id", m.LeagueId }, { "opponent_type", type }, { "opponent_id", oid }, { "opponent_name", name }, { "opponent_emblem_id", emblem },
                { "user_score", us }, { "opponent_score", them }, { "user_scorer_footballer_name", m.UserScorer },
                { "opponent_scorer_footballer_name", m.OpponentScorer }, { "created_at", r.Now.ToString("yyyy-MM-dd HH:mm:ss") },
            };
            return Code.Success;
        }
    }
}
