// Stand-in for the game's server: what the option screen's commands keep (serial codes used).
using System.Collections.Generic;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Campaign ids whose serial this account has activated.</summary>
        public HashSet<int> Campaigns = new HashSet<int>();
    }

    public partial class World
    {
        /// <summary>Single-use serial codes → the user id that used it.</summary>
        public readonly Dictionary<string, int> UsedSerials = new Dictionary<string, int>();
    }
}
