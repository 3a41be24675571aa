// Stand-in for the game's backend server (the configuration API the framework fetches at start). A small
// HTTP server on 127.0.0.1 that answers the query DPBaseDataFetcherUrlManager builds with one JSON object of
// per-module sections, read from the data files in stubs/Backend/data (one file a section, named after its
// key: gameData.json, iapData.json, ...). Files under data/static are served at /static/<name> (item images).
// Start maps the backend hosts the URL manager names to this server in UnityWebRequest's host map.
// It also answers the WeChat module's two user requests (DPWeChatDataRequestProcessor), keeping a small
// in-memory state per open id: POST /wechat/subscribe/oneTimeMessage registers the user's one-time
// subscription, GET /wechat/user?openId=..&bundleId=.. answers the follow state. A user follows the
// official account only inside WeChat, so the follow state changes only through SetWeChatFollowing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using DRATEREX.Base.Core;
using UnityEngine.Networking;

namespace Backend
{
    public static class BackendServer
    {
        /// <summary>Port used when the setting TOWN_BACKEND_PORT is not given; a busy port falls back to a free one.</summary>
        public const int DefaultPort = 8765;

        private static readonly object gate = new object();
        private static readonly List<string> requests = new List<string>();
        private static HttpListener listener;
        private static Thread listenThread;
        private static int failNextDataRequests;

        /// <summary>Where the WeChat section's userBackendURL points, and the register endpoint beside it.</summary>
        public const string WeChatUserPath = "/wechat/user";
        public const string WeChatSubscribePath = "/wechat/subscribe/oneTimeMessage";

        /// <summary>What the backend knows of one WeChat user.</summary>
        public class WeChatUser
        {
            public string OpenId;
            public string BundleId;
            public bool Subscribed;
            public string TemplateId;
            public string H5Url;
            public string Platform;
            public bool Following;
            /// <summary>UTC, "yyyy-MM-dd HH:mm:ss"; empty until the first follow.</summary>
            public string InitialFollowDate = string.Empty;

            public WeChatUser Copy()
            {
                return (WeChatUser)MemberwiseClone();
            }
        }

        private static readonly Dictionary<string, WeChatUser> weChatUsers = new Dictionary<string, WeChatUser>();

        /// <summary>
        /// Sections sent whatever the query asks; every other section is sent only when the query names its
        /// module with "&lt;module&gt;-api-version".
        /// </summary>
        private static readonly string[] alwaysSentSections = { "gameData", "customGameData", "interstitialData" };

        private static readonly Dictionary<string, string> moduleSections = new Dictionary<string, string>
        {
            { "crosspromotion", "crosspromotionData" },
            { "crosspromotion3", "crosspromotion3Data" },
            { "iap", "iapData" },
            { "subscription", "subscriptionData" },
            { "account", "accountData" },
            { "updater", "updaterData" },
            { "wechat", "wechatData" }
        };

        public static bool IsRunning
        {
            get { lock (gate) { return listener != null; } }
        }

        public static int Port { get; private set; }

        public static string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>The folder the data files are read from: the setting TOWN_BACKEND_DATA, or stubs/Backend/data of this checkout.</summary>
        public static string DataFolder { get; set; }

        /// <summary>The path and query of every request received, oldest first.</summary>
        public static List<string> Requests
        {
            get { lock (gate) { return new List<string>(requests); } }
        }

        /// <summary>The next this-many data requests are answered 503, as a backend that is down for a moment.</summary>
        public static int FailNextDataRequests
        {
            get { lock (gate) { return failNextDataRequests; } }
            set { lock (gate) { failNextDataRequests = value; } }
        }

        /// <summary>Starts the server (once) and maps the backend hosts to it.</summary>
        public static void Start()
        {
            int port;
            string setting = Environment.GetEnvironmentVariable("TOWN_BACKEND_PORT");
            Start(int.TryParse(setting, out port) ? port : DefaultPort);
        }

        public static void Start(int port)
        {
            lock (gate)
            {
                if (listener != null) return;
                if (DataFolder == null) DataFolder = FindDataFolder();
                listener = Listen(port);
                listenThread = new Thread(ListenLoop) { IsBackground = true, Name = "BackendServer" };
                listenThread.Start(listener);
            }
            foreach (string host in GetBackendHosts())
            {
                UnityWebRequest.MapHost(host, "127.0.0.1:" + Port);
            }
            UnityEngine.Debug.Log("BackendServer: serving " + DataFolder + " at " + BaseUrl);
        }

