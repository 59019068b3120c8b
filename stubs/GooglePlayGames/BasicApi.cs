// Stand-in for Google Play Games (GooglePlayGames.BasicApi): leaderboard enums and the score page answer.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }

    public class LeaderboardScoreData
    {
        public string Id { get; internal set; }
        public ResponseStatus Status { get; internal set; }
        public bool Valid { get { return Status == ResponseStatus.Success || Status == ResponseStatus.SuccessWithStale; } }
        public ulong ApproximateCount { get; internal set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; }

        internal LeaderboardScoreData(string id, ResponseStatus status)
        {
            Id = id;
            Status = status;
            Scores = new IScore[0];
        }
    }
}
