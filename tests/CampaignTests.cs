/*
 * Drives the game through scripted command lists (wait, call, click, get, screen, scene) and
 * checks values and log lines in the text each run returns. CampaignTests covers stages won and
 * lost, locked levels, revives paid in diamonds, the first-run tutorial and the PvP bot's plane.
 * GunTests does not launch the game: it builds objects in the test's own process, sets their
 * fields while they are inactive, and steps the engine with Engine.Run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CampaignTests
{
    /// <summary>
    /// The revive test reads health 100 after a revive; a hit of 100000 is far above that and ends
    /// each life.
    /// </summary>
    const string Die = "call PlayerController.player.Hit 100000";
    /// <summary>
    /// Empty setup for Stage when no commands go between the map and the level.
    /// </summary>
    static readonly string[] None = { };
    /// <summary>
    /// Shared opening: wait out the start, call QuickGoToScreen 7, wait once more.
    /// </summary>
    static readonly string[] Map = { "wait 12", "call MenuSceneController.QuickGoToScreen 7", "wait 1" };

    // Menu, map, setup, level 0 at the difficulty, Play: then the commands, six seconds in.
    static string[] Stage(int diff, string[] setup, params string[] more)
    {
        // Stage(2, None, "x") gives Map's three commands, SelectLevel 0, SelectDiff 2, Play and
        // wait 6, then "x": eight in all.
        var start = new[] { "call MapSceneController.SelectLevel 0", "call LevelPanel.SelectDiff " + diff, "call LevelPanel.Play", "wait 6" };
        return Map.Concat(setup).Concat(start).Concat(more).ToArray();
    }

    /// <summary>
    /// Every test here but the tutorial one starts from GameRun.AfterFirstRun(); the tutorial test
    /// uses new GameRun() and expects the Tutorial scene.
    /// </summary>
    static string Play(params string[] commands) => GameRun.AfterFirstRun().Run("--server", commands);

    /// <summary>
    /// int.Parse throws on a value that is not a whole number, which fails the test rather than
    /// passing it.
    /// </summary>
    static int Int(string output, string path) => int.Parse(Value(output, path));

    static string Value(string output, string path) => GameRun.Value(output, path);

    [Fact]
    public void AStageWonOnItsDataSavesTheStarUnlocksTheNextLevelAndPaysItsGold()
    {
        // This run starts with clicks on Support, Ammo and PlayButton rather than LevelPanel.Play.
        // Gold and energy are read just after starting; the 1200 read then is the base for the
        // final total.
        string output = Play(Map.Concat(new[] { "call MapSceneController.SelectLevel 0", "call LevelPanel.SelectDiff 0", "click Support",
            "click Ammo", "click PlayButton", "wait 6", "get PlayerPrefsManager.gold", "get PlayerPrefsManager.energy", "wait 15",
            "get PlayerController.goldCollected", "call GameObject.FindGameObjectsWithTag Item", "get GameController.killedCount", "wait 9",
            "call FirstTimePopup.Collect", "wait 1", "screen", "get PlayerPrefsManager.playerMaxLevel", "call PlayerPrefsManager.GetMoneyWithType Gold",
            "call PlayerPrefsManager.PlayerTotalStar", "call PlayerPrefsManager.GetIntValue DailyPassedEasyStage",
            "call CampaignSceneController.BackToMap", "wait 2", "screen" }).ToArray());
        Assert.Equal(1200, Int(output, "PlayerPrefsManager.gold"));
        Assert.Equal(19, Int(output, "PlayerPrefsManager.energy"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.playerMaxLevel"));
        // A plane of level 0 drops 2 coins; the win pays those picked up in play and those live on the screen
        // just before it (the rest fell below the screen and went back to the pool), each once.
        int picked = Int(output, "PlayerController.goldCollected");
        // Counts "Coin " in the line printed after the tag query: a line naming two coins splits
        // into three parts, so live is 2.
        int live = Regex.Match(output, "FindGameObjectsWithTag Item\n(.*)").Groups[1].Value.Split("Coin ").Length - 1;
        // With 10 kills the drops are 20, so picked plus live must be at most 19.
        Assert.True(picked + live < 2 * Int(output, "GameController.killedCount"), "coins that fell below the screen are back in the pool");
        // The trailing newline keeps a total of 7 from also matching 70.
        Assert.Contains("[GoldCollected] " + (picked + live) + "\n", output);
        // The assertion expects 200 above the 1200 read at the start, plus each coin once: 5
        // picked and 2 live give 1407.
        Assert.Contains("GetMoneyWithType Gold\n" + (1400 + picked + live) + "\n", output);
        Assert.Contains("PlayerTotalStar\n1", output);
        Assert.Contains("DailyPassedEasyStage\n1", output);
        Assert.Contains("[Stage] STAGE 1: EASY", output);
        Assert.Contains("[StarTotal] 1/27", output);
    }

    [Fact]
    public void ALockedLevelRefusesWithItsReason()
    {
        // The first SelectLevel 1 is refused for the stage before it; after playerMaxLevel is set
        // to 2 it is refused again, now for stars.
        string output = Play(Map.Concat(new[] { "call MapSceneController.SelectLevel 1", "wait 1",
            "screen", "call PlayerPrefsManager.set_playerMaxLevel 2", "call MapSceneController.SelectLevel 1", "wait 1", "screen",
            "get PlayerPrefsManager.selectedLevel" }).ToArray());
        Assert.Contains("[Description] Clear the previous stage first.", output);
        Assert.Contains("[Description] You need 1 stars to open this stage.", output);
        // Both selections were refused, so the selected level stays 0.
        Assert.Equal(0, Int(output, "PlayerPrefsManager.selectedLevel"));
    }

    [Fact]
    public void RevivesForDiamondsContinueUpToTheLimitThenTheStageIsLost()
    {
        // AfterFirstRun gives 0 diamonds (the refused-revive test reads 0), so 5 are added. Each
        // revive costs 2: 5 - 2 - 2 leaves 1. After the third death nothing is paid, and the lose
        // panel is expected.
        string output = Play(Stage(0, new[] { "call PlayerPrefsManager.AddMoney Diamond 5" },
            Die, "wait 5", "call RescuePopup.PayForLife", "wait 2", "get GameController.gameEnded", "get PlayerController.player.healthPoint",
            Die, "wait 5", "call RescuePopup.PayForLife", "wait 2", Die, "wait 5",
            "get PlayerPrefsManager.diamond", "get PlayerPrefsManager.loseContinuous", "get CampaignSceneController.losePanel.gameObject.activeSelf"));
        // Read after the first revive: the game goes on with health back at 100.
        Assert.Equal("False", Value(output, "GameController.gameEnded"));
        Assert.Equal("100", Value(output, "PlayerController.player.healthPoint"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.diamond"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.loseContinuous"));
        Assert.Equal("True", Value(output, "CampaignSceneController.losePanel.gameObject.activeSelf"));
    }

    [Fact]
    public void AReviveTheWalletRefusesRunsOutIntoTheLosePanel()
    {
        // With no diamonds the revive is refused; the scene stays MainPlay with the shop canvas
        // open, then the wait lets the loss land.
        string output = Play(Stage(0, None, Die, "wait 5",
            "call RescuePopup.PayForLife", "scene", "get CampaignSceneController.allItemShopCanvas.gameObject.activeSelf", "wait 7", "get PlayerPrefsManager.diamond", "get PlayerPrefsManager.loseContinuous",
            "call PlayerPrefsElite.GetIntArray level_diff_lose_count_0"));
        // The output is expected to echo each command after "> ", so the refusal line is followed
        // at once by the scene command and its answer.
        Assert.Contains("Not enough Diamond: 2 needed\n> scene\nMainPlay", output);
        Assert.Equal("True", Value(output, "CampaignSceneController.allItemShopCanvas.gameObject.activeSelf"));
        Assert.Equal(0, Int(output, "PlayerPrefsManager.diamond"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.loseContinuous"));
        // One count per difficulty for level 0: the easy loss sits first, while the hard-stage
        // test expects its loss third.
        Assert.Contains("level_diff_lose_count_0\n1,0,0", output);
    }

    // Best score and stars kept; a hard stage ended below its health mission is lost, counted at diff >= stars.
    [Fact]
    public void LevelDataKeepsTheBestAndAMissedHealthMissionLosesTheHardStage()
    {
        // The setup stores a 900/2 record, then a 300/1 one. Totals of 2 stars and a 900 score
        // show that the weaker second record did not replace the first.
        string output = Play(Stage(2, new[] { "get PlayerPrefsManager.playerLevelDataList",
            "call PlayerPrefsManager.UpdatePlayerLevelData 900 2 0", "call PlayerPrefsManager.UpdatePlayerLevelData 300 1 0",
            "call PlayerPrefsManager.PlayerTotalStar", "call PlayerPrefsManager.PlayerTotalScore",
            "call PlayerPrefsManager.IncreasePlayerLevelLoseCount 0 1" }, "wait 4", "call PlayerController.player.Hit 60",
            "call GameController.EndGame False", "wait 8", "get CampaignSceneController.revivedCount", "get PlayerPrefsManager.loseContinuous",
            "call PlayerPrefsElite.GetIntArray level_diff_lose_count_0"));
        Assert.Contains("PlayerTotalStar\n2", output);
        Assert.Contains("PlayerTotalScore\n900", output);
        // The stage ends through EndGame after a 60-point hit, with no revive counted.
        Assert.Equal(0, Int(output, "CampaignSceneController.revivedCount"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.loseContinuous"));
        Assert.Contains("level_diff_lose_count_0\n0,0,1", output);
    }

    [Fact]
    public void TheTutorialScenePlaysTheFirstLevelOnTheFirstRun()
    {
        // A plain GameRun, not AfterFirstRun, so the first scene is expected to be Tutorial. The
        // step is then set to 5 and the scene reloaded.
        string output = new GameRun().Run("--server", "wait 10", "scene", "get TutController.check_Step_tutorial", "wait 30",
            "call FirstTimePopup.Collect", "wait 2", "get PlayerPrefsManager.playerMaxLevel", "call PlayerPrefs.SetInt check_Step_tutorial 5",
            "call SceneManager.LoadScene Tutorial", "wait 1", "call TutController.Btn_Level_1", "get TutController.check_Step_tutorial");
        Assert.Contains("> scene\nTutorial", output);
        Assert.Equal(17, Int(output, "TutController.check_Step_tutorial"));
        Assert.Equal(1, Int(output, "PlayerPrefsManager.playerMaxLevel"));
        // A tutorial started again at a saved step goes on at that step's button.
        Assert.Contains("Btn_Level_1\n> get TutController.check_Step_tutorial\n6", output);
    }

    // The PvP bot reads its own plane's spec (bot 1) and leaves its skill off the saved one (bot 0).
    [Fact]
    public void TheBotFliesWithItsOwnSpecAndLeavesThePlayersSkillLocked()
    {
        // Random.InitState 3 seeds Unity's random numbers, so both matches start from the same
        // draws.
        string[] match = { "call Random.InitState 3", "call MenuSceneController.ChooseEndlessMode", "wait 3", "get PlayerController.AIUnlockSkill" };
        // The plane update gives the values later checked: the bot's plane level 2 and the
        // player's skill False. The bot setting is 1 for the first match and 0 for the second.
        string output = Play(new[] { "wait 12", "call PlayerPrefsManager.UpdatePlayerPlane 1 2 Available False", "call PlayerPrefsManager.set_pvpRandomBot 1" }
            .Concat(match).Concat(new[] { "get PlayerController.AI.planeSpec.currentLevel", "call PvPSceneController.LoadScene Menu", "wait 2",
            "call PlayerPrefsManager.set_pvpRandomBot 0" }).Concat(match).Append("get PlayerController.player.planeSpec.unlockSkill").ToArray());
        // Two matches each print True: text holding the pair twice splits into three parts.
        Assert.Equal(2, output.Split("AIUnlockSkill\nTrue").Length - 1);
        Assert.Equal(2, Int(output, "PlayerController.AI.planeSpec.currentLevel"));
        Assert.Equal("False", Value(output, "PlayerController.player.planeSpec.unlockSkill"));
    }
}

/// <summary>
/// xUnit does not run test classes in one collection in parallel, so these in-process tests don't
/// overlap on shared state such as Time.timeScale.
/// </summary>
[Collection("in-process")]
public class GunTests
{
    // Ceasing fire recalls a bullet stuck to the gun.
    [Fact]
    public void CeaseFireRecallsABulletStuckToTheGun()
    {
        var gun = new GameObject("Gun").AddComponent<BulletSpawner>();
        var laser = new GameObject("Laser").AddComponent<Bullet>();
        laser.stickToGun = true;
        Bullet shot = laser.GetPooledInstance<Bullet>(Vector3.zero, Quaternion.identity, gun.transform, true);
        gun.CeaseFire();
        Assert.False(shot.gameObject.activeSelf);
    }

    // A piercing beam with no tail anchor reaches 6 units ahead of itself and hits each
    // target inside it on that target's own timer.
    [Fact]
    public void APiercingBeamKeepsHittingEveryTargetAlongItsReach()
    {
        // Time.timeScale is static and shared, so it is set to 1 again before stepping the engine.
        Time.timeScale = 1;
        var go = new GameObject("Beam");
        // Kept inactive while components and fields are set, so their Awake and OnEnable run only
        // at SetActive(true), with the values in place.
        go.SetActive(false);
        go.transform.position = new Vector3(2, 0, 0);
        var beam = go.AddComponent<LaserBullet>();
        beam.lineRenderer = go.AddComponent<LineRenderer>();
        beam.edgeCollider2D = go.AddComponent<EdgeCollider2D>();
        (beam.passThrough, beam.warn, beam.animated, beam.destroyOnHit, beam.duration) = (true, 0, false, false, 10);
        // The beam sits at x = 2 and reaches 6 units, to x = 8; targets at 3 and 7, each with
        // radius 0.3, both lie inside it.
        Target near = Target.At(3), far = Target.At(7);
        go.SetActive(true);
        Engine.Run(1);
        // More than 5 hits each in one run shows repeated hits on every target, not one hit that
        // stops the beam.
        Assert.True(near.hits > 5 && far.hits > 5, near.hits + " and " + far.hits + " hits");
    }

    // The bone takes the target's angle less its parent's world rotation.
    [Fact]
    public void ABoneCopiesTheTargetsRotation()
    {
        Time.timeScale = 1;
        var go = new GameObject("Turret");
        go.SetActive(false);
        go.AddComponent<SkeletonAnimator>().boneNames = new[] { "gun" };
        var copy = go.AddComponent<CopyRotation>();
        (copy.boneName, copy.target) = ("gun", new GameObject("Aim").transform);
        // The target is turned 30 degrees about z; the Turret has no parent, so nothing is
        // subtracted and the bone should read 30.
        copy.target.rotation = Quaternion.Euler(0, 0, 30);
        go.SetActive(true);
        Engine.Run(0.1f);
        // The last argument is a precision of 3 decimal places for the float comparison.
        Assert.Equal(30, go.GetComponent<SkeletonAnimator>().skeleton.FindBone("gun").rotation, 3);
    }

    /// <summary>
    /// Hit only counts calls and ignores the damage; GetHP always answers 100.
    /// </summary>
    class Target : MonoBehaviour, IHitable
    {
        public int hits;

        public static Target At(float x)
        {
            var target = new GameObject("Target").AddComponent<Target>();
            target.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
            target.transform.position = new Vector3(x, 0, 0);
            return target;
        }

        public void Hit(float damage) => hits++;

        public float GetHP() => 100;
    }
}
