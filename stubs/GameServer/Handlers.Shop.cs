// Stand-in for the game's server: shop (purchase_shop_item, save_user_uniform), inventory (use_item, the
// footballer items; sell_item and get_spec_status are Players'/Match's) and gacha (play_gacha, play_gacha_eleven, histories, free time).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        // (ItemCountNotEnough 92 and UserFootballerNotFound 8 are Handlers.Players.cs's.)
        const int ItemCannotBeUsed = 91, ItemNeedNotBeUsed = 93, ShopItemNotFound = 40, InvalidPaymentMethod = 42, MaxLevel = 201, NoStatusBonus = 202;
        readonly Random gachaRandom = new Random(12);


        void RegisterShop()
        {
            Add("purchase_shop_item", (r, o) =>
            {
                Account a = r.Account; User u = a.User;
                var shop = Masters.Row("shop_items", r.Int("shop_item_id"));
                if (shop == null) { Write("purchase_shop_item: no shop item in " + r.RawBody); return ShopItemNotFound; }
                var contents = Masters.Rows("shop_item_contents").Where(x => MasterData.Int(x, "shop_item_id") == MasterData.Int(shop, "id")).ToList();
                int count = r.Int("count"), pay = r.Int("payment_method"), category = MasterData.Int(shop, "category_id");
                // Payment 1 = premium points (money), 2 = club money (game_point), 3 = friend invitation points; the item's sale flag decides.
                string[] flag = { "sale_money", "sale_game_point", "sale_invitation_point" }, price = { "money_price", "game_point_price", "invitation_point_price" };
                if (pay < 1 || pay > 3 || MasterData.Int(shop, flag[pay - 1]) == 0) return InvalidPaymentMethod;
                if (category != 1) count = 1;   // uniforms and emblems come one at a time
                if (count < 1 || contents.Count == 0) return Code.InvalidParameter;
                if (category != 1 && contents.All(c => a.Have(MasterData.Int(c, "item_id")) > 0)) return Code.AlreadyPurchased;
                int max = Masters.Constant("MAX_ITEM_STACK", 999);
                if (contents.Any(c => a.Have(MasterData.Int(c, "item_id")) + MasterData.Int(c, "quantity") * count > max)) return Code.InvalidParameter;
                long total = (long)MasterData.Int(shop, price[pay - 1]) * count;
                long have = pay == 1 ? u.money : pay == 2 ? u.game_point : u.invitation_point;
                if (have < total) return 42 + pay;   // 43 NOT_ENOUGH_MONEY, 44 NOT_ENOUGH_GAME_POINT, 45 NOT_ENOUGH_INVITATION_POINT
                if (pay == 1) u.money -= (int)total; else if (pay == 2) u.game_point -= total; else u.invitation_point -= (int)total;
                foreach (var c in contents)
                {
                    int item = MasterData.Int(c, "item_id");
                    a.AddItem(item, MasterData.Int(c, "quantity") * count);
                    var emblem = Masters.Rows("emblems").FirstOrDefault(x => MasterData.Int(x, "item_id") == item);
                    if (emblem != null && !a.Emblems.Contains(MasterData.Int(emblem, "id"))) a.Emblems.Add(MasterData.Int(emblem, "id"));
                }
                o["money"] = u.money; o["game_point"] = u.game_point; o["invitation_point"] = u.invitation_point;
                return Code.Success;
            });
            Add("save_user_uniform", (r, o) =>
            {
                Account a = r.Account;
                UniformItems field = BodyAs<UniformItems>(r, "field_uniform_items"), keeper = BodyAs<UniformItems>(r, "keeper_uniform_items");
                if (field == null || keeper == null) return Code.InvalidParameter;
                // A part may stay as it is; a changed part must be an owned item.
                Func<UniformItems, UniformItems, bool> owned = (n, old) => Parts(n).Zip(Parts(old), (x, y) => x == 0 || x == y || a.Have(x) > 0).All(ok => ok);
                if (!owned(field, a.User.field_uniform_items) || !owned(keeper, a.User.keeper_uniform_items)) return ItemCountNotEnough;
                a.User.field_uniform_items = field; a.User.keeper_uniform_items = keeper;
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("use_item", (r, o) =>
            {
                Account a = r.Account; int id = r.Int("item_id");
                var item = Masters.Row("items", id);
                if (item == null || a.Have(id) < 1) return ItemCountNotEnough;
                World.Refresh(a, r.Now);
                Points gauge = null;
                switch (MasterData.Int(item, "category_id")) { case 1: gauge = a.Training; break; case 2: gauge = a.Match; break; case 9: gauge = a.Legend; break; }
                if (gauge != null) { if (gauge.Value >= gauge.Max) return ItemNeedNotBeUsed; gauge.Value = gauge.Max; gauge.Since = r.Now; }
                else if (id == 24 || id == 25)
                {
                    if ((id == 24 ? a.PlayerExpUntil : a.TeamExpUntil) > r.Now) return ItemNeedNotBeUsed;
                    if (id == 24) a.PlayerExpUntil = r.Now.AddHours(1); else a.TeamExpUntil = r.Now.AddHours(1);
                }
                else return ItemCannotBeUsed;
                a.AddItem(id, -1);
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("use_item_footballer_level_up", (r, o) => FootballerItem(r, o, 7, 0, f => LevelUp(f) ? Code.Success : MaxLevel));
            Add("use_item_footballer_status_reset", (r, o) => FootballerItem(r, o, 8, 0, f =>
            {
                // Allocated points go back to bonus points: an owned footballer's stats are its growth over the master's.
                int spent = 0;
                foreach (string s in BonusStats) { var fi = typeof(Footballer).GetField(s); spent += (int)fi.GetValue(f); fi.SetValue(f, 0); }
                if (spent == 0) return NoStatusBonus;
                f.bonus_point += spent;
                return Code.Success;
            }));
            Add("use_item_footballer_give_skill", (r, o) => FootballerItem(r, o, 11, r.Int("item_id"), f =>
            {
                var skill = Masters.Rows("skills").FirstOrDefault(x => MasterData.Int(x, "item_id") == r.Int("item_id"));
                int slot = r.Int("skill_slot_number");
                if (skill == null || slot < 1 || slot > 3) return Code.InvalidParameter;
                typeof(Footballer).GetField("skill_id" + slot).SetValue(f, MasterData.Int(skill, "id"));
                return Code.Success;
            }));
            Add("use_item_footballer_del_skill", (r, o) => FootballerItem(r, o, 10, r.Int("item_id"), f =>
            {
                // The spoit takes the last skill the footballer has.
                for (int slot = 3; slot >= 1; slot--)
                {
                    var fi = typeof(Footballer).GetField("skill_id" + slot);
                    if ((int)fi.GetValue(f) > 0) { fi.SetValue(f, 0); return Code.Success; }
                }
                return ItemCannotBeUsed;
            }));
        }

        static int[] Parts(UniformItems u) { return u == null ? new int[5] : new[] { u.shirt_item_id, u.pants_item_id, u.socks_item_id, u.shoes_item_id, u.gloves_item_id }; }

        /// <summary>One level up: the experience still needed for the next level (World.AddExperience levels up and gives the
        /// bonus point); false at the rarity's top level.</summary>
        bool LevelUp(Footballer f)
        {
            var levels = Masters.Rows("footballer_levels").Where(x => MasterData.Int(x, "rarity_id") == Rarity(f)).ToList();
            var row = levels.FirstOrDefault(x => MasterData.Int(x, "level") == f.level);
            if (row == null || f.level >= levels.Max(x => MasterData.Int(x, "level"))) return false;
            World.AddExperience(f, Math.Max(1, MasterData.Int(row, "experience") - f.level_experience));
            return true;
        }

        int Rarity(Footballer f) { return MasterData.Int(Masters.Row("pc_footballers", f.footballer_id), "rarity_id", 1); }

        /// <summary>Uses one item of the category (the given one, else the first owned) on one of the user's footballers; replies with the team.</summary>
        int FootballerItem(Request r, Dictionary<string, object> o, int category, int itemId, Func<Footballer, int> apply)
        {
            Account a = r.Account;
            if (itemId == 0) itemId = Masters.Rows("items").Where(x => MasterData.Int(x, "category_id") == category).Select(x => MasterData.Int(x, "id")).FirstOrDefault(i => a.Have(i) > 0);
            var item = Masters.Row("items", itemId);
            if (item == null || a.Have(itemId) < 1) return ItemCountNotEnough;
            if (MasterData.Int(item, "category_id") != category) return ItemCannotBeUsed;
            long fid; long.TryParse(r.Str("user_footballer_id"), out fid);
            Footballer f = a.Footballers.FirstOrDefault(x => x.id == fid);
            if (f == null) return UserFootballerNotFound;
            int code = apply(f);
            if (code != Code.Success) return code;
            a.AddItem(itemId, -1);
            o["user_team"] = a.Team; o["user_footballers"] = a.Footballers; o["formation_ids"] = a.Formations;
            return Code.Success;
        }
    
        // ---- gacha: category 1 friend points, 2/3/4 premium points (money), 104 club money, 100/102/200 tickets (items)
        int GachaCurrency(int category) { return category == 1 ? 3 : category == 104 ? 2 : category >= 100 ? 4 : 1; }

        int Ticket(Account a, Dictionary<string, string> g)
        {
            int c = MasterData.Int(g, "category_id");
            if (c == 200) return MasterData.Int(g, "payment_item_id");
            if (c == 102) { int my = Masters.Constant("MY_GOLD_TICKET_ITEM_ID", 13); if (a.Have(my) > 0) return my; }
            return Masters.Constant(c == 100 ? "BRONZE_TICKET_ITEM_ID" : "GOLD_TICKET_ITEM_ID", c == 100 ? 10 : 12);
        }

        /// <summary>Checks the cost the client asks for against the group's prices and charges it; 0 or an error code.</summary>
        int PayGacha(Request r, Account a, Dictionary<string, string> g)
        {
            int cost = r.Int("cost"), id = MasterData.Int(g, "id"), cur = GachaCurrency(MasterData.Int(g, "category_id"));
            GachaPlay last = a.GachaPlays.Where(p => p.GroupId == id).OrderBy(p => p.PlayedAt).LastOrDefault();
            var allowed = new List<int> { MasterData.Int(g, "price"), MasterData.Int(g, "price_campaign") };
            if (last == null) { allowed.Add(MasterData.Int(g, "init_price")); allowed.Add(MasterData.Int(g, "init_price_campaign")); }
            // The friend gacha is free once a game day (days change at 04:00); the premium gacha (group 2) when its clock has run out.
            if (cur == 3 && (last == null || last.PlayedAt.AddHours(-4).Date < r.Now.AddHours(-4).Date)) allowed.Add(0);
            if (id == 2 && a.FreeGachaAt <= r.Now) allowed.Add(0);
            if (!allowed.Contains(cost)) return cur == 1 ? 421 : cur == 2 ? 422 : cur == 3 ? 423 : Code.InvalidParameter;
            User u = a.User;
            if (cur == 1) { if (u.money < cost) return 43; u.money -= cost; }
            else if (cur == 2) { if (u.game_point < cost) return 44; u.game_point -= cost; }
            else if (cur == 3) { if (u.greeting_point < cost) return 47; u.greeting_point -= cost; }
            else { int t = Ticket(a, g); if (a.Have(t) < cost) return ItemCountNotEnough; a.AddItem(t, -cost); }
            if (id == 2 && cost == 0) a.FreeGachaAt = r.Now.AddDays(1);
            return Code.Success;
        }

        /// <summary>One footballer of the group (gacha_result as MessagePlayGacha.Status): a new one joins the team (1), or goes
        /// to the gift box when the club is full (3); one the club owns levels up (4), or at its top level is exchanged for
        /// its sell price times GET_LAVELMAX_FOOTBALLER_BY_GACHA in game points (2).</summary>
        Dictionary<string, object> Draw(Account a, int groupId, int pay, int price, DateTime now)
        {
            var rows = Masters.Rows("gachas").Where(x => MasterData.Int(x, "gacha_group_id") == groupId).ToList();
            var pc = rows.Count == 0 ? null : Masters.Row("pc_footballers", MasterData.Int(rows[gachaRandom.Next(rows.Count)], "pc_footballer_id"));
            if (pc == null) return null;
            int id = MasterData.Int(pc, "id"), result = 1;
            Footballer f = a.Footballers.FirstOrDefault(x => x.footballer_type == 1 && x.footballer_id == id);
            if (f == null && a.Footballers.Count >= World.Refresh(a, now).max_footballer_cnt) { World.GiveToBox(a, 0, id, 1, now); result = 3; }
            else if (f == null) f = World.AddFootballer(a, pc);
            else if (LevelUp(f)) result = 4;
            else
            {
                a.User.game_point += MasterData.Int(pc, "sell_price") * Masters.Constant("GET_LAVELMAX_FOOTBALLER_BY_GACHA", 1);
                result = 2;
            }
            a.GachaPlays.Add(new GachaPlay { Id = a.GachaPlays.Count + 1, GroupId = groupId, PcFootballerId = id, RarityId = MasterData.Int(pc, "rarity_id", 1), PaymentType = pay, Price = price, PlayedAt = now });
            return new Dictionary<string, object> { { "pc_footballer_id", id }, { "gacha_result", result }, { "user_footballer", f } };
        }

        void RegisterShopGacha()
        {
            Add("play_gacha", (r, o) =>
            {
                Account a = r.Account;
                var g = Masters.Row("gacha_groups", r.Int("gacha_group_id"));
                if (g == null || MasterData.Int(g, "category_id") == 3) return Code.InvalidParameter;
                int code = PayGacha(r, a, g);
                if (code != Code.Success) return code;
                var drawn = Draw(a, MasterData.Int(g, "id"), GachaCurrency(MasterData.Int(g, "category_id")), r.Int("cost"), r.Now);
                if (drawn == null) return 46;   // FAILED_GACHA
                if (GachaCurrency(MasterData.Int(g, "category_id")) == 3) World.ClearMission(a, Mission.FriendGacha, r.Now);
                foreach (var kv in drawn) o[kv.Key] = kv.Value;
                o["user_team"] = a.Team; o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("play_gacha_eleven", (r, o) =>
            {
                // One footballer from the eleven's high group, ten from its low group.
                Account a = r.Account;
                var g = Masters.Row("gacha_groups", r.Int("gacha_group_id"));
                var eleven = g == null ? null : Masters.Row("gacha_elevens", MasterData.Int(g, "gacha_eleven_id"));
                if (eleven == null) return Code.InvalidParameter;
                int code = PayGacha(r, a, g);
                if (code != Code.Success) return code;
                var list = new List<object>();
                for (int i = 0; i < 11; i++) list.Add(Draw(a, MasterData.Int(eleven, i == 0 ? "gacha_group_id_high" : "gacha_group_id_low"), 1, i == 0 ? r.Int("cost") : 0, r.Now));
                if (list.Contains(null)) return 46;
                a.GachaPlays.Add(new GachaPlay { GroupId = MasterData.Int(g, "id"), PlayedAt = r.Now, Id = -1 });
                a.ElevenPlays++;
                o["user_footballers"] = list; o["user_team"] = a.Team; o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("get_gacha_play_histories", (r, o) =>
            {
                o["histories"] = r.Account.GachaPlays.GroupBy(p => p.GroupId).Select(p => (object)new Dictionary<string, object>
                    { { "gacha_group_id", p.Key }, { "played_at", p.Max(x => x.PlayedAt).ToString("yyyy-MM-dd HH:mm:ss") } }).ToList();
                return Code.Success;
            });
            Add("get_gacha_footballer_histories", (r, o) =>
            {
                const int per = 10;
                var plays = r.Account.GachaPlays.Where(p => p.Id > 0).OrderByDescending(p => p.Id).ToList();
                int max = Math.Max(1, (plays.Count + per - 1) / per), page = Math.Min(Math.Max(1, r.Int("page", 1)), max);
                o["now_page"] = page; o["max_page"] = max; o["count_per_page"] = per;
                o["gacha_footballer_histories"] = plays.Skip((page - 1) * per).Take(per).Select(p => (object)new Dictionary<string, object>
                {
                    { "id", p.Id.ToString() }, { "gacha_group_id", p.GroupId.ToString() }, { "pc_footballer_id", p.PcFootballerId.ToString() },
                    { "rarity_id", p.RarityId.ToString() }, { "payment_type", p.PaymentType.ToString() }, { "price", p.Price.ToString() },
                    { "created_at", p.PlayedAt.ToString("yyyy-MM-dd HH:mm:ss") },
                }).ToList();
                return Code.Success;
            });
            Add("get_gacha_free_time", (r, o) =>
            {
                o["leave_time"] = Math.Max(0, (int)(r.Account.FreeGachaAt - r.Now).TotalSeconds).ToString();
                return Code.Success;
            });
            // Eleven draws left before the next eleven-gacha present (one each five); the master data holds no present items.
            Add("get_gacha_present_active", (r, o) => { o["leave_num"] = (5 - r.Account.ElevenPlays % 5).ToString(); o["item"] = new List<object>(); return Code.Success; });
        }
    }
}
