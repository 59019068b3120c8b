 /*
  * Shows the result of a won stage and grants its reward. UpdateView must run first: it builds the
  * title, saves the score and stars, adds the gold and counter values, and stores the reward and
  * score that later steps use. OnView subscribes to the rewarded-video events, may show a rating
  * prompt and starts the reveal animation, and OnDisable removes the subscriptions. ViewAd starts
  * a video; its success handler adds the gold reward a second time, while its error handler
  * restores the button and explains the failure.
  */
 using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using I2.Loc;
using ZALDATO;
using UnityEngine;
using UnityEngine.UI;

public class WinPopup : MonoBehaviour
{

    public GameObject[] sequenceViewObjects;
    
    public Text stageText;
    
    public Toggle star;
    public Text scoreText;
    public GameObject newHighscoreIndicator;
    public Text killText;
    public Text healthText;
    public Text goldCollectedText;
    public Text goldText;

    public Button x2GoldButton;
    public GameObject x2GoldEff;
    
    public Button nextButton;

    private int goldReward;
    private int score;

    private bool newHighscore;

    public void UpdateView(int theScore, int theKillTotal, int theEnemyTotal, float theHealthPoint, int theGold, int theGoldCollected)
    {
        StringBuilder sb = new StringBuilder(ScriptLocalization.stage.ToUpper());
        sb.Append(" ");
        // selectedLevel is 0-based, so stage index 2 on difficulty 1 gives a title like "STAGE 3:
        // NORMAL" with English texts.
        sb.Append(PlayerPrefsManager.selectedLevel + 1);
        sb.Append(": ");
        switch (PlayerPrefsManager.selectedLevelDifficulty)
        {
            case 0:
                sb.Append(ScriptLocalization.easy.ToUpper());
                break;
            case 1:
                sb.Append(ScriptLocalization.normal.ToUpper());
                break;
            case 2:
                sb.Append(ScriptLocalization.hard.ToUpper());
                break;
        }
        stageText.text = sb.ToString();
        
        goldText.text = theGold.ToFullNumberString();
        

        SaveScore(theScore);
        
        // The gold is added once here; a finished video adds the same amount again.
        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, theGold);
        PlayerPrefsManager.AddIntValue(AchievementCounter.CollectedGold.ToString(), theGold);
        PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyCollectedGold.ToString(), theGold);
        goldReward = theGold;
        score = theScore;
        StageData[] gameLevels = DataManager.Instance.gameLevels;
        // Next is enabled only when a later stage exists in the stage data.
        nextButton.interactable = PlayerPrefsManager.selectedLevel < gameLevels.Length - 1;


        killText.text = theKillTotal + "/" + theEnemyTotal;
        // Health is a fraction: P0 shows 0.75 as 75%, and negative values are clamped to 0%.
        healthText.text = Mathf.Max(0, theHealthPoint).ToString("P0");
        goldCollectedText.text = theGoldCollected.ToFullNumberString();
    }

    private void SaveScore(int score)
    {
        int selLevel = PlayerPrefsManager.selectedLevel;
        int selDiff = PlayerPrefsManager.selectedLevelDifficulty;
        // Difficulty plus one is passed (easy 1, normal 2, hard 3), and the return value decides
        // whether the highscore indicator is shown.
        newHighscore = PlayerPrefsManager.UpdatePlayerLevelData(score, selDiff + 1, selLevel );
        switch (selDiff)
        {
            case 0:
                PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyPassedEasyStage.ToString(), 1);
                break;
            case 1:
                PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyPassedNormalStage.ToString(), 1);
                break;
            case 2:
                PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyPassedHardStage.ToString(), 1);
                break;
        }
        // The star achievement is set to the overall total rather than added to, so repeated wins
        // do not count the same stars twice.
        PlayerPrefsManager.SetIntValue(AchievementCounter.CollectedStar.ToString(),
            PlayerPrefsManager.PlayerTotalStar());

        // The campaign leaderboard gets the sum of scores over all stages, not this score.
        LeaderboardManager.Instance.ReportScore(LeaderboardType.Campaign, PlayerPrefsManager.PlayerTotalScore());
    }

 
    public void OnView()
    {

        List<PlayerLevelData> playerLevelDataList = PlayerPrefsManager.playerLevelDataList;
        PlayerLevelData playerLevelData;
        if (PlayerPrefsManager.selectedLevel < playerLevelDataList.Count)
        {
            playerLevelData = playerLevelDataList[PlayerPrefsManager.selectedLevel];
        }
        else
        {
            playerLevelData = new PlayerLevelData();
        }
        
        // Subscribed here and removed in OnDisable; viewing again without a disable in between
        // would add each handler twice.
        ZALDATOScripts.THIS.OnZALDATOBonusHandler += OnFinishVideoReward;
        ZALDATOScripts.THIS.OnZALDATOVideoError += OnUnfinishVideoReward;
        
        // The rating prompt appears when the stage index equals ratePoint and is then moved five
        // stages on; accepting sets ratePoint to -1, which no stage index matches, so it stops
        // appearing.
        if (PlayerPrefsManager.ratePoint == PlayerPrefsManager.selectedLevel)
        {
            PlayerPrefsManager.ratePoint += 5;
            InfoPopup popup = Instantiate(DataManager.Instance.infoPopupPrefab);
            popup.Show(ScriptLocalization.rate_us, ScriptLocalization.rate_des,
                () =>
                {
                    PlayerPrefsManager.ratePoint = -1;
                    Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
                },
                ScriptLocalization.rate.ToUpper());
        }
        
        StartCoroutine(Showing());
    }
    
    private IEnumerator Showing()
    {
        // SetUpdate(true) makes the tweens ignore time scale, so the popup animates while gameplay
        // is paused; WaitForSecondsRealtime below does the same for the delays.
        scoreText.DOText(score.ToFullNumberString(), 0.5f, false, ScrambleMode.Numerals).SetUpdate(true).OnComplete(() =>
        {
            Color c = newHighscoreIndicator.GetComponent<Image>().color;
            newHighscoreIndicator.GetComponent<Image>().color = c;
            // A new highscore shows the indicator scaling from 2 to 1 and sets the star after that
            // tween; otherwise the indicator is hidden by alpha 0 and the star is set at once.
            if (newHighscore)
            {
                c.a = 1;
                newHighscoreIndicator.transform.localScale = new Vector3(2, 2, 2);
                newHighscoreIndicator.transform.DOScale(new Vector3(1, 1, 1), 0.5f)
                    .SetEase(Ease.OutBack).SetUpdate(true)
                    .OnComplete(() => { star.isOn = true; }).Restart();
            }
            else
            {
                c.a = 0;
                star.isOn = true;
            }

            newHighscoreIndicator.GetComponent<Image>().color = c;
        }).Restart();
        // Each object opens vertically from scale 0 over 0.05 seconds, one every 0.2 seconds.
        foreach (GameObject g in sequenceViewObjects)
        {
            g.transform.localScale = new Vector3(1, 0, 1);
            g.SetActive(true);
            g.transform.DOScaleY(1, 0.05f).SetUpdate(true).Restart();
            yield return new WaitForSecondsRealtime(0.2f);
        }
    }
    
    public void ViewAd()
    {
        // The button is disabled before the video starts so it can't be pressed again while one is
        // playing.
        x2GoldButton.interactable = false;
        x2GoldEff.SetActive(false);
        ZALDATOScripts.THIS.ShowVideoReward(0);
    }
    
    private void OnFinishVideoReward()
    {
        // Adds goldReward again, which with the grant in UpdateView doubles the total, so the
        // label shows goldReward * 2.
        GameCurrency reward = new GameCurrency(GameCurrencyType.Gold, goldReward);
        PlayerPrefsManager.AddMoney(reward);
        GameAnalytics.Instance.LogFinishVideoReward();
        this.goldText.DOText((goldReward * 2).ToFullNumberString(), 1f, false, ScrambleMode.Numerals).SetUpdate(true).Restart();
        this.x2GoldButton.interactable = false;
        this.x2GoldEff.SetActive(false);
    }

    private void OnDisable()
    {
        ZALDATOScripts.THIS.OnZALDATOBonusHandler -= OnFinishVideoReward;
        ZALDATOScripts.THIS.OnZALDATOVideoError -= OnUnfinishVideoReward;
    }

    private void OnUnfinishVideoReward(ZALDATOScripts.ZALDATO_ERROR_TYPE error)
    {
        // On failure the button is re-enabled for another try and the error picks the message; any
        // other error gets a general one.
        this.x2GoldButton.interactable = true;
        this.x2GoldEff.SetActive(true);
        string message = String.Empty;
        switch (error)
        {
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.NO_CONNECTION:
                message = ScriptLocalization.no_internet;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.SKIP_BY_USER:
                message = ScriptLocalization.video_skip;
                break;
            case ZALDATOScripts.ZALDATO_ERROR_TYPE.VIDEO_NOT_AVAIABLE:
                message = ScriptLocalization.video_unavailable;
                break;
            default:
                message = ScriptLocalization.general_error;
                break;
        }
        InfoPopup popup = Instantiate(DataManager.Instance.infoPopupPrefab);
        popup.Show(string.Empty, message);
    }
}
