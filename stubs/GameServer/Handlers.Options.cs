// Stand-in for the game's server: the option screen's commands (serial code; the invitation code's "invite" is the social commands').
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        // The client's StatusCode values for these commands.
        const int CampaignIdNotFound = 131,
            CampaignExpired = 133, CampaignAlreadyUsed = 134, CampaignSerialNotFound = 135, CampaignSerialAlreadyUsed = 136;

        void RegisterOptions()
        {
            Add("activate_serial", (r, o) =>
            {
                // campaign_id "0": the campaign is the one whose serial matches.
                string serial = (r.Str("serial_id") ?? "").Trim();
                int campaignId = r.Int("campaign_id");
                var rows = Masters.Rows("campaigns");
                var row = rows.FirstOrDefault(x => string.Equals(MasterData.Cell(x, "serial"), serial, StringComparison.OrdinalIgnoreCase)
                    && (campaignId == 0 || MasterData.Int(x, "id") == campaignId));
                if (row == null) return campaignId != 0 && !rows.Any(x => MasterData.Int(x, "id") == campaignId) ? CampaignIdNotFound : CampaignSerialNotFound;
                DateTime start, end;
                if (DateTime.TryParse(MasterData.Cell(row, "start_at"), CultureInfo.InvariantCulture, DateTimeStyles.None, out start) && r.Now < start
                    || DateTime.TryParse(MasterData.Cell(row, "end_at"), CultureInfo.InvariantCulture, DateTimeStyles.None, out end) && r.Now >= end)
                    return CampaignExpired;
                Account a = r.Account;
                int id = MasterData.Int(row, "id"), user;
                if (a.Campaigns.Contains(id)) return CampaignAlreadyUsed;
                // A serial that is not shared (is_multiple_serial 0) serves one account only.
                string key = serial.ToUpperInvariant();
                if (MasterData.Int(row, "is_multiple_serial") == 0 && World.UsedSerials.TryGetValue(key, out user) && user != a.User.id) return CampaignSerialAlreadyUsed;
                World.UsedSerials[key] = a.User.id;
                a.Campaigns.Add(id);
                GrantCampaign(a, MasterData.Int(row, "item_id"), MasterData.Int(row, "footballer_id"), MasterData.Int(row, "cnt"));
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
        }

        /// <summary>Adds cnt of an item and/or one footballer (pc_footballers id) to the account.</summary>
        void GrantCampaign(Account a, int item, int footballer, int cnt)
        {
            if (item > 0) { int have; a.Items.TryGetValue(item, out have); a.Items[item] = have + Math.Max(1, cnt); }
            var pc = footballer > 0 ? Masters.Row("pc_footballers", footballer) : null;
            if (pc != null) World.AddFootballer(a, pc);
        }
    }
}
