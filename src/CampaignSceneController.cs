/*
 * Runs one campaign stage from the mission intro to the result screen. Awake loads the selected
 * stage and difficulty, StartGame shows the mission and then starts the waves, and FinishGame
 * chooses win or lose by checking the mission against the player's HP and kill counts. Both end
 * paths wait for the pause panel to close and for real-time delays, then call ShowIntersialAd,
 * which either shows an interstitial or calls OnFinishAd at once. OnFinishAd, or OnFailLoadAd when
 * the ad fails to load, checks the mission again and opens the win or lose popup. Tutorial steps
 * 12 and 13 pause time and point an effect at a button.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ZALDATO;
using static ZALDATO.ZALDATOScripts;

public class CampaignSceneController : MainPlaySceneController {
    /// <summary>
    /// Static handle to the live controller, set in Awake, so other objects can reach this scene's
    /// controller.
    /// </summary>
    public static CampaignSceneController _campaign;
    public GameObject obj_PanelShadow;
    public GameObject obj_Tut_Eff;
    /// <summary>
    /// Instance of obj_Tut_Eff made at tutorial step 12 and reused at step 13, so step 13 expects
    /// it to exist already.
    /// </summary>
    public GameObject obj_crr_obj_Tut_Eff;
    public GameObject btn_Skill;
    public GameObject btn_HomeWin;
    public GameObject btn_HomeLose;
    public PausePopup pausePanel;
    public UIController missionText;
    public UIController winPanel;
    public UIController losePanel;
    public GameObject loseText;
    public GameObject winText;
    public RescuePopup rescuePanel;
    public LevelPanel levelPanel;
    public UIController levelCanvas;

    public FirstTimePopup firstTimePopup;

    public GameObject tutorial;

    /// <summary>
    /// Maximum number of rescue offers per play; with 2, the third revivable loss goes straight to
    /// the ad and lose screen.
    /// </summary>
    public int revive = 2;

    /// <summary>
    /// Rescue offers used so far; it starts at zero in each new scene instance.
    /// </summary>
    private int revivedCount = 0;
    
    StageData currentLevel = null;
    StageMission currentMission;
    
    /// <summary>
    /// Reads the chosen level and difficulty from saved prefs, applies that difficulty's background
    /// and cloud effect, and subscribes to ad events that OnDestroy removes again.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        _campaign = this;

        int level = PlayerPrefsManager.selectedLevel;
        currentLevel = DataManager.Instance.gameLevels[level];
        
        int diffIdx = PlayerPrefsManager.selectedLevelDifficulty;
        currentMission = currentLevel.diffs[diffIdx].mission;

        StageBackground bgIdx = currentLevel.diffs[diffIdx].background;
        LevelEnviroment levelEnviroment = DataManager.Instance.enviroments[bgIdx];
        gameController.background.texture = levelEnviroment.background; 
        gameController.cloudEff.SetActive(levelEnviroment.hasCloud);
        
        // These handlers hang on the shared ad object THIS, so they must be unsubscribed in
        // OnDestroy or a closed scene would still receive ad callbacks.
        ZALDATOScripts.THIS.OnZALDATOAdsClose += OnFinishAd;
        ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler += OnFailLoadAd;

        // Counts plays toward the RemoteConfig adPlayCount gate in CanShowAd; ShowIntersialAd
        // resets it to zero once an ad is actually shown.
        ++PlayerPrefsManager.playCount;

    }

    protected override void OnDestroy() {
        base.OnDestroy();
        ZALDATOScripts.THIS.OnZALDATOAdsClose -= OnFinishAd;
        ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler -= OnFailLoadAd;
    }

    public override void StartGame() {
        base.StartGame();
        disableBack = false;
        StartCoroutine(ShowMission());
    }

    /// <summary>
    /// Turns child i of the tutorial effect on and child j off, then moves the effect under go and
    /// centres it on that object.
    /// </summary>
    public void Set_Poss_obj_Tut_Eff(GameObject go, int i, int j) {
        obj_crr_obj_Tut_Eff.transform.GetChild(i).gameObject.SetActive(true);
        obj_crr_obj_Tut_Eff.transform.GetChild(j).gameObject.SetActive(false);
        obj_crr_obj_Tut_Eff.transform.SetParent(go.transform);
        obj_crr_obj_Tut_Eff.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void Check_Tutotial() {
        // At step 12 the effect is created, pinned to the skill button and the game is frozen with
        // timeScale 0 until the tutorial moves on.
        if (TutController.check_Step_tutorial == 12) {
            obj_PanelShadow.SetActive(true);
            obj_crr_obj_Tut_Eff = Instantiate(obj_Tut_Eff);
            Set_Poss_obj_Tut_Eff(btn_Skill, 3, 2);
            obj_crr_obj_Tut_Eff.transform.GetChild(4).gameObject.SetActive(true);
            obj_crr_obj_Tut_Eff.transform.GetChild(0).gameObject.SetActive(false);
            Time.timeScale = 0;
        }
    }

    public void Show_PanelTut_EndGame(GameObject go) {
        // Step 13 reuses the effect from step 12 and points it at whichever end-screen Home button
        // is passed in.
        if (TutController.check_Step_tutorial == 13) {
            obj_PanelShadow.SetActive(true);
            obj_crr_obj_Tut_Eff.SetActive(true);
            Set_Poss_obj_Tut_Eff(go, 3, 2);
            obj_crr_obj_Tut_Eff.transform.GetChild(4).gameObject.SetActive(true);
            obj_crr_obj_Tut_Eff.transform.GetChild(0).gameObject.SetActive(false);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Shows the mission text for 3 seconds, waits 1 more, starts the waves, and after 3.5 seconds
    /// checks for the skill tutorial. These waits use scaled time, so they stall while timeScale is
    /// 0.
    /// </summary>
    private IEnumerator ShowMission() {
        missionText.Show();
        yield return new WaitForSeconds(3f);
        missionText.Hide();
        yield return new WaitForSeconds(1f);

        StageDiff stageDiff = currentLevel.diffs[PlayerPrefsManager.selectedLevelDifficulty];
        gameController.StartGame(0, stageDiff.waves, DataManager.Instance.enviroments[stageDiff.background], stageDiff.enemies);

        yield return new WaitForSeconds(3.5f);
        Check_Tutotial();
    }

    /// <summary>
    /// Ignored once the game has ended or when time is already frozen, for example by a tutorial
    /// step or a revive, so the pause panel cannot open on top of those.
    /// </summary>
    public override void PauseGame() {
        lock (this) {
            if (gameController.gameEnded) {
                return;
            }

            if (Time.timeScale == 0) {
                return;
            }

            Time.timeScale = 0;
            GameAnalytics.Instance.LogPauseGame(true);
            pausePanel.UpdateView(currentMission.Description());
            pausePanel.GetComponent<UIController>().Show();
        }
    }

    public override void FinishGame(bool canRevive) {
        base.FinishGame(canRevive);
        // The mission check decides the outcome, so a player who survives but misses the mission
        // target still takes the lose path.
        var missionIsCompleted = CheckMission();
        if (missionIsCompleted) {
            WinGame();
        }
        else {
            LoseGame(canRevive);
        }
    }

    /// <summary>
    /// With a revive possible, time freezes at once so the fight stops while the coroutine waits in
    /// real time to offer a rescue.
    /// </summary>
    public void LoseGame(bool canRevive) {
        lock (this) {
            if (canRevive) {
                Time.timeScale = 0;
            }

            StartCoroutine(ShowLosePanelAfterSecond(canRevive));
        }
    }

    public void WinGame() {
        lock (this) {
            StartCoroutine(ShowWinPanelAfterSecond());
            // Enemy bullets still in flight are sent back to their pools, so they cannot hit the
            // player during the win sequence.
            GameObject[] enemyBulletObject = GameObject.FindGameObjectsWithTag("EnemyBullet");
            foreach (GameObject go in enemyBulletObject) {
                go.GetComponent<PooledObject>().ReturnToPool();
            }

            GameObject[] enemyBulletHitableObject = GameObject.FindGameObjectsWithTag("EnemyBulletHitable");
            foreach (GameObject go in enemyBulletHitableObject) {
                go.GetComponent<PooledObject>().ReturnToPool();
            }
        }
    }

    /// <summary>
    /// Realtime waits are used because timeScale may already be 0 here. Without revive it shows the
    /// lose text and then the ad. A revive offer is made only while revivedCount is below revive:
    /// declining leads to the ad, accepting calls gameController.Continue.
    /// </summary>
    private IEnumerator ShowLosePanelAfterSecond(bool canRevive) {
        yield return new WaitUntil(() => !pausePanel.gameObject.activeInHierarchy);
        yield return new WaitForSecondsRealtime(4);
        gameController.playerController.OnGameFinish();

        if (!canRevive) {
            loseText.gameObject.SetActive(true);
            yield return new WaitForSecondsRealtime(2);

            Time.timeScale = 0;
            gameController.playerController.HidePlayer(()=> {
                loseText.gameObject.SetActive(false);
                ShowIntersialAd(AdStageStatus.Lose);
            });
        }
        else if(revivedCount >= revive) {
            ShowIntersialAd(AdStageStatus.Lose);
        }
        else {
            ++revivedCount;
            rescuePanel.Show(()=> {
                ShowIntersialAd(AdStageStatus.Lose);
            }, ()=> {
                gameController.Continue();
            });
        }
    }

    /// <summary>
    /// Opened after the ad step. It freezes time, raises the lose counters and logs analytics, then
    /// fills the lose popup.
    /// </summary>
    private void ShowLosePanel() {
        Time.timeScale = 0;
        SoundManager.instance.PlaySingle(DataManager.Instance.defaultSounds[SoundType.LoseSound], 1, true);
        ++PlayerPrefsManager.loseContinuous;
        PlayerPrefsManager.IncreasePlayerLevelLoseCount(PlayerPrefsManager.selectedLevel, PlayerPrefsManager.selectedLevelDifficulty);

        int playerStageIndex = PlayerPrefsManager.selectedLevel;
        // A stage with no saved record yet gets a fresh PlayerLevelData instead of an out-of-range
        // index.
        PlayerLevelData stageData = PlayerPrefsManager.playerLevelDataList.Count <= playerStageIndex ? new PlayerLevelData() :  PlayerPrefsManager.playerLevelDataList[playerStageIndex];
        
        int diffIdx = PlayerPrefsManager.selectedLevelDifficulty;
        int planeIdx = PlayerPrefsManager.selectedAirplane;
        PlaneSpec planeData = PlayerPrefsManager.playerPlaneDataList[planeIdx];

        // Detailed loss analytics are logged only when the selected difficulty index is at or
        // above the stage's star value, the same test the win path uses for a first clear.
        if(diffIdx >= stageData.star) {
            // Builds a flag mask of the pre-game items that were applied, e.g. ammo plus health
            // gives Damange | Health.
            PreItemType appliedItem = 0;
            if(PlayerPrefsManager.appliedPreItemAmmo > 0) {
                appliedItem |= PreItemType.Damange;
            }
            if(PlayerPrefsManager.appliedPreItemHealth > 0) {
                appliedItem |= PreItemType.Health;
            }
            if(PlayerPrefsManager.appliedPreItemSkill > 0) {
                appliedItem |= PreItemType.Skill;
            }
            if(PlayerPrefsManager.appliedPreItemSupport > 0) {
                appliedItem |= PreItemType.Support;
            }

            GameAnalytics.Instance.LogLoseStage(
                playerStageIndex + 1, diffIdx + 1,
                gameController.gameEnded ? gameController.spawnerCount : 1000, planeIdx, planeData.currentLevel, (int)appliedItem, stageData.diffLoseCounts[diffIdx]);
        }
        GameAnalytics.Instance.LogLoseContinuous(PlayerPrefsManager.loseContinuous);

        LosePopup losePopup = losePanel.gameObject.GetComponent<LosePopup>();
        PlayerPlane plane = DataManager.Instance.playerPlanes[planeIdx];
        // bonusPoint is a percent. Gold collected 123 with a bonus of 15 gives 123 * 1.15 =
        // 141.45, rounded up to 142.
        float bonusPerc = plane.levels[planeData.currentLevel].bonusPoint / 100f;
        losePopup.UpdateView(
            gameController.playerController.player.score,
            gameController.killedCount,
            gameController.enemyTotal,
            gameController.playerController.RemainPercentPlayerHP(),
            Mathf.CeilToInt(gameController.playerController.goldCollected * (1 + bonusPerc)),
            gameController.playerController.goldCollected);
        losePanel.Show();
        Show_PanelTut_EndGame(btn_HomeLose);
    }

    /// <summary>
    /// Waits for the pause panel to close and 4 real seconds, then gathers the remaining items.
    /// Gold buffs are applied to the player before pooling, so uncollected gold still counts.
    /// </summary>
    private IEnumerator ShowWinPanelAfterSecond() {
        yield return new WaitUntil(() => !pausePanel.gameObject.activeInHierarchy);
        yield return new WaitForSecondsRealtime(4);

        //Deactive all items
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (var item in items) {
            GoldBuff goldBuff = item.GetComponentInChildren<GoldBuff>();
            if(goldBuff != null) {
                goldBuff.Apply(gameController.playerController.player.gameObject);
                goldBuff.ReturnToPool();
            }
            else {
                item.GetComponent<PooledObject>().ReturnToPool();
            }
        }
        
        //End game
        gameController.playerController.OnGameFinish();
        winText.SetActive(true);
        SoundManager.instance.PlaySingle(DataManager.Instance.defaultSounds[SoundType.WinSound], 1, true);
        yield return new WaitForSecondsRealtime(2);
        // Time is frozen before HidePlayer, and its callback then shows the first-clear reward
        // popup or goes straight to the ad.
        Time.timeScale = 0;
        gameController.playerController.HidePlayer(()=> {
            winText.SetActive(false);

            int playerStageIndex = PlayerPrefsManager.selectedLevel;
            PlayerLevelData stageData = PlayerPrefsManager.playerLevelDataList.Count <= playerStageIndex ? new PlayerLevelData() :  PlayerPrefsManager.playerLevelDataList[playerStageIndex];
            int diffIdx = PlayerPrefsManager.selectedLevelDifficulty; 

            //First pass stage with this difficult
            if(diffIdx >= stageData.star) {
                //Show reward
                StageData campaignStageData = DataManager.Instance.gameLevels[playerStageIndex];
                GameCurrency reward = campaignStageData.diffs[diffIdx].firstReward;
                firstTimePopup.Show(reward, () => ShowIntersialAd(AdStageStatus.Pass));
            }
            else {
                 ShowIntersialAd(AdStageStatus.Pass);
            }
        });
    }

    /// <summary>
    /// Raises the win count and resets the losing streak. The max level grows only when the level
    /// just won is the current max, e.g. winning level 4 with max 4 makes it 5, while replaying
    /// level 2 changes nothing.
    /// </summary>
    private void ShowWinPanel() {
        ++PlayerPrefsManager.winCount;
        PlayerPrefsManager.loseContinuous = 0;

        int levelIdx = PlayerPrefsManager.selectedLevel;
        if (levelIdx == PlayerPrefsManager.playerMaxLevel) {
            ++PlayerPrefsManager.playerMaxLevel;
            PlayerPrefsManager.unlockNewLevel = true;

            PlayerPrefsManager.SetIntValue(AchievementCounter.GotLevel.ToString(), PlayerPrefsManager.playerMaxLevel);
            GameAnalytics.Instance.SaveUserPropertiesMaxLevel(PlayerPrefsManager.playerMaxLevel);
        }

        WinPopup winPopup = winPanel.gameObject.GetComponent<WinPopup>();
        PlayerPlane plane = DataManager.Instance.playerPlanes[PlayerPrefsManager.selectedAirplane];
        PlaneSpec planeData = PlayerPrefsManager.playerPlaneDataList[PlayerPrefsManager.selectedAirplane];
        float bonusPerc = plane.levels[planeData.currentLevel].bonusPoint / 100f;
        winPopup.UpdateView(
            gameController.playerController.player.score,
            gameController.killedCount,
            gameController.enemyTotal,
            gameController.playerController.RemainPercentPlayerHP(),
            Mathf.CeilToInt(gameController.playerController.goldCollected * (1 + bonusPerc)),
            gameController.playerController.goldCollected);
        winPanel.Show();
        Show_PanelTut_EndGame(btn_HomeWin);
    }

    /// <summary>
    /// Zero HP always fails. HPPC and KillPC compare fractions, e.g. 30 kills of 40 enemies gives
    /// 0.75 against the mission value, while KillTotal compares a raw kill count. Any other mission
    /// type passes.
    /// </summary>
    private bool CheckMission() {
        float playerHp = gameController.playerController.RemainPercentPlayerHP();
        if (playerHp <= 0) {
            return false;
        }
        
        switch(currentMission.type) {
            case StageMissionType.HPPC:
                if(playerHp < currentMission.value) { return false; }
                return true;
            
            case StageMissionType.KillTotal:
                if(gameController.killedCount < currentMission.value) { return false; }
                return true;
            
            case StageMissionType.KillPC:
                float killPCValue = (float)gameController.killedCount / gameController.enemyTotal;
                if(killPCValue < currentMission.value) { return false; }
                return true;
            
            default: break;
        }

        return true;
    }

    public void BackToMap() {
        QuickGoToScreen(QuickViewScreen.Map, false);
    }

    /// <summary>
    /// Puts both Home buttons back to sorting order 15 and, at tutorial step 13, advances to step
    /// 14 and saves it so the tutorial does not repeat.
    /// </summary>
    public void Btn_HomeTut() {
        btn_HomeLose.GetComponent<Canvas>().sortingOrder = 15;
        btn_HomeWin.GetComponent<Canvas>().sortingOrder = 15;
        if (TutController.check_Step_tutorial == 13) {
            TutController.check_Step_tutorial = 14;
            PlayerPrefs.SetInt("check_Step_tutorial", TutController.check_Step_tutorial);
        }
    }

    public void Btn_UpgrageEndLose() {
        btn_HomeLose.GetComponent<Canvas>().sortingOrder = 15;
        btn_HomeWin.GetComponent<Canvas>().sortingOrder = 15;
    }
    
    /// <summary>
    /// With no-ads or a failed CanShowAd gate, OnFinishAd runs at once so the result panel still
    /// appears; otherwise the panel waits for the ad-close event.
    /// </summary>
    public void ShowIntersialAd(AdStageStatus status) {
        if (PlayerPrefsManager.noAd) {
            this.OnFinishAd(AD_TYPE.INTERSTITIAL);
            return;
        }

        if (!CanShowAd(status)) {
            this.OnFinishAd(AD_TYPE.INTERSTITIAL);
            return;
        }   
            
        PlayerPrefsManager.playCount = 0;
        THIS.ShowInterstitial();
    }

    /// <summary>
    /// With no-ads this calls OnFinishAd with BANNER, which returns early because only
    /// interstitials open result panels.
    /// </summary>
    public void ShowBanner() {
        if (PlayerPrefsManager.noAd) {
            this.OnFinishAd(AD_TYPE.BANNER);
            return;
        }

        THIS.ShowBanner();
    }

    /// <summary>
    /// Runs only after the game has ended and only for interstitials. The panel work is queued on
    /// UnityMainThreadDispatcher so the UI changes run on Unity's main thread.
    /// </summary>
    void OnFinishAd(AD_TYPE type) {
        if (gameController.gameEnded == false) {
            return;
        }

        if (type != AD_TYPE.INTERSTITIAL) {
            return;
        }
            
        UnityMainThreadDispatcher.Instance().Enqueue(() => {
            if (CheckMission()) {
                ShowWinPanel();
            } 
            else {
                ShowLosePanel();
            }
        });
    }

    /// <summary>
    /// Same outcome as a closed ad, so a failed load still leads to the win or lose panel.
    /// </summary>
    void OnFailLoadAd(AD_TYPE type, string mess) {
        if (gameController.gameEnded == false) {
            return;
        }

        if (type != AD_TYPE.INTERSTITIAL) {
            return;
        }

        if (CheckMission()) {
            ShowWinPanel();
        }
        else {
            ShowLosePanel();
        }
    }

    /// <summary>
    /// Blocks levels beyond the max unlocked level, then levels whose star requirement is unmet,
    /// filling the needed count into the STAR parameter. Otherwise it opens the level panel,
    /// showing index + 1 as the number, with play and plane-shop callbacks.
    /// </summary>
    public void SelectLevel(int index) {
        if(index > PlayerPrefsManager.playerMaxLevel) {
            InfoPopup infoPopup = Instantiate(DataManager.Instance.infoPopupPrefab);
            infoPopup.Show(ScriptLocalization.stage_locked, ScriptLocalization.stage_locked_order, null, null, null, false);
            return;
        }
        if(!Extension.isLevelAvailable(index, out int force)) {
            InfoPopup infoPopup = Instantiate(DataManager.Instance.infoPopupPrefab);
            string desc = ScriptLocalization.stage_locked_star;
            Dictionary<string, object> replace = new Dictionary<string, object>();
            replace.Add("STAR", force.ToString());
            LocalizationManager.ApplyLocalizationParams(ref desc, replace);
            infoPopup.Show(ScriptLocalization.stage_locked, desc, null, null, null, false);
            return;
        }

        THIS.HideBanner();
        StageData levelData = DataManager.Instance.gameLevels[index];
        PlayerLevelData stageData = PlayerPrefsManager.playerLevelDataList.Count <= index ? new PlayerLevelData() :  PlayerPrefsManager.playerLevelDataList[index];
        levelPanel.UpdateViewWithLevel(stageData, levelData, index + 1, () => {
            LoadScene("MainPlay");
        }, () => {
            QuickGoToScreen(QuickViewScreen.PlaneShop, false);
        });
        levelCanvas.Show();
    }

    public void Replay() {
        btn_HomeLose.GetComponent<Canvas>().sortingOrder = 15;
        btn_HomeWin.GetComponent<Canvas>().sortingOrder = 15;
        SelectLevel(PlayerPrefsManager.selectedLevel);
    }

    public void Next() {
        btn_HomeLose.GetComponent<Canvas>().sortingOrder = 15;
        btn_HomeWin.GetComponent<Canvas>().sortingOrder = 15;
        // At the last level of gameLevels the button does nothing.
        if(PlayerPrefsManager.selectedLevel >= DataManager.Instance.gameLevels.Length - 1) {
            return;
        }
        SelectLevel(PlayerPrefsManager.selectedLevel + 1);
    }

    /// <summary>
    /// Three remote gates must all pass: the level index is at least adStageIndex, enough plays
    /// have built up since the last ad, and the outcome's bit is set in the adStageStatus mask.
    /// </summary>
    bool CanShowAd(AdStageStatus status) {
        int adStageIdx = RemoteConfigManager.Instance.adStageIndex;
        if (PlayerPrefsManager.selectedLevel < adStageIdx) {
            return false;
        }
        
        int adPlayCount = RemoteConfigManager.Instance.adPlayCount;
        if(PlayerPrefsManager.playCount < adPlayCount) {
            return false;
        }

        AdStageStatus adStageStatus = RemoteConfigManager.Instance.adStageStatus;
        if((adStageStatus & status) == 0) {
            return false;
        }
        
        return true;
    }
}
