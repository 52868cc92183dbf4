// Stand-in of the game's servers: one HTTP server on 127.0.0.1 that answers the user, master,
// payment, order, test-pay, game, admin, resource, announce, tracking and battle-log addresses the
// client builds (GameService.cs), from the state seeded by seed.json. Start it from the command line
// (first argument: port, default 18080; second: seed path) or in-process:
//     var server = new GameServer(); int port = server.Start(0); ... server.Stop();
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        public const int DEFAULT_PORT = 18080;
        public const string GAME_PATH = "/euclid";
        private const long WEEK = 7L * 24 * 3600 * 1000;

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>The serializer of JsonSettings, for JToken.FromObject.</summary>
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettings);

        private readonly object _lock = new object();
        private HttpListener _listener;
        private Thread _thread;
        private Seed _seed;
        private readonly Random _random = new Random(7);
        private readonly Dictionary<long, TopupOrder> _orders = new Dictionary<long, TopupOrder>();
        private readonly Dictionary<long, CombatRecord> _combats = new Dictionary<long, CombatRecord>();
        private long _nextOrderId = 5001;
        private long _nextCombatId = 70001;
        private long _nextHeroId;

        /// <summary>The bound port (0 before Start).</summary>
        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:port": every client address (user, main, test, resource, announce servers) points here.</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>
        /// Only tests set this: called with the path and arguments of every request; a string it
        /// returns is the answer (status 200) instead of the stand-in's own, e.g. an error envelope.
        /// </summary>
        public Func<string, Dictionary<string, string>, string> Answer;

        /// <summary>Id of the last order made by /addorder (0 if none).</summary>
        public long LastOrderId { get; private set; }

        /// <summary>Folder of the CSV tables copied beside the program.</summary>
        public static string DefaultTablesDir { get { return Path.Combine(AppContext.BaseDirectory, "data"); } }

        /// <summary>Loads seed.json and the tables (data/*.csv) from the program's folder.</summary>
        public GameServer() : this(Path.Combine(AppContext.BaseDirectory, "seed.json"))
        {
        }

        public GameServer(string seedPath, string tablesDir = null)
        {
            LoadSeed(seedPath, tablesDir);
        }

        /// <summary>Replaces the whole state (accounts, actors, tables) with the seed at path and the tables in tablesDir (default data/ beside the program).</summary>
        public void LoadSeed(string path, string tablesDir = null)
        {
            lock (_lock)
            {
                _seed = Seed.Load(path, tablesDir ?? DefaultTablesDir);
                long now = Clock.Now;
                foreach (ActorState state in _seed.actors)
                {
                    PrepareActor(state, now);
                }
                _nextHeroId = _seed.actors.SelectMany(a => a.actor.heroes.Keys).DefaultIfEmpty(0).Max() + 1;
                foreach (ArenaActor opponent in _seed.arenaOpponents)
                {
                    opponent.heroes = opponent.actor.heroes.Values.ToList();
                }
                // Promotions whose end is left 0 in the seed run for a week from now.
                foreach (ShopPromotion promotion in _seed.promotions.Where(p => p.endTime == 0))
                {
                    promotion.endTime = now + WEEK;
                }
            }
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and returns the bound port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            _thread.Start();
            return port;
        }

        public void Stop()
        {
            if (_listener == null)
            {
                return;
            }
            _listener.Close();
            _listener = null;
            _thread.Join(2000);
            _thread = null;
        }

        /// <summary>
        /// Makes deviceId the device of the account that owns actorId (initData from that device then
        /// signs in as that actor), e.g. the seeded actor for the device a test or the Player runs on.
        /// </summary>
        public void BindDevice(string deviceId, int actorId)
        {
            lock (_lock)
            {
                foreach (Account account in _seed.accounts)
                {
                    if (account.actorId == actorId)
                    {
                        account.deviceId = deviceId;
                    }
                    else if (account.deviceId == deviceId)
                    {
                        account.deviceId = null;
                    }
                }
            }
        }

        /// <summary>
        /// What the payment provider would do once it has the money: marks the order paid and credits
        /// its goods to the actor. Only a test calls this; nothing the client sends reaches it.
        /// </summary>
        public bool MarkOrderPaid(long orderId)
        {
            lock (_lock)
            {
                TopupOrder order;
                if (!_orders.TryGetValue(orderId, out order) || order.orderStatus == 1)
                {
                    return false;
                }
                order.orderStatus = 1;
                order.transactionStatus = 1;
                order.transactionTime = Clock.Now;
                ActorState state = _seed.actors.FirstOrDefault(a => a.actor.id == order.playerId);
                if (state == null)
                {
                    return false;
                }
                Changes changes = new Changes(this, state);
                if (order.gameMoney > 0)
                {
                    changes.Grant(new Acquisition { targetType = 4, targetId = 21, amount = order.gameMoney });
                }
                ShopPromotion promotion = _seed.promotions.FirstOrDefault(p => p.id == order.optionId);
                if (promotion != null)
                {
                    changes.GrantCopies(promotion.awards.Values);
                }
                state.pendingChanges.Add(changes.Build());
                return true;
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DEFAULT_PORT;
            GameServer server = args.Length > 1 ? new GameServer(args[1]) : new GameServer();
            server.Start(port);
            Console.WriteLine("Game server stand-in listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }

        // ------------------------------------------------------------ HTTP

        private void Serve()
        {
            HttpListener listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e);
                    try
                    {
                        Reply(context, 500, "text/plain", e.Message);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            Dictionary<string, string> args = ReadArgs(request);
            string answer = Answer == null ? null : Answer(path, args);
            if (answer != null)
            {
                Reply(context, 200, "application/json", answer);
                return;
            }
            if ((path.StartsWith("/events/") || path.StartsWith("/promotions/")) && path.EndsWith(".png"))
            {
                // An event's or a promotion's picture: a blank 1x1 PNG.
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
                context.Response.ContentType = "image/png";
                context.Response.ContentLength64 = png.Length;
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.OutputStream.Close();
                return;
            }
            string contentType = "application/json";
            lock (_lock)
            {
                switch (path)
                {
                    case "/siteuser/user":
                        answer = Envelope(() => UserCommand(args));
                        break;
                    case "/asession/main":
                        answer = Envelope(() => MasterCommand(args));
                        break;
                    case "/payment/payment":
                        answer = Envelope(() => PaymentCommand(args));
                        break;
                    case "/addorder":
                        answer = Envelope(() => AddOrder(args));
                        break;
                    case "/paynotify/testMobile":
                        answer = Envelope(() => TestPayNotify(args));
                        break;
                    case GAME_PATH + "/session/jsoncontr":
                        answer = Envelope(() => GameCommand(args));
                        break;
                    case GAME_PATH + "/admin.jsp":
                        answer = Envelope(() => { throw new ServerException(ErrorCode.ADMIN_REFUSED, "admin commands are not available"); });
                        break;
                    case "/resourceLoad/load":
                        answer = Envelope(() => _seed.resourcePackages);
                        break;
                    case "/announce":
                        answer = JsonConvert.SerializeObject(_seed.announce, JsonSettings);
                        break;
                    case "/tracking":
                    case "/stringupload":
                        // Tracking and battle-log uploads are accepted and dropped.
                        answer = "ok";
                        contentType = "text/plain";
                        break;
                    default:
                        Reply(context, 404, "text/plain", "not found");
                        return;
                }
            }
            Reply(context, 200, contentType, answer);
        }

        private static Dictionary<string, string> ReadArgs(HttpListenerRequest request)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            ParseForm(request.Url.Query.TrimStart('?'), args);
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    ParseForm(reader.ReadToEnd(), args);
                }
            }
            return args;
        }

        private static void ParseForm(string text, Dictionary<string, string> args)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                args[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        /// <summary>{"ok":true,"message":...} or {"ok":false,"error":{errorCode, errorMessage}}.</summary>
        private static string Envelope(Func<object> command)
        {
            JObject envelope = new JObject();
            try
            {
                object message = command();
                envelope["ok"] = true;
                envelope["message"] = message == null ? JValue.CreateNull() : JToken.FromObject(message, Serializer);
            }
            catch (ServerException e)
            {
                envelope["ok"] = false;
                envelope["error"] = new JObject { ["errorCode"] = e.code, ["errorMessage"] = e.Message };
            }
            return envelope.ToString(Formatting.None);
        }

        private static string Arg(Dictionary<string, string> args, string name)
        {
            string value;
            if (!args.TryGetValue(name, out value) || value == null)
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "missing argument " + name);
            }
            return value;
        }

        private static long LongArg(Dictionary<string, string> args, string name)
        {
            long value;
            if (!long.TryParse(Arg(args, name).Trim('"'), out value))
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "bad argument " + name);
            }
            return value;
        }

        private static int IntArg(Dictionary<string, string> args, string name)
        {
            return (int)LongArg(args, name);
        }

        // ------------------------------------------------------------ user server

        private object UserCommand(Dictionary<string, string> args)
        {
            string cmd = Arg(args, "cmd");
            string username = Arg(args, "username");
            string password = Arg(args, "password");
            Account account = _seed.accounts.FirstOrDefault(a => a.username == username);
            switch (cmd)
            {
                case "register":
                    if (account != null)
                    {
                        throw new ServerException(ErrorCode.USER_EXISTS, "user name taken");
                    }
                    account = NewAccount(null);
                    account.username = username;
                    account.password = password;
                    break;
                case "login":
                    if (account == null || account.password != password)
                    {
                        throw new ServerException(ErrorCode.LOGIN_FAILED, "wrong user name or password");
                    }
                    break;
                case "guest":
                    string mac = Arg(args, "mac");
                    account = _seed.accounts.FirstOrDefault(a => a.guest && a.MatchesDevice(mac));
                    if (account == null)
                    {
                        account = NewAccount(mac);
                        account.guest = true;
                        account.username = username;
                        account.password = password;
                    }
                    break;
                default:
                    throw new ServerException(ErrorCode.BAD_REQUEST, "unknown cmd " + cmd);
            }
            account.sessionId = Guid.NewGuid().ToString("N");
            return new JObject
            {
                ["id"] = account.userId,
                ["username"] = account.username,
                ["email"] = string.Empty,
                ["sessionId"] = account.sessionId,
                ["guest"] = account.guest,
                ["userid"] = account.userId.ToString()
            };
        }

        /// <summary>A new user with a new actor made from the seed's newActor template (tutorial not done).</summary>
        private Account NewAccount(string deviceId)
        {
            long userId = _seed.accounts.Count == 0 ? 1001 : _seed.accounts.Max(a => a.userId) + 1;
            int actorId = _seed.actors.Count == 0 ? 10001 : _seed.actors.Max(a => a.actor.id) + 1;
            ActorState state = _seed.newActor.Copy();
            state.actor.id = actorId;
            state.actor.name = "Player" + actorId;
            state.actor.user = new GameUser { id = userId, userId = userId.ToString() };
            PrepareActor(state, Clock.Now);
            _seed.actors.Add(state);
            Account account = new Account { userId = userId, deviceId = deviceId, actorId = actorId };
            _seed.accounts.Add(account);
            return account;
        }

        /// <summary>Fills the ids and times a seeded or new actor leaves open.</summary>
        private void PrepareActor(ActorState state, long now)
        {
            Actor actor = state.actor;
            foreach (ActorHero hero in actor.heroes.Values)
            {
                hero.actorId = actor.id;
                UnlockSkills(hero);
            }
            actor.stamina.actorId = actor.id;
            actor.stamina.code = "STAMINA";
            if (actor.stamina.absoluteTime == 0)
            {
                actor.stamina.absoluteTime = now + _seed.catalog.staminaRecoverRate;
            }
            if (state.arena.endTime == 0)
            {
                state.arena.endTime = now + _seed.catalog.rules.arenaSeasonLength;
            }
            if (actor.duelChance == null)
            {
                actor.duelChance = new TimeValue { value = _seed.catalog.rules.maxDuelChance };
            }
            foreach (SortedDictionary<int, ActorTask> group in state.tasks.Values)
            {
                foreach (KeyValuePair<int, ActorTask> pair in group)
                {
                    pair.Value.taskId = pair.Key;
                    pair.Value.type = _seed.catalog.tasks[pair.Key].type;
                    if (pair.Value.acceptTime == 0)
                    {
                        // Daily tasks' window ends at midnight, where the client counts down to.
                        pair.Value.acceptTime = pair.Value.type == 1 ? Clock.NextMidnight(now) - pair.Value.endTime : now;
                    }
                }
            }
            foreach (ActorMail mail in state.mails)
            {
                mail.id = mail.mail.id;
                if (mail.mail.sendTime == 0)
                {
                    mail.mail.sendTime = now;
                }
            }
        }

        // ------------------------------------------------------------ master server

        private object MasterCommand(Dictionary<string, string> args)
        {
            string cmd = Arg(args, "cmd");
            if (cmd != "initData")
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "unknown cmd " + cmd);
            }
            string uname = Arg(args, "uname");
            // The device password is the lower-case hex MD5 of the device name from its sixth character.
            string pwd = uname.Length > 5 ? Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(uname.Substring(5)))).ToLowerInvariant() : null;
            if (pwd == null || Arg(args, "pwd") != pwd)
            {
                throw new ServerException(ErrorCode.ACCOUNT_NOT_FOUND, "unknown device or wrong password");
            }
            string uid;
            args.TryGetValue("uid", out uid);
            Account account = null;
            if (!string.IsNullOrEmpty(uid))
            {
                account = _seed.accounts.FirstOrDefault(a => a.userId.ToString() == uid);
            }
            if (account == null)
            {
                account = _seed.accounts.FirstOrDefault(a => a.MatchesDevice(uname));
            }
            bool newPlayer = account == null;
            if (newPlayer)
            {
                account = NewAccount(uname);
                account.guest = true;
            }
            account.sessionId = Guid.NewGuid().ToString("N");
            ActorState state = _seed.actors.First(a => a.actor.id == account.actorId);
            return new JObject
            {
                ["players"] = new JArray(new JObject
                {
                    ["id"] = account.actorId,
                    ["name"] = state.actor.name,
                    ["server"] = new JObject
                    {
                        ["id"] = _seed.server.id,
                        ["name"] = _seed.server.name,
                        ["url"] = BaseUrl + GAME_PATH
                    }
                }),
                ["lastPlayerId"] = account.actorId,
                ["newPlayer"] = newPlayer,
                ["gameUser"] = new JObject
                {
                    ["sessionId"] = account.sessionId,
                    ["userId"] = account.userId.ToString(),
                    ["guest"] = account.guest,
                    ["lastLoginIp"] = "127.0.0.1"
                }
            };
        }

        // ------------------------------------------------------------ payment server

        private object PaymentCommand(Dictionary<string, string> args)
        {
            string cmd = Arg(args, "cmd");
            if (cmd != "topupOptionsEx")
            {
                throw new ServerException(ErrorCode.BAD_REQUEST, "unknown cmd " + cmd);
            }
            Arg(args, "gateway");
            return new JObject
            {
                ["status"] = 0,
                ["note"] = string.Empty,
                ["options"] = JToken.FromObject(_seed.topupOptions, Serializer)
            };
        }

        private object AddOrder(Dictionary<string, string> args)
        {
            long userId = LongArg(args, "userId");
            long playerId = LongArg(args, "playerId");
            int optionId = IntArg(args, "serviceId");
            Account account = _seed.accounts.FirstOrDefault(a => a.userId == userId && a.actorId == playerId);
            if (account == null || account.sessionId != Arg(args, "msid"))
            {
                throw new ServerException(ErrorCode.SESSION_TIMEOUT, "unknown user or session");
            }
            TopupOption option = _seed.topupOptions.Values.SelectMany(list => list).FirstOrDefault(o => o.id == optionId);
            if (option == null)
            {
                throw new ServerException(ErrorCode.NOT_FOUND, "unknown top-up option " + optionId);
            }
            TopupOrder order = new TopupOrder
            {
                id = _nextOrderId++,
                userId = userId,
                gameId = IntArg(args, "gameId"),
                serverId = IntArg(args, "serverId"),
                playerId = playerId,
                amount = option.amount,
                currency = option.currency,
                gameMoney = _seed.catalog.iapAmounts.ContainsKey(option.gameOptionId) ? _seed.catalog.iapAmounts[option.gameOptionId] : option.money,
                optionId = option.gameOptionId,
                orderTime = Clock.Now,
                orderStatus = 0,
                paymentGateway = option.paymentGateway,
                paymentMethod = option.paymentMethod
            };
            _orders[order.id] = order;
            LastOrderId = order.id;
            return order;
        }

        /// <summary>The client's test "the store has paid" call: no money came in, so it is refused.</summary>
        private object TestPayNotify(Dictionary<string, string> args)
        {
            long orderId = LongArg(args, "orderId");
            TopupOrder order;
            if (!_orders.TryGetValue(orderId, out order))
            {
                throw new ServerException(ErrorCode.ORDER_NOT_FOUND, "unknown order " + orderId);
            }
            if (order.orderStatus != 1)
            {
                throw new ServerException(ErrorCode.ORDER_UNPAID, "order " + orderId + " is not paid");
            }
            return "paid";
        }
    }
}
