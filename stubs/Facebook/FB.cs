// Stand-in for the Facebook SDK (not its code): a sign-in stand-in. Login succeeds as one local
// user unless a test makes it fail; FB.API keeps the scores posted to /me/scores and answers
// /{app}/scores and /me/friends from them in the Graph API's JSON shape, unless a test makes it
// fail; sharing and invites print what they were asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        public const string LocalUserId = "100001";
        public const string LocalUserName = "Local Player";

        /// <summary>
        /// Set by a test to make the next logins fail.
        /// </summary>
        public static bool LoginFails;

        /// <summary>
        /// Set by a test to make the Graph requests fail, as with no network.
        /// </summary>
        public static bool ApiFails;

        /// <summary>
        /// Scores by user id, with the user's name.
        /// </summary>
        public static readonly Dictionary<string, (string name, long score)> Scores = new Dictionary<string, (string name, long score)>();

        public static bool IsLoggedIn { get; private set; }

        internal static void Reset()
        {
            LoginFails = false;
            ApiFails = false;
            IsLoggedIn = false;
            Scores.Clear();
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            // Calls back before returning and never uses onHideUnity; the SDK finishes
            // initializing later and calls onHideUnity when its dialogs cover the game.
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// The permissions are ignored and no dialog shows, so the callback runs before the login
        /// call returns, unlike the SDK.
        /// </summary>
        static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = !LoginFails;
            var result = LoginFails ? new Result { Error = "Login failed", RawResult = "{}" } : new Result { RawResult = "{\"user_id\":\"" + LocalUserId + "\"}" };
            callback?.Invoke(result);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            // The part after ? is dropped, so query parameters such as fields or limit change
            // nothing, unlike the Graph API.
            string path = query.Split('?')[0];
            if (!IsLoggedIn || ApiFails)
            {
                result.Error = ApiFails ? "Network error" : "Not logged in";
                result.RawResult = "{}";
            }
            else if (method == HttpMethod.POST && path == "/me/scores")
            {
                Scores[LocalUserId] = (LocalUserName, long.Parse(formData["score"]));
                result.RawResult = "{\"success\":true}";
            }
            else if (path.EndsWith("/scores"))
            {
                var data = Scores.OrderByDescending(s => s.Value.score).Select(s => new Dictionary<string, object>
                {
                    ["user"] = new Dictionary<string, string> { ["id"] = s.Key, ["name"] = s.Value.name },
                    ["score"] = s.Value.score
                });
                result.RawResult = JsonSerializer.Serialize(new { data });
            }
            else if (path == "/me/friends")
            {
                var data = Scores.Keys.Where(id => id != LocalUserId).Select(id => new Dictionary<string, string> { ["id"] = id, ["name"] = Scores[id].name });
                result.RawResult = JsonSerializer.Serialize(new { data });
            }
            else
            {
                result.Error = "Unknown query " + query;
                result.RawResult = "{}";
            }
            callback?.Invoke(result);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("facebook: share " + link + " \"" + linkName + "\" " + linkCaption);
            callback?.Invoke(new Result { RawResult = "{}" });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Console.WriteLine("facebook: invite " + appLinkUrl);
                callback?.Invoke(new Result { RawResult = "{}" });
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or
        /// double.
        /// </summary>
        public static object Deserialize(string json)
        {
            // A null string throws here, where MiniJSON returns null.
            using (var doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out var l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
