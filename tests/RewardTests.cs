/*
 * Exercises the daily gift, online gift, daily quests, achievements and map win gift through
 * console runs, then checks the activation and tier rules in process. Out gathers what was printed
 * after every repeat of one command, so a single run can compare values before and after a step
 * such as a day passing. RewardRuleTests builds the ScriptableObjects through reflection and calls
 * their reward methods directly.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RewardTests
{
    /// <summary>
    /// Waits long enough for the game to reach the menu before any command.
    /// </summary>
    const string Menu = "wait 12";

    // What the game printed after each run of a command.
    static string[] Out(string output, string command) =>
        Regex.Matches(output, "> " + Regex.Escape(command) + "\r?\n(.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();

    [Fact]
    public void DailyGiftPaysOnceAndANewDayResetsTheDailyValuesAndQuests()
    {
        const string badge = "get DailyGiftController.indicatorObject.activeSelf", quests = "get PlayerPrefsManager.todayQuests";
        // Collecting once adds 100 gold (2000 → 2100), and the second click finds no button. Then
        // winCount and DailyKilledEnemy are raised and the clock is paused for one day, and later
        // for two.
        string output = GameRun.AfterFirstRun().Run("--server", Menu, badge, "call DailyGiftPanel.OnView",
            "click DailyGift/CollectButton", "click DailyGift/CollectButton", "get PlayerPrefsManager.gold", badge,
            "call PlayerPrefsManager.set_winCount 2", "call PlayerPrefsManager.SetIntValue DailyKilledEnemy 12", quests,
            "pause 86400", "wait 1", "get PlayerPrefsManager.loginDay", "get PlayerPrefsManager.receivedLoginReward",
            "get PlayerPrefsManager.winCount", "call PlayerPrefsManager.GetIntValue DailyKilledEnemy", quests,
            badge, "pause 172800", "wait 1",
            "get PlayerPrefsManager.loginDay", "get PlayerPrefsManager.receivedLoginReward");
        Assert.Equal(new[] { "True", "False", "True" }, Out(output, badge));
        Assert.Contains("Error: no button DailyGift/CollectButton", output);
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
        // After one day loginDay reads 2. After the two-day gap it reads 1 and receivedLoginReward
        // reads 0.
        Assert.Equal(new[] { "2", "1" }, Out(output, "get PlayerPrefsManager.loginDay"));
        Assert.Equal(new[] { "1", "0" }, Out(output, "get PlayerPrefsManager.receivedLoginReward"));
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.winCount"));
        Assert.Equal("0", Out(output, "call PlayerPrefsManager.GetIntValue DailyKilledEnemy")[0]);
        // The quest list printed before the day change must differ from the one printed after it.
        Assert.NotEqual(Out(output, quests)[0], Out(output, quests)[1]);
    }

    [Fact]
    public void AReachedOnlineMilestonePaysOnce()
    {
        const string badge = "get OnlineGiftController.indicatorObject.activeSelf", get = "click OnlineGiftItem(Clone)/GetButton";
        // The badge is off at the start and on after 50 seconds, when maxOnlineReward reaches 1.
        // Two clicks pay only 100 gold, and the badge goes off again.
        string output = GameRun.AfterFirstRun().Run("--server", Menu, badge, "wait 50", "get PlayerPrefsManager.maxOnlineReward",
            badge, "call OnlineGiftPanel.OnView", get, "wait 1", get, "wait 1", badge, "get PlayerPrefsManager.gold");
        Assert.Equal(new[] { "False", "True", "False" }, Out(output, badge));
        Assert.Equal("1", GameRun.Value(output, "PlayerPrefsManager.maxOnlineReward"));
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
    }

    [Fact]
    public void ACompletedDailyQuestPaysOnce()
    {
        var game = GameRun.AfterFirstRun();
        // The first run only reads today's quest set. The second run on the same game must see
        // that same set, because the tuple chosen below depends on it.
        string today = GameRun.Value(game.Run("--server", Menu, "get DailyQuestManager.todayQuests"), "DailyQuestManager.todayQuests");
        // Today's set always holds one of the quests whose counter no other quest shares.
        var (name, counter, prefs, paid) = new[] { ("QuestBoss1", "DailyKilledBoss 1", "diamond", 5),
            ("QuestCombo10", "DailyMaxCombo 10", "gold", 2200), ("QuestEasy1", "DailyPassedEasyStage 1", "playerPreItemHealth", 1),
            ("QuestNormal1", "DailyPassedNormalStage 1", "diamond", 5) }.First(q => today.Contains(q.Item1 + " "));
        // Each tuple holds the quest name, the counter and value to set, the prefs field that
        // receives the pay, and that field's value afterwards. The space in the Contains check
        // keeps one name from matching a longer name that starts with it.
        string output = game.Run("--server", Menu, "call PlayerPrefsManager.SetIntValue " + counter,
            "call DailyQuestSceneController.UpdateView", "click GetButton", "wait 1", "click GetButton",
            "get PlayerPrefsManager." + prefs, "call PlayerPrefsManager.GetBoolValue " + name);
        Assert.Contains("Error: no button GetButton", output);
        Assert.Equal(paid.ToString(), GameRun.Value(output, "PlayerPrefsManager." + prefs));
        Assert.Equal("True", Out(output, "call PlayerPrefsManager.GetBoolValue " + name)[0]);
    }

    [Fact]
    public void AnAchievementTierPaysOnceAndAdvances()
    {
        const string badge = "get AchievementsCheck.indicator.activeSelf";
        var game = GameRun.AfterFirstRun();
        // The counter is set in one run and must persist so that the next run sees the first kill
        // tier reached.
        game.Run("--server", Menu, "call PlayerPrefsManager.SetIntValue KilledTotal 10");
        string output = game.Run("--server", Menu, badge, "call AchievementsSceneController.UpdateView",
            "click GetButton", "wait 1", "click GetButton", "screen", "get PlayerPrefsManager.gold", badge);
        // After paying 100 gold the group advances to ACHKILL2, whose progress reads 10 / 50.
        Assert.Equal(new[] { "True", "False" }, Out(output, badge));
        Assert.Contains("Error: no button GetButton", output);
        Assert.Equal("2100", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("[Title] ACHKILL2", output);
        Assert.Contains("10 / 50", output);
    }

    [Fact]
    public void TheMapWinGiftOffersAVideoAndTheGiftPopupPays()
    {
        // Each constant holds several commands separated by newlines, used like Bet500. Setting
        // winCount to 2 and opening the map screen spends the wins on a WinGift.
        const string win = "call PlayerPrefsManager.set_winCount 2\ncall MenuSceneController.QuickGoToScreen 7\nwait 1";
        const string watch = "click CustomButton\nwait 1\nclick ReceiveButton\nwait 1", diamond = "get PlayerPrefsManager.diamond";
        string output = GameRun.AfterFirstRun().Run("--server", Menu, win, "get PlayerPrefsManager.winCount", "click WinGift(Clone)",
            "wait 2", "screen", watch, "get PlayerPrefsManager.gold", diamond, "click ReceiveButton",
            win, "click WinGift(Clone)", "wait 2", watch, diamond);
        // Reads 0 right after the map opens, even though it was set to 2.
        Assert.Equal("0", GameRun.Value(output, "PlayerPrefsManager.winCount"));
        Assert.Contains("[Title] Free gift", output);
        Assert.Contains("rewarded video 0 watched to the end", output);
        // The day's first box pays winGifts[0] (50-150 gold), the second winGifts[1] (1-3 diamonds).
        Assert.InRange(int.Parse(GameRun.Value(output, "PlayerPrefsManager.gold")), 2050, 2150);
        Assert.Equal("0", Out(output, diamond)[0]);
        Assert.InRange(int.Parse(Out(output, diamond)[1]), 1, 3);
        Assert.Contains("Error: no button ReceiveButton", output);
    }
}

[Collection("in-process")]
public class RewardRuleTests
{
    /// <summary>
    /// Sets the public fields by name through reflection. The empty giftBox means a reward hands
    /// out nothing. A field name the type lacks would make GetField return null and SetValue throw.
    /// </summary>
    static T Make<T>(string name, ActivationRule rule, int value) where T : ScriptableObject
    {
        var o = ScriptableObject.CreateInstance<T>();
        o.name = name;
        foreach (var (field, v) in new (string, object)[] { ("title", name), ("activationRule", rule), ("activationValue", value), ("giftBox", new Giftable[0]) })
            typeof(T).GetField(field).SetValue(o, v);
        return o;
    }

    [Fact]
    public void ActivationRulesQuestProgressAndAchievementTiers()
    {
        GameRun.InProcess();
        // A fresh GUID gives each object a name that no earlier run used.
        string id = Guid.NewGuid().ToString("N");
        var a = Make<Achievement>(id, ActivationRule.Greater, 5);
        a.type = AchievementCounter.MaxUpgrade;
        // Each rule is checked at counter values 4, 5 and 6 against 5. For example, GreaterOrEqual
        // gives F, T, T.
        foreach (var (rule, expected) in new[] { (ActivationRule.Greater, "FFT"), (ActivationRule.GreaterOrEqual, "FTT"),
            (ActivationRule.Less, "TFF"), (ActivationRule.LessOrEqual, "TTF"), (ActivationRule.Equal, "FTF") })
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

        var b = Make<Achievement>(id + "b", ActivationRule.Greater, 5);
        var group = ScriptableObject.CreateInstance<AchievementGroup>();
        // The group's private achievements array is set through reflection.
        typeof(AchievementGroup).GetField("achievements", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(group, new[] { a, b });
        // The first Reward moves on to b without finishing. The second Reward keeps b and marks
        // the group done.
        group.Reward();
        Assert.Same(b, group.currentAchievement);
        Assert.False(group.isDone);
        group.Reward();
        Assert.Same(b, group.currentAchievement);
        Assert.True(group.isDone);

        var q = Make<DailyQuest>(id + "q", ActivationRule.GreaterOrEqual, 10);
        q.type = DailyQuestCounter.DailyMaxCombo;
        PlayerPrefsManager.SetIntValue("DailyMaxCombo", 9);
        // With the counter at 9 against 10 the weight is 0. At 10 it is 100, and after Reward it
        // is −100.
        Assert.Equal(0, q.weight);
        PlayerPrefsManager.AddIntValue("DailyMaxCombo", 1);
        Assert.Equal(100, q.weight);
        q.Reward();
        Assert.Equal(-100, q.weight);
        // Reset puts both value and weight back to 0.
        q.Reset();
        Assert.Equal(0, q.value);
        Assert.Equal(0, q.weight);
    }
}
