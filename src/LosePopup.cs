/*
 * Fills the lose screen with a stage-and-difficulty label and the run's stats. UpdateView also
 * adds the gold to the player's money and to two gold counters, so every call credits it again.
 * OnView scrambles the score into place and unfolds each view object in turn, using unscaled time.
 */
using System.Text;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LosePopup : MonoBehaviour
{
    public GameObject[] sequenceViewObjects;
    public Text stageText;
    public Text scoreText;
    public Text goldText;
    public Text killText;
    public Text healthText;
    public Text goldCollectedText;

    int score;

    public void UpdateView(int score, int killTotal, int enemyTotal, float healthPoint, int gold, int goldCollected)
    {
        var s = new StringBuilder(ScriptLocalization.stage.ToUpper());
        s.Append(" ");
        s.Append(PlayerPrefsManager.selectedLevel + 1);
        s.Append(": ");
        // Difficulty values 0, 1 and 2 add a label. Any other value leaves the label after the
        // colon empty.
        switch (PlayerPrefsManager.selectedLevelDifficulty)
        {
            case 0:
                s.Append(ScriptLocalization.easy.ToUpper());
                break;
            case 1:
                s.Append(ScriptLocalization.normal.ToUpper());
                break;
            case 2:
                s.Append(ScriptLocalization.hard.ToUpper());
                break;
        }
        stageText.text = s.ToString();
        goldText.text = gold.ToFullNumberString();

        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, gold);

        //achievement
        PlayerPrefsManager.AddIntValue(AchievementCounter.CollectedGold.ToString(), gold);

        //dailyQuest
        PlayerPrefsManager.AddIntValue(DailyQuestCounter.DailyCollectedGold.ToString(), gold);

        killText.text = killTotal + "/" + enemyTotal;
        // The P0 format treats healthPoint as a fraction, so 0.75 shows as about 75%. Negative
        // values show as 0.
        healthText.text = string.Format("{0:P0}", Mathf.Max(0, healthPoint));
        goldCollectedText.text = goldCollected.ToFullNumberString();

        this.score = score;
    }

    public void OnView()
    {
        StartCoroutine(Showing());
    }

    private IEnumerator Showing()
    {
        // Passing true to SetUpdate makes the tween ignore Time.timeScale, so it still plays while
        // the game is paused.
        scoreText.DOText(score.ToFullNumberString(), .5f, false, ScrambleMode.Numerals).SetUpdate(UpdateType.Normal, true).Restart(true);

        foreach (var o in sequenceViewObjects)
        {
            o.transform.localScale = new Vector3(1, 0, 1);
            o.SetActive(true);
            o.transform.DOScaleY(1.0f, 0.05f).SetUpdate(UpdateType.Normal, true).Restart(true);

            yield return new WaitForSecondsRealtime(0.2f);
        }
    }
}
