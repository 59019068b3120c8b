/*
 * Host-driven tests of the Menu, covering taps and the back key, the screens QuickGoToScreen
 * opens, the top panel's currencies and energy refill, energy notifications, and the sound
 * settings. Each test starts from its own copy of the after-first-run data folder. One test runs
 * the host twice on the same copy, so settings saved by the first run are read by the second. Got
 * reads the n-th printed value of a path, which lets a test compare a value before and after a
 * step.
 */
using System;
using System.Linq;
using Xunit;

public class MenuTests
{
    const string M = "MenuSceneController.", Go = "call MenuSceneController.QuickGoToScreen ", Music = "SoundManager.instance.musicSource.";
    /// <summary>
    /// GameRun.Run joins commands with line breaks, so the breaks inside this string make it four
    /// commands: open screen 7, pick level 0, Play, and wait 4 s for the stage.
    /// </summary>
    const string ToLevel = Go + "7\ncall MapSceneController.SelectLevel 0\ncall LevelPanel.Play\nwait 4";

    static string Run(GameRun game, params string[] commands) => game.Run("--server", commands);

    static string Open(string canvas) => M + canvas + ".gameObject.activeSelf";

    // The value of the n-th `get path` (from 0).
    static void Got(string output, string path, string value, int n = 0)
    {
        // Splitting on the echo puts the n-th value at the start of part n + 1, so for n = 1 the
        // value is the first line of parts[2]. The line is compared exactly as printed, so an
        // empty value matches "".
        string[] parts = output.Split("> get " + path + "\n");
        Assert.True(parts.Length > n + 1, path);
        Assert.Equal(value, parts[n + 1].Split('\n')[0]);
    }

