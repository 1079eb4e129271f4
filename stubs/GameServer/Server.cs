// Stand-in for the game's server: the loopback HTTP front (HttpListener on 127.0.0.1), the JSON envelope
// ("result_code", "time"), the session check and the command table api/v1/<command> → handler.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>The client's StatusCode values the server answers with.</summary>
    public static class Code
    {
        public const int Success = 0, UnknownError = 1, InvalidJson = 2, SessionError = 3, InvalidParameter = 5,
            UserNotFound = 6, UserAlreadyExists = 7, AlreadyPurchased = 41, AndroidVerificationError = 49,
            NotSupportedCharacter = 51, Maintenance = 100, LoginBlacklist = 1000, ClubNameDuplicated = 3001,
            /// <summary>Not a server code: the client maps it to WrongStatusCode and shows no dialog (used for "not paid yet").</summary>
            NotYet = 10000;
    }

    public class Request
    {
        public string Command, Method, RawBody;
        public NameValueCollection Query;
        /// <summary>The JSON body as dictionaries, lists, long/double, string, bool and null; empty when there is none.</summary>
        public Dictionary<string, object> Body = new Dictionary<string, object>();
        /// <summary>The session's account (null for the commands that need no session).</summary>
        public Account Account;
        public DateTime Now;

        /// <summary>A value from the body, else from the query string.</summary>
        public string Str(string key)
        {
            object v;
            if (Body.TryGetValue(key, out v)) return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            return Query[key];
        }

        public int Int(string key, int fallback = 0)
        {
            double d;
            string s = Str(key);
            return s != null && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : fallback;
        }
    }

    /// <summary>Fills the reply and returns the result code.</summary>
    public delegate int Handler(Request request, Dictionary<string, object> reply);

    public partial class Server
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };

        class Entry { public Handler Handler; public bool NeedSession; }

        readonly Dictionary<string, Entry> commands = new Dictionary<string, Entry>();
        HttpListener listener;

        public int Port { get; private set; }
        /// <summary>This server's own base URL, no trailing slash (the server list's gameurl).</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
        public MasterData Masters { get; private set; }
        public World World { get; private set; }
        /// <summary>The client version get_application_status announces (the client needs its own, 31).</summary>
        public int ClientVersion = 31;
        /// <summary>When set, every api/v1 command answers MAINTAINANCE (100).</summary>
        public bool Maintenance;
        /// <summary>Commands received, in order (api/v1 names; other paths as "GET /path").</summary>
        public readonly List<string> Received = new List<string>();
        /// <summary>Log lines; also written to the console unless Quiet.</summary>
        public readonly List<string> Log = new List<string>();
        public bool Quiet;

        /// <summary>Port 0 picks a free loopback port. dataDir: the DataBase folder (default: MasterData.FindDir()).</summary>
        public Server(int port = 0, string dataDir = null)
        {
            Port = port;
            Masters = new MasterData(dataDir);
            World = new World(Masters);
            // Each feature's handler file has its own Register<Feature>() method.
            foreach (var m in typeof(Server).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (m.Name.StartsWith("Register") && m.GetParameters().Length == 0) m.Invoke(this, null);
        }

        /// <summary>Adds (or replaces) a command under api/v1/.</summary>
        public void Add(string command, Handler handler, bool needSession = true)
        {
            commands[command] = new Entry { Handler = handler, NeedSession = needSession };
        }

        public void Start()
        {
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Write("listening on " + BaseUrl + "/ (master data: " + Masters.Dir + ", " + Masters.Csv.Count + " tables)");
            Task.Run(() => Loop(listener));
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null) { try { l.Stop(); l.Close(); } catch (Exception) { } }
        }

        void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch (Exception) { return; }
                Task.Run(() => Serve(ctx));
            }
        }

        public void Write(string line)
        {
            lock (Log) Log.Add(line);
            if (!Quiet) Console.WriteLine("[GameServer] " + line);
        }

        void Serve(HttpListenerContext ctx)
        {
            string body = null, type = "application/json";
            int status = 200;
            string path = ctx.Request.Url.AbsolutePath;
            try
            {
                string raw;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) raw = reader.ReadToEnd();
                lock (World.Sync)
                {
                    if (path.StartsWith("/api/v1/", StringComparison.Ordinal))
                        body = Api(path.Substring(8), ctx.Request, raw);
                    else
                    {
                        lock (Received) Received.Add(ctx.Request.HttpMethod + " " + path);
                        body = Other(path, ctx.Request, raw, ref type);
                    }
                }
            }
            catch (Exception e)
            {
                Write("error on " + path + ": " + e);
                status = 500;
                body = "";
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type + "; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e) { Write("reply failed on " + path + ": " + e.Message); }
        }

        public static string Time(DateTime now) { return now.ToString("yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>Serializes the reply with "result_code" and "time" first.</summary>
        public static string Envelope(int code, DateTime now, Dictionary<string, object> reply)
        {
            var all = new Dictionary<string, object>();
            all["result_code"] = code;
            all["time"] = Time(now);
            foreach (var kv in reply) if (kv.Key != "result_code" && kv.Key != "time") all[kv.Key] = kv.Value;
            return JsonSerializer.Serialize(all, Json);
        }

        string Api(string command, HttpListenerRequest http, string raw)
        {
            lock (Received) Received.Add(command);
            var req = new Request { Command = command, Method = http.HttpMethod, RawBody = raw, Query = http.QueryString, Now = DateTime.Now };
            var reply = new Dictionary<string, object>();
            int code;
            Entry entry;
            if (Maintenance) code = Code.Maintenance;
            else if (!commands.TryGetValue(command, out entry)) { code = Code.UnknownError; Write("unknown command " + command); }
            else if (!ParseBody(raw, req)) { code = Code.InvalidJson; Write(command + ": body is not JSON: " + Cut(raw)); }
            else
            {
                req.Account = World.BySession(http.Headers["X-SOLMELOR-SessionId"]);
                if (entry.NeedSession && req.Account == null) { code = Code.SessionError; Write(command + ": no valid session"); }
                else code = entry.Handler(req, reply);
            }
            string json = Envelope(code, req.Now, reply);
            Write(http.HttpMethod + " api/v1/" + command + " -> " + code + " " + Cut(json));
            return json;
        }

        static string Cut(string s) { return s == null ? "" : s.Length > 300 ? s.Substring(0, 300) + "…" : s; }

        static bool ParseBody(string raw, Request req)
        {
            if (string.IsNullOrWhiteSpace(raw)) return true;
            try
            {
                using (var doc = JsonDocument.Parse(raw))
                {
                    var d = Plain(doc.RootElement) as Dictionary<string, object>;
                    if (d == null) return false;
                    req.Body = d;
                    return true;
                }
            }
            catch (JsonException) { return false; }
        }

        /// <summary>JsonElement → dictionaries, lists, long/double, string, bool, null.</summary>
        public static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>A part of the request body (or the whole body when key is null) read into a reply type.</summary>
        public static T BodyAs<T>(Request req, string key = null) where T : class
        {
            object part = key == null ? req.Body : (req.Body.ContainsKey(key) ? req.Body[key] : null);
            if (part == null) return null;
            try { return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(part, Json), Json); }
            catch (JsonException) { return null; }
        }

        /// <summary>Paths outside api/v1: server list, version check, billing, SDK login notify, asset bundles.</summary>
        string Other(string path, HttpListenerRequest http, string raw, ref string type)
        {
            DateTime now = DateTime.Now;
            var reply = new Dictionary<string, object>();
            if (path.EndsWith("/getAllSerData", StringComparison.Ordinal))
            {
                string group = http.QueryString["group"] ?? "android";
                var row = new Dictionary<string, object>
                {
                    { "serverid", "s1" }, { "serverStatus", "1" }, { "payurl", BaseUrl + "/paynotify" }, { "name", "Server 1" },
                    { "serverGroup", group }, { "gameurl", BaseUrl }, { "statusstr", Maintenance ? "maintenance" : "recommended" },
                };
                if (Maintenance) row["serverStatus"] = "4";
                reply["count"] = 1;
                reply["pageindex"] = 0;
                reply["rows"] = new List<object> { row };
                return Envelope(Code.Success, now, reply);
            }
            if (path == "/api/checkVersion.php") { type = "text/plain"; return Masters.CheckVersion; }
            if (path == "/paynotify") return PayNotify(http.QueryString["order_id"], now);
            if (path == "/plloginnotify")
            {
                string q = http.Url.Query.TrimStart('?');
                World.LoginNotifies.Add(q);
                Write("SDK login notify: " + q);
                return Envelope(Code.Success, now, reply);
            }
            // Any other path: an asset bundle download, answered with a blank body.
            type = "application/octet-stream";
            Write("asset bundle " + path + " (blank)");
            return "blank asset bundle " + path;
        }
    }
}
