// Stand-in for the game's server (not rebuilt): a plain in-process server on 127.0.0.1 that answers every uri the
// client's request classes name, from an in-memory state, so that the project's code runs. It decrypts each request
// and encrypts each answer the way the client does (the shared key, the request's salt).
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
using TorroVel;

namespace Stubs.Server {
    /// <summary>A refusal: answered with status 500 and {message, description}.</summary>
    public class Refusal : Exception {
        public readonly string Description;
        public Refusal(string message, string description = "") : base(message) { Description = description; }
    }

    public partial class GameServer : IDisposable {
        readonly HttpListener _listener = new HttpListener();
        readonly byte[] _sharedKey;
        readonly object _lock = new object();
        readonly Dictionary<string, Func<JObject, object>> _api = new Dictionary<string, Func<JObject, object>>();
        readonly Dictionary<string, Action<HttpListenerContext>> _pages = new Dictionary<string, Action<HttpListenerContext>>();

        // the in-memory state
        long _nextUserId = 1000;
        readonly Dictionary<long, JObject> _users = new Dictionary<long, JObject>();
        readonly Dictionary<string, long> _devices = new Dictionary<string, long>();
        readonly Dictionary<long, DateTime> _lastSeen = new Dictionary<long, DateTime>();
        readonly Dictionary<string, string> _userStates = new Dictionary<string, string>();
        readonly Dictionary<string, long> _accountTokens = new Dictionary<string, long>();
        readonly HashSet<Tuple<long, long>> _invites = new HashSet<Tuple<long, long>>();
        readonly HashSet<Tuple<long, long>> _friends = new HashSet<Tuple<long, long>>();
        readonly Dictionary<string, byte[]> _images = new Dictionary<string, byte[]>();
        readonly Dictionary<string, long> _imageOwners = new Dictionary<string, long>();
        readonly Dictionary<long, JObject> _dataDumps = new Dictionary<long, JObject>();
        readonly Dictionary<long, string> _removals = new Dictionary<long, string>();
        readonly Dictionary<string, long> _wallets = new Dictionary<string, long>();
        readonly Dictionary<long, List<string>> _purchases = new Dictionary<long, List<string>>();

        /// <summary>Every GUI event line and custom event name received, in order.</summary>
        public readonly List<string> Events = new List<string>();
        /// <summary>Every uri answered, in order.</summary>
        public readonly List<string> Requests = new List<string>();

        public string BaseUrl { get; private set; }
        public string ApiUrl { get { return BaseUrl + "api/"; } }

        /// <summary>Starts listening on the loopback port (0: a free one); the client's key is the 32-byte shared key in hex.</summary>
        public GameServer(string sharedKeyHex, int port = 0) {
            _sharedKey = Encryption.StringToByteArray(sharedKeyHex);
            if (port == 0) {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            Routes();
            HelpCenterRoutes();
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "stand-in server" }.Start();
        }

