// Stand-in for the game's server: the world's match and training state — transactions (begin → start → save),
// experience and levels of owned footballers, double-experience items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>One begin_*_transaction: a save needs its start first and commits it once; its reply is kept for a resend.</summary>
    public class MatchTransaction
    {
        public string Id, Kind;
        public int UserId;
        public bool Started, Committed;
        /// <summary>What start learnt that save needs (e.g. the self-training multiplier).</summary>
        public int Value;
        public Dictionary<string, object> Reply;
    }

    public partial class Account
    {
        /// <summary>Double-experience items in effect until then (get_spec_status): for one player's training, for the team's matches.</summary>
        public DateTime PlayerExpUntil, TeamExpUntil;
    }

    public partial class World
    {
        public readonly Dictionary<string, MatchTransaction> Transactions = new Dictionary<string, MatchTransaction>();

        public MatchTransaction BeginTransaction(Account acc, string kind)
        {
            lock (Sync)
            {
                var t = new MatchTransaction { Id = Guid.NewGuid().ToString("N"), Kind = kind, UserId = acc.User.id };
                Transactions[t.Id] = t;
                return t;
            }
        }

        /// <summary>The pc_footballers (or rarity-1) level rows apply: each level needs footballer_levels.experience
        /// within it; a level-up gives one bonus point; at the rarity's top level the experience stops at the row's value.</summary>
        public void AddExperience(Footballer f, int exp)
        {
            if (exp <= 0) return;
            lock (Sync)
            {
                var pc = masters.Row("pc_footballers", f.footballer_id);
                int rarity = f.footballer_type == 1 && pc != null ? MasterData.Int(pc, "rarity_id", 1) : 1;
                var levels = masters.Rows("footballer_levels").Where(r => MasterData.Int(r, "rarity_id") == rarity).ToList();
                int top = levels.Count == 0 ? f.level : levels.Max(r => MasterData.Int(r, "level"));
                f.experience += exp;
                f.level_experience += exp;
                while (true)
                {
                    var row = levels.FirstOrDefault(r => MasterData.Int(r, "level") == f.level);
                    if (row == null) break;
                    int need = MasterData.Int(row, "experience");
                    if (f.level >= top) { f.level_experience = Math.Min(f.level_experience, need); break; }
                    if (f.level_experience < need) break;
                    f.level_experience -= need;
                    f.level++;
                    f.bonus_point++;
                }
            }
        }

        /// <summary>Game points and supporters a result brings (game points kept under MAX_GAME_POINT).</summary>
        public void AddRewards(Account acc, int gamePoint, int supporters)
        {
            lock (Sync)
            {
                acc.User.game_point = Math.Min(masters.Constant("MAX_GAME_POINT", 9999999), acc.User.game_point + Math.Max(0, gamePoint));
                acc.SupporterTotal += Math.Max(0, supporters);
            }
        }
    }
}
