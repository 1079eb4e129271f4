// Stand-in for the game's server: the login chain's commands (application status, master data, login,
// use agreement, sign-up, uuid change).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        void RegisterLogin()
        {
            Add("get_application_status", (r, o) =>
            {
                o["newest_client_version"] = ClientVersion;
                o["client_update_location"] = BaseUrl + "/";
                return Code.Success;
            }, false);
            Add("get_master_versions", (r, o) => { o["versions"] = Masters.Versions; return Code.Success; }, false);
            Add("get_masters", (r, o) =>
            {
                o["versions"] = Masters.Versions;
                o["masters"] = Masters.Csv;
                return Code.Success;
            }, false);
            Add("login", Login, false);
            Add("save_use_agreement2", (r, o) =>
            {
                // Before sign-up there is no account yet: the agreement is kept for the uuid and applied at sign-up.
                string uuid = r.Str("uuid");
                if (string.IsNullOrEmpty(uuid)) return Code.InvalidParameter;
                Account acc = World.ByUuid(uuid);
                if (acc != null) acc.User.use_agreement = r.Int("use_agreement", 1);
                else agreed[uuid] = r.Int("use_agreement", 1);
                return Code.Success;
            }, false);
            Add("create_dummy_user", (r, o) => SignUp(r, o, true), false);
            Add("sign_up", (r, o) => SignUp(r, o, false), false);
            Add("change_uuid", (r, o) =>
            {
                // The device's uuid changed: the account follows it. Nothing to move when the old one is unknown.
                string from = r.Str("old_uuid"), to = r.Str("new_uuid");
                Account acc = World.ByUuid(from);
                if (acc != null && !string.IsNullOrEmpty(to))
                {
                    if (World.ByUuid(to) != null) return Code.UserAlreadyExists;
                    acc.Uuid = to;
                    Write("uuid " + from + " -> " + to + " (user " + acc.User.id + ")");
                }
                return Code.Success;
            }, false);
        }

        readonly Dictionary<string, int> agreed = new Dictionary<string, int>();

        int Login(Request r, Dictionary<string, object> o)
        {
            Account acc = World.ByUuid(r.Str("uuid"));
            if (acc == null) return Code.UserNotFound;
            if (acc.Banned) return Code.LoginBlacklist;
            // A daily login bonus on the first login of a new day.
            bool newDay = acc.LastLogin.Date < r.Now.Date;
            if (newDay) acc.TotalLoginCount++;
            acc.LastLogin = r.Now;
            acc.User.played_at = r.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string token = r.Str("device_token");
            if (!string.IsNullOrEmpty(token)) acc.User.device_token = token;
            acc.DeviceModel = r.Str("device_model");
            int friendPoint = newDay ? Masters.Constant("LOGIN_BONUS_FRIEND_POINT", 0) : 0;
            acc.User.greeting_point += friendPoint;
            o["session_id"] = World.NewSession(acc);
            o["user_id"] = acc.User.id;
            o["login_bonus"] = newDay ? 1 : 0;
            o["login_bonus_friend_point"] = friendPoint;
            // The day's items: login_bonus_items rows of level (login days, cycling through the levels).
            var items = new List<object>();
            var rows = Masters.Rows("login_bonus_items");
            if (newDay && rows.Count > 0)
            {
                int levels = rows.Max(x => MasterData.Int(x, "level")), level = levels <= 0 ? 0 : (acc.TotalLoginCount - 1) % levels + 1;
                foreach (var row in rows.Where(x => MasterData.Int(x, "level") == level).OrderBy(x => MasterData.Int(x, "id")))
                {
                    int item = MasterData.Int(row, "item_id"), amount = MasterData.Int(row, "amount"), footballer = MasterData.Int(row, "footballer_id");
                    if (item > 0) { int have; acc.Items.TryGetValue(item, out have); acc.Items[item] = have + amount; }
                    var pc = Masters.Row("pc_footballers", footballer);
                    if (pc != null) World.AddFootballer(acc, pc);
                    items.Add(new Dictionary<string, object> { { "item_id", item }, { "amount", amount }, { "footballer_id", footballer } });
                }
            }
            o["login_bonus_items"] = items;
            o["blacklist_type"] = acc.BlacklistType;
            return Code.Success;
        }

        /// <summary>create_dummy_user makes a new account; sign_up makes one or, for the uuid's existing (dummy) account, registers the chosen club on it.</summary>
        int SignUp(Request r, Dictionary<string, object> o, bool dummy)
        {
            string uuid = r.Str("uuid");
            if (string.IsNullOrEmpty(uuid)) return Code.InvalidParameter;
            Account acc = World.ByUuid(uuid);
            if (acc != null && dummy) return Code.UserAlreadyExists;
            User from = BodyAs<User>(r);
            if (from == null) return Code.InvalidParameter;
            string name = (from.club_name ?? "").Trim();
            if (name.Length == 0 || name.Any(char.IsControl)) return Code.NotSupportedCharacter;
            // Every dummy club has the same placeholder name; only a chosen name must be unique.
            if (!dummy && World.Accounts.Any(a => a != acc && a.User.club_name == name)) return Code.ClubNameDuplicated;
            from.club_name = name;
            if (acc == null)
            {
                acc = World.CreateUser(uuid, from, r.Now);
                int agreement;
                if (agreed.TryGetValue(uuid, out agreement)) { acc.User.use_agreement = agreement; agreed.Remove(uuid); }
                Write("new user " + acc.User.id + " '" + name + "' for uuid " + uuid + " with " + acc.Footballers.Count + " footballers");
                // The first login's bonus (login_bonus_items of level LOGIN_BONUS_FIRST_ID, which the client shows) waits in the box.
                foreach (var row in Masters.Rows("login_bonus_items").Where(x => MasterData.Int(x, "level") == Masters.Constant("LOGIN_BONUS_FIRST_ID", 1)))
                    World.GiftReasons[World.GiveToBox(acc, MasterData.Int(row, "item_id"), MasterData.Int(row, "footballer_id"), Math.Max(1, MasterData.Int(row, "amount")), r.Now).Id] = 3;
                o["session_id"] = World.NewSession(acc);
            }
            else
            {
                User u = acc.User;
                u.club_name = name; u.emblem_id = from.emblem_id; u.hometown_id = from.hometown_id;
                if (from.field_uniform_items != null) u.field_uniform_items = from.field_uniform_items;
                if (from.keeper_uniform_items != null) u.keeper_uniform_items = from.keeper_uniform_items;
                if (!acc.Emblems.Contains(from.emblem_id)) acc.Emblems.Add(from.emblem_id);
                Write("user " + u.id + " registered club '" + name + "'");
                o["session_id"] = acc.SessionId ?? World.NewSession(acc);
            }
            o["user_id"] = acc.User.id;
            if (!dummy) o["user"] = World.Refresh(acc, r.Now);
            return Code.Success;
        }
    }
}
