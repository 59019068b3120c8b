/*
 * Runs a PvP match against a bot. Awake configures the AI from the plane, level range and bot
 * index chosen before the scene and a weighted skill roll. StartGame links the AI's health and
 * score UI, picks the AI sensor from a win-streak table for the bet currency, and starts a random
 * stage. When the match ends, Finishing waits in real time, then decides win, loss or draw. Each
 * result updates the persisted PvP counters and fills the end popup with the payout and ranking
 * points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weight per AISkillStatus used to roll whether the bot gets its skill unlocked.
/// </summary>
[Serializable]
public class WeightedAISkill : SerializableDictionaryBase<AISkillStatus, int>
{
}

public class PvPSceneController : MainPlaySceneController
{
    public StageData[] levelData;
    public int AIIndex;
    public WeightedAISkill AISkillStatusDict;
    public Slider AIHealthSlider;
    public DisplayScore AIScoreDisplay;
    public Text meNameText;
    public Text oppNameText;
    public PvPMatchTable matchByCoinTable;
    public PvPMatchTable matchByGemTable;
    public PvPEndPopup endPopup;
    public float weightedAISkillDelta = 1f;
    
    protected override void Awake()
    {
        base.Awake();
        PlayerPrefsManager.appliedPreItemSupport = 1;
        int planeInd = PlayerPrefsManager.selectedAirplane;
        PlayerPlane playerPlane = SingletonScriptableObject<DataManager>.Instance.playerPlanes[planeInd];
        PlaneSpec spec = PlayerPrefsManager.playerPlaneDataList[planeInd];
        // The upper bound is exclusive, so a plane at level 5 with 10 levels gives an AI level of
        // 3 to 6. The result is clamped to 0 below and to the level count above.
        int rndLevel = UnityEngine.Random.Range(Mathf.Max(0, spec.currentLevel - 2), Mathf.Min(playerPlane.levels.Length, spec.currentLevel + 2));
        gameController.playerController.AILevel = rndLevel;
        gameController.playerController.AIIndex = PlayerPrefsManager.pvpRandomBot;
        gameController.playerController.AICanApplyItem = true;
        
        var skillStatus = AISkillStatusDict.From().TakeOne();
        // The skill is unlocked only when the weighted roll lands on On.
        gameController.playerController.AIUnlockSkill = skillStatus == AISkillStatus.On;
        
        LeaderboardManager.Instance.CurrentUserName(name =>
        {
            if (string.IsNullOrEmpty(name))
                return;

            meNameText.text = name;
        });
        
        // Name stored by the matchmaking screen, so both screens show the same opponent.
        oppNameText.text = PlayerPrefsManager.pvpOppName;
    }
    
    public override void StartGame()
    {
        base.StartGame();
        gameController.playerController.AI.hpSlider = AIHealthSlider;
        gameController.playerController.AI.scoreDisplay = AIScoreDisplay;
        gameController.playerController.AI.UpdateHealthBar();

        var matchTable = PlayerPrefsManager.pvpBet.type == GameCurrencyType.Diamond
            ? matchByGemTable
            : matchByCoinTable;
        // The row index is the win streak capped at the last row, e.g. a streak of 7 with 5 rows
        // uses row 4.
        var weightedSensor = matchTable.winStreaks[Mathf.Min(PlayerPrefsManager.pvpWinStreak,matchTable.winStreaks.Length-1)].weightedLevel;
        gameController.playerController.AI.GetComponent<AIController>().UpdateSensor(weightedSensor.From().TakeOne());

        int rndDiff = UnityEngine.Random.Range(0, levelData.Length);
        // A random stage is picked, but always its first difficulty entry.
        var diff = levelData[rndDiff].diffs[0];
        
        var spec = PlayerPrefsManager.playerPlaneDataList[PlayerPrefsManager.selectedAirplane];
        // Player level is halved with integer division, e.g. level 7 passes 3.
        gameController.StartGame(spec.currentLevel / 2, diff.waves, SingletonScriptableObject<DataManager>.Instance.enviroments[diff.background], diff.enemies);
    }
    
    /// <summary>
    /// Left empty so PvP matches keep no combo.
    /// </summary>
    public override void UpdateCombo()
    {
    }

    public override void OnAIDied()
    {
        base.OnAIDied();
        // Freezes the game as soon as the AI dies, then ends the round as finished by a kill.
        Time.timeScale = 0;
        gameController.playerController.OnGameFinish();
        gameController.EndGame(true);
    }

    public override void FinishGame(bool canRevive)
    {
        base.FinishGame(canRevive);
        StartCoroutine(Finishing(canRevive));
        if (canRevive)
        {
            // When revive is possible the game freezes now. Finishing still runs because it waits
            // in real time.
            Time.timeScale = 0;
        }
    }

    private IEnumerator Finishing(bool canRevive)
    {
        // WaitForSecondsRealtime keeps these delays running while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(2f);
        gameController.playerController.OnGameFinish();
        yield return new WaitForSecondsRealtime(2f);
        Time.timeScale = 0;
        gameController.playerController.HidePlayer(() =>
        {
            // With canRevive the outcome depends only on whether the AI's health reached 0.
            // Otherwise the higher score wins and equal scores draw.
            if (canRevive)
            {
                if (gameController.playerController.AI.healthPoint <= 0)
                {
                    Win();
                }
                else
                {
                    Lose();
                }
            }
            else
            {
                if (gameController.playerController.AI.score < gameController.playerController.player.score)
                {
                    Win();
                }
                else if (gameController.playerController.AI.score > gameController.playerController.player.score)
                {
                    Lose();
                }
                else
                {
                    Draw();
                }
            }
        });
    }

    private void Win()
    {
        LeaderboardManager.Instance.CurrentUserScore(LeaderboardType.PvP, score =>
        {
            PlayerPrefsManager.pvpWinCount++;
            PlayerPrefsManager.pvpWinStreak++;
            PlayerPrefsManager.pvpBestWinStreak = PlayerPrefsManager.pvpWinStreak;
            // Ranking points grow with the streak and are capped: streak 1 gives 3, streak 5 or
            // more gives 7.
            int winStreakIndex = Mathf.Clamp(PlayerPrefsManager.pvpWinStreak-1, 0, 4);
            int rankingReward = 3 + winStreakIndex;
            GameCurrency result = PlayerPrefsManager.pvpBet;
            // The popup shows double the stake as the win payout.
            result.value *= 2;
            endPopup.UpdateView("VICTORY",
                gameController.playerController.player.killCount,
                gameController.enemyTotal,
                result,
                gameController.playerController.player.score,
                rankingReward,
                PlayerPrefsManager.pvpWinStreak,
                score + rankingReward);
            endPopup.gameObject.GetComponent<UIController>().Show();
        });
    }

    private void Lose()
    {
        LeaderboardManager.Instance.CurrentUserScore(LeaderboardType.PvP, score =>
        {
            PlayerPrefsManager.pvpLoseCount++;
            // A loss resets the streak and shows no payout and no ranking points.
            PlayerPrefsManager.pvpWinStreak = 0;
            int rankingReward = 0;
            GameCurrency result = PlayerPrefsManager.pvpBet;
            result.value = 0;
            endPopup.UpdateView("DEFEAT",
                gameController.playerController.player.killCount,
                gameController.enemyTotal,
                result,
                gameController.playerController.player.score,
                rankingReward,
                0,
                score + rankingReward);
            endPopup.gameObject.GetComponent<UIController>().Show();
        });
    }

    private void Draw()
    {
        LeaderboardManager.Instance.CurrentUserScore(LeaderboardType.PvP, score =>
        {
            PlayerPrefsManager.pvpDrawCount++;
            int rankingReward = 1;
            GameCurrency result = PlayerPrefsManager.pvpBet;
            // A draw keeps the streak, gives 1 point and shows half the stake, rounded down by
            // integer division (e.g. 25 becomes 12).
            result.value /= 2;
            endPopup.UpdateView("DRAW",
                gameController.playerController.player.killCount,
                gameController.enemyTotal,
                result,
                gameController.playerController.player.score,
                rankingReward,
                PlayerPrefsManager.pvpWinStreak,
                score + rankingReward);
            endPopup.gameObject.GetComponent<UIController>().Show();
        });
    }

    public void Back()
    {
        // Both exits load the Menu scene with the target screen stored in quickViewScreen.
        QuickGoToScreen(QuickViewScreen.PvPMenu, false);
    }

    public void Menu()
    {
        QuickGoToScreen(QuickViewScreen.Menu, false);
    }
}
