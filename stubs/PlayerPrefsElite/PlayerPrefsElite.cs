// Stand-in for PlayerPrefsElite: values kept in UnityEngine.PlayerPrefs with a companion check value (key + "_h"),
// a hash of key, value and the secret key, so Verify fails when a value was changed outside this class.
// Arrays are stored as "a|b|".
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class PlayerPrefsElite
{
    private static string secret = "ppe-default-secret";

    public static void setKeys(string[] keys)
    {
        if (keys != null && keys.Length > 0)
        {
            secret = string.Join("\n", keys);
        }
    }

    private static string Hash(string key, string value)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key + "\u0001" + value + "\u0001" + secret)), 0, 12);
    }

    private static void Sign(string key, string value) => PlayerPrefs.SetString(key + "_h", Hash(key, value));
    private static bool Check(string key, string value) => PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + "_h", "") == Hash(key, value);
    private static string Text(int value) => value.ToString(CultureInfo.InvariantCulture);
    private static string Text(float value) => value.ToString("R", CultureInfo.InvariantCulture);

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Sign(key, Text(value));
    }

    public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
    public static bool VerifyInt(string key) => Check(key, Text(PlayerPrefs.GetInt(key, 0)));

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        Sign(key, Text(value));
    }

    public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);
    public static bool VerifyFloat(string key) => Check(key, Text(PlayerPrefs.GetFloat(key, 0f)));

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value ?? "");
        Sign(key, value ?? "");
    }

    public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
    public static bool VerifyString(string key) => Check(key, PlayerPrefs.GetString(key, ""));

    public static void SetBoolean(string key, bool value) => SetInt(key, value ? 1 : 0);
    public static bool GetBoolean(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    public static bool VerifyBoolean(string key) => VerifyInt(key);

    public static void SetIntArray(string key, int[] values) => SetString(key, string.Concat((values ?? new int[0]).Select(v => Text(v) + "|")));
    public static void SetStringArray(string key, string[] values) => SetString(key, string.Concat((values ?? new string[0]).Select(v => v + "|")));
    public static bool VerifyArray(string key) => VerifyString(key);

    public static int[] GetIntArray(string key)
    {
        return GetStringArray(key).Select(s => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0).ToArray();
    }

    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, "");
        return stored.Length == 0 ? new string[0] : stored.Substring(0, stored.Length - (stored.EndsWith("|") ? 1 : 0)).Split('|');
    }

    public static void DeleteSecureKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.DeleteKey(key + "_h");
    }
}
