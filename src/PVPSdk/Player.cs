using System;
using System.IO;
using ProtoBuf;
using UnityEngine;
using PVPClient;
using PVPProtobuf_Token;
using PVPSdk.PVP;

namespace PVPSdk
{
    /// <summary>
    /// The signed-in player, and sign-in over HTTP. A successful sign-in keeps an AutoLoginInfo
    /// in PlayerPrefs, so a later start signs in as the same player with OpAutoLogin.
    /// </summary>
    public class Player
    {
        private const string AutoLoginInfoKey = "PVPSdk.AutoLoginInfo";

        public ulong playerId { get; private set; }
        public string name { get; private set; }
        public string avatar { get; private set; }
        public string countryCode { get; private set; }
        public LoginType loginType { get; private set; }

        /// <summary>
        /// The game server's address and the token it checks on connect.
        /// </summary>
        private string ip;
        private int port;
        private string token;

        private Player(ulong playerId, string token, int loginType, string ip, int port, string name, string avatar, string countryCode)
        {
            this.playerId = playerId;
            this.token = token;
            this.loginType = (LoginType)loginType;
            this.ip = ip;
            this.port = port;
            this.name = name;
            this.avatar = avatar;
            this.countryCode = countryCode;
        }

        /// <summary>
        /// A guest sends only the login type and is registered anew; a Facebook player sends the
        /// Facebook access token. The result goes to loginOrRegisterResponseHandler (0 = signed in).
        /// </summary>
        public static void OpLoginOrRegister(LoginType loginType, string account, string password, string accessToken, long facebookExpirationTime, int connectTimeout, int timeout)
        {
            User_LoginOrRegister_Request req = new User_LoginOrRegister_Request();
            req.login_type = (int)loginType;
            req.account = account;
            req.password = password;
            req.facebook_access_token = accessToken;
            req.facebook_expiration_time = facebookExpirationTime;
            HttpProtocol<User_LoginOrRegister_Request, User_LoginOrRegister_Response> http = new HttpProtocol<User_LoginOrRegister_Request, User_LoginOrRegister_Response>();
            http.SetReqMsg(req);
            http.Send(connectTimeout + timeout, delegate
            {
                if (http.error_code == 0)
                {
                    User_LoginOrRegister_Response res = http.GetResMsg();
                    SignedIn(new Player(res.player_id, res.token, res.login_type, res.ip, res.port, res.name, res.avatar, res.country_code));
                    // The guest and Facebook credentials are kept side by side; login_type picks
                    // the one OpAutoLogin uses.
                    AutoLoginInfo info = LoadAutoLoginInfo() ?? new AutoLoginInfo();
                    info.auto_login = true;
                    info.login_type = res.login_type;
                    if (loginType == LoginType.Facebook)
                    {
                        info.facebook_player_id = res.player_id;
                        info.facebook_access_token = accessToken;
                        info.facebook_expires = facebookExpirationTime;
                    }
                    else
                    {
                        info.guest_player_id = res.player_id;
                        info.guest_access_token = res.app_guest_access_token;
                    }
                    SaveAutoLoginInfo(info);
                }
                PVPGlobal.handlerRegister.loginOrRegisterResponseHandler?.Invoke(http.error_code);
            });
        }

        /// <summary>
        /// False when no sign-in was saved; otherwise signs in with the saved credentials and
        /// answers through autoLoginOrRegisterResponseHandler. Credentials the server refuses are
        /// dropped, so the next call returns false and the game registers anew.
        /// </summary>
        public static bool OpAutoLogin(int connectTimeout, int timeout)
        {
            AutoLoginInfo info = LoadAutoLoginInfo();
            if (info == null || !info.auto_login)
            {
                return false;
            }
            bool facebook = info.login_type == (int)LoginType.Facebook;
            User_AutoLogin_Request req = new User_AutoLogin_Request();
            req.login_type = info.login_type;
            req.player_id = facebook ? info.facebook_player_id : info.guest_player_id;
            req.access_token = facebook ? info.facebook_access_token : info.guest_access_token;
            HttpProtocol<User_AutoLogin_Request, User_AutoLogin_Response> http = new HttpProtocol<User_AutoLogin_Request, User_AutoLogin_Response>();
            http.SetReqMsg(req);
            http.Send(connectTimeout + timeout, delegate
            {
                if (http.error_code == 0)
                {
                    User_AutoLogin_Response res = http.GetResMsg();
                    SignedIn(new Player(res.player_id, res.token, res.login_type, res.ip, res.port, res.name, res.avatar, res.country_code));
                }
                else if (http.error_code > 0)
                {
                    PlayerPrefs.SetString(AutoLoginInfoKey, string.Empty);
                }
                PVPGlobal.handlerRegister.autoLoginOrRegisterResponseHandler?.Invoke(http.error_code);
            });
            return true;
        }

        /// <summary>
        /// A new sign-in replaces the old one, whose connection is closed so that this player can
        /// connect.
        /// </summary>
        private static void SignedIn(Player player)
        {
            ICM.gameServerClient.Close();
            PVPGlobal.Clear();
            PVPGlobal.player = player;
            PVPGlobal.localAppPlayer = new LocalAppPlayer();
        }

        private static AutoLoginInfo LoadAutoLoginInfo()
        {
            string saved = PlayerPrefs.GetString(AutoLoginInfoKey);
            if (string.IsNullOrEmpty(saved))
            {
                return null;
            }
            return Serializer.Deserialize<AutoLoginInfo>(new MemoryStream(Convert.FromBase64String(saved)));
        }

        private static void SaveAutoLoginInfo(AutoLoginInfo info)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, info);
            PlayerPrefs.SetString(AutoLoginInfoKey, Convert.ToBase64String(ms.ToArray()));
        }

        /// <summary>
        /// Connects to the game server of the sign-in reply; see HandlerRegister for the handlers
        /// raised. Ignored while a connection stands or an attempt runs.
        /// </summary>
        public void OpConnectGameServer()
        {
            ICM.gameServerClient.Connect(ip, port, playerId, token);
        }

        /// <summary>
        /// Closes the connection and forgets the player, room, lobby and all queued results. The
        /// saved sign-in stays, so OpAutoLogin signs in as this player again.
        /// </summary>
        public void OpLoginOut()
        {
            ICM.gameServerClient.Close();
            PVPGlobal.Clear();
        }
    }
}
