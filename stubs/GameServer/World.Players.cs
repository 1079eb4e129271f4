// Stand-in for the game's server: what the player list and barcode commands keep in the world (barcode footballers
// made from scanned codes, the device models whose camera reads barcodes) and the sale state of an owned footballer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The device model sent at login (get_device_model_info answers for it).</summary>
        public string DeviceModel;
    }

    public partial class World
    {
        /// <summary>Barcode footballers by id: the record the client sent at creation (keys as BarcodeFootballerData), id and
        /// user_id set by the server. A code is made into a footballer once; later scans of it get a copy of that one.</summary>
        public readonly Dictionary<int, Dictionary<string, object>> Barcodes = new Dictionary<int, Dictionary<string, object>>();
        /// <summary>Device model → barcode_input_type (1 the camera reads barcodes, 2 it cannot: typed input only), from the
        /// setting GAME_SERVER_BARCODE_INPUT ("model=type" pairs split by ';'). A model not listed answers 0 (unknown: the player is asked).</summary>
        public readonly Dictionary<string, int> DeviceInputTypes = (Environment.GetEnvironmentVariable("GAME_SERVER_BARCODE_INPUT") ?? "")
            .Split(';').Select(p => p.Split('=')).Where(p => p.Length == 2 && p[0].Trim().Length > 0).ToDictionary(p => p[0].Trim(), p => int.Parse(p[1]));

        public Dictionary<string, object> BarcodeByCode(string code)
        {
            lock (Sync) return Barcodes.Values.FirstOrDefault(b => Convert.ToString(b["code"]) == code);
        }

        /// <summary>get_barcode_footballers: the records of the listed ids ("1,2,3"), keyed by id; all when ids is null.</summary>
        public Dictionary<string, object> BarcodeRecords(string ids)
        {
            lock (Sync)
            {
                var wanted = ids == null ? null : new HashSet<string>(ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
                return Barcodes.Where(kv => wanted == null || wanted.Contains(kv.Key.ToString())).ToDictionary(kv => kv.Key.ToString(), kv => (object)kv.Value);
            }
        }

        /// <summary>Sale/present state bits of an owned footballer (bit n-1 = FootballerInfoType n): 1 starting member,
        /// 2 in a cup deck or cup helper, 3 may not be given, 4 on a trade, 5 legend helper.</summary>
        public int GiftState(Account acc, Footballer f)
        {
            int s = 0;
            if (InEleven(acc.Team, f.id)) s |= 1;
            if (f.is_cup_helper != 0 || acc.CupDecks.Values.Any(d => InEleven(d, f.id))) s |= 2;
            if (f.can_gift == 0) s |= 4;
            if (f.trade != 0) s |= 8;
            if (f.is_legend_helper != 0) s |= 16;
            return s;
        }

        static long?[] Slots(Team t)
        {
            return new[] { t.user_footballer_id1, t.user_footballer_id2, t.user_footballer_id3, t.user_footballer_id4, t.user_footballer_id5,
                t.user_footballer_id6, t.user_footballer_id7, t.user_footballer_id8, t.user_footballer_id9, t.user_footballer_id10,
                t.user_footballer_id_bench1, t.user_footballer_id_bench2, t.user_footballer_id_bench3, t.user_footballer_id_bench4, t.user_footballer_id_bench5 };
        }

        /// <summary>In the starting eleven: a field slot 1-10 or the keeper.</summary>
        public static bool InEleven(Team t, long id)
        {
            return t != null && (t.user_footballer_id_keeper == id || Slots(t).Take(10).Contains(id));
        }

        /// <summary>Takes an owned footballer out of the club: the list and any bench slot.</summary>
        public void RemoveFootballer(Account acc, Footballer f)
        {
            lock (Sync)
            {
                acc.Footballers.Remove(f);
                long?[] s = Slots(acc.Team);
                for (int i = 0; i < s.Length; i++) if (s[i] == f.id) s[i] = null;
                acc.Team.SetSlots(s);
            }
        }

        public Footballer NewFootballer(Account acc, int type, int footballerId)
        {
            lock (Sync)
            {
                var f = new Footballer { id = nextFootballerId++, user_id = acc.User.id, footballer_type = type, footballer_id = footballerId, level = 1, can_gift = 1 };
                acc.Footballers.Add(f);
                return f;
            }
        }
    }
}
