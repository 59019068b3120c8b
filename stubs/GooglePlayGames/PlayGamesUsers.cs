// Stand-in for Google Play Games: the local player, user profiles and scores (UnityEngine.SocialPlatforms types).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        public string userName { get; protected set; }
        public string id { get; protected set; }
        public bool isFriend { get { return false; } }
        /// <summary>
        /// Always null here; no avatar is ever loaded.
        /// </summary>
        public Texture2D image { get { return null; } }

        public PlayGamesUserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) : base(PlayGamesPlatform.PlayerId, PlayGamesPlatform.PlayerName)
        {
            this.platform = platform;
        }

        public bool authenticated { get { return platform.IsAuthenticated(); } }
        public bool underage { get { return false; } }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            platform.Authenticate(ok => callback?.Invoke(ok, ok ? null : "sign-in failed"));
        }

        /// <summary>
        /// No friends are loaded: friends stays empty and this only reports whether the player is
        /// signed in.
        /// </summary>
        public void LoadFriends(Action<bool> callback)
        {
            callback?.Invoke(authenticated);
        }
    }

    public class PlayGamesScore : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public string userID { get; set; }
        public int rank { get; set; }
        public DateTime date { get; set; }
        public string formattedValue { get { return value.ToString(); } }

        public void ReportScore(Action<bool> callback)
        {
            PlayGamesPlatform.Instance.ReportScore(value, leaderboardID, callback);
        }
    }
}
