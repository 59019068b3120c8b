// Stand-in for Google Analytics v4 for Unity (GoogleAnalyticsV4, AppViewHitBuilder): screen hits become log lines.
using UnityEngine;

public class AppViewHitBuilder
{
    string screenName;

    public string GetScreenName()
    {
        return screenName;
    }

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        this.screenName = screenName;
        return this;
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(AppViewHitBuilder builder)
    {
        Debug.Log("[GoogleAnalytics] screen " + builder.GetScreenName());
    }
}
