// Stand-in for the game's server: what it keeps for the home-screen features (VIP gifts, daily tasks, sign-in,
// holiday gifts, lottery) and the awards it puts into a user's gift box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        public HashSet<int> VipClaimed = new HashSet<int>();
        /// <summary>Daily task ids claimed, on the day of <see cref="TasksDay"/>.</summary>
        public HashSet<int> TasksClaimed = new HashSet<int>();
        public DateTime TasksDay;
        /// <summary>Days of the month signed in (bit day-1) in the month of <see cref="SigninMonth"/>; add-sign-in days claimed.</summary>
        public int SigninMask;
        public DateTime SigninMonth;
        public HashSet<int> SigninAddClaimed = new HashSet<int>();
        /// <summary>"yyyy-id" of the holidays whose gift was taken.</summary>
        public HashSet<string> HolidaysClaimed = new HashSet<string>();
        public Lottery Lottery;
    }

    /// <summary>A user's lottery wheel and today's counts.</summary>
    public class Lottery
    {
        public DateTime Day;
        /// <summary>18 cells: {item_id, count, type (0 item, 1 footballer)}.</summary>
        public List<int[]> Cells = new List<int[]>();
        public int RefreshFree, RefreshFreeVip, RefreshFee, DrawFree, DrawFee;
    }

    /// <summary>A yearly holiday: its gift can be taken once a year while it lasts.</summary>
    public class Holiday
    {
        public int Id, Month, Day, Days;
        public string Name;
        /// <summary>{item_id, count}</summary>
        public int[][] Award;
        public DateTime Start(int year) { return new DateTime(year, Month, Day); }
    }

    public partial class World
    {
        public readonly List<Holiday> Holidays = new List<Holiday>
        {
            new Holiday { Id = 1, Name = "New Year", Month = 1, Day = 1, Days = 3, Award = new[] { new[] { 12, 1 }, new[] { 2, 3 } } },
            new Holiday { Id = 2, Name = "Labour Day", Month = 5, Day = 1, Days = 3, Award = new[] { new[] { 1, 3 }, new[] { 2, 3 } } },
            new Holiday { Id = 3, Name = "National Day", Month = 10, Day = 1, Days = 7, Award = new[] { new[] { 12, 1 } } },
            new Holiday { Id = 4, Name = "Christmas", Month = 12, Day = 24, Days = 3, Award = new[] { new[] { 1, 2 }, new[] { 2, 2 } } },
        };

        /// <summary>Puts an award into the user's gift box (the inbox): an item, or a footballer (pc footballer id).</summary>
        public Gift GiveToBox(Account to, int itemId, int footballerId, int count, DateTime now)
        {
            lock (Sync)
            {
                var g = new Gift { Id = Gifts.Count == 0 ? 1 : Gifts.Max(x => x.Id) + 1, ToUserId = to.User.id, ItemId = itemId,
                    FootballerId = footballerId, Count = count, CreatedAt = now };
                Gifts.Add(g);
                return g;
            }
        }

        /// <summary>Challenge mission n (1-9, the client's Tutorial2State.MISSION) done while the challenge is under way (progress 1):
        /// its status bit, and its challenge_event_awards (the first board's) into the box as a reward (reason 1); the ninth
        /// mission cleared puts the board's challenge_awards there too (item_type 1 a footballer).</summary>
        public void ClearMission(Account a, int mission, DateTime now)
        {
            lock (Sync)
            {
                Tutorial2 t = a.User.tutorial2;
                int bit = 1 << (mission - 1), all = (1 << 9) - 1;
                if (t.progress != 1 || (t.status & bit) != 0) return;
                t.status |= bit;
                foreach (var aw in masters.Rows("challenge_event_awards").Where(x => MasterData.Int(x, "challenge_type") == 1 && MasterData.Int(x, "event_no") == mission))
                    GiftReasons[GiveToBox(a, MasterData.Int(aw, "item_id"), 0, MasterData.Int(aw, "cnt", 1), now).Id] = 1;
                if ((t.status & all) != all) return;
                foreach (var aw in masters.Rows("challenge_awards").Where(x => MasterData.Int(x, "challenge_type") == 1))
                {
                    bool player = MasterData.Int(aw, "item_type") == 1;
                    GiftReasons[GiveToBox(a, player ? 0 : MasterData.Int(aw, "item_id"), player ? MasterData.Int(aw, "item_id") : 0, MasterData.Int(aw, "cnt", 1), now).Id] = 1;
                }
            }
        }

        /// <summary>Items straight into the user's stacks.</summary>
        public void AddItem(Account a, int itemId, int count)
        {
            lock (Sync) { int n; a.Items.TryGetValue(itemId, out n); a.Items[itemId] = n + count; }
        }

        /// <summary>The holiday running at now (its start year in startYear), else the next one to come.</summary>
        public Holiday HolidayAt(DateTime now, out int startYear, out bool running)
        {
            Holiday best = null; startYear = 0; running = false;
            DateTime bestStart = DateTime.MaxValue;
            foreach (Holiday h in Holidays)
                for (int y = now.Year - 1; y <= now.Year + 1; y++)
                {
                    DateTime s = h.Start(y);
                    if (s <= now && now < s.AddDays(h.Days)) { startYear = y; running = true; return h; }
                    if (s > now && s < bestStart) { best = h; bestStart = s; startYear = y; }
                }
            return best;
        }
    }
}
