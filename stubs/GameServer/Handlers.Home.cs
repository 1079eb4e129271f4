// Stand-in for the game's server: the home-screen features — VIP gifts, daily tasks, 30-day sign-in and its
// add-sign-in awards, holiday gifts, the lottery wheel and the challenge (Tutorial2) progress — answered from the
// world and the master data. Daily, sign-in, holiday and lottery awards go to the gift box; VIP gifts to the items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    /// <summary>The challenge missions by the client's numbers (Tutorial2State.MISSION, its board's go-button targets).</summary>
    public static class Mission
    {
        public const int LoginBonus = 1, TeamTraining = 2, MemberChange = 3, LeagueWin = 4, BonusPoints = 5, Greeting = 6, FriendGacha = 7,
            SelfTraining = 8, Formation442Diamond = 9;
    }

    public partial class Server
    {
        /// <summary>Daily tasks: {id, type (1 log in, 2 sign in, 3 league match), goal, jump target, award item, count}.</summary>
        public int[][] DailyTasks = { new[] { 1, 1, 1, 0, 1, 1 }, new[] { 2, 2, 1, 17, 2, 1 }, new[] { 3, 3, 1, 3, 12, 1 } };
        static readonly string[] TaskNames = { "", "Log in today", "Sign in today", "Play a league match" };
        /// <summary>Add-sign-in awards: {signed days, item, count}.</summary>
        public int[][] SigninAddAwards = { new[] { 3, 1, 2 }, new[] { 7, 2, 2 }, new[] { 15, 12, 1 }, new[] { 25, 12, 2 } };
        public int LotteryNeed = 50, LotteryRefreshNeed = 20, LotteryFeeLimit = 10, LotteryRefreshFeeLimit = 10;
        readonly Random random = new Random();

        void RegisterHome()
        {
            // ---- VIP
            Add("get_vip_award_user_info", (r, o) =>
            {
                int level = VipLevel(r.Account);
                o["pos"] = Enumerable.Range(1, level).Where(l => !r.Account.VipClaimed.Contains(l)).DefaultIfEmpty(0).First().ToString();
                return Code.Success;
            });
            Add("save_vip_award", (r, o) =>
            {
                int level = r.Int("level");
                var gifts = VipGifts();
                if (level < 1 || level > VipLevel(r.Account) || level > gifts.Count || !r.Account.VipClaimed.Add(level)) return Code.InvalidParameter;
                o["item"] = gifts[level - 1].Select(g =>
                {
                    if (g[2] == 0) World.AddItem(r.Account, g[0], g[1]);
                    else for (int i = 0; i < g[1]; i++) World.AddFootballer(r.Account, PcRow(g[0]));
                    return (object)Award(g[0], g[1], g[2]);
                }).ToList();
                return Code.Success;
            });
            // ---- daily tasks
            Add("get_daily_active", (r, o) =>
            {
                o["tasks"] = DailyTasks.Select(t => (object)new Dictionary<string, object>
                {
                    { "task_id", t[0].ToString() }, { "task_type", t[1].ToString() }, { "task_name", TaskNames[t[1]] }, { "task_num", t[2].ToString() },
                    { "target_id", t[3].ToString() }, { "task_award", new List<object> { new Dictionary<string, object> { { "task_award_id", t[0].ToString() },
                        { "item_txt", ItemName(t[4]) }, { "item_id", t[4].ToString() }, { "item_type", "0" }, { "task_award_cnt", t[5].ToString() } } } },
                }).ToList();
                return Code.Success;
            });
            Add("get_daily_active_user_info", (r, o) => { o["tasks"] = TaskStates(r); return Code.Success; });
            Add("save_daily_active_award", (r, o) =>
            {
                int[] t = DailyTasks.FirstOrDefault(x => x[0] == r.Int("tid"));
                if (t == null || TaskProgress(r, t[1]) < t[2] || !r.Account.TasksClaimed.Add(t[0])) return Code.InvalidParameter;
                World.GiveToBox(r.Account, t[4], 0, t[5], r.Now);
                o["tasks"] = TaskStates(r);
                return Code.Success;
            });
            // ---- 30-day sign-in: the days of this month; every 7th day doubles for VIP 1 and up
            Add("get_sginin", (r, o) =>
            {
                o["sginin"] = Enumerable.Range(1, Math.Min(30, DateTime.DaysInMonth(r.Now.Year, r.Now.Month))).Select(d => (object)new Dictionary<string, object>
                {
                    { "sginin_date", new DateTime(r.Now.Year, r.Now.Month, d).ToString("yyyy-MM-dd") }, { "item_txt", ItemName(SigninItem(d)) },
                    { "item_id", SigninItem(d).ToString() }, { "item_type", "0" }, { "item_cnt", (d % 5 == 0 ? 2 : 1).ToString() }, { "level", d % 7 == 0 ? "1" : "0" },
                }).ToList();
                return Code.Success;
            });
            Add("get_sginin_user", (r, o) => { o["sginin"] = SigninMask(r).ToString(); return Code.Success; });
            Add("save_sginin", (r, o) =>
            {
                int day = r.Int("day"), mask = SigninMask(r);
                if (day != r.Now.Day || day > 30 || (mask & (1 << (day - 1))) != 0) return Code.InvalidParameter;
                r.Account.SigninMask = mask | (1 << (day - 1));
                r.Account.LastSignin = r.Now;
                int cnt = (day % 5 == 0 ? 2 : 1) * (day % 7 == 0 && VipLevel(r.Account) >= 1 ? 2 : 1);
                World.GiveToBox(r.Account, SigninItem(day), 0, cnt, r.Now);
                return Code.Success;
            });
            Add("get_sginin_add_info", (r, o) =>
            {
                int total = Bits(SigninMask(r));
                o["add_info"] = new Dictionary<string, object> { { "total_num", total.ToString() }, { "item", SigninAddAwards.Select(a =>
                {
                    var d = Award(a[1], a[2], 0);
                    d["total_day"] = a[0].ToString();
                    d["is_award"] = r.Account.SigninAddClaimed.Contains(a[0]) ? "1" : "0";
                    return (object)d;
                }).ToList() } };
                return Code.Success;
            });
            Add("save_sginin_add_award", (r, o) =>
            {
                int[] a = SigninAddAwards.FirstOrDefault(x => x[0] == r.Int("day"));
                if (a == null || Bits(SigninMask(r)) < a[0] || !r.Account.SigninAddClaimed.Add(a[0])) return Code.InvalidParameter;
                World.GiveToBox(r.Account, a[1], 0, a[2], r.Now);
                o["item"] = new List<object> { Award(a[1], a[2], 0) };
                return Code.Success;
            });
            // ---- holiday gifts
            Add("get_holiday_award", (r, o) => { o["holiday"] = HolidayReply(r); return Code.Success; });
            Add("save_holiday_award", (r, o) =>
            {
                int year; bool running;
                Holiday h = World.HolidayAt(r.Now, out year, out running);
                if (h == null || !running || h.Id != r.Int("holiday_id") || !r.Account.HolidaysClaimed.Add(year + "-" + h.Id)) return Code.InvalidParameter;
                foreach (int[] a in h.Award) World.GiveToBox(r.Account, a[0], 0, a[1], r.Now);
                r.Account.HolidayAwards = 0;
                var next = HolidayReply(r);
                if (next != null) o["holiday"] = next;
                return Code.Success;
            });
            // ---- lottery: 18 cells; today's free and paid draws and refreshes
            Add("get_lottery_award", (r, o) =>
            {
                Lottery l = LotteryOf(r);
                o["lottery_award"] = new Dictionary<string, object>
                {
                    { "leave_time", ((int)(r.Now.Date.AddDays(1) - r.Now).TotalSeconds).ToString() },
                    { "item", l.Cells.Select(c => (object)Award(c[0], c[1], c[2])).ToList() },
                };
                return Code.Success;
            });
            Add("get_user_lottery_info", (r, o) =>
            {
                Lottery l = LotteryOf(r);
                var d = new Dictionary<string, object>();
                d["refresh_num_free"] = l.RefreshFree; d["limit_refresh_num_free"] = 1;
                d["refresh_num_free_vip"] = l.RefreshFreeVip; d["limit_refresh_num_free_vip"] = VipLevel(r.Account) > 0 ? 1 : 0;
                d["refresh_num_fee"] = l.RefreshFee; d["limit_refresh_num_fee"] = LotteryRefreshFeeLimit; d["refresh_need"] = LotteryRefreshNeed;
                d["lottery_num_free"] = l.DrawFree; d["limit_lottery_num_free"] = 1;
                d["lottery_num_fee"] = l.DrawFee; d["limit_lottery_num_fee"] = LotteryFeeLimit; d["lottery_need"] = LotteryNeed;
                o["lottery_info"] = d.ToDictionary(kv => kv.Key, kv => (object)kv.Value.ToString());
                return Code.Success;
            });
            Add("save_lottery", (r, o) =>
            {
                Lottery l = LotteryOf(r);
                User u = r.Account.User;
                if (r.Int("is_fee") == 0) { if (l.DrawFree <= 0) return Code.InvalidParameter; l.DrawFree--; }
                else
                {
                    if (l.DrawFee <= 0) return Code.InvalidParameter;
                    if (u.money < LotteryNeed) return 43;   // NOT_ENOUGH_MONEY
                    u.money -= LotteryNeed; l.DrawFee--;
                }
                int pos = random.Next(l.Cells.Count);
                int[] c = l.Cells[pos];
                World.GiveToBox(r.Account, c[2] == 0 ? c[0] : 0, c[2] == 0 ? 0 : c[0], c[1], r.Now);
                o["pos"] = pos.ToString();
                return Code.Success;
            });
            Add("get_reset_lottery_award", (r, o) =>
            {
                Lottery l = LotteryOf(r);
                User u = r.Account.User;
                int fee = r.Int("is_fee");
                if (fee == 0) { if (l.RefreshFree <= 0) return Code.InvalidParameter; l.RefreshFree--; }
                else if (fee == 2) { if (l.RefreshFreeVip <= 0) return Code.InvalidParameter; l.RefreshFreeVip--; }
                else
                {
                    if (l.RefreshFee <= 0) return Code.InvalidParameter;
                    // With a VIP level the first three paid refreshes cost club funds, the rest money (as the client checks).
                    if (VipLevel(r.Account) > 0 && LotteryRefreshFeeLimit - l.RefreshFee < 3)
                    { if (u.game_point < LotteryRefreshNeed) return 44; u.game_point -= LotteryRefreshNeed; }   // NOT_ENOUGH_GAME_POINT
                    else { if (u.money < LotteryRefreshNeed) return 43; u.money -= LotteryRefreshNeed; }
                    l.RefreshFee--;
                }
                l.Cells = NewCells();
                return Code.Success;
            });
            // ---- challenge missions (Tutorial2): each clears where the play it names is saved (World.ClearMission, Mission)
            Add("get_user_challenge_status", (r, o) =>
            {
                Tutorial2 t2 = r.Account.User.tutorial2;
                if (t2.status == 511) t2.progress = 2;
                return Code.Success;
            });
        }

        int VipLevel(Account a) { return VipThresholds.Count(t => a.PaidTotal >= t); }

        /// <summary>The VIP gift table the client shows (text C_VIP_LEVEL_ITEMS): per level, {id, num, type}.</summary>
        List<List<int[]>> VipGifts()
        {
            var row = Masters.Rows("texts").FirstOrDefault(x => MasterData.Cell(x, "id") == "C_VIP_LEVEL_ITEMS");
            var list = new List<List<int[]>>();
            if (row == null) return list;
            using (var doc = JsonDocument.Parse(MasterData.Cell(row, "text")))
                foreach (var level in doc.RootElement.GetProperty("levels").EnumerateArray())
                    list.Add(level.GetProperty("items").EnumerateArray().Select(i => new[] { int.Parse(i.GetProperty("id").GetString()),
                        int.Parse(i.GetProperty("num").GetString()), int.Parse(i.GetProperty("type").GetString()) }).ToList());
            return list;
        }

        Dictionary<string, string> PcRow(int id) { return Masters.Row("pc_footballers", id) ?? new Dictionary<string, string> { { "id", id.ToString() } }; }

        string ItemName(int id) { return MasterData.Cell(Masters.Row("items", id), "name") ?? ""; }

        Dictionary<string, object> Award(int id, int cnt, int type)
        {
            return new Dictionary<string, object> { { "item_id", id.ToString() }, { "item_cnt", cnt.ToString() },
                { "item_name", type == 0 ? ItemName(id) : MasterData.Cell(PcRow(id), "name") ?? "" }, { "item_type", type.ToString() } };
        }

        int TaskProgress(Request r, int type)
        {
            Account a = r.Account;
            if (type == 1) return 1;
            if (type == 2) return a.LastSignin.HasValue && a.LastSignin.Value.Date == r.Now.Date ? 1 : 0;
            return World.Matches.Count(m => m.UserId == a.User.id && m.Kind == "league" && m.CreatedAt.Date == r.Now.Date);
        }

        List<object> TaskStates(Request r)
        {
            if (r.Account.TasksDay != r.Now.Date) { r.Account.TasksDay = r.Now.Date; r.Account.TasksClaimed.Clear(); }
            return DailyTasks.Select(t => (object)new Dictionary<string, object> { { "task_id", t[0].ToString() }, { "task_type", t[1].ToString() },
                { "task_user_num", TaskProgress(r, t[1]).ToString() }, { "task_is_award", r.Account.TasksClaimed.Contains(t[0]) ? "1" : "0" } }).ToList();
        }

        static int SigninItem(int day) { return day % 7 == 0 ? 12 : day % 2 == 0 ? 2 : 1; }

        int SigninMask(Request r)
        {
            DateTime month = new DateTime(r.Now.Year, r.Now.Month, 1);
            if (r.Account.SigninMonth != month) { r.Account.SigninMonth = month; r.Account.SigninMask = 0; r.Account.SigninAddClaimed.Clear(); }
            return r.Account.SigninMask;
        }

        static int Bits(int mask) { int n = 0; for (; mask != 0; mask &= mask - 1) n++; return n; }

        /// <summary>The running holiday (is_award "1" once taken this year) or the next one.</summary>
        Dictionary<string, object> HolidayReply(Request r)
        {
            int year; bool running;
            Holiday h = World.HolidayAt(r.Now, out year, out running);
            if (h == null) return null;
            if (running && r.Account.HolidaysClaimed.Contains(year + "-" + h.Id)) h = World.HolidayAt(h.Start(year).AddDays(h.Days), out year, out running);
            DateTime s = h.Start(year);
            return new Dictionary<string, object>
            {
                { "holiday_id", h.Id.ToString() }, { "holiday_name", h.Name }, { "start_time", s.ToString("yyyy-MM-dd HH:mm:ss") },
                { "end_time", s.AddDays(h.Days).ToString("yyyy-MM-dd HH:mm:ss") }, { "holiday_is_award", r.Account.HolidaysClaimed.Contains(year + "-" + h.Id) ? "1" : "0" },
                { "holiday_award", h.Award.Select(a => (object)new Dictionary<string, object> { { "item_id", a[0].ToString() }, { "item_type", "0" },
                    { "holiday_award_cnt", a[1].ToString() } }).ToList() },
            };
        }

        Lottery LotteryOf(Request r)
        {
            Account a = r.Account;
            if (a.Lottery == null || a.Lottery.Day != r.Now.Date)
                a.Lottery = new Lottery { Day = r.Now.Date, Cells = a.Lottery != null ? a.Lottery.Cells : NewCells(), RefreshFree = 1,
                    RefreshFreeVip = VipLevel(a) > 0 ? 1 : 0, RefreshFee = LotteryRefreshFeeLimit, DrawFree = 1, DrawFee = LotteryFeeLimit };
            return a.Lottery;
        }

        /// <summary>18 cells of items that can be given, 1-3 of each.</summary>
        List<int[]> NewCells()
        {
            var ids = Masters.Rows("items").Where(x => MasterData.Int(x, "can_gift", 1) == 1 && MasterData.Int(x, "avatar_part_type") == 0)
                .Select(x => MasterData.Int(x, "id")).ToList();
            if (ids.Count == 0) ids.Add(1);
            return Enumerable.Range(0, 18).Select(i => new[] { ids[random.Next(ids.Count)], 1 + random.Next(3), 0 }).ToList();
        }
    }
}
