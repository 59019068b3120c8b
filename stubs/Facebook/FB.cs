// Stand-in for the Facebook SDK (Facebook.Unity.FB): local init and login, Graph answers from friends.json, dialogs and app events log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static int requestCount;
        static Dictionary<string, object> friendsFile;

        static void Log(string line)
        {
            Debug.Log("[Facebook] " + line);
        }

        /// <summary>
        /// Marks the SDK ready and calls onInitComplete at once, with no app id or network step,
        /// and never uses onHideUnity or authResponse; the SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Log("init");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Shows no login dialog: every requested permission is granted to the user read from
        /// friends.json, and the only failure is calling before Init, while the SDK prompts the
        /// player and can report a cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                callback?.Invoke(new LoginResult(null, "Facebook is not initialized", null));
                return;
            }
            var me = Me();
            var perms = permissions == null ? new List<string>() : permissions.ToList();
            AccessToken.CurrentAccessToken = new AccessToken("standin-token-" + me["id"], (string)me["id"], perms);
            Log("logged in as " + me["name"] + " (" + string.Join(",", perms) + ")");
            var raw = new Dictionary<string, object> { { "user_id", me["id"] }, { "access_token", AccessToken.CurrentAccessToken.TokenString } };
            callback?.Invoke(new LoginResult(raw, null, AccessToken.CurrentAccessToken));
        }

        /// <summary>
        /// Answers from friends.json instead of the Graph API, ignoring method and formData, so a
        /// POST reads like a GET.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Log("API " + method + " " + query);
            if (!IsLoggedIn)
            {
                callback?.Invoke(new GraphResult(null, "An active access token must be used to query information about the current user."));
                return;
            }
            string error;
            var result = Graph(query, out error);
            callback?.Invoke(new GraphResult(result, error));
        }

        /// <summary>
        /// Succeeds at once without a dialog, and ignores filters, excludeIds, maxRecipients, data
        /// and title.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(new AppRequestResult(null, "Not logged in", null, null));
                return;
            }
            var ids = to == null ? new List<string>() : to.ToList();
            var requestId = "standin-request-" + (++requestCount);
            Log("app request \"" + message + "\" to " + ids.Count + ": " + string.Join(",", ids));
            var raw = new Dictionary<string, object> { { "request", requestId }, { "to", ids.Cast<object>().ToList() } };
            callback?.Invoke(new AppRequestResult(raw, null, requestId, ids));
        }

        /// <summary>
        /// Always succeeds, without a dialog or a login check.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            var postId = "standin-post-" + (++requestCount);
            Log("share link " + contentURL);
            callback?.Invoke(new ShareResult(new Dictionary<string, object> { { "id", postId } }, null, postId));
        }

        /// <summary>
        /// Only writes to the Unity log, so nothing is sent to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log("event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty) + Params(parameters));
        }

        public static void LogPurchase(float amount, string currency = null, Dictionary<string, object> parameters = null)
        {
            Log("purchase " + amount + " " + currency + Params(parameters));
        }

        static string Params(Dictionary<string, object> parameters)
        {
            return parameters == null || parameters.Count == 0 ? string.Empty : " " + Json.Serialize(parameters);
        }

        // friends.json beside the stand-in: {"me":{id,name}, "friends":[{id,name,score}], "invitable_friends":[{id,name}]}.
        static Dictionary<string, object> Data()
        {
            if (friendsFile == null)
            {
                var path = Path.Combine(AppContext.BaseDirectory, "Facebook", "friends.json");
                friendsFile = (File.Exists(path) ? Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null)
                    ?? new Dictionary<string, object>();
            }
            return friendsFile;
        }

        static Dictionary<string, object> Me()
        {
            object me;
            return Data().TryGetValue("me", out me) && me is Dictionary<string, object> d
                ? d : new Dictionary<string, object> { { "id", "10000" }, { "name", "Player" } };
        }

        static List<object> People(string list)
        {
            object people;
            return Data().TryGetValue(list, out people) && people is List<object> l ? l : new List<object>();
        }

        static object Graph(string query, out string error)
        {
            error = null;
            var parts = query.Split(new[] { '?' }, 2);
            var path = parts[0].Trim('/');
            var args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (var pair in parts[1].Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
                }
            }
            string fieldText;
            var fields = args.TryGetValue("fields", out fieldText) ? fieldText.Split(',') : new[] { "id", "name" };
            var segments = path.Split('/');
            var me = Me();
            if (segments.Length == 2 && segments[1] == "picture")
                return new Dictionary<string, object> { { "data", Picture(segments[0]) } };
            if (segments[0] != "me" && segments[0] != (string)me["id"])
            {
                error = "Unsupported get request: " + path;
                return null;
            }
            if (segments.Length == 1)
                return Person(me, fields);
            if (segments.Length == 2 && (segments[1] == "friends" || segments[1] == "invitable_friends"))
            {
                var all = People(segments[1]);
                int start = Number(args, "after", 0);
                int limit = Number(args, "limit", 25);
                var page = all.Skip(start).Take(limit).Select(p => (object)Person((Dictionary<string, object>)p, fields)).ToList();
                var result = new Dictionary<string, object> { { "data", page } };
                if (segments[1] == "friends")
                    result["summary"] = new Dictionary<string, object> { { "total_count", (long)all.Count } };
                // These cursors are plain list offsets, not the opaque strings Facebook returns.
                if (start + page.Count < all.Count)
                    result["paging"] = new Dictionary<string, object>
                    {
                        { "cursors", new Dictionary<string, object> { { "before", start.ToString() }, { "after", (start + page.Count).ToString() } } }
                    };
                return result;
            }
            error = "Unsupported get request: " + path;
            return null;
        }

        static int Number(Dictionary<string, string> args, string key, int fallback)
        {
            string text;
            int value;
            return args.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : fallback;
        }

        static Dictionary<string, object> Person(Dictionary<string, object> person, string[] fields)
        {
            var result = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                if (field == "picture")
                    result["picture"] = new Dictionary<string, object> { { "data", Picture((string)person["id"]) } };
                else if (person.ContainsKey(field))
                    result[field] = person[field];
            }
            return result;
        }

        static Dictionary<string, object> Picture(string id)
        {
            return new Dictionary<string, object> { { "url", "https://picture.invalid/" + id + ".png" }, { "is_silhouette", false } };
        }
    }
}
