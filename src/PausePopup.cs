/*
 * Fills the pause popup with the stage number, difficulty and sound settings. Toggle changes are
 * written back to player prefs and logged, and time resumes when the popup closes.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : MonoBehaviour
{
	public Text levelText;
	public Text levelDiffText;
	public Toggle musicToggle;
	public Toggle soundToggle;

	public void UpdateView(string mission)
	{
		// selectedLevel counts from 0, so level 0 shows as stage 1.
		this.levelText.text = ScriptLocalization.stage.ToUpper() + " " + (PlayerPrefsManager.selectedLevel + 1);

		switch (PlayerPrefsManager.selectedLevelDifficulty)
		{
			case 0:
				this.levelDiffText.text = ScriptLocalization.easy.ToUpper();
				break;
			case 1:
				this.levelDiffText.text = ScriptLocalization.normal.ToUpper();
				break;
			case 2:
				this.levelDiffText.text = ScriptLocalization.hard.ToUpper();
				break;
			// Any other difficulty value leaves the previous text in place.
			default:
				break;
		}

		musicToggle.isOn = !PlayerPrefsManager.disableMusic;
		soundToggle.isOn = !PlayerPrefsManager.disableSound;
	}

	public void ToggleMusic(bool isSelected)
	{
		PlayerPrefsManager.disableMusic = !isSelected;
		SingletonObject<GameAnalytics>.Instance.LogTapButton("Music " + (!isSelected ? "ON" : "OFF") + " Button", "Pause Screen");
	}

	public void ToggleSound(bool isSelected)
	{
		PlayerPrefsManager.disableSound = !isSelected;
		SingletonObject<GameAnalytics>.Instance.LogTapButton("Sound " + (!isSelected ? "ON" : "OFF") + " Button", "Pause Screen");
	}

	public void OnUnview()
	{
		// Setting timeScale back to 1 resumes play.
		Time.timeScale = 1;
		SingletonObject<GameAnalytics>.Instance.LogPauseGame(false);
	}
}
