using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests
{
    const string Menu = "wait 12";

    static string Call(string output, string call) =>
        System.Text.RegularExpressions.Regex.Match(output, "> call " + System.Text.RegularExpressions.Regex.Escape(call) + "\r?\n(.*)").Groups[1].Value.Trim();

    [Fact]
    public void DailyGiftPaysOnceAndANewDayResetsTheDailyValuesAndQuests()
    {
        var game = GameRun.AfterFirstRun();
        string output = game.Run("--server", Menu, "get DailyGiftController.indicatorObject.activeSelf",
            "call DailyGiftPanel.OnView", "click DailyGift/CollectButton", "click DailyGift/CollectButton",
            "get PlayerPrefsManager.gold", "get DailyGiftController.indicatorObject.activeSelf",
            "call PlayerPrefsManager.set_winCount 2", "call PlayerPrefsManager.SetIntValue DailyKilledEnemy 12",
            "get PlayerPrefsManager.todayQuests", "pause 86400", "wait 1",
            "get PlayerPrefsManager.loginDay", "get PlayerPrefsManager.receivedLoginReward", "get PlayerPrefsManager.winCount",
            "call PlayerPrefsManager.GetIntValue DailyKilledEnemy", "get PlayerPrefsManager.todayQuests", "get DailyQuestManager.todayQuests",
            "get DailyGiftController.indicatorObject.activeSelf", "pause 172800", "wait 1",
            "get PlayerPrefsManager.loginDay", "get PlayerPrefsManager.receivedLoginReward");
        Assert.Equal(new[] { "True", "False", "True" }, Values(output, "DailyGiftController.indicatorObject.activeSelf"));
        Assert.Contains("Error: no button DailyGift/CollectButton", output);
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal(new[] { "2", "1" }, Values(output, "PlayerPrefsManager.loginDay"));
        Assert.Equal(new[] { "1", "0" }, Values(output, "PlayerPrefsManager.receivedLoginReward"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.winCount"));
        Assert.Equal("0", Call(output, "PlayerPrefsManager.GetIntValue DailyKilledEnemy"));
        string[] ids = Values(output, "PlayerPrefsManager.todayQuests");
        Assert.NotEqual(ids[0], ids[1]);
        Assert.Equal(5, GameRun.Value(output, "DailyQuestManager.todayQuests").Split(',').Distinct().Count());
    }

    static string[] Values(string output, string path) =>
        System.Text.RegularExpressions.Regex.Matches(output, "> get " + System.Text.RegularExpressions.Regex.Escape(path) + "\r?\n(.*)")
            .Select(m => m.Groups[1].Value.Trim()).ToArray();

    [Fact]
    public void AReachedOnlineMilestonePaysOnce()
    {
        var game = GameRun.AfterFirstRun();
        string output = game.Run("--server", Menu, "get OnlineGiftController.indicatorObject.activeSelf", "wait 50",
            "get PlayerPrefsManager.maxOnlineReward", "get OnlineGiftController.indicatorObject.activeSelf",
            "call OnlineGiftPanel.OnView", "click OnlineGiftItem(Clone)/GetButton", "wait 1", "click OnlineGiftItem(Clone)/GetButton",
            "get PlayerPrefsManager.gold", "get PlayerPrefsManager.receivedOnlineReward");
        Assert.Contains("activeSelf\nFalse\n> wait 50", output);
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.maxOnlineReward"));
        Assert.Contains("activeSelf\nTrue", output);
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.receivedOnlineReward"));
    }

    [Fact]
    public void ACompletedDailyQuestPaysOnce()
    {
        var game = GameRun.AfterFirstRun();
        string today = GameRun.Value(game.Run("--server", Menu, "get DailyQuestManager.todayQuests"), "DailyQuestManager.todayQuests");
        var quests = new[] { ("QuestBoss1", "DailyKilledBoss 1", "diamond", 5), ("QuestCombo10", "DailyMaxCombo 10", "gold", 2200),
            ("QuestEasy1", "DailyPassedEasyStage 1", "playerPreItemHealth", 1), ("QuestNormal1", "DailyPassedNormalStage 1", "diamond", 5) };
        var (name, counter, prefs, paid) = quests.First(q => today.Contains(q.Item1 + " "));
        string output = game.Run("--server", Menu, "call PlayerPrefsManager.SetIntValue " + counter,
            "call DailyQuestSceneController.UpdateView", "click GetButton", "wait 1", "click GetButton",
            "get PlayerPrefsManager." + prefs, "call PlayerPrefsManager.GetBoolValue " + name);
        Assert.Contains("Error: no button GetButton", output);
        Assert.Equal(paid.ToString(), GameRun.Value(output, "PlayerPrefsManager." + prefs));
        Assert.Equal("True", Call(output, "PlayerPrefsManager.GetBoolValue " + name));
    }

    [Fact]
    public void AnAchievementTierPaysOnceAndAdvances()
    {
        var game = GameRun.AfterFirstRun();
        game.Run("--server", Menu, "call PlayerPrefsManager.SetIntValue KilledTotal 10");
        string output = game.Run("--server", Menu, "get AchievementsCheck.indicator.activeSelf",
            "call AchievementsSceneController.UpdateView", "click GetButton", "wait 1", "click GetButton", "screen",
            "get PlayerPrefsManager.gold", "get AchievementsCheck.indicator.activeSelf");
        Assert.Contains("activeSelf\nTrue", output);
        Assert.Contains("Error: no button GetButton", output);
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("[Title] ACHKILL2", output);
        Assert.Contains("10 / 50", output);
        Assert.Contains("activeSelf\nFalse", output);
    }

    [Fact]
    public void TheMapWinGiftOffersAVideoAndTheGiftPopupPays()
    {
        var game = GameRun.AfterFirstRun();
        string output = game.Run("--server", Menu, "call PlayerPrefsManager.set_winCount 2", "call MenuSceneController.QuickGoToScreen 7",
            "wait 1", "get PlayerPrefsManager.winCount", "click WinGift(Clone)", "wait 2", "screen", "click CustomButton", "wait 1",
            "screen", "click ReceiveButton", "wait 1", "get PlayerPrefsManager.gold", "get PlayerPrefsManager.diamond", "click ReceiveButton");
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.winCount"));
        Assert.Contains("[Title] Free gift", output);
        Assert.Contains("rewarded video 0 watched to the end", output);
        Assert.Contains("[Title] Congratulations", output);
        int gained = int.Parse(GameRun.Value(output, "PlayerPrefsManager.gold")) - 2000 + int.Parse(GameRun.Value(output, "PlayerPrefsManager.diamond"));
        Assert.InRange(gained, 1, 150);
        Assert.Contains("Error: no button ReceiveButton", output);
    }

    [Fact]
    public void ActivationRulesQuestProgressAndAchievementTiers()
    {
        string id = Guid.NewGuid().ToString("N");
        var a = ScriptableObject.CreateInstance<Achievement>();
        a.title = id;
        a.type = AchievementCounter.MaxUpgrade;
        a.activationValue = 5;
        a.giftBox = new Giftable[0];
        var rules = new[] { (ActivationRule.Greater, "FFT"), (ActivationRule.GreaterOrEqual, "FTT"), (ActivationRule.Less, "TFF"),
            (ActivationRule.LessOrEqual, "TTF"), (ActivationRule.Equal, "FTF") };
        foreach (var (rule, expected) in rules)
        {
            a.activationRule = rule;
            string got = "";
            foreach (int v in new[] { 4, 5, 6 })
            {
                PlayerPrefsManager.SetIntValue("MaxUpgrade", v);
                got += a.CanReward() ? "T" : "F";
            }
            Assert.Equal(expected, got);
        }

        var b = ScriptableObject.CreateInstance<Achievement>();
        b.title = id + "b";
        b.giftBox = new Giftable[0];
        var group = ScriptableObject.CreateInstance<AchievementGroup>();
        typeof(AchievementGroup).GetField("achievements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(group, new[] { a, b });
        Assert.Same(a, group.currentAchievement);
        group.Reward();
        Assert.Same(b, group.currentAchievement);
        Assert.False(group.isDone);
        group.Reward();
        Assert.Same(b, group.currentAchievement);
        Assert.True(group.isDone);

        var q = ScriptableObject.CreateInstance<DailyQuest>();
        q.name = id + "q";
        q.type = DailyQuestCounter.DailyMaxCombo;
        q.activationRule = ActivationRule.GreaterOrEqual;
        q.activationValue = 10;
        q.giftBox = new Giftable[0];
        PlayerPrefsManager.SetIntValue("DailyMaxCombo", 9);
        Assert.Equal(0, q.weight);
        PlayerPrefsManager.AddIntValue("DailyMaxCombo", 1);
        Assert.Equal(100, q.weight);
        q.Reward();
        Assert.Equal(-100, q.weight);
        q.Reset();
        Assert.Equal(0, q.value);
        Assert.False(q.rewarded);
    }

    [Fact]
    public void DaysAreCountedByCalendarDate()
    {
        double midnight = new DateTime(2026, 3, 10, 0, 0, 0, DateTimeKind.Local).ToJavaTimeStamp();
        Assert.Equal(1, Extension.DeltaDay(midnight + 60000, midnight - 60000));
        Assert.Equal(0, Extension.DeltaDay(midnight + 23 * 3600000.0, midnight + 60000));
        Assert.Equal(2, Extension.DeltaDay(midnight + 25 * 3600000.0, midnight - 60000));
    }
}
