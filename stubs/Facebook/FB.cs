// Stand-in for the Facebook SDK: signs in as the user a setting names, without any network.
// Callbacks run at once, inside the call that asks for them.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    // Contravariant, so a handler taking any IResult serves every request.
    public delegate void FacebookDelegate<in T>(T result) where T : IResult;

    public static class FB
    {
        private static int lastRequestId;

        // The Facebook user a login signs in as (the host sets it from --facebook-user). With none
        // set, a login is cancelled, as when the player closes the dialog.
        public static string StandInUser { get; set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            onInitComplete();
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (string.IsNullOrEmpty(StandInUser))
            {
                callback(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            // The game server stand-in reads the user back out of this token.
            DateTime expiration = DateTime.UtcNow.AddDays(60);
            AccessToken.CurrentAccessToken = new AccessToken
            {
                TokenString = "fbuser:" + StandInUser,
                UserId = StandInUser,
                ExpirationTime = expiration,
            };
            callback(new Result
            {
                RawResult = JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    { "access_token", AccessToken.CurrentAccessToken.TokenString },
                    { "user_id", StandInUser },
                    { "expiration_timestamp", new DateTimeOffset(expiration).ToUnixTimeSeconds().ToString() },
                    { "permissions", string.Join(",", permissions) },
                }),
            });
        }

        // The game was not opened from an app link, so the answer holds none.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result { RawResult = "{}", Ref = string.Empty, TargetUrl = string.Empty, Url = string.Empty });
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            lastRequestId++;
            callback(new Result
            {
                RawResult = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "request", lastRequestId.ToString() },
                    { "to", to ?? new string[0] },
                }),
            });
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }

        public string UserId { get; internal set; }

        public DateTime ExpirationTime { get; internal set; }
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Ref { get; }

        string TargetUrl { get; }

        string Url { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    // One result type answers every request; each request fills the parts its interface shows.
    internal class Result : ILoginResult, IAppLinkResult, IAppRequestResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public string Ref { get; set; }

        public string TargetUrl { get; set; }

        public string Url { get; set; }
    }
}
