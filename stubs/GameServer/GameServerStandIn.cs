// Stand-in for the game's sign-in server and game server: an HttpListener on 127.0.0.1 answering from its own in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Paths (slashes collapsed, so "//rank/list" works): POST /api/auth/login {appId,username,password} → login token;
    /// POST /api/login {channel:0,data:login token} or {channel:1,data:"{Ticket:hex,Identity:id}"} → auth token.
    /// With header Authorization: auth token: GET /rank/list, GET /gift/own/get, GET /gift/record/get (actorId in
    /// query or body), POST /rank/vote {actorId,giftId,count}. Replies {"code":0,"data":…}; refusals are HTTP 401,
    /// rule failures a non-zero code (6 unknown actor, 8 tickets short, 9 unknown gift).
    /// </summary>
    public sealed class GameServerStandIn
    {
        public string Url { get; private set; }

        readonly Dictionary<int, int> votes = new Dictionary<int, int> { [1] = 120, [2] = 95, [3] = 62, [4] = 60, [5] = 40, [6] = 25 };
        readonly Dictionary<int, int> contribution = new Dictionary<int, int>();
        readonly Dictionary<int, int> giftPrices = new Dictionary<int, int> { [1] = 1, [2] = 5, [3] = 20 };
        int tickets = 10;
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> loginTokens = new HashSet<string>();
        readonly HashSet<string> authTokens = new HashSet<string>();
        string account, password;

        public static GameServerStandIn Start(int port = 0, string account = null, string password = null)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var s = new GameServerStandIn { account = account, password = password, Url = "http://127.0.0.1:" + port };
            s.listener.Prefixes.Add(s.Url + "/");
            s.listener.Start();
            Task.Run(s.Serve);
            return s;
        }

        public void Stop()
        {
            listener.Close();
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var req = ctx.Request;
                JObject body;
                try
                {
                    body = JObject.Parse(new StreamReader(req.InputStream).ReadToEnd());
                }
                catch (JsonException)
                {
                    body = new JObject();
                }
                string path = "/" + string.Join("/", req.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries));
                int status = 200;
                JObject reply;
                lock (this)
                {
                    reply = Answer(path, req, body, ref status);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static JObject Ok(JToken data)
        {
            return new JObject { ["code"] = 0, ["data"] = data };
        }

        static JObject Fail(int code, string msg)
        {
            return new JObject { ["code"] = code, ["msg"] = msg };
        }

        static string Issue(HashSet<string> tokens)
        {
            string t = Guid.NewGuid().ToString("N");
            tokens.Add(t);
            return t;
        }

        JObject Answer(string path, HttpListenerRequest req, JObject body, ref int status)
        {
            if (path == "/api/auth/login")
            {
                bool known = account != null && (string)body["username"] == account && (string)body["password"] == password;
                status = known ? 200 : 401;
                return known ? Ok(Issue(loginTokens)) : Fail(1, "wrong account or password");
            }
            if (path == "/api/login")
            {
                string data = (string)body["data"] ?? "";
                bool valid = (int?)body["channel"] == 0 ? loginTokens.Contains(data) : (int?)body["channel"] == 1 && SteamTicket(data);
                status = valid ? 200 : 401;
                return valid ? Ok(Issue(authTokens)) : Fail(1, "sign-in refused");
            }
            if (!authTokens.Contains(req.Headers["Authorization"] ?? ""))
            {
                status = 401;
                return Fail(1, "not signed in");
            }
            int actor = (int?)body["actorId"] ?? (int.TryParse(req.QueryString["actorId"], out int q) ? q : 0);
            switch (path)
            {
                case "/rank/list":
                    return Ok(new JArray(votes.OrderByDescending(v => v.Value).Select(v => new JObject { ["actorId"] = v.Key, ["votes"] = v.Value })));
                case "/gift/own/get":
                    return Ok(new JObject { ["tickets"] = tickets });
                case "/gift/record/get":
                    return Ok(new JObject { ["actorId"] = actor, ["contribution"] = Mine(actor) });
                case "/rank/vote":
                    int count = (int?)body["count"] ?? 0;
                    if (!votes.ContainsKey(actor))
                    {
                        return Fail(6, "no such actor");
                    }
                    if (!giftPrices.TryGetValue((int?)body["giftId"] ?? 0, out int price) || count < 1)
                    {
                        return Fail(9, "no such gift");
                    }
                    if (price * count > tickets)
                    {
                        return Fail(8, "not enough tickets");
                    }
                    tickets -= price * count;
                    votes[actor] += price * count;
                    contribution[actor] = Mine(actor) + price * count;
                    return Ok(new JObject { ["actorId"] = actor, ["vote"] = contribution[actor], ["votes"] = votes[actor], ["ticket"] = tickets });
            }
            status = 404;
            return Fail(404, "unknown path " + path);
        }

        int Mine(int actor)
        {
            return contribution.TryGetValue(actor, out int c) ? c : 0;
        }

        static bool SteamTicket(string data)
        {
            try
            {
                var t = JObject.Parse(data);
                string hex = (string)t["Ticket"] ?? "";
                return hex.Length > 0 && hex.Length % 2 == 0 && hex.All(Uri.IsHexDigit) && !string.IsNullOrEmpty((string)t["Identity"]);
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
