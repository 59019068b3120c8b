/*
 * Shows and edits the saved music and sound settings from the pause screen. Each toggle stores the
 * inverse of its state as a disable flag and logs the tap, and closing the popup resumes time at
 * normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessPausePopup : MonoBehaviour {
	public Toggle musicToggle;
	public Toggle soundToggle;

	public void UpdateView () {
		musicToggle.isOn = !PlayerPrefsManager.disableMusic;
		soundToggle.isOn = !PlayerPrefsManager.disableSound;
	}

	public void ToggleMusic (bool isSelected)
	{
		PlayerPrefsManager.disableMusic = !isSelected;
        SingletonObject<GameAnalytics>.Instance.LogTapButton("Music " + (!isSelected ? "ON" : "OFF") + " Button", "Pause Screen");
    }

	public void ToggleSound (bool isSelected)
	{
		PlayerPrefsManager.disableSound = !isSelected;
		SingletonObject<GameAnalytics>.Instance.LogTapButton("Sound " + (!isSelected ? "ON" : "OFF") + " Button", "Pause Screen");
    }

	public void OnUnview () {
		Time.timeScale = 1.0f;
	}
}