    // Taps alone reach the Menu's screens, a stage and the pause panel's toggles; `screen` lists what can be tapped.
    [Fact]
    public void TapsAloneShowTheStarterPackOpenTheMapPlayAStageAndFlipAPauseToggle()
    {
        const string Map = "(button) MenuSceneController/MapCanvas/Scroll/Content/";
        // Taps use the path ends that `screen` prints, such as StarterPackCanvas/CloseButton. On
        // the stage, back is followed by a tap on the pause panel's Sound toggle.
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "click StarterPackCanvas/CloseButton", "click MenuHome/StarterPackButton",
            "click MenuHome/MapButton", "wait 1", "screen", "click L1/Level(Clone)", "wait 1", "click LevelCanvas/PlayButton", "wait 6", "scene",
            "back", "click PausePanel/Sound", "get PlayerPrefsManager.disableSound");
        Assert.Contains("(button) MenuSceneController/StarterPackCanvas/BuyButton\n", output);
        Assert.Contains(Map + "L1/Level(Clone)\n" + Map + "L2/Level(Clone)\n", output);
        Assert.Contains("> scene\nMainPlay", output);
        Got(output, "PlayerPrefsManager.disableSound", "True");
    }

    [Fact]
    public void MenuStartShowsThePlaneTheButtonsAndTheScreenSavedByAnotherScene()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "get " + M + "playerPlane.childCount", "call " + M + "playerPlane.Find Plane0(Clone)",
            "get " + M + "starterPackButton.activeSelf", "get " + M + "inviteFacebookButton.activeSelf", "call " + M + "ChooseEndlessMode", "wait 4",
            "call PvPSceneController.Back", "wait 4", "scene", "get " + Open("pvpMenuCanvas"), "get " + Open("mapCanvas"),
            "get PlayerPrefsManager.quickViewScreen", "call " + M + "Rate", "call " + M + "ShowLeaderboardUI");
        Got(output, M + "playerPlane.childCount", "1");
        // The lookahead only requires that the text after the Find echo does not start with null
        // or Error.
        Assert.Matches(@"Find Plane0\(Clone\)\n(?!null|Error)", output);
        Got(output, M + "starterPackButton.activeSelf", "True");
        Got(output, M + "inviteFacebookButton.activeSelf", "True");
        Assert.Contains("> scene\nMenu", output);
        Got(output, Open("pvpMenuCanvas"), "True");
        Got(output, Open("mapCanvas"), "False");
        // The saved screen was used to reopen the PvP menu, and it reads None afterwards.
        Got(output, "PlayerPrefsManager.quickViewScreen", "None");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/", output);
        Assert.Contains("[PlayGames] leaderboard UI", output);
    }

    [Fact]
    public void QuickGoToScreenOpensEachScreenWithItsViewAndShopTab()
    {
        string[] canvases = { "planeShopCanvas", "allItemShopCanvas", "rankCanvas", "endlessPrepareCanvas", "pvpMenuCanvas", "mapCanvas" };
        // Screens 4 and 5 each set the item shop tab, which is read right after each one. Screens
        // 2, 6, 8 and 9 follow, and every canvas is read at the end.
        string output = Run(GameRun.AfterFirstRun(), new[] { "wait 12", Go + "4", "get AllItemShopController.currentIndex", Go + "5",
            "get AllItemShopController.currentIndex", Go + "2", Go + "6", Go + "8", Go + "9", "wait 1", "screen" }
            .Concat(canvases.Select(c => "get " + Open(c))).ToArray());
        Got(output, "AllItemShopController.currentIndex", "2");
        Got(output, "AllItemShopController.currentIndex", "3", 1);
        foreach (string canvas in canvases)
            Got(output, Open(canvas), canvas == "mapCanvas" ? "False" : "True");
        Assert.Contains("[Name] PLANE0", output);
        Assert.Contains("[PlayGames] scores of YOUR_ANDROID_CAMPAIGN", output);
        Assert.Contains("[PlayGames] scores of YOUR_ANDROID_PVP", output);
    }

    [Fact]
    public void BackKeyHidesTheTopPopupElseAsksToQuit()
    {
        // Each back is followed by half a second before the next command runs.
        const string Back = "back\nwait 0.5";
        // Back closes the settings popup, then the starter pack, then the map. The next back, with
        // no popup left, asks to quit, and one more back is given after that.
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "get " + Open("starterPackCanvas"), Go + "7",
            "call SettingsPopup.gameObject.SetActive True", Back, "get SettingsPopup.gameObject.activeSelf", Back,
            "get " + Open("starterPackCanvas"), "get " + Open("mapCanvas"), Back, "get " + Open("mapCanvas"),
            Back, "screen", Back, "get " + M + "popups.Count", "scene");
        Got(output, Open("starterPackCanvas"), "True");
        Got(output, "SettingsPopup.gameObject.activeSelf", "False");
        Got(output, Open("starterPackCanvas"), "False", 1);
        Got(output, Open("mapCanvas"), "True");
        Got(output, Open("mapCanvas"), "False", 1);
        Assert.Contains("[Description] Do you want to quit?", output);
        Got(output, M + "popups.Count", "9");
        Assert.Contains("> scene\nMenu", output);
    }

    [Fact]
    public void TopPanelFollowsTheCurrenciesAndEnergyRefillsOnePointPerIntervalUpToMax()
    {
        // The time is in milliseconds, the unit set_lastEnergyTime is given, so 450000 is 450 s
        // and 1800000 is 1800 s before now.
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The refill clock set back as if the player was away 2.5 intervals (180 s), then 10.
        string output = Run(GameRun.AfterFirstRun(), "call PlayerPrefsManager.AddMoney Energy -3",
            "call PlayerPrefsManager.set_lastEnergyTime " + (now - 450000), "wait 12", "get TopPanel.energyText.text", "wait 2",
            "get TopPanel.energyInfoText.text", "call PlayerPrefsManager.AddMoney Gold 1500", "call PlayerPrefsManager.AddMoney Diamond 7",
            "get TopPanel.goldButton.mainText.text", "get TopPanel.diamondButton.mainText.text",
            "call PlayerPrefsManager.set_lastEnergyTime " + (now - 1800000), "wait 1.5", "get TopPanel.energyText.text",
            "get TopPanel.energyInfoText.text", "get PlayerPrefsManager.energy");
        // Taking 3 leaves 17, and the two whole 180 s intervals in 450 s add 2, which gives 19.
        Got(output, "TopPanel.energyText.text", "19/20");
        // The countdown to the next point may be anything from 02:45 to 02:59, so the seconds
        // spent on the waits do not fail the test.
        Assert.Matches("> get TopPanel.energyInfoText.text\n02:(4[5-9]|5[0-9])\n", output);
        Got(output, "TopPanel.goldButton.mainText.text", "3.5K");
        Got(output, "TopPanel.diamondButton.mainText.text", "7");
        // 1800 s is ten intervals, more than enough to fill up, and energy stops at the maximum of
        // 20.
        Got(output, "TopPanel.energyText.text", "20/20", 1);
        Got(output, "TopPanel.energyInfoText.text", "", 1);
        Got(output, "PlayerPrefsManager.energy", "20");
    }

    [Fact]
    public void SpendingFromFullEnergySchedulesTheFullEnergyNotificationAndStartClearsIt()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", ToLevel, "get PlayerPrefsManager.energy",
            "call CampaignSceneController.BackToMap", "wait 4", ToLevel, "get PlayerPrefsManager.energy");
        // At start, all notifications are cancelled and cleared before anything else is logged
        // about them.
        Assert.StartsWith("[Notifications] cancelled all\n[Notifications] cleared all\n", output.Substring(output.IndexOf("[Notifications]")));
        Got(output, "PlayerPrefsManager.energy", "19");
        // Spending one point from full energy schedules the full-energy notice one interval of 180
        // s ahead.
        Assert.Contains("[Notifications] scheduled #1 \"Game\": Your energy is full. Time to fly! in 00:03:00", output);
        // The second stage, 8 s on the refill clock later, leaves 18: full in 2 x 180 - 8 s.
        Got(output, "PlayerPrefsManager.energy", "18", 1);
        Assert.Matches(@"^\[Notifications\] cancelled all\n\[Notifications\] cleared all\n\[Notifications\] scheduled #1 .* in 00:05:5[12]",
            output.Substring(output.LastIndexOf("[Notifications] cancelled all")));
    }

    [Fact]
    public void SoundTogglesAreSavedAndAppliedInSettingsAndPause()
    {
        var game = GameRun.AfterFirstRun();
        string output = Run(game, "wait 12", "call SettingsPopup.gameObject.SetActive True", "call SettingsPopup.musicButton.Toggle",
            "call SettingsPopup.soundButton.Toggle", "get " + Music + "enabled", "call SettingsPopup.ShareFB", "call AboutPopup.Contact");
        Got(output, Music + "enabled", "False");
        Assert.Contains("[Facebook] share link https://play.google.com/store/apps/", output);
        Assert.Contains("OpenURL: https://www.facebook.com/", output);

        // The second run starts on the settings the first run saved: sound disabled, the music
        // source off, the music button unselected, and no music playing on the stage until the
        // pause popup turns it back on.
        output = Run(game, "wait 12", "get PlayerPrefsManager.disableSound", "get " + Music + "enabled",
            "call SettingsPopup.gameObject.SetActive True", "get SettingsPopup.musicButton.isSelected", ToLevel,
            "get " + Music + "isPlaying", "call CampaignSceneController.PauseGame", "get PausePopup.musicToggle.isOn",
            "call PausePopup.ToggleMusic True", "get PlayerPrefsManager.disableMusic", "get " + Music + "enabled");
        Got(output, "PlayerPrefsManager.disableSound", "True");
        Got(output, Music + "enabled", "False");
        Got(output, "SettingsPopup.musicButton.isSelected", "False");
        Got(output, Music + "isPlaying", "False");
        Got(output, "PausePopup.musicToggle.isOn", "False");
        // ToggleMusic True on the pause popup clears disableMusic and enables the music source
        // again.
        Got(output, "PlayerPrefsManager.disableMusic", "False");
        Got(output, Music + "enabled", "True", 1);
    }

    [Fact]
    public void SoundManagerPlaysTheMusicOfEachScene()
    {
        // The music clip is read after ChooseEndlessMode, and read again after
        // PvPSceneController.Menu returns to Menu.
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "call " + M + "ChooseEndlessMode", "wait 4", "get " + Music + "clip.name",
            "get " + Music + "isPlaying", "call PvPSceneController.Menu", "wait 4", "get " + Music + "clip.name");
        Got(output, Music + "clip.name", "PlayMusic");
        Got(output, Music + "isPlaying", "True");
        Got(output, Music + "clip.name", "MenuMusic", 1);
    }
}
