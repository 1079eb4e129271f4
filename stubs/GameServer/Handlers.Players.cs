// Stand-in for the game's server: the player list's commands (gifts list, selling, bonus points) and the barcode
// footballer's (device model, barcode check, creation), answered from the world and the master data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int UserFootballerNotFound = 8, NotEnoughBonusPoint = 12, TooManyUserFootballers = 13, NotEnoughGamePoint = 44,
            HasSameBarcodeFootballer = 50, InvalidBarcode = 52, ItemCountNotEnough = 92, ItemCannotSell = 94, CannotSellInCup = 97,
            CannotSellOnTrade = 98, CannotSellInLegend = 2006;

        static readonly string[] GiftTypes = { null, "item", "pc_footballer", "bc_footballer" };
        static readonly string[] BonusStats = { "kick", "heading", "speed", "toughness", "finish", "assist", "control", "defense", "strategy", "stamina", "jump", "saving" };

        void RegisterPlayers()
        {
            // The club's footballers as gift entries {id: footballer id, type, state: sale state bits}, a page at a time.
            Add("get_gifts", (r, o) =>
            {
                Account a = r.Account;
                var all = a.Footballers.Select(f => (object)new Dictionary<string, object>
                    { { "id", f.footballer_id }, { "type", GiftTypes[f.footballer_type + 1] }, { "state", World.GiftState(a, f) } });
                int limit = r.Int("limit");
                o["gifts"] = limit > 0 ? all.Skip(Math.Max(0, r.Int("offset"))).Take(limit).ToList() : all.ToList();
                return Code.Success;
            });
            Add("sell_item", SellItem);
            Add("assign_bonus_points", (r, o) =>
            {
                Footballer f = r.Account.Footballers.FirstOrDefault(x => x.id == (long)r.Int("user_footballer_id"));
                if (f == null) return UserFootballerNotFound;
                int[] add = BonusStats.Select(s => r.Int(s)).ToArray();
                if (add.Any(v => v < 0)) return Code.InvalidParameter;
                if (add.Sum() > f.bonus_point) return NotEnoughBonusPoint;
                var fields = typeof(Footballer).GetFields();
                for (int i = 0; i < BonusStats.Length; i++)
                {
                    var field = fields.First(x => x.Name == BonusStats[i]);
                    field.SetValue(f, (int)field.GetValue(f) + add[i]);
                }
                f.bonus_point -= add.Sum();
                World.ClearMission(r.Account, Mission.BonusPoints, r.Now);
                o["user_footballer"] = f;
                return Code.Success;
            });
            Add("get_device_model_info", (r, o) =>
            {
                int type;
                World.DeviceInputTypes.TryGetValue(r.Account.DeviceModel ?? "", out type);
                o["device_model_info"] = new List<object> { new Dictionary<string, object> { { "barcode_input_type", type } } };
                return Code.Success;
            });
            Add("check_barcode_id", (r, o) =>
            {
                string code = r.Str("code") ?? "";
                if (code.Length == 0 || !code.All(char.IsDigit) || (r.Int("is_check_digit") == 1 && !CheckDigitOk(code))) return InvalidBarcode;
                o["exist"] = World.BarcodeByCode(code) != null;
                // barcode_awards names award footballers but no codes, so no code counts as an award card here.
                o["award"] = false;
                o["footballer_id"] = 0;
                return Code.Success;
            });
            Add("create_barcode_footballer", CreateBarcodeFootballer);
        }

        /// <summary>EAN-13/EAN-8 (and UPC-A) check digit: the last digit makes the 3-1 weighted sum a multiple of 10.</summary>
        static bool CheckDigitOk(string code)
        {
            if (code.Length != 8 && code.Length != 12 && code.Length != 13) return false;
            int sum = 0;
            for (int i = code.Length - 2, w = 3; i >= 0; i--, w = 4 - w) sum += (code[i] - '0') * w;
            return (10 - sum % 10) % 10 == code[code.Length - 1] - '0';
        }

        /// <summary>sell_item {target_type 1 item / 2 pc / 3 barcode footballer, target_id}: the club money goes up by the sell price.</summary>
        int SellItem(Request r, Dictionary<string, object> o)
        {
            Account a = r.Account;
            int type = r.Int("target_type"), id = r.Int("target_id");
            int price;
            if (type == 1)
            {
                var item = Masters.Row("items", id);
                int have;
                if (item == null || MasterData.Int(item, "can_sell") == 0) return ItemCannotSell;
                if (!a.Items.TryGetValue(id, out have) || have <= 0) return ItemCountNotEnough;
                a.Items[id] = have - 1;
                price = MasterData.Int(item, "sell_price");
            }
            else if (type == 2 || type == 3)
            {
                // Of several copies, the one free of the starting eleven and of other duties goes first.
                Footballer f = a.Footballers.Where(x => x.footballer_type == type - 1 && x.footballer_id == id)
                    .OrderBy(x => World.GiftState(a, x) & ~4).FirstOrDefault();
                if (f == null) return UserFootballerNotFound;
                int state = World.GiftState(a, f);
                if ((state & 2) != 0) return CannotSellInCup;
                if ((state & 8) != 0) return CannotSellOnTrade;
                if ((state & 16) != 0) return CannotSellInLegend;
                if ((state & 1) != 0) return ItemCannotSell;
                if (type == 2) price = MasterData.Int(Masters.Row("pc_footballers", id), "sell_price");
                else { Dictionary<string, object> b; price = World.Barcodes.TryGetValue(id, out b) ? Convert.ToInt32(b["sell_price"]) : 0; }
                World.RemoveFootballer(a, f);
            }
            else return Code.InvalidParameter;
            a.User.game_point += price;
            o["user"] = World.Refresh(a, r.Now);
            return Code.Success;
        }

        /// <summary>create_barcode_footballer: the body is the footballer the client made from a new code (with its name), or
        /// {code} for a code already made into a footballer (the club gets that one). Costs BAR_CODE_PLAYER_MAKE_COST.</summary>
        int CreateBarcodeFootballer(Request r, Dictionary<string, object> o)
        {
            Account a = r.Account;
            string code = r.Str("code") ?? "";
            Dictionary<string, object> record = World.BarcodeByCode(code);
            var same = record == null ? null : a.Footballers.FirstOrDefault(f => f.footballer_type == 2 && f.footballer_id == Convert.ToInt32(record["id"]));
            if (same != null) { o["user_footballer_id"] = same.id; return HasSameBarcodeFootballer; }
            int cost = Masters.Constant("BAR_CODE_PLAYER_MAKE_COST", 0);
            World.Refresh(a, r.Now);
            if (a.Footballers.Count >= a.User.max_footballer_cnt) return TooManyUserFootballers;
            if (a.User.game_point < cost) return NotEnoughGamePoint;
            bool created = record == null;
            if (created)
            {
                if (!r.Body.ContainsKey("name")) return Code.InvalidParameter;   // a code the server does not know needs the made footballer
                string name = r.Str("name") ?? "";
                if (name.Trim().Length == 0 || name.Any(char.IsSurrogate) || name.Any(char.IsControl)) return Code.NotSupportedCharacter;
                record = new Dictionary<string, object>(r.Body);
                record.Remove("award");
                lock (World.Sync)
                {
                    int id = World.Barcodes.Count == 0 ? 1 : World.Barcodes.Keys.Max() + 1;
                    record["id"] = id;
                    record["user_id"] = a.User.id;
                    World.Barcodes[id] = record;
                }
            }
            Footballer owned = World.NewFootballer(a, 2, Convert.ToInt32(record["id"]));
            a.User.game_point -= cost;
            o["created"] = created;
            o["user"] = World.Refresh(a, r.Now);
            o["user_team"] = a.Team;
            o["user_footballer"] = owned;
            o["barcode_footballer"] = record;
            return Code.Success;
        }
    }
}
