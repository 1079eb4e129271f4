// Stand-in for the game's server: the commands of the start-game chain and of Top (user, team, footballers,
// training, league, cups, legend, items, trade, VIP, daily tips), answered from the world and the master data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>VIP level n needs VipThresholds[n-1] of paid money (level 0 below the first).</summary>
        public int[] VipThresholds = { 100, 500, 1000, 3000, 5000, 10000, 20000, 50000, 100000, 200000 };

        void RegisterUser()
        {
            Add("get_user", (r, o) =>
            {
                Account target = Target(r);
                if (target == null) return Code.UserNotFound;
                o["user"] = World.Refresh(target, r.Now);
                o["emblem_ids"] = target.Emblems;
                o["friend_status"] = r.Account.Friends.Contains(target.User.id) ? 1 : 0;
                o["total_login_count"] = target.TotalLoginCount;
                return Code.Success;
            });
            Add("save_user", SaveUser);
            Add("restart_tutorial", (r, o) => { r.Account.User.tutorial = 0; return Code.Success; });
            Add("get_user_team", (r, o) =>
            {
                Account target = Target(r);
                if (target == null) return Code.UserNotFound;
                int cup = r.Int("cup_number");
                Team deck;
                // A cup deck is the team registered for that cup: null when none is.
                o["user_team"] = cup == 0 ? target.Team : target.CupDecks.TryGetValue(cup, out deck) ? deck : null;
                o["user_footballers"] = target.Footballers;
                o["formation_ids"] = target.Formations;
                return Code.Success;
            });
            Add("get_tutorial_team", (r, o) =>
            {
                // The short tutorial plays with the user's own starting eleven, each with its master row (stats, avatar).
                Account a = r.Account;
                Team t = a.Team;
                long?[] field = { t.user_footballer_id1, t.user_footballer_id2, t.user_footballer_id3, t.user_footballer_id4, t.user_footballer_id5,
                    t.user_footballer_id6, t.user_footballer_id7, t.user_footballer_id8, t.user_footballer_id9, t.user_footballer_id10 };
                var team = new Dictionary<string, object>
                    { { "id", a.User.id }, { "emblem_id", a.User.emblem_id }, { "formation_id", t.formation_id }, { "name", a.User.club_name } };
                for (int i = 0; i < field.Length; i++) team["user_footballer_id" + (i + 1)] = field[i];
                team["user_footballer_id_keeper"] = t.user_footballer_id_keeper;
                var ids = new HashSet<long?>(field) { t.user_footballer_id_keeper };
                var pcs = Masters.Rows("pc_footballers");
                o["user_team"] = team;
                o["user_footballers"] = a.Footballers.Where(f => ids.Contains(f.id)).Select(f =>
                {
                    var pc = pcs.FirstOrDefault(p => MasterData.Int(p, "id") == f.footballer_id) ?? new Dictionary<string, string>();
                    var d = new Dictionary<string, object> { { "name", MasterData.Cell(pc, "name") ?? "" } };
                    foreach (string c in TutorialColumns) d[c] = MasterData.Int(pc, c);
                    d["id"] = f.id;
                    d["level"] = f.level;
                    return (object)d;
                }).ToList();
                o["formation_ids"] = a.Formations;
                o["field_uniform_items"] = a.User.field_uniform_items;
                o["keeper_uniform_items"] = a.User.keeper_uniform_items;
                return Code.Success;
            });
            // The barcode footballers of the listed ids (made by create_barcode_footballer).
            Add("get_barcode_footballers", (r, o) => { o["barcode_footballers"] = World.BarcodeRecords(r.Str("ids")); return Code.Success; });
            Add("get_tactical_training_states", (r, o) =>
            {
                o["user_tactical_training_states"] = r.Account.Tactical.ToDictionary(kv => kv.Key.ToString(), kv => (object)new Dictionary<string, object>
                    { { "tactical_training_id", kv.Key }, { "status", kv.Value[0] }, { "supporter_cnt", kv.Value[1] } });
                return Code.Success;
            });
            Add("get_league_match_stats", (r, o) =>
            {
                o["user_league_match_stats"] = LeagueStats(r.Account.User.id);
                o["league_match_histories"] = World.Matches.Where(m => m.UserId == r.Account.User.id && m.Kind == "league")
                    .OrderByDescending(m => m.CreatedAt).ThenByDescending(m => m.Id).Select(m => (object)new Dictionary<string, object>
                    {
                        { "league_id", m.LeagueId }, { "opponent_type", m.OpponentType }, { "opponent_id", m.OpponentId },
                        { "opponent_name", m.OpponentName }, { "opponent_emblem_id", m.OpponentEmblemId }, { "user_score", m.UserScore },
                        { "opponent_score", m.OpponentScore }, { "user_scorer_footballer_name", m.UserScorer },
                        { "opponent_scorer_footballer_name", m.OpponentScorer }, { "created_at", m.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss") },
                    }).ToList();
                return Code.Success;
            });
            Add("get_cup_info", (r, o) => CupInfo(r, o, "cup"));
            Add("get_night_cup_info", (r, o) => CupInfo(r, o, "night_cup"));
            Add("get_legend_info", (r, o) =>
            {
                int[] s = Schedule("legend_schedules", r.Now);
                o["legend_schedule_id"] = s[0];
                o["previous_legend_schedule_id"] = s[1];
                o["next_legend_schedule_id"] = s[2];
                // Results exist only for schedules the user took part in; legend matches are not played yet.
                o["legend_circle_result"] = LegendResults(r.Account, s[0], true);
                o["legend_mission_result"] = LegendResults(r.Account, s[0], false);
                o["previous_legend_circle_result"] = LegendResults(r.Account, s[1], true);
                o["previous_legend_mission_result"] = LegendResults(r.Account, s[1], false);
                return Code.Success;
            });
            Add("get_user_item_stacks", (r, o) =>
            {
                o["items"] = r.Account.Items.Where(kv => kv.Value > 0).OrderBy(kv => kv.Key)
                    .Select(kv => (object)new Dictionary<string, object> { { "item_id", kv.Key }, { "cnt", kv.Value } }).ToList();
                return Code.Success;
            });
            Add("notify_trade", (r, o) =>
            {
                int me = r.Account.User.id, read = r.Int("id");
                foreach (TradeNotice n in World.TradeNotices.Where(n => n.Id == read && n.ToUserId == me)) n.Read = true;
                o["notifies"] = World.TradeNotices.Where(n => n.ToUserId == me && !n.Read).Select(n => (object)new Dictionary<string, object>
                    { { "id", n.Id.ToString() }, { "type", n.Type }, { "from_user_id", n.FromUserId.ToString() }, { "to_user_id", n.ToUserId.ToString() } }).ToList();
                o["alive_cnt"] = World.Trades.Count(t => t.Open && (t.FromUserId == me || t.ToUserId == me));
                return Code.Success;
            });
            Add("get_user_vip_info", (r, o) =>
            {
                int paid = r.Account.PaidTotal, level = VipThresholds.Count(t => paid >= t);
                int next = level < VipThresholds.Length ? VipThresholds[level] : VipThresholds[VipThresholds.Length - 1];
                o["vip_info"] = new Dictionary<string, object>
                    { { "level", level.ToString() }, { "current_num", paid.ToString() }, { "next_num", next.ToString() } };
                return Code.Success;
            });
            Add("get_award_tips", (r, o) =>
            {
                // "1" = something to collect: today's sign-in while not yet signed in today.
                Account a = r.Account;
                bool signed = a.LastSignin.HasValue && a.LastSignin.Value.Date == r.Now.Date;
                o["tips"] = new Dictionary<string, object>
                {
                    { "daily_active", a.DailyActiveAwards > 0 ? "1" : "0" },
                    { "holiday", a.HolidayAwards > 0 ? "1" : "0" },
                    { "sginin", signed ? "0" : "1" },
                };
                return Code.Success;
            });
        }

        static readonly string[] TutorialColumns = { "rarity_id", "position_id", "nationality_id", "kick", "heading", "speed", "toughness", "finish",
            "assist", "control", "defense", "strategy", "stamina", "jump", "saving", "skill_id1", "skill_id2", "skill_id3", "skin_id", "hair_shape_id",
            "hair_color_id", "hair_texture_id", "face_shape_id", "face_all_id", "wrinkle_id", "eye_id", "eyebrow_id", "mouth_id", "beard_id" };

        /// <summary>The user named by the user_id query (another player), else the session's own.</summary>
        Account Target(Request r)
        {
            int id = r.Int("user_id");
            return id == 0 ? r.Account : World.ById(id);
        }

        /// <summary>save_user: takes only the fields a player may change; points, money and level stay the server's.</summary>
        int SaveUser(Request r, Dictionary<string, object> o)
        {
            User from = BodyAs<User>(r, "user");
            if (from == null) return Code.InvalidParameter;
            User u = r.Account.User;
            if (from.id != 0 && from.id != u.id) return Code.InvalidParameter;
            u.club_phrases_id1 = from.club_phrases_id1; u.club_phrases_id2 = from.club_phrases_id2; u.club_phrases_id3 = from.club_phrases_id3;
            u.help = from.help;
            u.tutorial = from.tutorial;
            // The challenge's progress and the clears whose effect was shown; which missions are cleared stays the server's.
            if (from.tutorial2 != null) { u.tutorial2.progress = from.tutorial2.progress; u.tutorial2.effect_status = from.tutorial2.effect_status; }
            u.notified_cup_schedule_id = from.notified_cup_schedule_id;
            if (from.nickname != null) u.nickname = from.nickname;
            u.user_nickname_id = from.user_nickname_id;
            if (r.Account.Emblems.Contains(from.emblem_id)) u.emblem_id = from.emblem_id;   // only an emblem the club owns
            return Code.Success;
        }

        Dictionary<string, object> LeagueStats(int userId)
        {
            return World.Matches.Where(m => m.UserId == userId && m.Kind == "league").GroupBy(m => m.LeagueId).ToDictionary(
                g => g.Key.ToString(), g => (object)new Dictionary<string, object>
                {
                    { "league_id", g.Key }, { "win_cnt", g.Count(m => m.UserScore > m.OpponentScore) },
                    { "lose_cnt", g.Count(m => m.UserScore < m.OpponentScore) }, { "draw_cnt", g.Count(m => m.UserScore == m.OpponentScore) },
                });
        }

        /// <summary>get_cup_info / get_night_cup_info: schedules from <kind>_schedules, the user's entries and rankings.</summary>
        int CupInfo(Request r, Dictionary<string, object> o, string kind)
        {
            Account a = r.Account;
            int[] s = Schedule(kind + "_schedules", r.Now);
            o["current_" + kind + "_schedule_id"] = s[0];
            o["current_" + kind + "_result"] = CupResultFor(a, kind, s[0]);
            o["previous_" + kind + "_schedule_id"] = s[1];
            o["previous_" + kind + "_result"] = CupResultFor(a, kind, s[1]);
            o["next_" + kind + "_schedule_id"] = s[2];
            // Rank by supporters within the user's league, and within that league and hometown.
            User me = World.Refresh(a, r.Now);
            var league = World.Accounts.Where(x => x.User.league_id == me.league_id).Select(x => x.User).ToList();
            o["league_ranking"] = 1 + league.Count(x => x.supporter_cnt > me.supporter_cnt);
            o["league_ranking_in_hometown"] = 1 + league.Count(x => x.hometown_id == me.hometown_id && x.supporter_cnt > me.supporter_cnt);
            if (kind == "cup")
            {
                // 1 registration open, 2 the club's deck is registered for that schedule's cup.
                o["current_cup_schedule_registration_state"] = s[0] == 0 ? 0 : a.CupDecks.ContainsKey(CupNumber(kind, s[0])) ? 2 : 1;
                o["next_cup_schedule_registration_state"] = s[2] == 0 ? 0 : a.CupDecks.ContainsKey(CupNumber(kind, s[2])) ? 2 : 1;
            }
            o["user"] = me;
            return Code.Success;
        }

        /// <summary>{current, previous, next} schedule ids of a schedule table by its start/end columns (0 = none).</summary>
        int[] Schedule(string table, DateTime now)
        {
            int current = 0, previous = 0, next = 0;
            DateTime prevEnd = DateTime.MinValue, nextStart = DateTime.MaxValue;
            // Rows in id order; when several are open (a cup's phases), the first is the current one.
            foreach (var row in Masters.Rows(table).OrderBy(r => MasterData.Int(r, "id")))
            {
                DateTime start, end;
                if (!Date(row, out start, "start_at", "started_at", "start_date") || !Date(row, out end, "end_at", "ended_at", "end_date")) continue;
                int id = MasterData.Int(row, "id");
                if (start <= now && now < end) { if (current == 0) current = id; }
                else if (end <= now && end > prevEnd) { previous = id; prevEnd = end; }
                else if (start > now && start < nextStart) { next = id; nextStart = start; }
            }
            return new[] { current, previous, next };
        }

        static bool Date(Dictionary<string, string> row, out DateTime value, params string[] columns)
        {
            foreach (string c in columns)
                if (DateTime.TryParse(MasterData.Cell(row, c), CultureInfo.InvariantCulture, DateTimeStyles.None, out value)) return true;
            value = DateTime.MinValue;
            return false;
        }
    }
}
