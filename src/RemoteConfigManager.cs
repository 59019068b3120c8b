/*
 * Holds settings that can be changed remotely, each starting at its default. On creation it
 * subscribes to the remote config event of ZALDATOScripts.THIS and passes each pair that arrives
 * to Set. Set normalizes the key and parses the value into the matching field. Unknown keys and
 * values that fail to parse leave every field unchanged.
 */
using System;
using UnityEngine;
using ZALDATO;

// Settings the studio can change remotely, filled from the SDK's key/value pairs; defaults stand when none come.
public class RemoteConfigManager : SingletonObject<RemoteConfigManager>
{
    public string updateMessage = "A new version is available. Please update the game.";
    public bool forceUpdate = false;
    public string levelConfig = "{}";
    public bool inviteFacebook = true;
    public int adStageIndex = 1;
    public int adPlayCount = 1;
    public AdStageStatus adStageStatus = AdStageStatus.Lose | AdStageStatus.Pass;

    private ZALDATOScripts source;

    // Must exist before the SDK's init hands out its pairs (the splash scene's first frames).
    public override void OnCreated()
    {
        base.OnCreated();
        source = ZALDATOScripts.THIS;
        source.OnZALDATORemoteCfHandler += OnRemoteConfig;
    }

    private void OnDestroy()
    {
        // Unsubscribes from the same instance that was subscribed to, kept in source.
        if (source != null)
            source.OnZALDATORemoteCfHandler -= OnRemoteConfig;
    }

    public void OnRemoteConfig(Bonus pair)
    {
        if (pair != null)
            Set(pair.key, pair.value);
    }

    // Keys match the field names; case and underscores are ignored (ad_stage_index = adStageIndex).
    public void Set(string key, string value)
    {
        if (string.IsNullOrEmpty(key) || value == null)
            return;
        int number;
        bool flag;
        // "Ad_Play_Count" and "adPlayCount" both become "adplaycount".
        switch (key.Replace("_", string.Empty).ToLowerInvariant())
        {
            case "updatemessage":
                updateMessage = value;
                break;
            case "forceupdate":
                if (ParseBool(value, out flag)) forceUpdate = flag;
                break;
            case "levelconfig":
                levelConfig = value;
                break;
            case "invitefacebook":
                if (ParseBool(value, out flag)) inviteFacebook = flag;
                break;
            case "adstageindex":
                if (int.TryParse(value, out number)) adStageIndex = number;
                break;
            case "adplaycount":
                if (int.TryParse(value, out number)) adPlayCount = number;
                break;
            case "adstagestatus":
                AdStageStatus status;
                // Enum.TryParse also accepts comma-separated names such as "Lose, Pass" and
                // numbers such as "3".
                if (Enum.TryParse(value, true, out status)) adStageStatus = status;
                break;
            default:
                // Unknown keys return before the log line; a known key is logged even when its
                // value failed to parse.
                return;
        }
        Debug.Log("Remote config " + key + " = " + value);
    }

    /// <summary>
    /// Any integer counts, 0 as false and others as true; otherwise only "true" or "false" in any
    /// case is accepted, so "yes" fails.
    /// </summary>
    private static bool ParseBool(string value, out bool result)
    {
        int number;
        if (int.TryParse(value, out number))
        {
            result = number != 0;
            return true;
        }
        return bool.TryParse(value, out result);
    }
}
