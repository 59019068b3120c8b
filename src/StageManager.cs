/*
 * Holds the current data version of each campaign, endless and PvP stage, indexed by stage
 * position, and compares them with the versions saved in PlayerPrefsManager. Each method walks its
 * array by index and collects the data version wherever it differs from the player's. Once the
 * player's array runs out, it also collects every remaining entry. Player entries beyond the data
 * length are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageManager
{
    public int[] campaign = new int[0];
    public int[] endless = new int[0];
    public int[] pvp = new int[0];

    public int[] OutOfDateCampaignLevels()
    {
        int[] playerVers = PlayerPrefsManager.campaignVersions;
        List<int> result = new List<int>();
        for (int i = 0; i < campaign.Length; ++i)
        {
            // Example: campaign {3,1,2} and player {3,2}. Index 0 matches. Index 1 differs, so 1
            // is added. Index 2 is past the player's array, so the rest, {2}, is appended and the
            // result is {1,2}.
            if (i >= playerVers.Length)
            {
                result.AddRange(campaign.SubArray(i, campaign.Length - i));
                break;
            }

            int playerVer = playerVers[i];
            int dataVer = campaign[i];
            if (dataVer != playerVer)
                result.Add(dataVer);
        }
        return result.ToArray();
    }


    /// <summary>
    /// Same comparison as the campaign method, against the player's endless versions.
    /// </summary>
    public int[] OutOfDateEndlessLevels()
    {
        int[] playerVers = PlayerPrefsManager.endlessVersions;
        List<int> result = new List<int>();
        for (int i = 0; i < endless.Length; ++i)
        {
            if (i >= playerVers.Length)
            {
                result.AddRange(endless.SubArray(i, endless.Length - i));
                break;
            }

            int playerVer = playerVers[i];
            int dataVer = endless[i];
            if (dataVer != playerVer)
                result.Add(dataVer);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Same comparison as the campaign method, against the player's PvP versions.
    /// </summary>
    public int[] OutOfDatePvPLevels()
    {
        int[] playerVers = PlayerPrefsManager.pvpVersions;
        List<int> result = new List<int>();
        for (int i = 0; i < pvp.Length; ++i)
        {
            if (i >= playerVers.Length)
            {
                result.AddRange(pvp.SubArray(i, pvp.Length - i));
                break;
            }

            int playerVer = playerVers[i];
            int dataVer = pvp[i];
            if (dataVer != playerVer)
                result.Add(dataVer);
        }
        return result.ToArray();
    }
}
