// Stand-in for the ZALDATO SDK's Facebook helper: login prompt, share, invite, app event, friends' high scores.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

namespace ZALDATO
{
    public class FBLogin
    {
        public class PlayerScore
        {
            public string id;
            public string name;
            public long score;
            public string url;
        }

        public static class FriendHightScore
        {
            public static List<PlayerScore> lstPlayerScore = new List<PlayerScore>();
        }

        static FBLogin instance;

        public static FBLogin GetInstace()
        {
            return instance ?? (instance = new FBLogin());
        }

        public void PromptForFBLogin(Action<bool> callback)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() => PromptForFBLogin(callback));
                return;
            }
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
            {
                Debug.Log("[ZALDATO] Facebook login " + (FB.IsLoggedIn ? "done" : "failed: " + result.Error));
                if (FB.IsLoggedIn)
                    LoadFriendScores();
                callback?.Invoke(FB.IsLoggedIn);
            });
        }

        // Fills FriendHightScore.lstPlayerScore, highest score first.
        static void LoadFriendScores()
        {
            FB.API("/me/friends?fields=id,name,score,picture&limit=100", HttpMethod.GET, result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                    return;
                var dic = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                var list = new List<PlayerScore>();
                foreach (Dictionary<string, object> friend in (List<object>)dic["data"])
                {
                    var score = new PlayerScore();
                    score.id = (string)friend["id"];
                    score.name = (string)friend["name"];
                    score.score = friend.ContainsKey("score") ? Convert.ToInt64(friend["score"]) : 0;
                    score.url = (string)((Dictionary<string, object>)((Dictionary<string, object>)friend["picture"])["data"])["url"];
                    list.Add(score);
                }
                list.Sort((a, b) => b.score.CompareTo(a.score));
                FriendHightScore.lstPlayerScore = list;
            });
        }

        public static void ShareFeedFB()
        {
            if (!FB.IsInitialized)
                FB.Init();
            FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + ZALDATOData.GamePackage),
                callback: result => Debug.Log("[ZALDATO] shared " + result.PostId));
        }

        public static void CallFBInviteFriend()
        {
            if (!FB.IsInitialized)
                FB.Init();
            FB.AppRequest("Come play with me!", null, null, null, null, null, null,
                result => Debug.Log("[ZALDATO] invite " + (result.Error ?? result.RequestID)));
        }

        public static void CallLogAppEvent()
        {
            FB.LogAppEvent("zaldato_test_event");
        }
    }
}