        public void Dispose() {
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        /// <summary>Serves a plain page (GET or POST) under the given path below BaseUrl.</summary>
        public void AddPage(string path, Action<HttpListenerContext> page) { _pages[path] = page; }

        void Listen() {
            while (_listener.IsListening) {
                HttpListenerContext context;
                try { context = _listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context) {
            try {
                var path = context.Request.Url.AbsolutePath.TrimStart('/');
                if (path.StartsWith("api/")) HandleApi(context, path.Substring(4));
                else {
                    var prefix = _pages.Keys.Where(p => path.StartsWith(p)).OrderByDescending(p => p.Length).FirstOrDefault();
                    if (prefix == null) context.Response.StatusCode = 404;
                    else _pages[prefix](context);
                }
            } catch (Exception e) {
                // a request cut off, or one that came after Dispose
                try {
                    Console.Error.WriteLine("stand-in server: " + e.Message);
                    context.Response.StatusCode = 500;
                } catch (Exception) { }
            }
            try { context.Response.Close(); } catch (Exception) { }
        }

        void HandleApi(HttpListenerContext context, string uri) {
            var salt = Encryption.StringToByteArray(context.Request.Headers["payload-session"] ?? "");
            byte[] body;
            using (var ms = new MemoryStream()) { context.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            var request = JObject.Parse(Encoding.UTF8.GetString(Encryption.Decrypt(body, _sharedKey, salt)));
            object answer;
            int status = 200;
            Func<JObject, object> handler;
            lock (_lock) {
                Requests.Add(uri);
                if (request.Value<long?>("userId") is long id && id != 0) _lastSeen[id] = DateTime.UtcNow;
                try {
                    if (!_api.TryGetValue(uri, out handler)) throw new Refusal("entity not found", "unknown uri " + uri);
                    answer = handler(request) ?? new JObject();
                } catch (Refusal r) {
                    status = 500;
                    answer = new JObject { ["message"] = r.Message, ["description"] = r.Description };
                } catch (Exception e) {
                    status = 500;
                    answer = new JObject { ["message"] = ServerError.INTERNAL_ERROR, ["description"] = e.Message };
                }
            }
            var json = answer is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(answer);
            var encrypted = Encryption.Encrypt(Encoding.UTF8.GetBytes(json), _sharedKey, salt);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(encrypted, 0, encrypted.Length);
        }

        // ---- helpers -----------------------------------------------------------------------------
        static string NewSecret() { return Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(); }
        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        JObject Caller(JObject request) {
            JObject user;
            var id = request.Value<long?>("userId") ?? 0;
            if (!_users.TryGetValue(id, out user) || user.Value<string>("session") != request.Value<string>("session") || string.IsNullOrEmpty(request.Value<string>("session")))
                throw new Refusal(ServerError.WRONG_USER, "not logged in");
            return user;
        }
        JObject NewUser(JObject fields) {
            var id = _nextUserId++;
            var user = new JObject {
                ["userId"] = id, ["username"] = "player" + id, ["password"] = NewSecret(), ["status"] = "",
                ["payer"] = false, ["applications"] = new JArray(0)
            };
            if (fields != null) foreach (var p in fields.Properties()) if (p.Value.Type != JTokenType.Null && p.Name != "userId" && p.Name != "session") user[p.Name] = p.Value;
            _users[id] = user;
            return user;
        }
        static JObject Public(JObject user) {
            var copy = new JObject();
            foreach (var name in new[] { "userId", "username", "facebookId", "useFacebookImage", "publicClientReadState", "applicationAvatarUrl" })
                if (user[name] != null) copy[name] = user[name];
            return copy;
        }
        JObject Login(JObject user) {
            user["session"] = NewSecret();
            _lastSeen[user.Value<long>("userId")] = DateTime.UtcNow;
            return user;
        }
        JObject Find(long id) {
            JObject user;
            if (!_users.TryGetValue(id, out user)) throw new Refusal(ServerError.USER_NOT_FOUND);
            return user;
        }
        static Tuple<long, long> Pair(long a, long b) { return Tuple.Create(Math.Min(a, b), Math.Max(a, b)); }

        JObject Privacy(long id) {
            var answer = new JObject();
            JObject dump;
            if (_dataDumps.TryGetValue(id, out dump)) {
                // a dump asked for is made by the next status read
                answer["dataRequestStatus"] = (JObject)dump.DeepClone();
                if (dump.Value<string>("state") == "PENDING") { dump["state"] = "READY"; dump["password"] = NewSecret(); }
            }
            string removal;
            if (_removals.TryGetValue(id, out removal)) answer["dataRemovalStatus"] = new JObject { ["userId"] = id, ["state"] = removal };
            return answer;
        }

        /// <summary>The store's check of a purchase receipt. This stand-in has no store: every receipt is refused.</summary>
        protected virtual bool VerifyReceipt(string receipt, string receiptTransactionId) { return false; }

        // ---- the uris ----------------------------------------------------------------------------
        void Routes() {
            // user
            _api["user/autoRegister"] = r => {
                var deviceId = r["user"]?.Value<string>("deviceId");
                var user = NewUser(new JObject { ["deviceId"] = deviceId, ["acceptedTerms"] = r.Value<bool>("acceptedTerms") });
                if (!string.IsNullOrEmpty(deviceId)) _devices[deviceId] = user.Value<long>("userId");
                return user;
            };
            _api["user/device"] = r => {
                long id;
                var deviceId = r["user"]?.Value<string>("deviceId") ?? "";
                if (!_devices.TryGetValue(deviceId, out id)) throw new Refusal(ServerError.UNKOWN_USERNAME, "unknown device");
                return _users[id];
            };
            _api["user/login"] = r => {
                var given = (JObject)r["user"] ?? new JObject();
                var user = _users.Values.FirstOrDefault(u => u.Value<long>("userId") == (given.Value<long?>("userId") ?? 0))
                           ?? _users.Values.FirstOrDefault(u => u.Value<string>("username") == given.Value<string>("username"));
                if (user == null) throw new Refusal(ServerError.UNKOWN_USERNAME);
                if (user.Value<string>("password") != given.Value<string>("password")) throw new Refusal(ServerError.WRONG_PASSWORD);
                return Login(user);
            };
            _api["user/loginFacebookUser"] = r => {
                var given = (JObject)r["user"] ?? new JObject();
                var facebookId = given.Value<string>("facebookId");
                if (string.IsNullOrEmpty(facebookId) || string.IsNullOrEmpty(given.Value<string>("facebookAccessToken"))) throw new Refusal(ServerError.WRONG_PASSWORD, "no facebook token");
                var user = _users.Values.FirstOrDefault(u => u.Value<string>("facebookId") == facebookId)
                           ?? NewUser(new JObject { ["facebookId"] = facebookId, ["facebookName"] = given["facebookName"] });
                return Login(user);
            };
            _api["user/register"] = r => {
                var given = (JObject)r["user"] ?? new JObject();
                var username = given.Value<string>("username");
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(given.Value<string>("password"))) throw new Refusal(ServerError.WRONG_PASSWORD, "username and password needed");
                if (_users.Values.Any(u => u.Value<string>("username") == username)) throw new Refusal(ServerError.USER_ALREADY_EXIST);
                var email = given.Value<string>("email");
                if (!string.IsNullOrEmpty(email) && _users.Values.Any(u => u.Value<string>("email") == email)) throw new Refusal(ServerError.EMAIL_ALREADY_REGISTERED);
                var user = NewUser(new JObject { ["username"] = username, ["password"] = given["password"], ["email"] = email, ["acceptedTerms"] = r.Value<bool>("acceptedTerms") });
                return Login(user);
            };
            _api["user/resetPassword"] = r => {
                var given = (JObject)r["user"] ?? new JObject();
                var user = _users.Values.FirstOrDefault(u => u.Value<string>("username") == given.Value<string>("username") || (given.Value<string>("email") != null && u.Value<string>("email") == given.Value<string>("email")));
                if (user == null) throw new Refusal(ServerError.UNKOWN_USERNAME);
                if (string.IsNullOrEmpty(user.Value<string>("email"))) throw new Refusal(ServerError.USER_HAS_NO_EMAIL);
                return Public(user);
            };
            _api["user/updateUser"] = r => {
                var user = Caller(r);
                var given = (JObject)r["user"] ?? new JObject();
                foreach (var name in new[] { "email", "locale", "sex", "publicClientReadState", "useFacebookImage" })
                    if (given[name] != null && given[name].Type != JTokenType.Null) user[name] = given[name];
                return user;
            };
            _api["user/updateUsername"] = r => {
                var user = Caller(r);
                var username = r["user"]?.Value<string>("username");
                if (string.IsNullOrEmpty(username)) throw new Refusal(ServerError.INTERNAL_ERROR, "no username");
                if (_users.Values.Any(u => u != user && u.Value<string>("username") == username)) throw new Refusal(ServerError.USER_ALREADY_EXIST);
                user["username"] = username;
                return user;
            };
            _api["user/registerPushId"] = r => {
                var user = Caller(r);
                user["deviceToken"] = r["user"]?["deviceToken"];
                user["firebaseToken"] = r["user"]?["firebaseToken"];
                return user;
            };
            _api["user/readUsers"] = r => new JObject { ["user"] = new JArray(r["userIds"].Select(id => Public(Find(long.Parse((string)id))))) };
            _api["user/readOtherUser"] = r => Public(Find(long.Parse((string)r["userIds"].First())));
            _api["user/readUsersByFacebookIds"] = r => {
                var ids = r["facebookIds"].Select(t => (string)t).ToList();
                return new JObject { ["user"] = new JArray(_users.Values.Where(u => ids.Contains(u.Value<string>("facebookId"))).Select(Public)) };
            };
            _api["user/imageUpload"] = r => {
                var id = "user" + Caller(r).Value<long>("userId") + "-" + NewSecret();
                _imageOwners[id] = r.Value<long>("userId");
                return new JObject { ["uploadId"] = id, ["url"] = BaseUrl + "upload/" + id, ["postParameters"] = new JArray(new JObject { ["key"] = "uploadId", ["value"] = id }) };
            };
            _api["user/imageUploadComplete"] = r => {
                var user = Caller(r);
                var id = _imageOwners.Where(p => p.Value == user.Value<long>("userId") && p.Key.StartsWith("user") && _images.ContainsKey(p.Key)).Select(p => p.Key).LastOrDefault();
                if (id == null) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "nothing uploaded");
                user["applicationAvatarUrl"] = BaseUrl + "images/" + id;
                return new JObject();
            };
            _api["user/updateOnlinePresence"] = r => {
                var user = Caller(r);
                user["activityId"] = r["applicationActivityStatus"]?["activityId"];
                return new JObject { ["userStateData"] = null };
            };
            _api["user/generateAccountToken"] = r => {
                var token = NewSecret();
                _accountTokens[token] = Caller(r).Value<long>("userId");
                return new JObject { ["token"] = token, ["expiration"] = Now() + 24 * 3600 * 1000L };
            };
            _api["user/readUserWithAccountToken"] = r => {
                long id;
                if (!_accountTokens.TryGetValue(r.Value<string>("token") ?? "", out id)) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "unknown token");
                _accountTokens.Remove(r.Value<string>("token"));
                return _users[id];
            };

            // user state
            _api["userstate/readUserState2"] = r => {
                string data;
                _userStates.TryGetValue(Caller(r).Value<long>("userId") + "/" + r.Value<string>("userStateType"), out data);
                return new JObject { ["userStateData"] = data };
            };
            _api["userstate/writeUserState2"] = r => {
                _userStates[Caller(r).Value<long>("userId") + "/" + r.Value<string>("userStateType")] = r.Value<string>("userStateData");
                return new JObject { ["userStateData"] = r.Value<string>("userStateData") };
            };

            // game
            _api["game/common/settings"] = r => {
                var user = Caller(r);
                return new JObject {
                    ["properties"] = new JArray(
                        new JObject { ["key"] = "HasAcceptedTerms", ["value"] = user.Value<bool?>("acceptedTerms") == true ? "true" : "false" },
                        new JObject { ["key"] = "serverTime", ["value"] = Now().ToString() }),
                    ["timestamp"] = Now(), ["mainRefreshTime"] = 60.0, ["chatRefreshTime"] = 10.0,
                    ["adConfig"] = r.Value<string>("adConfigId"), ["bannerCampaigns"] = new JArray()
                };
            };
            _api["game/common/events"] = r => {
                Caller(r);
                foreach (var line in r["events"] ?? new JArray()) Events.Add((string)line);
                return new JObject();
            };
            _api["game/common/registerCustomEvent"] = r => {
                Caller(r);
                var tracks = (r["tracks"] as JArray ?? new JArray()).Select(t => t.Value<string>("key") + "=" + t.Value<string>("value"));
                Events.Add(r.Value<string>("eventName") + "," + string.Join(",", tracks));
                return new JObject();
            };
            _api["myGame/testMethod"] = r => new JObject { ["levelId"] = Caller(r).Value<int?>("levelId") ?? 1 };

            // share the love
            _api["sharethelove/createLink"] = r => new JObject { ["link"] = BaseUrl + "invite/" + Caller(r).Value<long>("userId") };
            _api["sharethelove/installCount"] = r => {
                var id = Caller(r).Value<long>("userId");
                return new JObject { ["installCount"] = _users.Values.Count(u => u.Value<long?>("invitedBy") == id) };
            };

            // friends
            _api["friends/inviteFriend"] = r => {
                var id = Caller(r).Value<long>("userId");
                var other = r.Value<long>("friendUserId");
                Find(other);
                if (other == id) throw new Refusal(ServerError.WRONG_USER, "cannot befriend oneself");
                if (!_friends.Contains(Pair(id, other))) _invites.Add(Tuple.Create(id, other));
                return new JObject();
            };
            _api["friends/acceptInvite"] = r => {
                var id = Caller(r).Value<long>("userId");
                var other = r.Value<long>("friendUserId");
                if (!_invites.Remove(Tuple.Create(other, id))) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "no invitation");
                _friends.Add(Pair(id, other));
                return new JObject();
            };
            _api["friends/declineInvite"] = r => {
                var id = Caller(r).Value<long>("userId");
                if (!_invites.Remove(Tuple.Create(r.Value<long>("friendUserId"), id))) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "no invitation");
                return new JObject();
            };
            _api["friends/terminateFriendship"] = r => {
                var id = Caller(r).Value<long>("userId");
                if (!_friends.Remove(Pair(id, r.Value<long>("friendUserId")))) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "not friends");
                return new JObject();
            };
            _api["friends/listFriends"] = r => {
                var id = Caller(r).Value<long>("userId");
                var friends = _friends.Where(p => p.Item1 == id || p.Item2 == id).Select(p => p.Item1 == id ? p.Item2 : p.Item1).OrderBy(x => x).ToList();
                var received = _invites.Where(p => p.Item2 == id).Select(p => p.Item1).OrderBy(x => x).ToList();
                var sent = _invites.Where(p => p.Item1 == id).Select(p => p.Item2).OrderBy(x => x).ToList();
                var key = string.Join(",", friends) + "|" + string.Join(",", received) + "|" + string.Join(",", sent);
                if (r.Value<string>("cacheKey") == key) return new JObject { ["status"] = "CACHE_OK" };
                return new JObject {
                    ["users"] = new JArray(friends.Select(f => Public(_users[f]))),
                    ["pendingFriendshipRequestsReceived"] = new JArray(received.Select(f => Public(_users[f]))),
                    ["pendingFriendshipRequestsSent"] = new JArray(sent.Select(f => Public(_users[f]))),
                    ["cacheKey"] = key, ["cacheTimestamp"] = Now().ToString(), ["status"] = "OK"
                };
            };
            _api["friends/checkOnlineStatus"] = r => {
                Caller(r);
                return new JObject {
                    ["onlineStatuses"] = new JArray(r["friendsToCheck"].Select(t => {
                        var id = (long)t;
                        DateTime seen;
                        var known = _lastSeen.TryGetValue(id, out seen);
                        var ago = known ? (long)(DateTime.UtcNow - seen).TotalSeconds : -1;
                        return new JObject {
                            ["userId"] = id, ["online"] = known && ago < 300,
                            ["applicationActivityId"] = _users.ContainsKey(id) ? _users[id].Value<int?>("activityId") ?? 0 : 0,
                            ["timeSinceLastSeen"] = ago
                        };
                    }))
                };
            };

