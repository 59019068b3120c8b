using System;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    const string Plane0 = "call MenuSceneController.playerPlane.Find Plane0(Clone)";
    const string ToLevel = "call MenuSceneController.QuickGoToScreen 7\ncall MapSceneController.SelectLevel 0\ncall LevelPanel.Play\nwait 4";

    static string Run(GameRun game, params string[] commands) => game.Run("--server", commands);

    static bool Shown(string output, string canvas) => GameRun.Value(output, "MenuSceneController." + canvas + ".gameObject.activeSelf") == "True";

    [Fact]
    public void MenuStartShowsThePlaneTheButtonsAndTheScreenSavedByAnotherScene()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "get MenuSceneController.playerPlane.childCount", Plane0,
            "get MenuSceneController.starterPackButton.activeSelf", "get MenuSceneController.inviteFacebookButton.activeSelf",
            "call MenuSceneController.ChooseEndlessMode", "wait 4", "scene", "call PvPSceneController.Back", "wait 4", "scene",
            "get MenuSceneController.pvpMenuCanvas.gameObject.activeSelf", "get MenuSceneController.mapCanvas.gameObject.activeSelf",
            "get PlayerPrefsManager.quickViewScreen", "call MenuSceneController.Rate", "call MenuSceneController.ShowLeaderboardUI");
        Assert.Equal("1", GameRun.Value(output, "MenuSceneController.playerPlane.childCount"));
        Assert.Matches(Regex.Escape(Plane0) + "\n,+\n", output);
        Assert.Equal("True", GameRun.Value(output, "MenuSceneController.starterPackButton.activeSelf"));
        Assert.Equal("True", GameRun.Value(output, "MenuSceneController.inviteFacebookButton.activeSelf"));
        Assert.Contains("> scene\nPvP", output);
        Assert.Contains("> scene\nMenu", output);
        Assert.True(Shown(output, "pvpMenuCanvas"));
        Assert.False(Shown(output, "mapCanvas"));
        Assert.Equal("None", GameRun.Value(output, "PlayerPrefsManager.quickViewScreen"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("[PlayGames] leaderboard UI", output);
    }

    [Fact]
    public void QuickGoToScreenOpensEachScreenWithItsViewAndShopTab()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "call MenuSceneController.QuickGoToScreen 4",
            "get MenuSceneController.allItemShopController.currentIndex", "call MenuSceneController.QuickGoToScreen 5",
            "get AllItemShopController.currentIndex", "call MenuSceneController.QuickGoToScreen 2", "call MenuSceneController.QuickGoToScreen 6",
            "call MenuSceneController.QuickGoToScreen 8", "call MenuSceneController.QuickGoToScreen 9", "wait 1", "screen",
            "get MenuSceneController.planeShopCanvas.gameObject.activeSelf", "get MenuSceneController.allItemShopCanvas.gameObject.activeSelf",
            "get MenuSceneController.rankCanvas.gameObject.activeSelf", "get MenuSceneController.endlessPrepareCanvas.gameObject.activeSelf",
            "get MenuSceneController.pvpMenuCanvas.gameObject.activeSelf", "get MenuSceneController.mapCanvas.gameObject.activeSelf");
        Assert.Equal("2", GameRun.Value(output, "MenuSceneController.allItemShopController.currentIndex"));
        Assert.Equal("3", GameRun.Value(output, "AllItemShopController.currentIndex"));
        foreach (string canvas in new[] { "planeShopCanvas", "allItemShopCanvas", "rankCanvas", "endlessPrepareCanvas", "pvpMenuCanvas" })
            Assert.True(Shown(output, canvas), canvas);
        Assert.False(Shown(output, "mapCanvas"));
        Assert.Contains("[Name] PLANE0", output);
        Assert.Contains("[PlayGames] scores of YOUR_ANDROID_CAMPAIGN_LEADERBOARD_ID", output);
        Assert.Contains("[PlayGames] scores of YOUR_ANDROID_PVP_LEADERBOARD_ID", output);
    }

    [Fact]
    public void BackKeyHidesTheTopPopupElseAsksToQuit()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "get MenuSceneController.starterPackCanvas.gameObject.activeSelf",
            "call MenuSceneController.QuickGoToScreen 7", "call SettingsPopup.gameObject.SetActive True", "back",
            "get SettingsPopup.gameObject.activeSelf", "back", "get MenuSceneController.starterPackCanvas.gameObject.activeSelf",
            "get MenuSceneController.mapCanvas.gameObject.activeSelf", "back", "get MenuSceneController.mapCanvas.gameObject.activeSelf",
            "back", "screen", "back", "get MenuSceneController.popups.Count", "scene");
        Assert.True(Shown(output, "starterPackCanvas"));
        Assert.Equal("False", GameRun.Value(output, "SettingsPopup.gameObject.activeSelf"));
        Assert.Contains("> get MenuSceneController.starterPackCanvas.gameObject.activeSelf\nFalse\n> get MenuSceneController.mapCanvas.gameObject.activeSelf\nTrue", output);
        Assert.Contains("> get MenuSceneController.mapCanvas.gameObject.activeSelf\nFalse", output);
        Assert.Contains("[Description] Do you want to quit?", output);
        Assert.Equal("9", GameRun.Value(output, "MenuSceneController.popups.Count"));
        Assert.Contains("> scene\nMenu", output);
    }

    [Fact]
    public void TopPanelFollowsTheCurrenciesAndEnergyRefillsOnePointPerIntervalUpToMax()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The refill clock set back as if the player had been away 2.5 intervals (180 s each), then 10.
        string output = Run(GameRun.AfterFirstRun(), "call PlayerPrefsManager.AddMoney Energy -3",
            "call PlayerPrefsManager.set_lastEnergyTime " + (now - 450000), "wait 12", "get PlayerPrefsManager.energy",
            "get TopPanel.energyText.text", "wait 2", "get TopPanel.energyInfoText.text", "call PlayerPrefsManager.AddMoney Gold 1500",
            "call PlayerPrefsManager.AddMoney Diamond 7", "get TopPanel.goldButton.mainText.text", "get TopPanel.diamondButton.mainText.text",
            "call PlayerPrefsManager.set_lastEnergyTime " + (now - 1800000), "wait 1.5", "get TopPanel.energyText.text", "get TopPanel.energyInfoText.text");
        Assert.Equal("19", GameRun.Value(output, "PlayerPrefsManager.energy"));
        Assert.Contains("> get TopPanel.energyText.text\n19/20", output);
        Assert.Matches("> get TopPanel.energyInfoText.text\n02:(4[5-9]|5[0-9])\n", output);
        Assert.Equal("3.5K", GameRun.Value(output, "TopPanel.goldButton.mainText.text"));
        Assert.Equal("7", GameRun.Value(output, "TopPanel.diamondButton.mainText.text"));
        Assert.Contains("> get TopPanel.energyText.text\n20/20", output);
        Assert.Contains("> get TopPanel.energyInfoText.text\n\n", output);
    }

    [Fact]
    public void SpendingFromFullEnergySchedulesTheFullEnergyNotificationAndStartClearsIt()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", ToLevel, "scene", "get PlayerPrefsManager.energy");
        Assert.StartsWith("[Notifications] cancelled all\n[Notifications] cleared all\n", output.Substring(output.IndexOf("[Notifications]")));
        Assert.Equal("19", GameRun.Value(output, "PlayerPrefsManager.energy"));
        Assert.Contains("[Notifications] scheduled #1 \"Game\": Your energy is full. Time to fly! in 00:03:00", output);
        Assert.Contains("> scene\nMainPlay", output);
    }

    [Fact]
    public void SoundTogglesAreSavedAndAppliedInSettingsAndPause()
    {
        var game = GameRun.AfterFirstRun();
        string output = Run(game, "wait 12", "call SettingsPopup.gameObject.SetActive True", "call SettingsPopup.musicButton.Toggle",
            "call SettingsPopup.soundButton.Toggle", "get SoundManager.instance.musicSource.enabled", "call SettingsPopup.ShareFB", "call AboutPopup.Contact");
        Assert.Equal("False", GameRun.Value(output, "SoundManager.instance.musicSource.enabled"));
        Assert.Contains("[Facebook] share link https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("OpenURL: https://www.facebook.com/", output);

        output = Run(game, "wait 12", "get PlayerPrefsManager.disableSound", "get SoundManager.instance.musicSource.enabled",
            "call SettingsPopup.gameObject.SetActive True", "get SettingsPopup.musicButton.isSelected", ToLevel,
            "get SoundManager.instance.musicSource.isPlaying", "call CampaignSceneController.PauseGame", "get PausePopup.musicToggle.isOn",
            "call PausePopup.ToggleMusic True", "get PlayerPrefsManager.disableMusic", "get SoundManager.instance.musicSource.enabled");
        Assert.Equal("True", GameRun.Value(output, "PlayerPrefsManager.disableSound"));
        Assert.Contains("> get SoundManager.instance.musicSource.enabled\nFalse", output);
        Assert.Equal("False", GameRun.Value(output, "SettingsPopup.musicButton.isSelected"));
        Assert.Equal("False", GameRun.Value(output, "SoundManager.instance.musicSource.isPlaying"));
        Assert.Equal("False", GameRun.Value(output, "PausePopup.musicToggle.isOn"));
        Assert.Equal("False", GameRun.Value(output, "PlayerPrefsManager.disableMusic"));
        Assert.Contains("> get SoundManager.instance.musicSource.enabled\nTrue", output);
    }

    [Fact]
    public void SoundManagerPlaysTheMusicOfEachScene()
    {
        string output = Run(GameRun.AfterFirstRun(), "wait 12", "call MenuSceneController.ChooseEndlessMode", "wait 4",
            "get SoundManager.instance.musicSource.clip.name", "get SoundManager.instance.musicSource.isPlaying",
            "call PvPSceneController.Menu", "wait 4", "get SoundManager.instance.musicSource.clip");
        Assert.Equal("PlayMusic", GameRun.Value(output, "SoundManager.instance.musicSource.clip.name"));
        Assert.Equal("True", GameRun.Value(output, "SoundManager.instance.musicSource.isPlaying"));
        Assert.StartsWith("MenuMusic", GameRun.Value(output, "SoundManager.instance.musicSource.clip"));
    }
}
