/*
 * Settings popup: music and sound toggles stored as inverted disable flags, each tap logged to
 * analytics, and a Facebook share of the store link. Sharing initialises the Facebook SDK first if
 * needed.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class SettingsPopup : MonoBehaviour
{
    public UIToggle musicButton;
    public UIToggle soundButton;
    public Dropdown languageButton;

    void OnEnable()
    {
        // A toggle is selected when its disable flag is false, so the popup reflects the stored
        // settings each time it opens.
        musicButton.SetSelected(!PlayerPrefsManager.disableMusic);
        soundButton.SetSelected(!PlayerPrefsManager.disableSound);
    }

    public void ToggleMusic(bool isSelected)
    {
        // The stored flag is the inverse of the toggle state.
        PlayerPrefsManager.disableMusic = !isSelected;

        SingletonObject<GameAnalytics>.Instance.LogTapButton("Music " + ((!isSelected) ? "ON" : "OFF") + " Button", "Settings Screen");
    }

    public void ToggleSound(bool isSelected)
    {
        PlayerPrefsManager.disableSound = !isSelected;

        SingletonObject<GameAnalytics>.Instance.LogTapButton("Sound " + ((!isSelected) ? "ON" : "OFF") + " Button", "Settings Screen");
    }

    public void ShareFB()
    {
        // When the SDK is not initialised, the share is issued from FB.Init's callback instead.
        // The analytics share is logged whatever the result contains.
        if (FB.IsInitialized)
        {
            FB.ShareLink(
                new System.Uri("https://play.google.com/store/apps/details?id=com.telvezo.war"),
                callback: (IShareResult result) =>
                {
                    SingletonObject<GameAnalytics>.Instance.LogShare("game_store_url");
                });
        }
        else
        {
            FB.Init(delegate ()
            {
                FB.ShareLink(
                new System.Uri("https://play.google.com/store/apps/details?id=com.telvezo.war"),
                callback: (IShareResult result) =>
                {
                    SingletonObject<GameAnalytics>.Instance.LogShare("game_store_url");
                });
            });
        }
    }
}
