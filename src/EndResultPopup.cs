/*
 * Fills a result popup with score, kills out of the enemy total, remaining health as a whole
 * percent and gold, and shows or hides the new-highscore image through its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndResultPopup : MonoBehaviour {
    public Text scoreText;
    public GameObject newHighscoreIndicator;

    public Text killText;
    public Text healthText;
    public Text goldText;

    public void UpdateView(int score, bool newHighscore, int killTotal, int enemyTotal, float healthPoint, int gold) {
        scoreText.text = score.ToFullNumberString();
        killText.text = killTotal + "/" + enemyTotal;
        // Health arrives as a fraction; negatives become 0, and 0.456 shows as 45% because the
        // value is floored.
        healthPoint = Mathf.Max(0, healthPoint);
        healthText.text = Mathf.FloorToInt(healthPoint * 100) + "%";
        goldText.text = gold.ToFullNumberString();
        // The indicator stays active either way; only its alpha changes, 1 to show it and 0 to
        // hide it.
        Color color = newHighscoreIndicator.GetComponent<Image>().color;
        if (newHighscore) {
            color.a = 1;
        } else {
            color.a = 0;
        }

        newHighscoreIndicator.GetComponent<Image>().color = color;
    }
}
