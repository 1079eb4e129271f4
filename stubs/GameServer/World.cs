// Stand-in for the game's server: its one in-memory world (users, teams, owned footballers, items, friends,
// gifts, matches, payment orders), built from the requests it gets and from the master data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>A player's account: the user record the client sees plus what the server keeps beside it.</summary>
    public partial class Account
    {
        public string Uuid;
        public string SessionId;
        public User User = new User();
        public Team Team = new Team();
        public List<Footballer> Footballers = new List<Footballer>();
        public List<int> Formations = new List<int>();
        public List<int> Emblems = new List<int>();
        /// <summary>item id → count</summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public HashSet<int> Friends = new HashSet<int>();
        public HashSet<int> Inviting = new HashSet<int>();
        public HashSet<int> Invited = new HashSet<int>();
        /// <summary>cup number → the deck registered for it</summary>
        public Dictionary<int, Team> CupDecks = new Dictionary<int, Team>();
        /// <summary>tactical training id → {status (0 lock, 1 unlock, 2 master), supporter_cnt}</summary>
        public Dictionary<int, int[]> Tactical = new Dictionary<int, int[]>();
        /// <summary>Awards waiting to be collected (the Top tips).</summary>
        public int DailyActiveAwards, HolidayAwards;
        public Points Training, Match, Legend;
        public long SupporterTotal;
        public int TotalLoginCount;
        public DateTime LastLogin;
        public DateTime? LastSignin;
        /// <summary>Sum of the money of paid orders: the VIP points.</summary>
        public int PaidTotal;
        public int BlacklistType;
        public bool Banned;
    }

    /// <summary>A point gauge that refills one point per <see cref="Seconds"/> up to its max.</summary>
    public class Points
    {
        public int Value, Max, Seconds;
        public DateTime Since;

        public Points(int max, int seconds, DateTime now) { Value = max; Max = max; Seconds = Math.Max(1, seconds); Since = now; }

        /// <summary>Brings the value up to date; returns the seconds until the gauge is full (0 when full), the client's
        /// seconds_to_recover_*.</summary>
        public int Refresh(DateTime now)
        {
            if (Value >= Max) { Since = now; return 0; }
            int gained = (int)((now - Since).TotalSeconds / Seconds);
            if (gained > 0) { Value = Math.Min(Max, Value + gained); Since = Since.AddSeconds((double)gained * Seconds); }
            if (Value >= Max) { Since = now; return 0; }
            return Math.Max(1, (Max - Value) * Seconds - (int)(now - Since).TotalSeconds);
        }
    }

    public class Gift
    {
        public int Id, FromUserId, ToUserId, ItemId, FootballerId, Count;
        public bool Received;
        public DateTime CreatedAt;
    }

    /// <summary>A played match; league matches make up get_league_match_stats.</summary>
    public class MatchRecord
    {
        public int Id, UserId, LeagueId, OpponentType, OpponentId, OpponentEmblemId, UserScore, OpponentScore;
        public string Kind, OpponentName, UserScorer, OpponentScorer;
        public DateTime CreatedAt;
    }

    /// <summary>A friend-to-friend trade; open while neither side has finished it.</summary>
    public class Trade
    {
        public int Id, FromUserId, ToUserId;
        public bool Open = true;
    }

    public class TradeNotice
    {
        /// <summary>1 request, 2 response, 3 complete, 4 game points back, 5 no game points back, 6 expired</summary>
        public int Id, Type, FromUserId, ToUserId;
        public bool Read;
    }

    public class Order
    {
        public string OrderId;
        public int UserId, Money;
        public bool Credited;
    }

    public partial class World
    {
        public readonly object Sync = new object();
        public readonly List<Account> Accounts = new List<Account>();
        public readonly List<Gift> Gifts = new List<Gift>();
        public readonly List<MatchRecord> Matches = new List<MatchRecord>();
        public readonly List<Trade> Trades = new List<Trade>();
        public readonly List<TradeNotice> TradeNotices = new List<TradeNotice>();
        /// <summary>Orders a test has marked paid (order id or receipt → order). Anything else is unpaid.</summary>
        public readonly Dictionary<string, Order> PaidOrders = new Dictionary<string, Order>();
        /// <summary>SDK login notifies received (query strings).</summary>
        public readonly List<string> LoginNotifies = new List<string>();
        readonly MasterData masters;
        long nextFootballerId = 1;

        public World(MasterData masters) { this.masters = masters; }

        public Account ByUuid(string uuid) { lock (Sync) return uuid == null ? null : Accounts.FirstOrDefault(a => a.Uuid == uuid); }
        public Account ById(int id) { lock (Sync) return Accounts.FirstOrDefault(a => a.User.id == id); }
        public Account BySession(string session)
        {
            lock (Sync) return string.IsNullOrEmpty(session) ? null : Accounts.FirstOrDefault(a => a.SessionId == session);
        }

        /// <summary>Marks an order paid (billing stays unpaid otherwise): the next query of it credits the user's money.</summary>
        public void MarkOrderPaid(string orderId, int userId, int money)
        {
            lock (Sync) PaidOrders[orderId] = new Order { OrderId = orderId, UserId = userId, Money = money };
        }

        /// <summary>Credits a paid order once (only to userId when it is not 0); null when unpaid. already = credited before.</summary>
        public Account CreditOrder(string orderId, int userId, out bool already)
        {
            lock (Sync)
            {
                already = false;
                Order order;
                if (orderId == null || !PaidOrders.TryGetValue(orderId, out order) || (userId != 0 && order.UserId != userId)) return null;
                Account acc = ById(order.UserId);
                if (acc == null) return null;
                already = order.Credited;
                if (!order.Credited) { order.Credited = true; acc.User.money += order.Money; acc.PaidTotal += order.Money; }
                return acc;
            }
        }

        public string NewSession(Account acc)
        {
            acc.SessionId = Guid.NewGuid().ToString("N");
            return acc.SessionId;
        }

        /// <summary>A new user with a club from the request and a starting team drawn from the master data.</summary>
        public Account CreateUser(string uuid, User from, DateTime now)
        {
            lock (Sync)
            {
                var acc = new Account { Uuid = uuid, LastLogin = now, TotalLoginCount = 1 };
                User u = acc.User;
                u.id = Accounts.Count == 0 ? 1 : Accounts.Max(a => a.User.id) + 1;
                u.club_name = from.club_name ?? string.Empty;
                u.emblem_id = from.emblem_id;
                u.hometown_id = from.hometown_id;
                u.invitation_id = (100000 + u.id * 7919 % 900000).ToString();
                u.facebook_id = from.facebook_id;
                u.twitter_id = from.twitter_id;
                u.device_token = from.device_token;
                u.field_uniform_items = from.field_uniform_items ?? new UniformItems();
                u.keeper_uniform_items = from.keeper_uniform_items ?? new UniformItems();
                u.level = 1;
                var leagues = masters.Rows("leagues");
                u.league_id = leagues.Count > 0 ? leagues.Min(r => MasterData.Int(r, "id")) : 1;
                var phrases = masters.Rows("club_phrases").GroupBy(r => MasterData.Int(r, "category")).OrderBy(c => c.Key).Select(c => MasterData.Int(c.First(), "id")).Take(3).ToList();   // one opening, middle and closing phrase
                u.club_phrases_id1 = phrases.Count > 0 ? phrases[0] : 0;
                u.club_phrases_id2 = phrases.Count > 1 ? phrases[1] : 0;
                u.club_phrases_id3 = phrases.Count > 2 ? phrases[2] : 0;
                u.tutorial2 = new Tutorial2();
                u.played_at = now.ToString("yyyy-MM-dd HH:mm:ss");
                // Maxima come from the club level (club_levels); the client refills legend points on the match-point clock.
                var lv = LevelRow(1);
                acc.Training = new Points(MasterData.Int(lv, "max_training_point", 10), masters.Constant("RECOVERY_TIME_TRAINING_POINT", 600), now);
                acc.Match = new Points(MasterData.Int(lv, "max_match_point", 10), masters.Constant("RECOVERY_TIME_MATCH_POINT", 600), now);
                acc.Legend = new Points(masters.Constant("MAX_LEGEND_POINT", 5), masters.Constant("RECOVERY_TIME_MATCH_POINT", 600), now);
                acc.Emblems.Add(u.emblem_id);
                // The drills of the first rank start unlocked.
                var drills = masters.Rows("tactical_trainings");
                int firstRank = drills.Count > 0 ? drills.Min(r => MasterData.Int(r, "rank_id")) : 0;
                foreach (var d in drills.Where(r => MasterData.Int(r, "rank_id") == firstRank)) acc.Tactical[MasterData.Int(d, "id")] = new[] { 1, 0 };
                u.tactical_training_id = drills.Count > 0 ? drills.Min(r => MasterData.Int(r, "id")) : 0;   // the drill Training shows first
                DrawStartingTeam(acc);
                Accounts.Add(acc);
                return acc;
            }
        }

        /// <summary>Keeper, ten field players and five bench players from pc_footballers (lowest rarity first), and the first formation.</summary>
        void DrawStartingTeam(Account acc)
        {
            var pcs = masters.Rows("pc_footballers").OrderBy(r => MasterData.Int(r, "rarity_id")).ThenBy(r => MasterData.Int(r, "id")).ToList();
            var keepers = pcs.Where(r => MasterData.Int(r, "position_id") == 4).ToList();
            var field = pcs.Where(r => MasterData.Int(r, "position_id") != 4).ToList();
            Team t = acc.Team;
            t.user_id = acc.User.id;
            var formation = masters.Rows("formations").Select(r => MasterData.Int(r, "id")).Where(id => id > 0).DefaultIfEmpty(1).Min();
            t.formation_id = formation;
            acc.Formations.Add(formation);
            if (keepers.Count > 0) t.user_footballer_id_keeper = AddFootballer(acc, keepers[0]).id;
            long?[] slots = new long?[15];
            for (int i = 0; i < slots.Length && i < field.Count; i++) slots[i] = AddFootballer(acc, field[i]).id;
            t.SetSlots(slots);
        }

        public Footballer AddFootballer(Account acc, Dictionary<string, string> pc)
        {
            var f = new Footballer
            {
                // The stats of an owned footballer are its growth over the master's (0 when new): the client adds the two.
                id = nextFootballerId++, user_id = acc.User.id, footballer_type = 1, footballer_id = MasterData.Int(pc, "id"), level = 1,
                skill_id1 = MasterData.Int(pc, "skill_id1"), skill_id2 = MasterData.Int(pc, "skill_id2"), skill_id3 = MasterData.Int(pc, "skill_id3"),
                can_gift = MasterData.Int(pc, "can_gift", 1),
            };
            acc.Footballers.Add(f);
            return f;
        }

        Dictionary<string, string> LevelRow(int level)
        {
            return masters.Row("club_levels", level);
        }

        /// <summary>Fills the derived user fields (points, level, friends, inbox) from the account before a reply.</summary>
        public User Refresh(Account acc, DateTime now)
        {
            lock (Sync)
            {
                User u = acc.User;
                // Level from the total supporters and club_levels (supporter_cnt = supporters needed within that level).
                u.supporter_cnt = acc.SupporterTotal;
                long rest = acc.SupporterTotal;
                int level = 1;
                foreach (var row in masters.Rows("club_levels").OrderBy(r => MasterData.Int(r, "id")))
                {
                    int need = MasterData.Int(row, "supporter_cnt");
                    level = MasterData.Int(row, "id");
                    if (need <= 0 || rest < need) break;
                    rest -= need;
                }
                u.level = Math.Max(1, level);
                u.level_supporter_cnt = (int)rest;
                var lv = LevelRow(u.level);
                if (lv != null)
                {
                    acc.Training.Max = MasterData.Int(lv, "max_training_point", acc.Training.Max);
                    acc.Match.Max = MasterData.Int(lv, "max_match_point", acc.Match.Max);
                    u.max_footballer_cnt = MasterData.Int(lv, "max_footballer_cnt", u.max_footballer_cnt);
                }
                u.seconds_to_recover_training_point = acc.Training.Refresh(now);
                u.training_point = acc.Training.Value; u.max_training_point = acc.Training.Max;
                u.seconds_to_recover_match_point = acc.Match.Refresh(now);
                u.match_point = acc.Match.Value; u.max_match_point = acc.Match.Max;
                u.seconds_to_recover_legend_point = acc.Legend.Refresh(now);
                u.legend_point = acc.Legend.Value; u.max_legend_point = acc.Legend.Max;
                u.friend_count = acc.Friends.Count;
                u.friend_inviting_count = acc.Inviting.Count;
                u.friend_invited_count = acc.Invited.Count;
                u.friend_list = string.Join(",", acc.Friends);
                u.inviting_list = string.Join(",", acc.Inviting);
                u.invited_list = string.Join(",", acc.Invited);
                u.greeted_list = string.Join(",", acc.GreetedAt.Where(g => g.Value.Date == now.Date).Select(g => g.Key));
                u.user_box_cnt = Gifts.Count(g => g.ToUserId == u.id && !g.Received);
                return u;
            }
        }
    }

    // ---- What the client reads: field names are the JSON keys (System.Text.Json with IncludeFields). ----

    public class User
    {
        public int id;
        public string invitation_id, facebook_id, twitter_id;
        public string club_name = string.Empty;
        public int level;
        public long supporter_cnt;
        public int level_supporter_cnt, max_footballer_cnt, emblem_id, hometown_id, league_id;
        public int club_phrases_id1, club_phrases_id2, club_phrases_id3;
        public long game_point;
        public int money, invitation_point, greeting_point, tactical_training_id;
        public int training_point, max_training_point, seconds_to_recover_training_point;
        public int match_point, max_match_point, seconds_to_recover_match_point;
        public int legend_point, max_legend_point, seconds_to_recover_legend_point;
        public int friend_count, friend_inviting_count, friend_invited_count, invitation_count, was_invited, user_box_cnt;
        public int tutorial;
        public Tutorial2 tutorial2 = new Tutorial2();
        public string greeted_list, friend_list, inviting_list, invited_list;
        public int help;
        public string nickname = string.Empty;
        public int notified_cup_schedule_id;
        public string played_at, device_token;
        public int use_agreement;
        public int? user_nickname_id;
        public UniformItems field_uniform_items = new UniformItems();
        public UniformItems keeper_uniform_items = new UniformItems();
    }

    public class Tutorial2 { public int progress, status, effect_status; }

    public class UniformItems { public int shirt_item_id, pants_item_id, socks_item_id, shoes_item_id, gloves_item_id; }

    public class Team
    {
        public int user_id, formation_id;
        public long? user_footballer_id1, user_footballer_id2, user_footballer_id3, user_footballer_id4, user_footballer_id5,
            user_footballer_id6, user_footballer_id7, user_footballer_id8, user_footballer_id9, user_footballer_id10,
            user_footballer_id_keeper, user_footballer_id_bench1, user_footballer_id_bench2, user_footballer_id_bench3,
            user_footballer_id_bench4, user_footballer_id_bench5;

        /// <summary>Ten field slots then five bench slots.</summary>
        public void SetSlots(long?[] s)
        {
            user_footballer_id1 = s[0]; user_footballer_id2 = s[1]; user_footballer_id3 = s[2]; user_footballer_id4 = s[3];
            user_footballer_id5 = s[4]; user_footballer_id6 = s[5]; user_footballer_id7 = s[6]; user_footballer_id8 = s[7];
            user_footballer_id9 = s[8]; user_footballer_id10 = s[9]; user_footballer_id_bench1 = s[10]; user_footballer_id_bench2 = s[11];
            user_footballer_id_bench3 = s[12]; user_footballer_id_bench4 = s[13]; user_footballer_id_bench5 = s[14];
        }
    }

    public class Footballer
    {
        public long id;
        public int user_id;
        /// <summary>1 = Pc, 2 = Barcode</summary>
        public int footballer_type;
        public int footballer_id, level;
        public long experience;
        public int level_experience, bonus_point;
        public int kick, heading, speed, toughness, finish, assist, control, defense, strategy, stamina, jump, saving;
        public int trade, is_cup_helper, is_legend_helper, can_gift;
        public int skill_id1, skill_id2, skill_id3, skill_slot_number;
    }
}
