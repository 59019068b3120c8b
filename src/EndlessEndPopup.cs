/*
 * Fills and animates the endless-mode end screen and pays out the run's gold. UpdateView must run
 * first: it stores the score and gold, saves a new high score, reports the score to the
 * leaderboard and credits gold to the wallet and counters. OnView then subscribes to the
 * video-reward events and plays the reveal coroutine. ViewAd requests a reward video; success
 * credits the stored gold a second time, and failure re-enables the button and shows a localized
 * message. OnDisable removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndlessEndPopup : MonoBehaviour {
	public GameObject[] sequenceViewObjects;
	public Text scoreText;
	public GameObject newHighscoreIndicator;
	public Text killText;
	public Text goldCollectedText;
	public Text goldText;
	public Button x2GoldButton;

	private bool isNewHighScore;
	private int score;
	private int goldBonus;

	public void UpdateView(int score, int killTotal, int enemyTotal, int gold, int goldCollected) {
		scoreText.text = score.ToFullNumberString();
		killText.text = killTotal + "/" + enemyTotal;
		goldText.text = gold.ToFullNumberString();

		Color c = newHighscoreIndicator.GetComponent<Image>().color;

		// Compared before the save below, so a score equal to the stored best does not count as a
		// new high score.
		isNewHighScore = (score > PlayerPrefsManager.endlessScore);

		if (isNewHighScore) {
			PlayerPrefsManager.endlessScore = score;
			c.a = 1.0f;
		} else {
			c.a = 0.0f;
		}
		// Color is a struct, so the changed copy has to be assigned back to take effect.
		newHighscoreIndicator.GetComponent<Image>().color = c;

		LeaderboardManager.Instance.ReportScore(LeaderboardType.Endless, score);

		PlayerPrefsManager.AddMoney (GameCurrencyType.Gold, gold);
		PlayerPrefsManager.AddIntValue (AchievementCounter.CollectedGold.ToString (), gold);
		PlayerPrefsManager.AddIntValue (DailyQuestCounter.DailyCollectedGold.ToString (), gold);
		// Kept for the video reward, which credits this amount again: 150 gold here pays 150 more
		// and the label then shows 300.
		goldBonus = gold;
		this.score = score;
		goldCollectedText.text = goldCollected.ToFullNumberString();
	}

	public void OnView() {
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler += new ZALDATO.ZALDATOScripts.ZALDATOBonusHandler(OnFinishVideoReward);
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOVideoError += OnUnfinishVideoReward;

		StartCoroutine(Showing());
	}

	public void ViewAd() {
		// The error handler turns the button back on, so a failed video can be retried.
		x2GoldButton.interactable = false;

		ZALDATO.ZALDATOScripts.THIS.ShowVideoReward(0);
	}

	private void OnFinishVideoReward() {
		// Add gold video
		PlayerPrefsManager.AddMoney (new GameCurrency(GameCurrencyType.Gold, goldBonus));
        SingletonObject<GameAnalytics>.Instance.LogFinishVideoReward();
        goldText.DOText((goldBonus * 2).ToFullNumberString(), 0.5f).SetUpdate(true);
		x2GoldButton.gameObject.SetActive (false);
	}

	private void OnDisable () {
		// Removing a newly built delegate still works because delegates compare equal by target
		// and method.
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler -= new ZALDATO.ZALDATOScripts.ZALDATOBonusHandler(OnFinishVideoReward);
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOVideoError -= OnUnfinishVideoReward;
	}

	private void OnUnfinishVideoReward(ZALDATO.ZALDATOScripts.ZALDATO_ERROR_TYPE error) {
		x2GoldButton.interactable = true;
		string message = string.Empty;
		switch (error)
		{
			case ZALDATO.ZALDATOScripts.ZALDATO_ERROR_TYPE.NO_CONNECTION:
			message = I2.Loc.ScriptLocalization.no_internet;
			break;
			case ZALDATO.ZALDATOScripts.ZALDATO_ERROR_TYPE.SKIP_BY_USER:
			message = I2.Loc.ScriptLocalization.video_skip;
			break;
			case ZALDATO.ZALDATOScripts.ZALDATO_ERROR_TYPE.VIDEO_NOT_AVAIABLE:
			message = I2.Loc.ScriptLocalization.video_unavailable;
			break;
			default:
			message = I2.Loc.ScriptLocalization.general_error;
			break;
		}

		InfoPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
		popup.Show(string.Empty, message);
	}

	private System.Collections.IEnumerator Showing () {
		// SetUpdate(true) runs the tween on unscaled time, so it plays while timeScale is 0.
		scoreText.DOText (score.ToFullNumberString(), 0.5f).SetUpdate(true).OnComplete (() => {
			Color c = newHighscoreIndicator.GetComponent<Image>().color;
			newHighscoreIndicator.GetComponent<Image>().color = c;
			if (isNewHighScore) {
				c.a = 1.0f;
				newHighscoreIndicator.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
				newHighscoreIndicator.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.InQuart).SetUpdate(true).Restart();
			} else {
				c.a = 0.0f;
			}
			newHighscoreIndicator.GetComponent<Image>().color = c;
		}).Restart ();

		// Each object grows from zero height in turn, 0.2 real seconds apart, so four objects take
		// about 0.8 seconds to appear.
		foreach (GameObject obj in sequenceViewObjects) {
			obj.transform.localScale = new Vector3 (1.0f, 0.0f, 1.0f);
			obj.SetActive (true);
			obj.transform.DOScaleY (1.0f, 0.05f).SetUpdate(true).Restart ();
			yield return new WaitForSecondsRealtime (0.2f);
		}
	}
}