            // images
            _api["image/beginUpload"] = r => {
                var id = NewSecret();
                _imageOwners[id] = Caller(r).Value<long>("userId");
                return new JObject { ["url"] = BaseUrl + "upload/" + id, ["imageId"] = id, ["postParameters"] = new JArray(new JObject { ["key"] = "imageId", ["value"] = id }) };
            };
            _api["image/completeUpload"] = r => {
                Caller(r);
                var id = r["imageUpload"]?.Value<string>("imageId") ?? "";
                if (!_images.ContainsKey(id)) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "nothing uploaded");
                return new JObject { ["imageId"] = id, ["url"] = BaseUrl + "images/" + id };
            };
            _api["image/listUploadedImages"] = r => {
                var id = Caller(r).Value<long>("userId");
                return new JObject { ["imageLocation"] = new JArray(_imageOwners.Where(p => p.Value == id && _images.ContainsKey(p.Key) && !p.Key.StartsWith("user")).Select(p => new JObject { ["imageId"] = p.Key, ["url"] = BaseUrl + "images/" + p.Key })) };
            };
            AddPage("upload/", Upload);
            AddPage("images/", ServeImage);

            // privacy
            _api["privacy/requestDataDump"] = r => {
                var id = Caller(r).Value<long>("userId");
                var email = r.Value<string>("email") ?? "";
                if (!email.Contains("@")) throw new Refusal(ServerError.INVALID_EMAIL_FORMAT);
                _dataDumps[id] = new JObject { ["userId"] = id, ["email"] = email, ["state"] = "PENDING" };
                return new JObject { ["dataRequestStatus"] = _dataDumps[id].DeepClone() };
            };
            _api["privacy/requestDataRemoval"] = r => {
                var id = Caller(r).Value<long>("userId");
                _removals[id] = "PENDING";
                return Privacy(id);
            };
            _api["privacy/cancelDataRemoval"] = r => {
                var id = Caller(r).Value<long>("userId");
                _removals[id] = "NONE";
                return Privacy(id);
            };
            _api["privacy/getPrivacyRequestStatus"] = r => Privacy(Caller(r).Value<long>("userId"));
            _api["privacy/acceptTermsOfService"] = r => {
                Caller(r)["acceptedTerms"] = true;
                return new JObject();
            };

            // commerce
            _api["commerce/details"] = r => {
                Caller(r);
                return new JObject {
                    ["products"] = new JArray(
                        new JObject { ["productId"] = 1, ["applicationId"] = 0, ["type"] = 1, ["name"] = "coins_small", ["foreignId"] = "com.example.coins_small",
                            ["prices"] = new JArray(new JObject { ["currency"] = 3, ["amount"] = 99 }), ["sellPrices"] = new JArray(),
                            ["walletAmount"] = new JObject { ["currency"] = 1, ["amount"] = 100 }, ["config"] = "" },
                        new JObject { ["productId"] = 2, ["applicationId"] = 0, ["type"] = 1, ["name"] = "coins_large", ["foreignId"] = "com.example.coins_large",
                            ["prices"] = new JArray(new JObject { ["currency"] = 3, ["amount"] = 499 }), ["sellPrices"] = new JArray(),
                            ["walletAmount"] = new JObject { ["currency"] = 1, ["amount"] = 600 }, ["config"] = "" }),
                    ["awards"] = new JArray(),
                    ["offers"] = new JArray(new JObject { ["campaignKey"] = "welcome_v1", ["productNames"] = new JArray("coins_large"), ["availableItems"] = 1, ["offerEnds"] = -1, ["limitedSupply"] = 0 })
                };
            };
            _api["commerce/getBalance"] = r => {
                var id = Caller(r).Value<long>("userId");
                var key = id + "/" + r.Value<string>("currency");
                if (!_wallets.ContainsKey(key)) _wallets[key] = r.Value<long>("localAmount");
                return new JObject { ["userId"] = id, ["applicationId"] = 0, ["currency"] = int.Parse(r.Value<string>("currency")), ["amount"] = _wallets[key], ["autoRefillTimestamp"] = 0 };
            };
            _api["commerce/purchase"] = r => {
                var user = Caller(r);
                if (!VerifyReceipt(r.Value<string>("receipt"), r.Value<string>("receiptTransactionId"))) throw new Refusal(ServerError.INVALID_RECEIPT);
                var product = (JObject)r["product"];
                var wallet = product?["walletAmount"];
                if (wallet != null && wallet.Type == JTokenType.Object) {
                    var key = user.Value<long>("userId") + "/" + wallet.Value<int>("currency");
                    _wallets[key] = (_wallets.ContainsKey(key) ? _wallets[key] : 0) + wallet.Value<long>("amount");
                }
                List<string> list;
                if (!_purchases.TryGetValue(user.Value<long>("userId"), out list)) _purchases[user.Value<long>("userId")] = list = new List<string>();
                list.Add(product?.Value<string>("name"));
                user["payer"] = true;
                return Public(user);
            };
            _api["commerce/exchangeRate"] = r => {
                Caller(r);
                var rates = new Dictionary<string, float> { ["USD"] = 1f, ["EUR"] = 0.92f, ["GBP"] = 0.79f, ["SEK"] = 10.5f };
                float rate;
                if (!rates.TryGetValue(r.Value<string>("purchaseCurrency") ?? "", out rate)) throw new Refusal(ServerError.ENTITY_NOT_FOUND, "unknown currency");
                return new JObject { ["rate"] = rate };
            };
            _api["commerce/syncWallets"] = r => {
                var id = Caller(r).Value<long>("userId");
                var source = r.Value<long>("SyncSourceUserId");
                Find(source);
                long total = 0;
                foreach (var key in _wallets.Keys.Where(k => k.StartsWith(source + "/")).ToList()) {
                    var mine = id + key.Substring(key.IndexOf('/'));
                    _wallets[mine] = (_wallets.ContainsKey(mine) ? _wallets[mine] : 0) + _wallets[key];
                    _wallets[key] = 0;
                    total += _wallets[mine];
                }
                return new JObject { ["userId"] = id, ["applicationId"] = 0, ["currency"] = 1, ["amount"] = total, ["autoRefillTimestamp"] = 0 };
            };
            _api["commerce/purchaseHistory"] = r => {
                List<string> list;
                _purchases.TryGetValue(Caller(r).Value<long>("userId"), out list);
                list = list ?? new List<string>();
                return new JObject {
                    ["organicUser"] = list.Count == 0,
                    ["historicUserPurchases"] = new JArray(list.GroupBy(n => n).Select(g => new JObject { ["productName"] = g.Key, ["noOfProductPurchases"] = g.Count() }))
                };
            };
        }

        /// <summary>The multipart POST of an image: the part named "file" is kept under the upload's id.</summary>
        void Upload(HttpListenerContext context) {
            var id = context.Request.Url.AbsolutePath.Substring("/upload/".Length);
            if (context.Request.HttpMethod != "POST" || !_imageOwners.ContainsKey(id)) { context.Response.StatusCode = 404; return; }
            byte[] file;
            using (var ms = new MemoryStream()) { context.Request.InputStream.CopyTo(ms); file = FilePart(ms.ToArray(), context.Request.ContentType ?? ""); }
            if (file == null) { context.Response.StatusCode = 400; return; }
            lock (_lock) _images[id] = file;
            context.Response.StatusCode = 204;
        }

        /// <summary>The bytes of the multipart part named "file", or null.</summary>
        static byte[] FilePart(byte[] body, string contentType) {
            var at = contentType.IndexOf("boundary=", StringComparison.Ordinal);
            if (at < 0) return null;
            var boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(at + 9).Trim('"'));
            var text = Encoding.Latin1.GetString(body);
            var marker = Encoding.Latin1.GetString(boundary);
            foreach (var part in text.Split(marker)) {
                var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                var headers = part.Substring(0, split);
                if (!headers.Contains("name=file") && !headers.Contains("name=\"file\"")) continue;
                var data = part.Substring(split + 4);
                if (data.EndsWith("\r\n")) data = data.Substring(0, data.Length - 2);
                return Encoding.Latin1.GetBytes(data);
            }
            return null;
        }

        /// <summary>GET of an image with its ETag: 304 when If-None-Match matches, 404 when unknown.</summary>
        void ServeImage(HttpListenerContext context) {
            var id = context.Request.Url.AbsolutePath.Substring("/images/".Length);
            byte[] image;
            lock (_lock) _images.TryGetValue(id, out image);
            if (image == null) { context.Response.StatusCode = 404; return; }
            var etag = "\"" + Convert.ToHexString(SHA1.HashData(image)).ToLowerInvariant() + "\"";
            context.Response.AddHeader("ETag", etag);
            if (context.Request.Headers["If-None-Match"] == etag) { context.Response.StatusCode = 304; return; }
            context.Response.ContentType = "image/jpeg";
            context.Response.OutputStream.Write(image, 0, image.Length);
        }
    }
}
