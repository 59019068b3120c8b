using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
#if UNITY_IOS
#endif

namespace ZALDATO
{
    public class ZALDATOData : MonoBehaviour
    {
        #region Base URL

        public static string gameID = "0";

        public static string zaldatoURL = "https://sdk.promo-server.example";

        #endregion


        #region ZALDATO URL



        public static string zaldatoGetAdsConfig   =  zaldatoURL + "/api/v2/apps/";

        public static string zaldatoGetAds = zaldatoURL + "/api/v2/apps/";

        public static string zaldatoPostAction    =  zaldatoURL + "/api/v2/apps/";

        public static string zaldatoPostAppIntall = zaldatoURL + "/api/v2/apps/";

        #endregion
        #region Global Variable

        public static int timeInterstitialDelay = 10;

        public static int indexInter = 0;

        public static int timeBannerDelay = 10;

        public static int indexBanner = 1;

        public static List<int> lstAdNetworkOrder = new List<int>();

        public static List<int> lstVideo = new List<int>();

        public static List<int> lstBannerAds = new List<int>();

        public static List<int> lstMoreGameID = new List<int>();

        public static int totalIcon = 0;

        public static string deviceID = string.Empty;

        public static string appConfig = string.Empty;

        public static int houseBannerPercent = 0;

        public static int houseInterstitialPercent = 0;

        public static string GamePackage = string.Empty;

        static string messagekey = "MessageReceived";
        static string keyData = "FBKEYDATA";

        public static List<GameItem> lstBanner;
        public static List<GameItem> lstInter;
        public static List<GameItem> lstIcon;
        public static List<GameItem> lstMoreGame;
        public static List<GameItem> lstItems;

        public static bool isAdsLoaded = false;
        public static bool isConfigLoaded = false;
        public static bool isPortrait;
        public static bool isShowBannerBottom;

        public const string keyImageCacheData = "ZALDATO-ImageCache";
        public static List<ImageCache> lstImgCache = new List<ZALDATOData.ImageCache>();


        #endregion
        #region Message Inbox
        public static bool HaveMessage()
        {
            return PlayerPrefs.GetInt(messagekey, 0) == 1 ? true : false;
        }

        public static string GetMessageData()
        {
            return PlayerPrefs.GetString(keyData);
        }

        public static void AddMessage()
        {
            PlayerPrefs.SetInt(messagekey, 1);

            PlayerPrefs.Save();
        }

        public static void ReadMessage()
        {
            
            PlayerPrefs.SetInt(messagekey, 18);

			DeletaData ();
        }

        public static void SetDataValue(string data)
        {
            PlayerPrefs.SetString(keyData, data);
            PlayerPrefs.Save();
        }

        static void DeletaData()
        {
            PlayerPrefs.SetString(keyData, string.Empty);
            PlayerPrefs.Save();
        }
        #endregion
        
        public static string GetURLFromRAW(string url)
        {
            List<string> lst = new List<string>();

            for (int i = 0; i < url.Length; i++)
            {
                char c = url[i];

                if (c.ToString().Contains("%"))
                {
                    if (!lst.Contains(url[i] + "" + url[i + 1] + "" + url[i + 2]))
                    {
                        lst.Add(url[i] + "" + url[i + 1] + "" + url[i + 2]);
                    }
                }
            }

            for (int j = 0; j < lst.Count; j++)
            {
                if (url.Contains(lst[j]))
                {
                    url = url.Replace(lst[j] + "", Convert.ToChar(int.Parse(lst[j].Replace("%", string.Empty), System.Globalization.NumberStyles.HexNumber)).ToString());
                }
            }

            return url;
        }
        #region Device Info

        public static int GetVersionCode()
        {
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            string packageName = currentActivity.Call<string>("getPackageName");
            using AndroidJavaObject info = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

            return info.Get<int>("versionCode");
        }

        public static string GetVersionName()
        {
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            string packageName = currentActivity.Call<string>("getPackageName");
            using AndroidJavaObject info = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
            return info.Get<string>("versionName");
        }

        #endregion
        public static string GetStringFromText(string[] input, string compare)
        {

            string result = string.Empty;
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i].Contains(compare))
                {
                    result = input[i].Split(new char[] { '='}, 2)[1];
                }
            }
            return result;
        }
    
        #region Image cache
        public static bool HasImageCache ()
        {
            return PlayerPrefs.HasKey(keyImageCacheData);
        }

        public static void SetImageCacheData(string data)
        {
            PlayerPrefs.SetString(keyImageCacheData, data);
            PlayerPrefs.Save();
        }

        public static string GetImageCache()
        {
            return PlayerPrefs.GetString(keyImageCacheData, string.Empty);
        }

        public static Dictionary<int, Sprite> dicSpr;

        [System.Serializable]
        public class ImageCache
        {
            public int id_key;
            public int id_value;
            public string title;
            public string uri;
            public string imageUrl;
            public ZALDATOCrossAds.ADS_TYPE adsType;
        }
        #endregion
    }
}
