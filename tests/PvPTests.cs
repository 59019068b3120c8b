/*
 * Runs the game through GameRun with scripted console commands to check PvP betting, match
 * results, PvP stats and the Rank screen. Play joins groups of commands into one list and runs
 * them with the "--server" argument. The shared Menu, Match, Bet500 and Back groups are chained,
 * so one run can hold several matches in a row. Each later group assumes the screen that the
 * earlier groups left. Assertions read values with GameRun.Value or look for exact ">
 * command\nresult" text in the output.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// Jobs 22 and 25: PvP against the bot (menu, bet, match, result) and the Rank screen.
public class PvPTests
{
    // The 500 gold bet button; the seed makes the bot search last 1 s, so "PvP" loads 5 s later.
    const string Bet500 = "call Random.InitState 14\ncall PvPMenuPopup.buttons.0.onClick.Invoke";
    /// <summary>
    /// Waits for the game to reach the menu, opens screen 9 (the PvP menu that Bet500 presses),
    /// then lets one second pass so its buttons exist.
    /// </summary>
    static readonly string[] Menu = { "wait 12", "call MenuSceneController.QuickGoToScreen 9", "wait 1" };
    // Menu, PvP menu, the bet; search and countdown load "PvP" and the planes come in.
    static readonly string[] Match = { Menu[0], Menu[1], Menu[2], Bet500, "wait 9" };
    // A bullet's hit on the bot / the player, then the end sequence (4 s) and the end popup.
    const string BotDies = "call PlayerController.AI.Hit 100000", PlayerDies = "call PlayerController.player.Hit 100000";
    /// <summary>
    /// Leaves the result and lands back in the Menu scene with the PvP menu in use, which is why
    /// the second test can press Bet500 again without repeating Menu.
    /// </summary>
    static readonly string[] Back = { "wait 6", "call PvPSceneController.Back", "wait 1" };

    /// <summary>
    /// Flattens the groups in their given order into a single command list, so the whole sequence
    /// plays out as one game run.
    /// </summary>
    static string Play(params string[][] parts)
    {
        var commands = new List<string>();
        foreach (string[] p in parts)
            commands.AddRange(p);
        return GameRun.AfterFirstRun().Run("--server", commands.ToArray());
    }

    [Fact]
    public void WonMatchPaysTwiceTheBetAndRaisesStreakAndPoints()
    {
        // Gold traces as 2000 at the start, minus the 500 bet, plus twice the bet (1000), giving
        // 2500.
        string output = Play(Match, new[] { "scene", BotDies, "wait 6", "get PvPSceneController.endPopup.resultText.text",
            "get PlayerPrefsManager.gold", "get PlayerPrefsManager.pvpWinStreak" }, Back,
            new[] { "scene", "get PvPStatsPopup.pvpPointText.text", "get PvPStatsPopup.winText.text" });
        Assert.Contains("> scene\nPvP", output);
        Assert.Equal("VICTORY", GameRun.Value(output, "PvPSceneController.endPopup.resultText.text"));
        Assert.Equal("2500", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.pvpWinStreak"));
        // One win is worth 3 points, and that total is what gets reported.
        Assert.Contains("score 3 reported to YOUR_ANDROID_PVP_LEADERBOARD_ID", output);
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("3", GameRun.Value(output, "PvPStatsPopup.pvpPointText.text"));
        Assert.Equal("1", GameRun.Value(output, "PvPStatsPopup.winText.text"));
    }

    [Fact]
    public void LostMatchResetsTheStreakAndTheBestStreakNeverLowers()
    {
        // Four matches in one run: win, win, loss, win. Gold goes 2000 → 2500 → 3000 → 2500 →
        // 3000, and points go 3 → 6 → 7 → 10.
        string output = Play(Match, new[] { BotDies }, Back, new[] { Bet500, "wait 9", BotDies }, Back,
            new[] { Bet500, "wait 9", PlayerDies, "wait 6", "get PvPSceneController.endPopup.resultText.text",
            "get PlayerPrefsManager.pvpWinStreak" }, Back, new[] { Bet500, "wait 9", BotDies, "wait 6",
            "get PvPSceneController.endPopup.matchPointText.text", "get PvPSceneController.endPopup.winStreakText.text",
            "get PlayerPrefsManager.pvpBestWinStreak", "get PlayerPrefsManager.pvpLoseCount", "get PlayerPrefsManager.gold" });
        // A loss still adds 1 point: the 6 from two wins becomes 7.
        Assert.Contains("score 7 reported to YOUR_ANDROID_PVP_LEADERBOARD_ID", output);
        Assert.Equal("DEFEAT", GameRun.Value(output, "PvPSceneController.endPopup.resultText.text"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.pvpWinStreak"));
        Assert.Equal("+3", GameRun.Value(output, "PvPSceneController.endPopup.matchPointText.text"));
        Assert.Equal("1", GameRun.Value(output, "PvPSceneController.endPopup.winStreakText.text"));
        // The streak peaked at 2, fell to 0 on the loss and rose to 1 again, yet the best streak
        // stays 2.
        Assert.Equal("2", GameRun.Value(output, "PlayerPrefsManager.pvpBestWinStreak"));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.pvpLoseCount"));
        Assert.Equal("3000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("score 10 reported to YOUR_ANDROID_PVP_LEADERBOARD_ID (best 10)", output);
    }

    [Fact]
    public void WavesEndingOnEqualScoresIsADrawPayingHalfTheBet()
    {
        // The spawner's end (GameController.EndGame(false)) right after the planes come in, before anyone scores.
        string output = Play(Menu, new[] { Bet500, "wait 6",
            "call PvPSceneController.FinishGame False", "wait 10", "get PvPSceneController.endPopup.resultText.text",
            "get PlayerPrefsManager.pvpDrawCount", "get PlayerPrefsManager.gold" });
        Assert.Equal("DRAW", GameRun.Value(output, "PvPSceneController.endPopup.resultText.text"));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.pvpDrawCount"));
        // A draw returns half the bet: 2000 − 500 + 250 = 1750. It also counts as 1 reported
        // point.
        Assert.Equal("1750", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("score 1 reported to YOUR_ANDROID_PVP_LEADERBOARD_ID", output);
    }

    [Fact]
    public void BetNeedsTheMoneyElseOpensTheShop()
    {
        // Button 2 is a bet paid in Diamond that the new player can't afford. No gold is taken,
        // pvpBet stays 0, the scene stays Menu and the item shop opens.
        string output = Play(Menu, new[] {
            "call PvPMenuPopup.buttons.2.onClick.Invoke", "wait 12", "scene", "get PlayerPrefsManager.gold",
            "get PlayerPrefsManager.pvpBet.value", "get AllItemShopController.gameObject.activeInHierarchy" });
        Assert.Contains("Not enough Diamond: 10 needed", output);
        Assert.Contains("> scene\nMenu", output);
        Assert.Equal("2000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.pvpBet.value"));
        Assert.Equal("True", GameRun.Value(output, "AllItemShopController.gameObject.activeInHierarchy"));
    }

    [Fact]
    public void PvPMenuNeedsTheNetworkAndPlayGamesSignIn()
    {
        var game = GameRun.AfterFirstRun();
        // A null server argument leaves the player signed out, so the bet button is disabled and
        // the stats name shows "-".
        string output = game.Run(null, "wait 12", Menu[1], "wait 1", "screen",
            "get PvPMenuPopup.buttons.0.interactable", "get PvPStatsPopup.nameText.text");
        Assert.Contains("You need to connect to Google Play Games to use this feature", output);
        Assert.Equal("False", GameRun.Value(output, "PvPMenuPopup.buttons.0.interactable"));
        Assert.Equal("-", GameRun.Value(output, "PvPStatsPopup.nameText.text"));

        // With the network off, an info popup appears, and closing it also deactivates the PvP
        // menu.
        output = game.Run("--server", "wait 12", "network off", Menu[1], "wait 1",
            "screen", "call InfoPopup.closeButton.onClick.Invoke", "get PvPMenuPopup.gameObject.activeSelf");
        Assert.Contains("[Description] No internet connection.", output);
        Assert.Equal("False", GameRun.Value(output, "PvPMenuPopup.gameObject.activeSelf"));
    }

    [Fact]
    public void RankScreenListsReportedScoresInOrderWithTheBorderBeforeThePlayersRow()
    {
        var game = GameRun.AfterFirstRun();
        // Builds 14 scores: 885 for the player's entry and 990 down to 870 for p1 to p13. The 885
        // falls between p11 (890) and p12 (880), so it takes rank 12 and p13 ends up at rank 14.
        var board = new List<string> { "\"g-standin-player\":885" };
        for (int i = 1; i <= 13; i++)
            board.Add("\"p" + i + "\":" + (1000 - i * 10));
        File.WriteAllText(Path.Combine(game.DataDir, "playgames_scores.json"),
            "{\"YOUR_ANDROID_CAMPAIGN_LEADERBOARD_ID\":{" + string.Join(",", board) + "}}");
        string output = game.Run("--server", "wait 12", "call MenuSceneController.QuickGoToScreen 6", "wait 1", "screen");
        int last = 0;
        foreach (string row in new[] { "[Name] p1\n[Score] 990", "[Rank] 10\n[Name] p10\n[Score] 900", "[BorderItem(Clone)] ...",
            "[Rank] 11\n[Name] p11", "[Rank] 12\n[Name] Player\n[Score] 885", "[Rank] 14\n[Name] p13\n[Score] 870" })
        {
            // The search starts at the previous match and requires a strictly later index, so
            // every row must appear after the one before it.
            int at = output.IndexOf(row, last);
            Assert.True(at > last, "missing or out of order: " + row);
            last = at;
        }

        // A signed-in player with no score on the board still gets its rows.
        File.WriteAllText(Path.Combine(game.DataDir, "playgames_scores.json"), "{\"YOUR_ANDROID_CAMPAIGN_LEADERBOARD_ID\":{\"p1\":990}}");
        output = game.Run("--server", "wait 12", "call MenuSceneController.QuickGoToScreen 6", "wait 1", "screen");
        Assert.Contains("[Name] p1\n[Score] 990", output);
    }
}
