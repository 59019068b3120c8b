/*
 * Drives the built host through endless mode, from the prepare panel to a run's end popup, and
 * checks what the host prints. Each test passes its commands to Run. Run starts from a copy of the
 * after-first-run data folder, makes plane 1 available, opens Menu screen 8, and then runs the
 * test's own commands. Printed values are read back in one of two ways: GameRun.Value takes the
 * first `get` of a path, and Values takes every one in output order.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class EndlessTests
{
    /// <summary>
    /// Call and Get prefix commands on the prepare panel. Prepare alone is the path the host echoes
    /// after "&gt; get ", so Values and GameRun.Value are given Prepare plus the member.
    /// </summary>
    const string Prepare = "EndlessPrepareSceneController.", Call = "call " + Prepare, Get = "get " + Prepare;

    // From the Menu, a second plane owned, the endless prepare panel open; `more` follows.
    static string Run(params string[] more)
    {
        string[] start = { "wait 12", "call PlayerPrefsManager.UpdatePlayerPlane 1 1 Available false",
            "call MenuSceneController.QuickGoToScreen 8", "wait 1" };
        return GameRun.AfterFirstRun().Run("--server", start.Concat(more).ToArray());
    }

    // Slot 1 takes plane 1 (slot 0 holds the saved plane 0), then Play.
    static readonly string[] TwoPlanePlay = { Call + "SelectMember 1",
        Call + "items.1.Button.onClick.Invoke", Call + "Play", "wait 1" };

    [Fact]
    public void PlayWithATwoPlaneTeamSpendsEnergyAndLoadsEndlessWithThatTeam()
    {
        string output = Run(TwoPlanePlay.Concat(new[] { "scene", "get PlayerPrefsManager.energy",
            "get PlayerPrefsManager.selectedPlaneIndexes", "wait 3", "get EndlessSceneController.waveText.text",
            "get PlayerController.player.name", "get EndlessSceneController.planes.1.name" }).ToArray());
        Assert.Contains("> scene\nEndless", output);
        // Energy starts at 20 in the copied data, since a later test reaches 0 by adding -20. One
        // Play therefore takes it to 19.
        Assert.Equal("19", GameRun.Value(output, "PlayerPrefsManager.energy"));
        // There are four slots, and -1 marks an empty one. Slot 0 keeps plane 0, and slot 1 holds
        // plane 1, as TwoPlanePlay chose.
        Assert.Equal("0,1,-1,-1", GameRun.Value(output, "PlayerPrefsManager.selectedPlaneIndexes"));
        Assert.Equal("WAVE 1", GameRun.Value(output, "EndlessSceneController.waveText.text"));
        Assert.Equal("Plane0", GameRun.Value(output, "PlayerController.player.name"));
        Assert.Equal("Plane1", GameRun.Value(output, "EndlessSceneController.planes.1.name"));
    }

    [Fact]
    public void AnEndedRunSavesANewHighScoreAndPaysItsGoldOnce()
    {
        // After 12 s of play the score is read. The first Hit of 10000 ends plane 0 so that plane
        // 1 takes over, and its name and score are read. The second Hit ends the run. The end
        // popup, a rewarded ad, and Back to Menu are then checked in turn.
        string output = Run(TwoPlanePlay.Concat(new[] { "wait 12", "get PlayerController.player.score",
            "call PlayerController.player.Hit 10000", "get PlayerController.player.name", "get PlayerController.player.score",
            "call PlayerController.player.Hit 10000", "wait 5", "get PlayerPrefsManager.endlessScore",
            "get EndlessEndPopup.scoreText.text", "get EndlessEndPopup.goldText.text", "get PlayerPrefsManager.gold",
            "call EndlessEndPopup.ViewAd", "wait 1", "get EndlessEndPopup.goldText.text", "get PlayerPrefsManager.gold",
            "call EndlessSceneController.Back", "wait 2", "scene", "get PlayerPrefsManager.endlessScore",
            "get PlayerPrefsManager.gold" }).ToArray());
        string[] scores = Values(output, "PlayerController.player.score");
        Assert.Equal("Plane1", GameRun.Value(output, "PlayerController.player.name"));
        Assert.Equal(scores[0], scores[1]);
        int score = int.Parse(scores[0]);
        Assert.True(score > 0);
        // N0 with the invariant culture adds thousands commas and no decimals, so a score of 12345
        // must show as 12,345.
        Assert.Equal(score.ToString("N0", CultureInfo.InvariantCulture), GameRun.Value(output, "EndlessEndPopup.scoreText.text"));
        Assert.Contains("[PlayGames] score " + score + " reported", output);
        string[] goldTexts = Values(output, "EndlessEndPopup.goldText.text");
        int gold = int.Parse(goldTexts[0]);
        Assert.True(gold > 0);
        Assert.Equal((2 * gold).ToString(), goldTexts[1]);
        // Gold starts at 2000. With a pay of 30, the three reads are 2030 at the popup, 2060 after
        // the ad doubles it, and 2060 again in Menu, so leaving the run pays nothing more.
        Assert.Equal(new[] { 2000 + gold, 2000 + 2 * gold, 2000 + 2 * gold }.Select(g => g.ToString()),
            Values(output, "PlayerPrefsManager.gold"));
        Assert.Contains("> scene\nMenu", output);
        Assert.All(Values(output, "PlayerPrefsManager.endlessScore"), s => Assert.Equal(score.ToString(), s));
    }

    // A plane swapped out during a boost and super fire gives back normal speed and its
    // spawners' speeds, and takes super fire again when it is back.
    [Fact]
    public void APlaneSwappedOutEndsItsBoostAndSuperFire()
    {
        const string Gun4 = "PlayerController.player.mainGunEachLevels.3.bulletSpawners.0.bulletSpawner.";
        // Super fire and a boost are started on the flying plane. A click on a plane item swaps it
        // out and a second click brings it back, then super fire is asked for again before the gun
        // is read.
        string output = Run(TwoPlanePlay.Concat(new[] { "wait 8", "call PlayerController.UpgradeSuper", "call PlayerController.player.Boost",
            "click PlaneItem(Clone) 1", "get Time.timeScale", "click PlaneItem(Clone)", "get " + Gun4 + "bulletSpeed",
            "call PlayerController.UpgradeSuper", "get " + Gun4 + "gameObject.activeSelf" }).ToArray());
        Assert.Equal("1", GameRun.Value(output, "Time.timeScale"));
        Assert.Equal("8", GameRun.Value(output, Gun4 + "bulletSpeed"));
        Assert.Equal("True", GameRun.Value(output, Gun4 + "gameObject.activeSelf"));
    }

    [Fact]
    public void ARunBelowTheBestKeepsIt()
    {
        // No member is selected, so the run has only the saved plane 0, and one Hit of 10000 ends
        // it. The best is set to 100000 before Play.
        string output = Run(new[] { "call PlayerPrefsManager.set_endlessScore 100000", Call + "Play",
            "wait 8", "call PlayerController.player.Hit 10000", "wait 5", "get EndlessEndPopup.scoreText.text",
            "get PlayerPrefsManager.endlessScore" });
        // The popup shows this run's score, not the stored best, so its text must differ from the
        // best in N0 form.
        Assert.NotEqual("100,000", GameRun.Value(output, "EndlessEndPopup.scoreText.text"));
        Assert.Equal("100000", GameRun.Value(output, "PlayerPrefsManager.endlessScore"));
    }

    [Fact]
    public void SlotTwoOpensAtLevelNineAndSlotThreeForAHundredDiamonds()
    {
        string output = Run(Call + "SelectMember 2", Get + "selectedMemberIndex",
            Call + "SelectMember 3", "get PlayerPrefsManager.extraMember", Get + "selectedMemberIndex",
            "call PlayerPrefsManager.set_playerMaxLevel 9", "call PlayerPrefsManager.AddMoney Diamond 150",
            Call + "SelectMember 2", Get + "selectedMemberIndex",
            Call + "SelectMember 3", "get PlayerPrefsManager.extraMember", Get + "selectedMemberIndex",
            "get PlayerPrefsManager.diamond", Get + "members.3.isUnavailable");
        // Slot 0 stays selected after both refused picks. Once the level and the diamonds are
        // there, slot 2 and then slot 3 are selected.
        Assert.Equal(new[] { "0", "0", "2", "3" }, Values(output, Prepare + "selectedMemberIndex"));
        Assert.Equal(new[] { "False", "True" }, Values(output, "PlayerPrefsManager.extraMember"));
        Assert.Contains("Not enough Diamond: 100 needed", output);
        Assert.Equal("50", GameRun.Value(output, "PlayerPrefsManager.diamond"));
        Assert.Equal("False", GameRun.Value(output, Prepare + "members.3.isUnavailable"));
    }

    [Fact]
    public void APlaneSitsInOneSlotAndPickingItAgainClearsIt()
    {
        string output = Run(Call + "SelectMember 1", Call + "items.0.Button.onClick.Invoke",
            Get + "selectedPlaneIndexes", Call + "items.0.Button.onClick.Invoke",
            Get + "selectedPlaneIndexes", Get + "playButton.interactable",
            Call + "items.2.Button.onClick.Invoke", Get + "items.2.isUnavailable",
            Get + "selectedPlaneIndexes");
        // Picking plane 0 for slot 1 moves it out of slot 0, giving -1,0,-1,-1. Picking it again
        // empties all four slots, and trying the unavailable plane 2 changes nothing.
        Assert.Equal(new[] { "-1,0,-1,-1", "-1,-1,-1,-1", "-1,-1,-1,-1" }, Values(output, Prepare + "selectedPlaneIndexes"));
        Assert.Equal("False", GameRun.Value(output, Prepare + "playButton.interactable"));
        Assert.Equal("True", GameRun.Value(output, Prepare + "items.2.isUnavailable"));
    }

    [Fact]
    public void StartFromTheBestChargesFiveDiamondsOnceTheEnergyIsAllowed()
    {
        // Energy 1 (the cost): the check and the charge are the same amount, so it ends at 0.
        string output = Run("call PlayerPrefsManager.set_endlessScore 500", "call PlayerPrefsManager.AddMoney Diamond 10",
            "call PlayerPrefsManager.AddMoney Energy -19", Call + "supportToggle.set_isOn true",
            Call + "Play", "wait 1", "scene", "get PlayerPrefsManager.diamond", "get PlayerPrefsManager.energy",
            "get PlayerController.player.score");
        // With the support toggle on and a best of 500, the run starts at that score and leaves 10
        // - 5 = 5 diamonds.
        Assert.Contains("> scene\nEndless", output);
        Assert.Equal("5", GameRun.Value(output, "PlayerPrefsManager.diamond"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.energy"));
        Assert.Equal("500", GameRun.Value(output, "PlayerController.player.score"));
    }

    [Fact]
    public void ARefusedEnergyRequestTakesNoDiamondsAndStartsNothing()
    {
        // Energy 20 - 20 = 0 is one short of the cost of 1. Play is therefore refused even with
        // the toggle on and 10 diamonds in hand.
        string output = Run("call PlayerPrefsManager.AddMoney Diamond 10", "call PlayerPrefsManager.AddMoney Energy -20",
            Call + "supportToggle.set_isOn true", Call + "Play", "wait 1", "scene",
            "get PlayerPrefsManager.diamond", "get PlayerPrefsManager.energy", "get PlayerPrefsManager.startFromHighScore");
        Assert.Contains("Not enough Energy: 1 needed", output);
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("10", GameRun.Value(output, "PlayerPrefsManager.diamond"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.energy"));
        Assert.Equal("False", GameRun.Value(output, "PlayerPrefsManager.startFromHighScore"));
    }

    /// <summary>
    /// Returns every printed value of a path in output order, trimmed of any \r a Windows line end
    /// leaves. When there is none it returns an empty array, where GameRun.Value would fail the
    /// test.
    /// </summary>
    static string[] Values(string output, string path)
    {
        return Regex.Matches(output, "> get " + Regex.Escape(path) + "\r?\n(.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
    }
}
