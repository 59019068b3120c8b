/*
 * End-of-match PvP popup. UpdateView credits the reward, fills in the result texts and reports the
 * PvP points to the PvP leaderboard. OnView then reveals sequenceViewObjects one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PvPEndPopup : MonoBehaviour
{
    public GameObject[] sequenceViewObjects;
    public Text resultText;
    public Text killText;
    public Image rewardImage;
    public Text rewardText;
    public Text scoreText;
    public Text matchPointText;
    public Text winStreakText;
    public Text pvpPointText;

    /// <summary>
    /// Each call both adds the reward and reports the score, so calling it twice credits the reward
    /// twice.
    /// </summary>
    public void UpdateView(string result, int theKillTotal, int theEnemyTotal, GameCurrency theReward, int theScore, int theMatchPoint,
        int theWinStreak, long thePvPPoint)
    {
        PlayerPrefsManager.AddMoney(theReward.type, theReward.value, 1);
        resultText.text = result;
        killText.text = theKillTotal + "/" + theEnemyTotal;
        rewardImage.sprite = SingletonScriptableObject<DataManager>.Instance.currencySprites[theReward.type];
        rewardText.text = theReward.value.ToFullNumberString();
        scoreText.text = theScore.ToFullNumberString();
        matchPointText.text = "+" + theMatchPoint;
        winStreakText.text = theWinStreak.ToString();
        pvpPointText.text = thePvPPoint.ToString();

        LeaderboardManager.Instance.ReportScore(LeaderboardType.PvP, thePvPPoint);
    }

    public void OnView()
    {
        StartCoroutine(Showing());
    }

    /// <summary>
    /// Each object is flattened to Y scale 0, activated and stretched back to 1 over 0.05 s, with
    /// 0.2 s between starts; with four objects the last starts at 0.6 s. SetUpdate(true) and
    /// WaitForSecondsRealtime keep the reveal going even when timeScale is 0.
    /// </summary>
    IEnumerator Showing()
    {
        foreach(GameObject o in sequenceViewObjects)
        {
            o.transform.localScale = new Vector3(1, 0, 1);
            o.SetActive(true);
            o.transform.DOScaleY(1, 0.05f).SetUpdate(true).Restart();
            yield return new WaitForSecondsRealtime(0.2f);
        }
    }
}
