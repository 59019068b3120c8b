/*
 * Converts a Unity Color to a six-digit uppercase RGB hex string with no leading '#', and holds a
 * ScriptableObject list of notification entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia.Notifications
{
    public class ColorUtils
    {
        /// <summary>
        /// Expects a value from 0 to 15 and returns it as one hex digit.
        /// </summary>
        static string GetHex(int num)
        {
            var chars = "0123456789ABCDEF";
            return "" + chars[num];
        }

        public static string ToHtmlStringRGB(Color color)
        {
            float r = color.r * 255;
            float g = color.g * 255;
            float b = color.b * 255;
            // Each channel is scaled to 0..255, truncated, and split into high and low digits. For
            // r = 0.5 this gives 127.5, truncated to 127, so 127 / 16 = 7 and 127 % 16 = 15, which
            // makes "7F". A channel outside 0..1 gives a digit index outside 0..15 and throws.
            string r1 = GetHex((int)Mathf.Floor((int)r / 16));
            string r2 = GetHex((int)Mathf.Round((int)r % 16));
            string g1 = GetHex((int)Mathf.Floor((int)g / 16));
            string g2 = GetHex((int)Mathf.Round((int)g % 16));
            string b1 = GetHex((int)Mathf.Floor((int)b / 16));
            string b2 = GetHex((int)Mathf.Round((int)b % 16));

            string rgb = r1 + r2 + g1 + g2 + b1 + b2;

            return rgb;
        }
    }

    [Serializable]
    public class DataHolder : ScriptableObject
    {
        public List<NotificationInstance> notifications = new List<NotificationInstance>();
        public string unityClass = "com.unity3d.player.UnityPlayerNativeActivity";

        /// <summary>
        /// Calls Print on each stored notification in list order.
        /// </summary>
        public void print()
        {

            foreach (var not in notifications)
            {
                not.Print();
            }

        }


    }
}
