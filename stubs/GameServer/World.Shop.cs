// Stand-in for the game's server: what the shop, inventory and gacha keep per account (item stacks live in
// Account.Items): gacha plays and the free-draw clock.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class GachaPlay
    {
        public int Id, GroupId, PcFootballerId, RarityId, PaymentType, Price;
        public DateTime PlayedAt;
    }

    public partial class Account
    {
        public readonly List<GachaPlay> GachaPlays = new List<GachaPlay>();
        /// <summary>When the premium gacha (group 2) may be drawn free again.</summary>
        public DateTime FreeGachaAt;
        public int ElevenPlays;

        public int Have(int itemId) { int n; return Items.TryGetValue(itemId, out n) ? n : 0; }
        public void AddItem(int itemId, int count) { Items[itemId] = Have(itemId) + count; if (Items[itemId] <= 0) Items.Remove(itemId); }
    }
}
