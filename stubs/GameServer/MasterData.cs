// Stand-in for the game's server: the master tables it serves (get_master_versions, get_masters) and reads
// itself, taken from src/Resources/DataBase/<table>.csv in the client's CSV layout (column 0 = row marker).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer
{
    public class MasterData
    {
        public string Dir { get; private set; }
        /// <summary>Table name → CSV text, as served by get_masters.</summary>
        public Dictionary<string, string> Csv { get; private set; }
        /// <summary>Table name → version (a hash of the text, so it changes when the table changes).</summary>
        public Dictionary<string, int> Versions { get; private set; }

        readonly Dictionary<string, List<Dictionary<string, string>>> rows = new Dictionary<string, List<Dictionary<string, string>>>();

        public MasterData(string dir = null)
        {
            Dir = dir ?? FindDir();
            Reload();
        }

        /// <summary>GAME_DATA_DIR, else src/Resources/DataBase beside the Game.csproj found above the program (or the working directory), else Resources/DataBase beside the program.</summary>
        public static string FindDir()
        {
            string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                        return Path.Combine(d.FullName, "src", "Resources", "DataBase");
            return Path.Combine(AppContext.BaseDirectory, "Resources", "DataBase");
        }

        public void Reload()
        {
            var csv = new Dictionary<string, string>();
            var versions = new Dictionary<string, int>();
            if (Directory.Exists(Dir))
            {
                foreach (string file in Directory.GetFiles(Dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    // Resources.Load("DataBase/x.csv") finds x.csv as well as x.csv.txt / x.csv.bytes.
                    string name = Path.GetFileName(file);
                    int at = name.IndexOf(".csv", StringComparison.OrdinalIgnoreCase);
                    if (at <= 0 || name.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    string table = name.Substring(0, at);
                    string text = File.ReadAllText(file, Encoding.UTF8);
                    csv[table] = text;
                    versions[table] = Hash(text);
                }
            }
            lock (rows) rows.Clear();
            Csv = csv;
            Versions = versions;
        }

        /// <summary>Text of checkVersion.php: changes whenever any table changes.</summary>
        public string CheckVersion
        {
            get { return "v" + Hash(string.Join(",", Versions.Select(kv => kv.Key + "=" + kv.Value))); }
        }

        static int Hash(string text)
        {
            uint h = 2166136261;
            foreach (char c in text) { h ^= c; h *= 16777619; }
            int v = (int)(h & 0x7FFFFFFF);
            return v == 0 ? 1 : v;
        }

        /// <summary>Data rows (marker 1 or 3) of a table as column name → cell; empty when the table is missing.</summary>
        public List<Dictionary<string, string>> Rows(string table)
        {
            lock (rows)
            {
                List<Dictionary<string, string>> list;
                if (rows.TryGetValue(table, out list)) return list;
                list = new List<Dictionary<string, string>>();
                string text;
                if (Csv.TryGetValue(table, out text))
                {
                    string[] header = null;
                    foreach (List<string> cells in Parse(text))
                    {
                        string marker = cells[0].Trim();
                        if (marker == "9" && header == null) header = cells.ToArray();
                        else if ((marker == "1" || marker == "3") && header != null)
                        {
                            var row = new Dictionary<string, string>();
                            for (int i = 1; i < header.Length && i < cells.Count; i++)
                                if (header[i].Length > 0) row[header[i]] = cells[i];
                            list.Add(row);
                        }
                    }
                }
                rows[table] = list;
                return list;
            }
        }

        /// <summary>The row of a table with that id; null when there is none.</summary>
        public Dictionary<string, string> Row(string table, int id) { return Rows(table).FirstOrDefault(r => Int(r, "id") == id); }

        /// <summary>game_constants value by name, or the fallback when the row is missing.</summary>
        public int Constant(string name, int fallback)
        {
            var row = Rows("game_constants").FirstOrDefault(r => Cell(r, "name") == name);
            return row == null ? fallback : Int(row, "value", fallback);
        }

        public static string Cell(Dictionary<string, string> row, string column)
        {
            string v;
            return row != null && row.TryGetValue(column, out v) ? v : null;
        }

        public static int Int(Dictionary<string, string> row, string column, int fallback = 0)
        {
            double d;
            string v = Cell(row, column);
            return v != null && double.TryParse(v.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : fallback;
        }

        /// <summary>CSV split on commas with quoted fields ("" = quote, newlines allowed inside quotes).</summary>
        static IEnumerable<List<string>> Parse(string text)
        {
            if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else cell.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    cells.Add(cell.ToString()); cell.Clear();
                    yield return cells;
                    cells = new List<string>();
                }
                else cell.Append(c);
            }
            if (cell.Length > 0 || cells.Count > 0) { cells.Add(cell.ToString()); yield return cells; }
        }
    }
}
