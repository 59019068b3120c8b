/*
 * Fills a ZALDATOAppInfo with device and app details from native functions linked into the iOS
 * player through "__Internal", and sets manufacturer to a fixed string. Only these five fields are
 * set, and the rest keep their defaults.
 */
using UnityEngine;
using System.Runtime.InteropServices;


namespace ZALDATO
{
    public class IOSDeviceInfo
    {
        [DllImport("__Internal")]
        private static extern string deviceModel();

        [DllImport("__Internal")]
        private static extern string deviceSDK();

        [DllImport("__Internal")]
        private static extern string appVersion();

        [DllImport("__Internal")]
        private static extern string deviceImei();

        public static ZALDATOAppInfo GetDeviceInfo()
        {
            ZALDATOAppInfo info = new ZALDATOAppInfo();
            info.imei = deviceImei();
            info.sdk = deviceSDK();
            info.model = deviceModel();
            info.appVersion = appVersion();
            info.manufacturer = "Apple";
            return info;
        }
    }
}