        /// <summary>Stops the server and removes its hosts from the host map; requests then fail to connect.</summary>
        public static void Stop()
        {
            HttpListener stopping;
            lock (gate)
            {
                stopping = listener;
                listener = null;
                failNextDataRequests = 0;
            }
            if (stopping == null) return;
            foreach (string host in GetBackendHosts())
            {
                UnityWebRequest.MapHost(host, null);
            }
            try
            {
                stopping.Stop();
                stopping.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public static void ClearRequests()
        {
            lock (gate) { requests.Clear(); }
        }

        /// <summary>A copy of what the backend knows of the WeChat user, or null for one it never heard of.</summary>
        public static WeChatUser GetWeChatUser(string openId)
        {
            lock (gate)
            {
                WeChatUser user;
                return openId != null && weChatUsers.TryGetValue(openId, out user) ? user.Copy() : null;
            }
        }

        /// <summary>The user follows (or unfollows) the official account in WeChat; the first follow sets the follow date to now.</summary>
        public static void SetWeChatFollowing(string openId, bool following)
        {
            lock (gate)
            {
                WeChatUser user = WeChatUserFor(openId);
                user.Following = following;
                if (following && string.IsNullOrEmpty(user.InitialFollowDate))
                {
                    user.InitialFollowDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>Forgets every WeChat user.</summary>
        public static void ClearWeChatUsers()
        {
            lock (gate) { weChatUsers.Clear(); }
        }

        private static WeChatUser WeChatUserFor(string openId)
        {
            WeChatUser user;
            if (!weChatUsers.TryGetValue(openId, out user))
            {
                user = new WeChatUser { OpenId = openId };
                weChatUsers[openId] = user;
            }
            return user;
        }

        /// <summary>Registers the one-time subscription; answers code 0 and data true, or code 1 when the open id or bundle id is missing.</summary>
        private static string AnswerWeChatSubscribe(string body)
        {
            string openId = null, bundleId = null, templateId = null, h5Url = null, platform = null;
            try
            {
                using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(body))
                {
                    System.Text.Json.JsonElement root = doc.RootElement;
                    openId = JsonString(root, "openId");
                    bundleId = JsonString(root, "bundleId");
                    templateId = JsonString(root, "templateId");
                    h5Url = JsonString(root, "url");
                    platform = JsonString(root, "platform");
                }
            }
            catch (System.Text.Json.JsonException)
            {
            }
            if (string.IsNullOrEmpty(openId) || string.IsNullOrEmpty(bundleId))
            {
                return "{\"data\":false,\"code\":1,\"message\":\"openId and bundleId are required\"}";
            }
            lock (gate)
            {
                WeChatUser user = WeChatUserFor(openId);
                user.BundleId = bundleId;
                user.Subscribed = true;
                user.TemplateId = templateId;
                user.H5Url = h5Url;
                user.Platform = platform;
            }
            return "{\"data\":true,\"code\":0,\"message\":\"ok\"}";
        }

        /// <summary>The follow state as DPWeChatUserData reads it; a user never heard of does not follow.</summary>
        private static string AnswerWeChatUser(string openId)
        {
            WeChatUser user = GetWeChatUser(openId) ?? new WeChatUser { OpenId = openId };
            return "{\"openID\":" + System.Text.Json.JsonSerializer.Serialize(user.OpenId)
                   + ",\"isFollowing\":" + (user.Following ? "true" : "false")
                   + ",\"initialFollowDate\":" + System.Text.Json.JsonSerializer.Serialize(user.InitialFollowDate ?? string.Empty) + "}";
        }

        private static string JsonString(System.Text.Json.JsonElement root, string name)
        {
            System.Text.Json.JsonElement value;
            return root.ValueKind == System.Text.Json.JsonValueKind.Object && root.TryGetProperty(name, out value)
                   && value.ValueKind == System.Text.Json.JsonValueKind.String ? value.GetString() : null;
        }

        /// <summary>The hosts of the backend base URLs that DPBaseDataFetcherUrlManager holds (one for each tier).</summary>
        public static List<string> GetBackendHosts()
        {
            List<string> hosts = new List<string>();
            foreach (FieldInfo field in typeof(DPBaseDataFetcherUrlManager).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
            {
                string value = field.IsLiteral ? field.GetRawConstantValue() as string : field.GetValue(null) as string;
                Uri uri;
                if (value != null && Uri.TryCreate(value, UriKind.Absolute, out uri) && !hosts.Contains(uri.Host))
                {
                    hosts.Add(uri.Host);
                }
            }
            return hosts;
        }

        /// <summary>The JSON answer for a query string (without '?'), as the server sends it.</summary>
        public static string BuildAnswer(string query)
        {
            Dictionary<string, string> parameters = ParseQuery(query);
            StringBuilder sb = new StringBuilder("{");
            bool first = true;
            foreach (string section in SectionsFor(parameters))
            {
                string file = Path.Combine(DataFolder ?? FindDataFolder(), section + ".json");
                if (!File.Exists(file)) continue;
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(section).Append("\":").Append(File.ReadAllText(file).Trim());
            }
            return sb.Append('}').ToString();
        }

        private static IEnumerable<string> SectionsFor(Dictionary<string, string> parameters)
        {
            foreach (string section in alwaysSentSections) yield return section;
            foreach (KeyValuePair<string, string> module in moduleSections)
            {
                if (parameters.ContainsKey(module.Key + "-api-version")) yield return module.Value;
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in (query ?? string.Empty).TrimStart('?').Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
                parameters[key] = value;
            }
            return parameters;
        }

        private static HttpListener Listen(int port)
        {
            foreach (int candidate in new[] { port, FreePort() })
            {
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + candidate + "/");
                try
                {
                    l.Start();
                    Port = candidate;
                    return l;
                }
                catch (HttpListenerException)
                {
                    l.Close();
                }
            }
            throw new InvalidOperationException("BackendServer: no port to listen on");
        }

        private static int FreePort()
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void ListenLoop(object state)
        {
            HttpListener own = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = own.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("BackendServer: " + e.Message);
                    try { context.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string query = context.Request.Url.Query;
            lock (gate) { requests.Add(path + query); }

            if (path == "/" || path.Length == 0)
            {
                Dictionary<string, string> parameters = ParseQuery(query);
                bool fail;
                lock (gate)
                {
                    fail = failNextDataRequests > 0;
                    if (fail) failNextDataRequests--;
                }
                if (fail)
                {
                    Send(context, 503, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"unavailable\"}"));
                }
                else if (!parameters.ContainsKey("bundle-identifier"))
                {
                    Send(context, 400, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"bundle-identifier missing\"}"));
                }
                else
                {
                    Send(context, 200, "application/json", Encoding.UTF8.GetBytes(BuildAnswer(query)));
                }
                return;
            }

            if (path == WeChatSubscribePath && context.Request.HttpMethod == "POST")
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Send(context, 200, "application/json", Encoding.UTF8.GetBytes(AnswerWeChatSubscribe(body)));
                return;
            }

            if (path == WeChatUserPath)
            {
                string openId;
                if (!ParseQuery(query).TryGetValue("openId", out openId) || openId.Length == 0)
                {
                    Send(context, 400, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"openId missing\"}"));
                }
                else
                {
                    Send(context, 200, "application/json", Encoding.UTF8.GetBytes(AnswerWeChatUser(openId)));
                }
                return;
            }

            if (path.StartsWith("/static/", StringComparison.Ordinal))
            {
                string name = Path.GetFileName(Uri.UnescapeDataString(path.Substring("/static/".Length)));
                string file = Path.Combine(DataFolder, "static", name);
                if (name.Length > 0 && File.Exists(file))
                {
                    Send(context, 200, name.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "application/octet-stream", File.ReadAllBytes(file));
                    return;
                }
            }

            Send(context, 404, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"not found\"}"));
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        internal static string FindDataFolder()
        {
            string setting = Environment.GetEnvironmentVariable("TOWN_BACKEND_DATA");
            if (!string.IsNullOrEmpty(setting) && Directory.Exists(setting)) return setting;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "stubs", "Backend", "data");
                    if (Directory.Exists(candidate)) return candidate;
                    candidate = Path.Combine(dir.FullName, "Backend", "data");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            // Last, the folder this file was compiled from.
            string besideSource = Path.Combine(Path.GetDirectoryName(SourceFile()) ?? string.Empty, "data");
            if (Directory.Exists(besideSource)) return besideSource;
            throw new DirectoryNotFoundException("BackendServer: stubs/Backend/data not found; set TOWN_BACKEND_DATA");
        }

        private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "")
        {
            return path;
        }
    }
}
