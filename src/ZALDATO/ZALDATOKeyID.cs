/*
 * Static ad network ids plus shared UI state. DemoEx writes textDisplay in dropdown cases 7 and 8
 * and copies it into its label every frame. lstMoreGame starts null until it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ZALDATO
{ 
    public class ZALDATOKeyID : MonoBehaviour
    {
        public static string admobBannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        public static string admobInterID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
        public static string admobVideoID = "ca-app-pub-3940256099942544/5224354917";

        public static string unityID = "YOUR_UNITY_GAME_ID";

        public static string fbBannerID = "YOUR_FB_BANNER_PLACEMENT_ID";
        public static string fbInterID = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
        public static string fbVideoID = string.Empty;

		public static string textDisplay = string.Empty;

		public static List<GameItem> lstMoreGame;
    }
}
