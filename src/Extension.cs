using System;
using System.Globalization;
using UnityEngine;

// The game's helpers over numbers, times, arrays and engine objects.
public static class Extension
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    // True for null and for engine objects that were destroyed.
    public static bool IsNull(this object obj)
    {
        UnityEngine.Object unityObject = obj as UnityEngine.Object;
        if (!ReferenceEquals(unityObject, null))
            return unityObject == null;
        return obj == null;
    }

    // Milliseconds since 1970-01-01 UTC.
    public static double ToJavaTimeStamp(this DateTime time)
    {
        return (time.ToUniversalTime() - Epoch).TotalMilliseconds;
    }

    private static DateTime ToLocalTime(double javaTimeStamp)
    {
        return Epoch.AddMilliseconds(javaTimeStamp).ToLocalTime();
    }

    // Calendar days between two millisecond stamps (local midnights crossed).
    public static double DeltaDay(this double now, double then)
    {
        return (ToLocalTime(now).Date - ToLocalTime(then).Date).TotalDays;
    }

    public static double DeltaHour(this double now, double then)
    {
        return (now - then) / 3600000.0;
    }

    public static double DeltaSecond(this double now, double then)
    {
        return (now - then) / 1000.0;
    }

    // Seconds from a millisecond stamp to the next local midnight.
    public static double DeltaSecondToNextDay(this double now)
    {
        DateTime time = ToLocalTime(now);
        return (time.Date.AddDays(1) - time).TotalSeconds;
    }

    public static T[] SubArray<T>(this T[] data, int index, int length)
    {
        T[] result = new T[length];
        Array.Copy(data, index, result, 0, length);
        return result;
    }

    // 1234567 -> "1,234,567"
    public static string ToFullNumberString(this int value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string ToFullNumberString(this long value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    // 999 -> "999", 1500 -> "1.5K", 12345 -> "12.3K", 2000000 -> "2M"
    public static string ToShortNumberString(this int value)
    {
        long abs = Math.Abs((long)value);
        if (abs < 1000)
            return value.ToString(CultureInfo.InvariantCulture);
        string[] units = { "K", "M", "B" };
        double scaled = value;
        int unit = -1;
        while (Math.Abs(scaled) >= 1000 && unit < units.Length - 1)
        {
            scaled /= 1000;
            unit++;
        }
        scaled = Math.Truncate(scaled * 10) / 10;
        return scaled.ToString("0.#", CultureInfo.InvariantCulture) + units[unit];
    }

    // Seconds -> "hh:mm:ss"
    public static string ToFullTimeString(this double seconds)
    {
        long total = (long)Math.Max(0, Math.Ceiling(seconds));
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
    }

    // Seconds -> "mm:ss", or "hh:mm:ss" from one hour up
    public static string ToShortTimeString(this double seconds)
    {
        long total = (long)Math.Max(0, Math.Ceiling(seconds));
        if (total >= 3600)
            return ToFullTimeString(seconds);
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }

    public static bool isLevelAvailable(this int index)
    {
        int starRequired;
        return isLevelAvailable(index, out starRequired);
    }

    // A campaign level opens when the player's total stars reach its starRequired.
    public static bool isLevelAvailable(this int index, out int starRequired)
    {
        StageData[] levels = DataManager.Instance.gameLevels;
        if (index < 0 || index >= levels.Length)
        {
            starRequired = 0;
            return false;
        }
        starRequired = levels[index].starRequired;
        return PlayerPrefsManager.PlayerTotalStar() >= starRequired;
    }

    // Whether a world point is inside the main camera's view.
    public static bool isVisible(this Vector3 position)
    {
        Camera camera = Camera.main;
        if (camera == null)
            return false;
        Vector3 p = camera.WorldToViewportPoint(position);
        return p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f;
    }

    // Google Play services (Firebase) are there on an Android device, not in the editor.
    public static bool IsPlayServicesAvailable()
    {
#if UNITY_ANDROID
        return !Application.isEditor;
#else
        return false;
#endif
    }
}
