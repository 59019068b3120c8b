// Stand-in for the ZALDATO ad and remote-config SDK: its hub object (init, ads, rewarded video, cross-promo lists).
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace ZALDATO
{
    public class ZALDATOScripts : MonoBehaviour
    {
        public enum AD_TYPE { INTERSTITIAL, BANNER, VIDEO_REWARD, UNITY_VIDEO, MOREGAME, MY_INTERSTITIAL }
        public enum ZALDATO_ERROR_TYPE { NO_CONNECTION, SKIP_BY_USER, VIDEO_NOT_AVAIABLE }
        public delegate void ZALDATOBonusHandler();

        public event Action<AD_TYPE> OnZALDATOAdsClose;
        public event Action<AD_TYPE, string> OnZALDATOAdsLoadFailHandler;
        public event ZALDATOBonusHandler OnZALDATOBonusHandler;
        Action<Bonus> remoteCfHandler;

        // A handler added after init still gets the pairs already received, as the SDK keeps its config.
        public event Action<Bonus> OnZALDATORemoteCfHandler
        {
            add
            {
                remoteCfHandler += value;
                foreach (var pair in remoteConfig)
                    value?.Invoke(MakeBonus(pair.Key, pair.Value));
            }
            remove { remoteCfHandler -= value; }
        }
        public event Action<ZALDATO_ERROR_TYPE> OnZALDATOVideoError;

        // Facebook Audience Network views: none here, so they stay null.
        public object fbAdView;
        public object fbInterstitialAd;
        public GameObject gCanvasMoreGame;

        // The pairs of the last init (empty when the server could not be reached), for late readers.
        public static readonly Dictionary<string, string> remoteConfig = new Dictionary<string, string>();

        static ZALDATOScripts instance;
        bool initRunning;
        GameObject itemHolder;

        public static ZALDATOScripts THIS
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("ZALDATOScripts");
                    var sdk = go.AddComponent<ZALDATOScripts>();
                    if (instance == null)
                    {
                        instance = sdk;
                        DontDestroyOnLoad(go);
                    }
                }
                return instance;
            }
        }

        static void Log(string line)
        {
            Debug.Log("[ZALDATO] " + line);
        }

        void Awake()
        {
            if (instance != null && instance != this)
            {
                // A second SDK object (the splash scene loaded again): the first one runs init again.
                instance.Init();
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            EnsureLists();
        }

        void Start()
        {
            Init();
        }

        public void Init()
        {
            if (initRunning)
                return;
            initRunning = true;
            StartCoroutine(InitRoutine());
        }

        IEnumerator InitRoutine()
        {
            // One frame first, so the scene's Awake calls have set the ZALDATOInitAds callbacks.
            yield return null;
            Log("init, game " + ZALDATOData.gameID);
            EnsureLists();
            if (string.IsNullOrEmpty(ZALDATOData.deviceID))
                ZALDATOData.deviceID = "standin-device";
            if (string.IsNullOrEmpty(ZALDATOData.GamePackage))
                ZALDATOData.GamePackage = "com.example.game";
            Progress(0.1f);

            var url = ZALDATOData.zaldatoGetAdsConfig + ZALDATOData.gameID + "/configs/remote";
            var request = new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
            request.timeout = 10;
            yield return request.SendWebRequest();
            Progress(0.5f);

            remoteConfig.Clear();
            if (request.isNetworkError || request.responseCode != 200)
            {
                Log("remote config unavailable: " + (request.error ?? ("HTTP " + request.responseCode)));
            }
            else
            {
                try
                {
                    ReadPairs(request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    Log("remote config unreadable: " + e.Message);
                }
            }

            foreach (var pair in remoteConfig)
                remoteCfHandler?.Invoke(MakeBonus(pair.Key, pair.Value));
            Log("remote config: " + remoteConfig.Count + " pairs");
            ZALDATOData.isConfigLoaded = remoteConfig.Count > 0;

            LoadCrossAds();
            Progress(0.9f);

            string update;
            if (remoteConfig.TryGetValue("checkUpdate", out update) && update.Trim().ToLowerInvariant() == "true")
            {
                Log("update asked by config");
                ZALDATOInitAds.acCheckUpdate?.Invoke();
            }

            Progress(1f);
            initRunning = false;
            Log("init finished");
            ZALDATOInitAds.acFinish?.Invoke();
        }

        static Bonus MakeBonus(string key, string value)
        {
            var bonus = new Bonus();
            bonus.SetKey(key);
            bonus.SetValue(value);
            return bonus;
        }

        static void Progress(float value)
        {
            ZALDATOInitAds.acProgress?.Invoke(value);
        }

        static void ReadPairs(string text)
        {
            var data = JsonMapper.ToObject(text);
            if (!data.IsObject)
                return;
            foreach (var key in data.Keys)
            {
                var value = data[key];
                remoteConfig[key] = value == null ? null : value.IsString ? (string)value : value.ToJson();
            }
            ZALDATOData.appConfig = text;
        }

        static void EnsureLists()
        {
            ZALDATOData.lstBanner = ZALDATOData.lstBanner ?? new List<GameItem>();
            ZALDATOData.lstInter = ZALDATOData.lstInter ?? new List<GameItem>();
            ZALDATOData.lstIcon = ZALDATOData.lstIcon ?? new List<GameItem>();
            ZALDATOData.lstMoreGame = ZALDATOData.lstMoreGame ?? new List<GameItem>();
            ZALDATOData.lstItems = ZALDATOData.lstItems ?? new List<GameItem>();
            ZALDATOData.dicSpr = ZALDATOData.dicSpr ?? new Dictionary<int, Sprite>();
            ZALDATOKeyID.lstMoreGame = ZALDATOKeyID.lstMoreGame ?? ZALDATOData.lstMoreGame;
        }

        // The cross-promo list: config key "crossAds", a JSON array of {id, adsType (ADS_TYPE flags), title, uri, imageUrl}.
        void LoadCrossAds()
        {
            EnsureLists();
            string text;
            if (!remoteConfig.TryGetValue("crossAds", out text) || string.IsNullOrEmpty(text))
            {
                ZALDATOInitAds.acFinishLoadIcon?.Invoke();
                return;
            }
            if (itemHolder != null)
                Destroy(itemHolder);
            var holder = itemHolder = new GameObject("ZALDATOItems");
            holder.SetActive(false);
            holder.transform.SetParent(transform, false);
            ZALDATOData.lstBanner.Clear();
            ZALDATOData.lstInter.Clear();
            ZALDATOData.lstIcon.Clear();
            ZALDATOData.lstMoreGame.Clear();
            ZALDATOData.lstItems.Clear();
            ZALDATOData.lstMoreGameID.Clear();
            var items = JsonMapper.ToObject(text);
            for (int i = 0; i < items.Count; i++)
            {
                var entry = items[i];
                int id = (int)entry["id"];
                var flags = (ZALDATOCrossAds.ADS_TYPE)(int)entry["adsType"];
                foreach (ZALDATOCrossAds.ADS_TYPE type in Enum.GetValues(typeof(ZALDATOCrossAds.ADS_TYPE)))
                {
                    if ((flags & type) == 0)
                        continue;
                    var item = holder.AddComponent<GameItem>();
                    item.id = id;
                    item.adsType = type;
                    item.title = (string)entry["title"];
                    item.uri = (string)entry["uri"];
                    item.imageUrl = (string)entry["imageUrl"];
                    ZALDATOData.lstItems.Add(item);
                    if (type == ZALDATOCrossAds.ADS_TYPE.BANNER) ZALDATOData.lstBanner.Add(item);
                    if (type == ZALDATOCrossAds.ADS_TYPE.INTERESTITIAL) ZALDATOData.lstInter.Add(item);
                    if (type == ZALDATOCrossAds.ADS_TYPE.ICON) ZALDATOData.lstIcon.Add(item);
                    if (type == ZALDATOCrossAds.ADS_TYPE.MOREGAME)
                    {
                        ZALDATOData.lstMoreGame.Add(item);
                        ZALDATOData.lstMoreGameID.Add(id);
                    }
                }
                // Art is not fetched here: each promoted game gets a blank sprite.
                if (!ZALDATOData.dicSpr.ContainsKey(id))
                    ZALDATOData.dicSpr[id] = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f), 100f);
            }
            ZALDATOData.totalIcon = ZALDATOData.lstIcon.Count;
            ZALDATOData.isAdsLoaded = true;
            ZALDATOData.SetImageCacheData(JsonMapper.ToJson(new List<int>(ZALDATOData.dicSpr.Keys)));
            Log("cross ads: " + ZALDATOData.lstIcon.Count + " icons, " + ZALDATOData.lstMoreGame.Count + " more games");
            ZALDATOInitAds.acFinishLoadIcon?.Invoke();
        }

        public void ShowInterstitial()
        {
            Log("interstitial shown and closed");
            OnZALDATOAdsClose?.Invoke(AD_TYPE.INTERSTITIAL);
        }

        public void ShowBanner()
        {
            Log("banner shown and closed");
            OnZALDATOAdsClose?.Invoke(AD_TYPE.BANNER);
        }

        public void HideBanner()
        {
            Log("banner hidden");
        }

        public void ShowVideoReward(int index)
        {
            Log("rewarded video " + index + " watched to the end");
            OnZALDATOBonusHandler?.Invoke();
            OnZALDATOAdsClose?.Invoke(AD_TYPE.VIDEO_REWARD);
        }

        public void ShowUnityVideo()
        {
            Log("unity video watched to the end");
            OnZALDATOBonusHandler?.Invoke();
            OnZALDATOAdsClose?.Invoke(AD_TYPE.UNITY_VIDEO);
        }

        public void ShowMoreGame()
        {
            Log("more games: " + ZALDATOData.lstMoreGame.Count);
            if (gCanvasMoreGame == null)
                return;
            // Its panels come back too, as closing switched them off.
            foreach (Transform child in gCanvasMoreGame.transform)
                child.gameObject.SetActive(true);
            gCanvasMoreGame.SetActive(true);
        }

        public void ShowMyInterstitial()
        {
            ShowMoreGame();
            OnZALDATOAdsClose?.Invoke(AD_TYPE.MY_INTERSTITIAL);
        }

        public static void actionClick(ZALDATOCrossAds.ADS_TYPE type, string id)
        {
            Log("click " + type + " " + id);
        }
    }
}
