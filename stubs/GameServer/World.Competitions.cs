// Stand-in for the game's server: what the competitions keep in the world — each club's cup phase and night-cup
// records, its legend deck, legend circle and stage results, and the screens it was sent to (access history).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>One club's record in one cup phase or night cup (a schedule row): results of the matches it played.</summary>
    public class CupRecord
    {
        public string Kind;
        public int UserId, ScheduleId, Win, Lose, Draw, GoalDiff;
        public bool Viewed;
        public int Point { get { return Win * 3 + Draw; } }
    }

    public class LegendCircleRecord
    {
        public int CircleId, CircleNumber, Win, Lose, Draw, GoalDiff, Level = 1;
        public bool EntryViewed, ResultViewed;
    }

    public partial class Account
    {
        /// <summary>The deck registered for legend missions (save_Legend_user_team); null when none.</summary>
        public Team LegendTeam;
        /// <summary>legend_circles id → this club's record there; legend_missions id → {challenges, successes}.</summary>
        public Dictionary<int, LegendCircleRecord> LegendCircles = new Dictionary<int, LegendCircleRecord>();
        public Dictionary<int, int[]> LegendMissions = new Dictionary<int, int[]>();
        /// <summary>save_access_history: (to_id, scene_id) in order.</summary>
        public List<int[]> AccessHistory = new List<int[]>();
    }

    public partial class World
    {
        public readonly List<CupRecord> CupRecords = new List<CupRecord>();

        /// <summary>The club's record in that schedule of that kind ("cup" / "night_cup"), made when create is set.</summary>
        public CupRecord CupRecordOf(int userId, string kind, int scheduleId, bool create)
        {
            lock (Sync)
            {
                CupRecord r = CupRecords.FirstOrDefault(x => x.Kind == kind && x.UserId == userId && x.ScheduleId == scheduleId);
                if (r == null && create) CupRecords.Add(r = new CupRecord { Kind = kind, UserId = userId, ScheduleId = scheduleId });
                return r;
            }
        }

        /// <summary>1-based place in the schedule's table: points, then goal difference, then who entered first.</summary>
        public int CupRanking(CupRecord r)
        {
            lock (Sync)
            {
                var table = CupRecords.Where(x => x.Kind == r.Kind && x.ScheduleId == r.ScheduleId)
                    .OrderByDescending(x => x.Point).ThenByDescending(x => x.GoalDiff).ToList();
                return table.IndexOf(r) + 1;
            }
        }
    }
}
