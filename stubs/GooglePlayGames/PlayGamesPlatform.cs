// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): a local player signs in when online (network on, server stand-in answering); scores are kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using LitJson;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public const string PlayerId = "g-standin-player";
        public const string PlayerName = "Player";

        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        readonly PlayGamesLocalUser user;
        // Play Games signs the device's player in by itself when online; SignOut holds that off until Authenticate.
        bool signedOut;

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
            signedOut = !Online();
        }

        // Signing in needs Google's servers: here the server stand-in at GAME_SERVER_URL must answer.
        static bool Online()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out Uri uri))
                return false;
            try
            {
                using var client = new System.Net.Sockets.TcpClient();
                return client.ConnectAsync(uri.Host, uri.Port).Wait(2000);
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        static void Log(string line)
        {
            Debug.Log("[PlayGames] " + line);
        }

        /// <summary>
        /// Blocks the caller for up to two seconds while probing the server, then calls back before
        /// returning; the real plugin answers asynchronously.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!Online())
            {
                Log("sign-in failed: offline");
                callback?.Invoke(false);
                return;
            }
            signedOut = false;
            Log("signed in as " + PlayerName);
            callback?.Invoke(true);
        }

        public bool IsAuthenticated()
        {
            return !signedOut;
        }

        public void SignOut()
        {
            signedOut = true;
            Log("signed out");
        }

        public string GetUserId()
        {
            return IsAuthenticated() ? PlayerId : "0";
        }

        public string GetUserDisplayName()
        {
            return IsAuthenticated() ? PlayerName : string.Empty;
        }

        static string ScoreFile { get { return Path.Combine(Application.persistentDataPath, "playgames_scores.json"); } }

        // {"<leaderboard id>": {"<player id>": best score}}
        static Dictionary<string, Dictionary<string, long>> ReadScores()
        {
            var boards = new Dictionary<string, Dictionary<string, long>>();
            if (!File.Exists(ScoreFile))
                return boards;
            var data = JsonMapper.ToObject(File.ReadAllText(ScoreFile));
            foreach (var board in data.Keys)
            {
                var scores = boards[board] = new Dictionary<string, long>();
                foreach (var player in data[board].Keys)
                    scores[player] = data[board][player].IsInt ? (int)data[board][player] : (long)data[board][player];
            }
            return boards;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!IsAuthenticated())
            {
                Log("score " + score + " for " + board + " not sent: signed out");
                callback?.Invoke(false);
                return;
            }
            var boards = ReadScores();
            Dictionary<string, long> scores;
            if (!boards.TryGetValue(board, out scores))
                boards[board] = scores = new Dictionary<string, long>();
            long best;
            // A higher score always counts as better here, while a Play Games leaderboard can be
            // set to rank smaller scores first.
            if (!scores.TryGetValue(PlayerId, out best) || score > best)
                scores[PlayerId] = score;
            Directory.CreateDirectory(Path.GetDirectoryName(ScoreFile));
            File.WriteAllText(ScoreFile, JsonMapper.ToJson(boards));
            Log("score " + score + " reported to " + board + " (best " + scores[PlayerId] + ")");
            callback?.Invoke(true);
        }

        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!IsAuthenticated())
            {
                callback?.Invoke(new LeaderboardScoreData(board, ResponseStatus.NotAuthorized));
                return;
            }
            // Collection and time span are ignored: every request ranks the same all-time scores
            // from the local file.
            Dictionary<string, long> kept;
            ReadScores().TryGetValue(board, out kept);
            // Each score's date is the time of loading, not the time the score was reported.
            var ranked = (kept ?? new Dictionary<string, long>()).OrderByDescending(p => p.Value).ThenBy(p => p.Key)
                .Select((p, i) => new PlayGamesScore { leaderboardID = board, userID = p.Key, value = p.Value, rank = i + 1, date = DateTime.UtcNow })
                .ToList();
            var data = new LeaderboardScoreData(board, ResponseStatus.Success);
            data.ApproximateCount = (ulong)ranked.Count;
            // No PlayerScore when the player has no score on the board, as the plugin leaves it.
            data.PlayerScore = ranked.FirstOrDefault(s => s.userID == PlayerId);
            int first = 0;
            if (start == LeaderboardStart.PlayerCentered && data.PlayerScore != null)
                first = Math.Max(0, Math.Min(data.PlayerScore.rank - 1 - rowCount / 2, ranked.Count - rowCount));
            data.Scores = ranked.Skip(first).Take(rowCount).ToArray<IScore>();
            Log("scores of " + board + ": " + data.Scores.Length + " of " + ranked.Count);
            callback?.Invoke(data);
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            var users = userIds.Where(id => id == PlayerId).Select(id => (IUserProfile)new PlayGamesUserProfile(PlayerId, PlayerName)).ToArray();
            callback?.Invoke(users);
        }

        public void LoadScores(string board, Action<IScore[]> callback)
        {
            LoadScores(board, LeaderboardStart.TopScores, 25, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, data => callback?.Invoke(data.Scores));
        }

        public void ShowLeaderboardUI()
        {
            // Only a log line; no leaderboard screen opens.
            Log("leaderboard UI");
        }

        public void ShowLeaderboardUI(string board)
        {
            Log("leaderboard UI for " + board);
        }
    }
}
