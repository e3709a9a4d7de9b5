// Stand-in for the game's server: sign-in over HTTP and the game server over TCP, everything kept
// in memory. This part starts and stops it and answers HTTP (sign-in and avatars).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using PVPProtobuf;
using PVPProtobuf_Token;

namespace PVPServer
{
    public partial class GameServer
    {
        private const int LoginGuest = 2;
        private const int LoginFacebook = 3;
        /// <summary>The Facebook stand-in's access tokens are this prefix and the user id.</summary>
        private const string FacebookTokenPrefix = "fbuser:";
        private const int ErrorBadCredentials = 1;
        private const int ErrorNotFound = 2;

        /// <summary>A 1x1 PNG, every Facebook player's avatar.</summary>
        private static readonly byte[] AvatarPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        private readonly int httpPort;
        private readonly int tcpPort;
        private readonly string countryCode;
        private HttpListener http;
        private TcpListener tcp;

        /// <summary>Guards all the state below; HTTP and TCP handlers run under it.</summary>
        internal readonly object gate = new object();
        private readonly Dictionary<ulong, PlayerRecord> players = new Dictionary<ulong, PlayerRecord>();
        private readonly Dictionary<string, PlayerRecord> facebookPlayers = new Dictionary<string, PlayerRecord>();
        private readonly List<Session> sessions = new List<Session>();
        private ulong lastPlayerId;

        /// <summary>
        /// What the Google Play billing check answers: false (unpaid) unless a test sets it.
        /// </summary>
        public bool BillingValid { get; set; }

        public GameServer(int httpPort = 8700, int tcpPort = 8701, string countryCode = "us")
        {
            this.httpPort = httpPort;
            this.tcpPort = tcpPort;
            this.countryCode = countryCode;
        }

        public void Start()
        {
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            tcp.Start();
            StartThread(ServeHttp);
            StartThread(AcceptTcp);
        }

        /// <summary>
        /// Frees both ports and drops every connection; the players are forgotten with the object.
        /// </summary>
        public void Stop()
        {
            // A server that was never started has nothing to free.
            http?.Close();
            tcp?.Stop();
            lock (gate)
            {
                foreach (Session session in sessions)
                {
                    session.Close();
                }
            }
        }

        private static void StartThread(ThreadStart run)
        {
            Thread thread = new Thread(run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        /// <summary>
        /// Sign-in replies are a 4-byte error code (host byte order, as the client reads it) and,
        /// when it is 0, the protobuf reply.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            // The game server is on the address the sign-in came in on.
            string host = context.Request.LocalEndPoint.Address.ToString();
            byte[] reply;
            lock (gate)
            {
                if (path == "/User/LoginOrRegister")
                {
                    reply = LoginOrRegister(Serializer.Deserialize<User_LoginOrRegister_Request>(context.Request.InputStream), host);
                }
                else if (path == "/User/AutoLogin")
                {
                    reply = AutoLogin(Serializer.Deserialize<User_AutoLogin_Request>(context.Request.InputStream), host);
                }
                else if (path.StartsWith("/avatar/") && path.EndsWith(".png") && facebookPlayers.ContainsKey(path.Substring(8, path.Length - 12)))
                {
                    context.Response.ContentType = "image/png";
                    reply = AvatarPng;
                }
                else
                {
                    context.Response.StatusCode = 404;
                    reply = new byte[0];
                }
            }
            try
            {
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A guest is always a new player; a Facebook user is the same player on every sign-in.
        /// </summary>
        private byte[] LoginOrRegister(User_LoginOrRegister_Request req, string host)
        {
            PlayerRecord p;
            if (req.login_type == LoginGuest)
            {
                p = NewPlayer(LoginGuest);
                p.name = "guest" + p.id;
                p.autoLoginToken = NewToken();
            }
            else if (req.login_type == LoginFacebook && req.facebook_access_token.StartsWith(FacebookTokenPrefix))
            {
                string uid = req.facebook_access_token.Substring(FacebookTokenPrefix.Length);
                if (!facebookPlayers.TryGetValue(uid, out p))
                {
                    p = NewPlayer(LoginFacebook);
                    p.facebookUid = uid;
                    p.name = uid;
                    p.avatar = "http://" + host + ":" + httpPort + "/avatar/" + uid + ".png";
                    p.autoLoginToken = req.facebook_access_token;
                    facebookPlayers[uid] = p;
                }
            }
            else
            {
                return ErrorReply(ErrorBadCredentials);
            }
            p.token = NewToken();
            User_LoginOrRegister_Response res = new User_LoginOrRegister_Response();
            res.player_id = p.id;
            res.token = p.token;
            res.login_type = p.loginType;
            res.ip = host;
            res.port = tcpPort;
            res.name = p.name;
            res.avatar = p.avatar;
            res.country_code = p.countryCode;
            res.secret_key = string.Empty;
            res.app_guest_access_token = p.facebookUid == null ? p.autoLoginToken : string.Empty;
            return Reply(res);
        }

        private byte[] AutoLogin(User_AutoLogin_Request req, string host)
        {
            PlayerRecord p;
            if (!players.TryGetValue(req.player_id, out p) || p.autoLoginToken != req.access_token)
            {
                return ErrorReply(ErrorBadCredentials);
            }
            p.token = NewToken();
            User_AutoLogin_Response res = new User_AutoLogin_Response();
            res.player_id = p.id;
            res.token = p.token;
            res.login_type = p.loginType;
            res.ip = host;
            res.port = tcpPort;
            res.name = p.name;
            res.avatar = p.avatar;
            res.country_code = p.countryCode;
            res.secret_key = string.Empty;
            return Reply(res);
        }

        private PlayerRecord NewPlayer(int loginType)
        {
            PlayerRecord p = new PlayerRecord();
            p.id = ++lastPlayerId;
            p.loginType = loginType;
            p.countryCode = countryCode;
            p.infoToken = NewToken();
            players[p.id] = p;
            return p;
        }

        private static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static byte[] ErrorReply(int errorCode)
        {
            return BitConverter.GetBytes(errorCode);
        }

        private static byte[] Reply<T>(T res)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes(0), 0, 4);
            Serializer.Serialize(ms, res);
            return ms.ToArray();
        }
    }
}
