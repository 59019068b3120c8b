/*
 * Runs the splash screen: on a first launch it wipes saved prefs, seeds 2000 gold and the first
 * plane, and goes to the Tutorial scene. On later launches it logs retention milestones, asks the
 * server for out-of-date campaign, endless and PvP level content, writes what comes back into the
 * matching StageData assets and stored version arrays, then loads Menu. Awake only installs
 * callbacks on ZALDATOInitAds, and the real work starts when acFinish fires. Progress is shown
 * through slider and infoText, and the update popup can hold loading through pauseLoadScene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZALDATO;
using SimpleJSON;

public class SplashSceneController : SceneController
{
    /// <summary>
    /// Day thresholds that CheckRetention logs in order; PlayerPrefsManager.retentionIndex points
    /// at the next one not yet logged, so once it reaches the array length (4) no further retention
    /// events are sent.
    /// </summary>
    public int[] retentionDay = new int[] { 1, 7, 14, 30 };

    public Text infoText;
    public Slider slider;
    
    /// <summary>
    /// When a first-run timestamp exists, marks the tutorial finished and keeps prefs; otherwise
    /// wipes all PlayerPrefs unless the saved tutorial step already equals Tutorial.END.
    /// </summary>
    public void Check_Tutorial()
    {
        // A firstRun of -1 means no first-run timestamp has been stored yet, the same test Awake
        // uses.
        if(PlayerPrefsManager.firstRun != -1)
        {
            PlayerPrefs.SetInt("check_Step_tutorial", (int)Tutorial.END);
            return;
        }
        if (PlayerPrefs.HasKey("check_Step_tutorial"))
        {
            if(PlayerPrefs.GetInt("check_Step_tutorial") != (int)Tutorial.END)
            {
                PlayerPrefs.DeleteAll();
            }
        }
        else
        {
            PlayerPrefs.DeleteAll();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Application.targetFrameRate = 60;

        infoText.text = "Initialize...";

        // Captured once so the acFinish closure still sees the first-launch state after
        // PlayerPrefsManager.firstRun is overwritten with a timestamp below.
        var firstRun = PlayerPrefsManager.firstRun == -1;

        if (firstRun)
        {
            // The wipe must come before the seeding writes that follow, or it would erase them
            // too.
            PlayerPrefs.DeleteAll();
            PlayerPrefsManager.AddMoney(new GameCurrency(GameCurrencyType.Gold, 2000), 1);
            // CheckRetention measures elapsed days from this stored launch timestamp.
            PlayerPrefsManager.firstRun = DateTime.UtcNow.ToJavaTimeStamp();
            PlayerPrefsManager.UpdatePlayerPlane(0, 0, PlaneSpec.PlayerPlaneState.Available, false);

            PlayerPrefs.SetInt("check_Step_tutorial", (int)Tutorial.END);
        }
        else
        {
            PlayerPrefs.SetInt("check_Step_tutorial", (int)Tutorial.END);

            // Progress and update-check callbacks are only hooked on later launches; on a first
            // launch the slider jumps straight to 1 when acFinish runs.
            ZALDATOInitAds.acProgress = (progress) =>
            {
                slider.value = progress;
            };

            // Sets pauseLoadScene before showing the update popup; the popup's second callback
            // clears it again, and forceUpdate is passed through as the popup's last argument.
            ZALDATOInitAds.acCheckUpdate = () =>
            {
                pauseLoadScene = true;
                var infoPopup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                infoPopup.Show(
                    string.Empty, 
                    SingletonObject<RemoteConfigManager>.Instance.updateMessage, 
                    () =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                    }, "UPDATE", 
                    () =>
                    {
                        pauseLoadScene = false;
                    }, 
                    SingletonObject<RemoteConfigManager>.Instance.forceUpdate);
            };
        }

        // Assigned in both branches; retention is always checked first, then a first launch resets
        // level selection and opens the tutorial while later launches refresh level content before
        // the menu.
        ZALDATOInitAds.acFinish = () =>
        {
            CheckRetention();

            if (firstRun)
            {
                slider.value = 1f;
                PlayerPrefsManager.selectedLevel = 0;
                PlayerPrefsManager.viewedLevel = 0;
                
                PlayerPrefsManager.selectedLevelDifficulty = 0;
                PlayerPrefsManager.appliedPreItemSupport = 1f;

                LoadScene("Tutorial");
            }
            else
            {
                UpdateContent();
            }
        };
    }

    /// <summary>
    /// Logs one threshold per call and recurses, so several missed milestones are caught up in one
    /// launch. Example: 15 days since first run with index 0 logs 1, 7 and 14, then stops at 30
    /// with index 3. The test is strictly greater than, so a delta of exactly 7 does not yet log
    /// day 7.
    /// </summary>
    void CheckRetention()
    {
        if(PlayerPrefsManager.retentionIndex >= retentionDay.Length) return;

        var now = DateTime.UtcNow.ToJavaTimeStamp();
        var delta = now.DeltaDay(PlayerPrefsManager.firstRun);
        var day = retentionDay[PlayerPrefsManager.retentionIndex];

        if (delta > day)
        {
            SingletonObject<GameAnalytics>.Instance.LogRetention(day);
            PlayerPrefsManager.retentionIndex++;
            CheckRetention();
        }
    }

    /// <summary>
    /// Makes sure the three content directories exist, parses the remote levelConfig into a
    /// StageManager and gathers out-of-date ids per mode. With no ids it loads Menu at once;
    /// otherwise a single GET fetches every listed level, and both the success and the error path
    /// end by loading Menu.
    /// </summary>
    void UpdateContent()
    {
        infoText.text = "Update Content...";
        slider.value = 0;

        if (!Directory.Exists(Constants.campaignDirectory)) Directory.CreateDirectory(Constants.campaignDirectory);
        if (!Directory.Exists(Constants.endlessDirectory)) Directory.CreateDirectory(Constants.endlessDirectory);
        if (!Directory.Exists(Constants.pvpDirectory)) Directory.CreateDirectory(Constants.pvpDirectory);

        var levelConfig = SingletonObject<RemoteConfigManager>.Instance.levelConfig;

        #region TEST
        // In the editor the stored version arrays are emptied and levelConfig is replaced by a
        // fixed JSON listing campaign and pvp ids.
        if (Application.isEditor)
        {
            PlayerPrefsManager.campaignVersions = new int[0];
            PlayerPrefsManager.endlessVersions = new int[0];
            PlayerPrefsManager.pvpVersions = new int[0];

            levelConfig = @"{""campaign"":[172,173,174,175,176],""pvp"":[177,178]}";
        }
        #endregion

        var json = JsonUtility.FromJson<StageManager>(levelConfig);
        var campaignOldLevels = json.OutOfDateCampaignLevels();
        var endlessOldLevels = json.OutOfDateEndlessLevels();
        var pvpOldLevels = json.OutOfDatePvPLevels();

        // One comma-joined id string across all three modes; it is empty only when every
        // out-of-date array is empty.
        var ids = BuildParamIds(campaignOldLevels, endlessOldLevels, pvpOldLevels);

        slider.value = 0.2f;

        if (string.IsNullOrEmpty(ids))
        {
            slider.value = 1f;
            LoadScene("Menu");
        }
        else
        {
            var url = NetworkHelper.zaldatoURL + $"/api/v2/apps/{ZALDATOData.gameID}/configs/update-level?ids={ids}";
            NetworkHelper.Get(this, url, response =>
            {
                slider.value = 0.4f;
                #region CAMPAIGN
                var campaignVersions = PlayerPrefsManager.campaignVersions;

                // Parsed once and read by level id as a string key; each entry carries a 1-based
                // "level" and its "data" content.
                var buildJson = JSON.Parse(response);
                for (var i = 0; i < campaignOldLevels.Length; i++)
                {
                    var id = campaignOldLevels[i];
                    if (buildJson[id.ToString()] != null)
                    {
                        var level = (int) buildJson[id.ToString()]["level"];
                        // Converts the 1-based level to an array slot, e.g. level 3 becomes index
                        // 2 in gameLevels and campaignVersions.
                        var index = level - 1;
                        var levelData = Resources.Load<StageData>($"LevelData/Campaign/Campaign{level}");
                        // Ids whose StageData resource is missing or whose data is null are
                        // skipped, leaving their stored version unchanged.
                        if (!levelData.IsNull())
                        {
                            var data = (string) buildJson[id.ToString()]["data"];
                            if (data != null)
                            {
                                levelData.SaveContent(data);

                                // An existing slot is replaced in place; otherwise levelData is
                                // appended to the end of gameLevels.
                                if (index < SingletonScriptableObject<DataManager>.Instance.gameLevels.Length)
                                {
                                    SingletonScriptableObject<DataManager>.Instance.gameLevels[index] = levelData;
                                }
                                else
                                {
                                    SingletonScriptableObject<DataManager>.Instance.gameLevels = SingletonScriptableObject<DataManager>.Instance.gameLevels.Concat(new[] { levelData }).ToArray();
                                }

                                if (index < campaignVersions.Length)
                                {
                                    campaignVersions[index] = id;
                                }
                                else
                                {
                                    // Grown to the level's index; the levels between stay out of date.
                                    Array.Resize(ref campaignVersions, index + 1);
                                    campaignVersions[index] = id;
                                }
                            }
                        }
                    }
                }
                // Written back once after the loop so the stored array holds every update made
                // above.
                PlayerPrefsManager.campaignVersions = campaignVersions;
                #endregion
                slider.value = 0.6f;
                #region ENDLESS
                var endlessVersions = PlayerPrefsManager.endlessVersions;

                // Same steps as the campaign loop, but DataManager.gameLevels is not touched for
                // endless levels.
                for (var i = 0; i < endlessOldLevels.Length; i++)
                {
                    var id = endlessOldLevels[i];
                    if (buildJson[id.ToString()] != null)
                    {
                        var level = (int) buildJson[id.ToString()]["level"];
                        var index = level - 1;
                        var levelData = Resources.Load<StageData>($"LevelData/Endless/Endless{level}");
                        if (!levelData.IsNull())
                        {
                            var data = (string) buildJson[id.ToString()]["data"];
                            if (data != null)
                            {
                                levelData.SaveContent(data);

                                if (index < endlessVersions.Length)
                                {
                                    endlessVersions[index] = id;
                                }
                                else
                                {
                                    Array.Resize(ref endlessVersions, index + 1);
                                    endlessVersions[index] = id;
                                }
                            }
                        }
                    }
                }
                PlayerPrefsManager.endlessVersions = endlessVersions;
                #endregion
                slider.value = 0.8f;
                #region PvP
                var pvpVersions = PlayerPrefsManager.pvpVersions;

                // Same steps again for PvP levels, with their own resource path and version array.
                for (var i = 0; i < pvpOldLevels.Length; i++)
                {
                    var id = pvpOldLevels[i];
                    if (buildJson[id.ToString()] != null)
                    {
                        var level = (int) buildJson[id.ToString()]["level"];
                        var index = level - 1;
                        var levelData = Resources.Load<StageData>($"LevelData/PvP/PvP{level}");
                        if (!levelData.IsNull())
                        {
                            var data = (string) buildJson[id.ToString()]["data"];
                            if (data != null)
                            {
                                levelData.SaveContent(data);

                                if (index < pvpVersions.Length)
                                {
                                    pvpVersions[index] = id;
                                }
                                else
                                {
                                    Array.Resize(ref pvpVersions, index + 1);
                                    pvpVersions[index] = id;
                                }
                            }
                        }
                    }
                }
                PlayerPrefsManager.pvpVersions = pvpVersions;
                #endregion
                slider.value = 1f;
                // The scene load is queued through UnityMainThreadDispatcher here, whereas the
                // error path calls LoadScene directly.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    LoadScene("Menu");
                });
            }, (responseCode, error) =>
            {
                // On failure the menu still loads, with all stored version arrays left as they
                // were.
                Debug.LogError(error);

                slider.value = 1f;
                LoadScene("Menu");
            });
        }
    }

    /// <summary>
    /// Flattens the arrays in order and appends each id followed by a comma, e.g.
    /// {172,173},{},{177} gives "172,173,177,"; all-empty input gives "", which UpdateContent
    /// treats as nothing to fetch.
    /// </summary>
    string BuildParamIds(params int[][] oldLevels)
    {
        var builder = new System.Text.StringBuilder();
        foreach (var x in oldLevels.SelectMany(x => x))
        {
            builder.Append(x);
            builder.Append(",");
        }
        return builder.ToString();
    }
}
