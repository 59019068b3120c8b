/*
 * Wraps Google Play Games leaderboards: signing in, posting scores, loading ranked rows with
 * player names, and fetching the current user's name and score. Each load checks authentication
 * first and, when needed, signs in before running, reporting failure through the callback with
 * null or 0 instead of throwing. Score rows flow from LoadScores into LoadUser, which resolves
 * user IDs to display names and turns them into TopPlayer entries. One instance survives scene
 * loads, and any later copy destroys itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderboardManager : MonoBehaviour
{
    public static LeaderboardManager Instance;
    /// <summary>
    /// Keeps the first instance across scene changes and removes duplicates created when a scene
    /// holding this object loads again.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The callback may be null; sign-in then runs without reporting the result.
    /// </summary>
    public void Authenticate(System.Action<bool> completion)
    {
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            if (completion != null)
                completion(success);
        });
    }

    const string ANDROID_LEADERBOARD_ID_CAMPAIGN = "YOUR_ANDROID_CAMPAIGN_LEADERBOARD_ID";
    const string ANDROID_LEADERBOARD_ID_ENDLESS = "1";
    const string ANDROID_LEADERBOARD_ID_PVP = "YOUR_ANDROID_PVP_LEADERBOARD_ID";

    const string IOS_LEADERBOARD_ID_CAMPAIGN = "leaderboard_campaign";
    const string IOS_LEADERBOARD_ID_ENDLESS = "1";
    const string IOS_LEADERBOARD_ID_PVP = "leaderboard_pvp";

    /// <summary>
    /// The score is cast to long, dropping any fraction, e.g. 1234.9 is posted as 1234; no callback
    /// is passed, so the outcome isn't reported.
    /// </summary>
    public void ReportScore(LeaderboardType type, double score)
    {
        PlayGamesPlatform.Instance.ReportScore((long)score, LeaderboardId(type), null);
    }

    /// <summary>
    /// Calls back with null when sign-in or the first load fails; otherwise it returns the top 10
    /// rows, plus rows around the player when the player ranks below them.
    /// </summary>
    public void LoadScore(LeaderboardType type, System.Action<TopPlayer[]> completionBlock)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            //Load top score first
            PlayGamesPlatform.Instance.LoadScores(LeaderboardId(type), LeaderboardStart.TopScores, 10, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (topData) =>
            {
                // Both fresh and stale data count as success here and in the other loads.
                if (topData.Status != ResponseStatus.Success && topData.Status != ResponseStatus.SuccessWithStale)
                {
                    completionBlock(null);
                    return;
                }

                // PlayerScore is null when the player has no score on the board: only the top rows.
                IScore player = topData.PlayerScore;

                //Check player position
                if (player != null && player.rank > 10)
                {
                    //if in the middle -> will be at the last row
                    PlayGamesPlatform.Instance.LoadScores(LeaderboardId(type), LeaderboardStart.PlayerCentered, 5, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
                    {
                        //failed?
                        //just show top score
                        if (data.Status != ResponseStatus.Success && data.Status != ResponseStatus.SuccessWithStale)
                        {
                            // The top rows alone are still returned when the player-centered load
                            // fails.
                            LoadUser(topData.Scores, completionBlock);
                            return;
                        }

                        //convert to list
                        List<IScore> rows = new List<IScore>(topData.Scores);

                        //add ignoring top score
                        foreach (IScore score in data.Scores)
                        {
                            // Rows already among the top 10 are dropped to avoid duplicates; e.g.
                            // a player ranked 25 gets the rows around rank 25 appended after the
                            // top 10, up to 15 rows in all.
                            if (score.rank <= 10)
                                continue;

                            rows.Add(score);
                        }


                        LoadUser(rows.ToArray(), completionBlock);
                    });
                    // Returning here keeps the top-only callback below from firing as well.
                    return;
                }

                LoadUser(topData.Scores, completionBlock);
            });

        }
        else
        {
            // After a successful sign-in the whole load is retried; on failure the platform is
            // signed out and the callback gets null.
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                    LoadScore(type, completionBlock);
                else
                {
                    PlayGamesPlatform.Instance.SignOut();
                    completionBlock(null);
                }
            });
        }
    }

    /// <summary>
    /// Collects the IDs of all rows, resolves them in one LoadUsers call, and fills TopPlayer
    /// entries in the same order as the scores.
    /// </summary>
    void LoadUser(IScore[] scores, System.Action<TopPlayer[]> completionBlock)
    {
        //Fetch user
        string[] userIds = new string[scores.Length];
        for (int i = 0; i < scores.Length; i++)
        {
            IScore score = scores[i];
            userIds[i] = score.userID;
        }

        TopPlayer[] topPlayers = new TopPlayer[scores.Length];

        PlayGamesPlatform.Instance.LoadUsers(userIds, (users) => {

            for (int i = 0; i < scores.Length; i++)
            {
                IScore score = scores[i];

                TopPlayer player = new TopPlayer();

                IUserProfile user = FindUser(users, score.userID);
                // A user the lookup didn't return falls back to its raw user ID as the name.
                if (user != null)
                    player.name = user.userName;
                else
                    player.name = score.userID;
                player.score = score.value;
                player.rank = score.rank;
                // Flags whether this row belongs to the signed-in user.
                player.isCurrentPlayer = (PlayGamesPlatform.Instance.GetUserId() == score.userID);

                topPlayers[i] = player;
            }

            //callback
            completionBlock(topPlayers);
        });
    }

    /// <summary>
    /// Linear search over the loaded profiles; returns null when the ID is absent.
    /// </summary>
    IUserProfile FindUser(IUserProfile[] users, string userid)
    {
        foreach (IUserProfile user in users)
        {
            if (user.id == userid)
                return user;
        }

        return null;
    }

    /// <summary>
    /// Maps each type to its ANDROID_ constant; an unknown type gives an empty ID.
    /// </summary>
    string LeaderboardId(LeaderboardType type)
    {
        switch(type)
        {
            case LeaderboardType.Campaign:
                return ANDROID_LEADERBOARD_ID_CAMPAIGN;
            case LeaderboardType.Endless:
                return ANDROID_LEADERBOARD_ID_ENDLESS;
            case LeaderboardType.PvP:
                return ANDROID_LEADERBOARD_ID_PVP;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Calls back with the display name, signing in first when needed; a failed sign-in gives null.
    /// </summary>
    public void CurrentUserName(System.Action<string> completionBlock)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            completionBlock(PlayGamesPlatform.Instance.GetUserDisplayName());
        }
        else
        {
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    completionBlock(PlayGamesPlatform.Instance.GetUserDisplayName());
                }
                else
                {
                    completionBlock(null);
                }
            });
        }
    }

    /// <summary>
    /// Loads 3 rows centered on the player and reports the signed-in user's value; a failed load, a
    /// failed sign-in or no matching row gives 0, so that can't be told apart from a real zero
    /// score.
    /// </summary>
    public void CurrentUserScore(LeaderboardType type,System.Action<long> completionBlock)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            //Load current score
            PlayGamesPlatform.Instance.LoadScores(LeaderboardId(type), LeaderboardStart.PlayerCentered, 3, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
            {
                if (data.Status != ResponseStatus.Success && data.Status != ResponseStatus.SuccessWithStale)
                {
                    completionBlock(0);
                    return;
                }

                foreach (IScore score in data.Scores)
                {
                    if (score.userID == PlayGamesPlatform.Instance.GetUserId())
                    {
                        completionBlock(score.value);
                        return;
                    }
                }
                
                completionBlock(0);
            });
        }
        else
        {
            // Same lookup as the signed-in branch, run only after sign-in succeeds.
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    //Load current score
                    PlayGamesPlatform.Instance.LoadScores(LeaderboardId(type), LeaderboardStart.PlayerCentered, 3, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
                    {
                        if (data.Status != ResponseStatus.Success && data.Status != ResponseStatus.SuccessWithStale)
                        {
                            completionBlock(0);
                            return;
                        }

                        foreach (IScore score in data.Scores)
                        {
                            if (score.userID == PlayGamesPlatform.Instance.GetUserId())
                            {
                                completionBlock(score.value);
                                return;
                            }
                        }

                        completionBlock(0);
                    });
                }
                else
                    completionBlock(0);
            });
        }
    }

    public void ShowLeaderboardUI()
    {
        // Opens the campaign leaderboard, whatever mode is being played.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId(LeaderboardType.Campaign));
    }
}
