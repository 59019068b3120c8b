/*
 * Holds one shared one-second WaitForSeconds and three save folders under
 * Application.persistentDataPath; each folder path is rebuilt on every read.
 */
using System.IO;
using UnityEngine;

// Shared paths and values.
public static class Constants
{
    public static readonly WaitForSeconds wait1Sec = new WaitForSeconds(1f);

    public static string campaignDirectory
    {
        get { return Path.Combine(Application.persistentDataPath, "Campaign"); }
    }

    public static string endlessDirectory
    {
        get { return Path.Combine(Application.persistentDataPath, "Endless"); }
    }

    public static string pvpDirectory
    {
        get { return Path.Combine(Application.persistentDataPath, "PvP"); }
    }
}
