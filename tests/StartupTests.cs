using System.IO;
using Xunit;

public class StartupTests
{
    [Fact]
    public void FirstRunSetsTheStartingStateAndLoadsTheTutorial()
    {
        var game = new GameRun();
        string output = game.Run("--server", "wait 10", "scene", "get PlayerPrefsManager.gold",
            "call PlayerPrefsManager.GetIntValue plane_state_0", "get PlayerPrefsManager.selectedLevel",
            "get PlayerPrefsManager.selectedLevelDifficulty", "get PlayerPrefsManager.appliedPreItemSupport");
        Assert.Contains("> scene\nTutorial", output);
        Assert.Equal("2000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("> call PlayerPrefsManager.GetIntValue plane_state_0\n1", output);
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.selectedLevel"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.selectedLevelDifficulty"));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.appliedPreItemSupport"));
    }

    [Fact]
    public void ReturningStartSavesTheUpdatedLevelsAndKeepsThemWhenTheServerIsDown()
    {
        var game = new GameRun();
        game.Run("--server", "wait 10");
        string output = game.Run("--server", "wait 10", "scene", "get PlayerPrefsManager.campaignVersions");
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("101,102,103", GameRun.Value(output, "PlayerPrefsManager.campaignVersions"));
        Assert.True(File.Exists(Path.Combine(game.DataDir, "Campaign", "1.axc")));

        output = game.Run(null, "wait 10", "scene", "get PlayerPrefsManager.campaignVersions");
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("101,102,103", GameRun.Value(output, "PlayerPrefsManager.campaignVersions"));
    }
}
