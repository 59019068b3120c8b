/*
 * Checks the start-up path: the first-run defaults and tutorial, the download and local saving of
 * level updates, prefs that fail their check, online time carried across runs, and an update
 * prompt that blocks the start. The in-process classes test the stage version rule and
 * NetworkHelper's request queue and form posts directly. They change process-wide state, so they
 * save and restore it.
 */
using System.IO;
using Xunit;

public class StartupTests
{
    [Fact]
    public void FirstRunSetsTheStartingStateAndLoadsTheTutorial()
    {
        var game = new GameRun();
        // A GameRun with no earlier run goes to the Tutorial. It starts with 2000 gold, plane 0 in
        // state 1, level and difficulty 0 and one support pre-item applied.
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
        // The first run only gets past the tutorial. The second run fetches levels 101 to 103 and
        // writes them under Campaign.
        game.Run("--server", "wait 10");
        // The server's level 101 pays 6 diamonds for its hard clear; the shipped level pays 5.
        const string reward = "DataManager.Instance.gameLevels.0.diffs.2.firstReward.value";
        string output = game.Run("--server", "wait 10", "scene", "get PlayerPrefsManager.campaignVersions", "get " + reward);
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("101,102,103", GameRun.Value(output, "PlayerPrefsManager.campaignVersions"));
        Assert.Equal("6", GameRun.Value(output, reward));
        Assert.True(File.Exists(Path.Combine(game.DataDir, "Campaign", "1.axc")));

        // With a null server argument the saved levels still give reward 6, so the update is read
        // back from disk.
        output = game.Run(null, "wait 10", "scene", "get PlayerPrefsManager.campaignVersions", "get " + reward);
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("101,102,103", GameRun.Value(output, "PlayerPrefsManager.campaignVersions"));
        Assert.Equal("6", GameRun.Value(output, reward));
    }
}

public class StartupRuleTests
{
    [Fact]
    public void AValueChangedBehindItsCheckReadsBackAsItsDefault()
    {
        var game = GameRun.AfterFirstRun();
        string prefs = Path.Combine(game.DataDir, "prefs.json");
        // Replace does nothing if the exact text is absent, in which case gold would stay 2000 and
        // the assertion would fail.
        File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"player_gold\":2000", "\"player_gold\":99999"));
        string output = game.Run("--server", "wait 1", "get PlayerPrefsManager.gold");
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.gold"));
    }

    [Fact]
    public void TheOnlineTimeAtQuitIsReadOnTheNextStart()
    {
        var game = GameRun.AfterFirstRun();
        // The value shown after 12 seconds online must be the one that PlayerPrefsManager reads at
        // the very start of the next run.
        string online = GameRun.Value(game.Run("--server", "wait 12", "get NetworkSync.onlineTime"), "NetworkSync.onlineTime");
        string output = game.Run("--server", "get PlayerPrefsManager.onlineTime");
        Assert.NotEqual("0", online);
        Assert.Equal(online, GameRun.Value(output, "PlayerPrefsManager.onlineTime"));
    }

    [Fact]
    public void AnUpdatePromptHoldsTheStartUntilDismissed()
    {
        // Copies the server data to a temporary folder with checkUpdate switched on, and serves it
        // only for this test. The finally block stops the server.
        string data = Directory.CreateTempSubdirectory("server").FullName;
        GameRun.CopyTree(Path.Combine(System.AppContext.BaseDirectory, "data"), data);
        string remote = Path.Combine(data, "remote.json");
        File.WriteAllText(remote, File.ReadAllText(remote).Replace("\"checkUpdate\": \"false\"", "\"checkUpdate\": \"true\""));
        var server = StandInServer.Start(0, data);
        try
        {
            string output = GameRun.AfterFirstRun().Run(server.Url, "wait 12", "scene", "click CloseButton", "wait 5", "scene");
            Assert.Contains("> scene\nSplash", output);
            Assert.Contains("> scene\nMenu", output);
        }
        finally
        {
            server.Stop();
        }
    }
}

[Collection("in-process")]
public class StageVersionRuleTests
{
    [Fact]
    public void OutOfDateLevelsAreThoseWhoseSavedVersionDiffersOrIsMissing()
    {
        GameRun.InProcess();
        // Saved 101, 90, 103 and 104 are checked against the configured 101, 102 and 103. Only 102
        // has no matching saved version. Saved entries that aren't configured are ignored.
        PlayerPrefsManager.campaignVersions = new[] { 101, 90, 103, 104 };
        PlayerPrefsManager.pvpVersions = new[] { 301 };
        var config = new StageManager { campaign = new[] { 101, 102, 103 }, pvp = new[] { 301, 302, 303 } };
        Assert.Equal(new[] { 102 }, config.OutOfDateCampaignLevels());
        Assert.Equal(new[] { 302, 303 }, config.OutOfDatePvPLevels());
    }
}

// The level update and the clock sync go through NetworkHelper's one queue.
[Collection("in-process")]
public class RequestQueueRuleTests
{
    class Requester : UnityEngine.MonoBehaviour
    {
    }

    [Fact]
    public void RequestsGoOnWhenTheObjectThatQueuedOneIsDestroyed()
    {
        GameRun.InProcess();
        var gone = new UnityEngine.GameObject("gone").AddComponent<Requester>();
        var kept = new UnityEngine.GameObject("kept").AddComponent<Requester>();
        string done = "";
        // Success and error both add the mark, so the result records which requests ran at all.
        void Get(Requester by, string mark) => NetworkHelper.Get(by, NetworkHelper.zaldatoURL + "/timestamp", s => done += mark, (code, error) => done += mark);
        // The queue runs on the first caller, each request on its own caller.
        Get(gone, "1");
        Get(kept, "2");
        Get(gone, "3");
        // Requests 1 and 3 belong to the destroyed object and never complete, so only 2 then 4
        // remain, giving "24".
        UnityEngine.Object.DestroyImmediate(gone.gameObject);
        Get(kept, "4");
        UnityEngine.StandIn.Engine.Run(1);
        Assert.Equal("24", done);
    }

    [Fact]
    public void APostSendsItsParametersAsAForm()
    {
        GameRun.InProcess();
        var server = StandInServer.Start(0, Path.Combine(System.AppContext.BaseDirectory, "data"));
        // The server address and console are saved here and restored in the finally block, because
        // both are process-wide.
        string closed = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        // Synchronized, because the server can log from threads other than the test's.
        System.Console.SetOut(TextWriter.Synchronized(log));
        System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        try
        {
            var by = new UnityEngine.GameObject("poster").AddComponent<Requester>();
            var param = new System.Collections.Generic.Dictionary<string, string> { { "id", "7" }, { "pn", "a&b" } };
            NetworkHelper.Post(by, NetworkHelper.zaldatoURL + "/api/v2/apps/0/ads/click", param, s => { }, (code, error) => { });
            UnityEngine.StandIn.Engine.Run(0.1f);
            // Form encoding turns the & in "a&b" into %26, so it can't split into a separate
            // field.
            Assert.Contains("[server] promo click: id=7&pn=a%26b", log.ToString());
        }
        finally
        {
            System.Console.SetOut(console);
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", closed);
            server.Stop();
        }
    }
}
