/*
 * Fills the PvP stats popup each time it opens, using the signed-in name and PvP leaderboard score
 * plus the local win, loss, draw and best-streak counters. Closing it resets every field to a
 * dash.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvPStatsPopup : MonoBehaviour
{
    public Text nameText;
    public Text winText;
    public Text loseText;
    public Text drawText;
    public Text pvpPointText;
    public Text winStreakText;
    
    private void OnEnable()
    {
        LeaderboardManager.Instance.CurrentUserName(name =>
        {
            // Without a signed-in name nothing is filled, so the dashes from OnDisable stay
            // visible.
            if (string.IsNullOrEmpty(name))
                return;
                
            LeaderboardManager.Instance.CurrentUserScore(LeaderboardType.PvP, score =>
            {
                nameText.text = name;
                winText.text = PlayerPrefsManager.pvpWinCount.ToString();
                loseText.text = PlayerPrefsManager.pvpLoseCount.ToString();
                drawText.text = PlayerPrefsManager.pvpDrawCount.ToString();
                pvpPointText.text = score.ToString();
                winStreakText.text = PlayerPrefsManager.pvpBestWinStreak.ToString();
            });
        });
    }

    private void OnDisable()
    {
        // Resets to placeholders so old values are not shown while the next open waits on the
        // leaderboard callbacks.
        nameText.text = "-";
        winText.text = "-";
        loseText.text = "-";
        drawText.text = "-";
        pvpPointText.text = "-";
        winStreakText.text = "-";
    }
}
