/*
 * Converts a Unity Color to a six-digit uppercase RGB hex string with no leading '#'.
 */
using UnityEngine;

namespace Velnotia.Notifications.IOS
{
    public class IOSColorUtils
    {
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
            // Each channel is scaled to 0..255, truncated, and split into two hex digits; b = 1
            // gives 255, so 15 and 15 make "FF".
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

}
