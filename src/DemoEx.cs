/*
 * Demo screen that turns a dropdown choice into ad, analytics and social calls and logs what the
 * shared ZALDATOScripts.THIS instance reports back. Start subscribes three handlers to its bonus,
 * ad-load-fail and remote-config events, and OnDisable removes the same three. CallDropDownAction
 * maps each dropdown index to one action, some of which write the static ZALDATOKeyID.textDisplay.
 * Update copies that string into txtDisplay every frame, so a result written by a dropdown action
 * shows up on the next frame.
 */
using Firebase.Analytics;
using ZALDATO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DemoEx : MonoBehaviour {

    public Text txtDisplay;
    public Dropdown dropDownMenu;
    public GameObject gCanvasMoreGame;
    public GameObject gBanner;
    public GameObject[] gIcons;
    string key = "jSonValue";

	// Use this for initialization
	void Start () {
        // Assumes ZALDATOScripts.THIS already exists when Start runs.
        ZALDATOScripts.THIS.OnZALDATOBonusHandler += THIS_OnZALDATOBonusHandler;
        ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler += THIS_OnZALDATOAdsLoadFailHandler1;
        ZALDATOScripts.THIS.OnZALDATORemoteCfHandler += THIS_OnZALDATORemoteCfHandler;
    }

    /// <summary>
    /// Adapts the two-argument fail event to the one-argument logger: the ad type is dropped and
    /// only the message is forwarded.
    /// </summary>
    private void THIS_OnZALDATOAdsLoadFailHandler1(ZALDATOScripts.AD_TYPE type, string mess)
    {
        THIS_OnZALDATOAdsLoadFailHandler(mess);
    }

    private void THIS_OnZALDATOAdsLoadFailHandler(string mess)
    {
        Debug.LogError("---ZALDATOAds---: " + mess);         
    }

    private void THIS_OnZALDATORemoteCfHandler(Bonus bo)
    {
        Debug.LogError("---ZALDATO Earn---: " + bo.key + " vs " + bo.value);
    }

    private void THIS_OnZALDATOBonusHandler()
    {
        Debug.LogError("Add coin/diamond for user here");
    }

    private void OnDisable()
    {
        ZALDATOScripts.THIS.OnZALDATOBonusHandler -= THIS_OnZALDATOBonusHandler;
        ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler -= THIS_OnZALDATOAdsLoadFailHandler1;
        ZALDATOScripts.THIS.OnZALDATORemoteCfHandler -= THIS_OnZALDATORemoteCfHandler;
    }

    // Update is called once per frame
    void Update () {
        // The label is overwritten every frame, so any text set on txtDisplay elsewhere is
        // replaced by textDisplay by the next frame.
        txtDisplay.text = ZALDATOKeyID.textDisplay;
    }

    public void CallNextScene()
    {
        // Starts loading the scene at build index 1 without blocking the frame.
        Application.LoadLevelAsync(1);
    }

    public void CallDropDownAction()
    {
        string value = dropDownMenu.captionText.text;

        // Each index from 0 to 14 maps to one action; any other index matches no case and does
        // nothing.
        switch(dropDownMenu.value)
        {
            case 0:
                ZALDATOScripts.THIS.ShowBanner();
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItem);
                break;
            case 1:
                ZALDATOScripts.THIS.HideBanner();
                Debug.LogError("Hidebanner");
                break;
            case 2:
                ZALDATOScripts.THIS.ShowInterstitial();
                break;

            case 3:
                ZALDATOScripts.THIS.ShowVideoReward(0);
                break;

            case 4:
                FBLogin.GetInstace().PromptForFBLogin(null);
                break;

            case 5:
                FBLogin.ShareFeedFB();
                break;

            case 6:
                FBLogin.CallFBInviteFriend();
                break;

            case 7:
                ZALDATOScripts.THIS.ShowBanner();
                // Concatenating with "" turns the object into its string form, and a null
                // reference becomes an empty string instead of throwing.
                ZALDATOKeyID.textDisplay = "" + ZALDATOScripts.THIS.fbAdView;
                break;

            case 8:
                ZALDATOScripts.THIS.ShowInterstitial();
                ZALDATOKeyID.textDisplay = "" + ZALDATOScripts.THIS.fbInterstitialAd;
                break;
            case 9:
                FBLogin.CallLogAppEvent();
                break;
            case 10:
                ZALDATOScripts.THIS.ShowUnityVideo();
                break;
            case 11:
                // The scene's canvas is handed over before the show call, so ShowMoreGame runs
                // with this scene's object already set.
                ZALDATOScripts.THIS.gCanvasMoreGame = gCanvasMoreGame;
                ZALDATOScripts.THIS.ShowMoreGame();
                break;
            case 12:
                gBanner.SetActive(true);
                break;
            case 13:
                gBanner.SetActive(false);
                break;
            case 14:
                // Same hand-over as case 11, done before ShowMyInterstitial.
                ZALDATOScripts.THIS.gCanvasMoreGame = gCanvasMoreGame;
                ZALDATOScripts.THIS.ShowMyInterstitial();
                break;
        }
    }
}
