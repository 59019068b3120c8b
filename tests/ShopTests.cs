/*
 * Drives the plane shop, item shop and pre-item packs from the menu through console runs, and
 * checks both what is charged and what is refused. Menu prepends the wait that reaches the menu.
 * PaidShopTests instead runs the Menu inside the test process with IAPButton.TestAnswerPaid set,
 * so purchases succeed and their credits can be checked directly against PlayerPrefsManager
 * balances.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string PlaneShop = "call MenuSceneController.QuickGoToScreen 2";

    static string Menu(params string[] commands) =>
        GameRun.AfterFirstRun().Run("--server", new[] { "wait 12" }.Concat(commands).ToArray());

    [Fact]
    public void PlaneShopUpgradeSpendsGoldAndRaisesTheLevel()
    {
        // One upgrade costs 1000 gold (2000 → 1000). The stored level becomes 1 while the screen
        // shows LV. 2.
        string output = Menu(PlaneShop, "wait 1", "click UpgradeButton", "get PlayerPrefsManager.gold",
            "call PlayerPrefsManager.GetIntValue plane_level_0", "screen");
        Assert.Equal("1000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("> call PlayerPrefsManager.GetIntValue plane_level_0\n1\n", output);
        Assert.Contains("[Level] LV. 2\n", output);
    }

    [Fact]
    public void TryOutFliesTheViewedPlaneAtItsTopLevelAndReturnsToThePlaneShop()
    {
        // Tries the second plane, whose health in TryOut is 240. Pausing and pressing CustomButton
        // returns to the Menu, where the plane shop shows PLANE1 at LV. 1.
        string output = Menu(PlaneShop, "wait 1", "click Items/GameItem(Clone) 1", "click TryOutButton", "wait 3",
            "scene", "get PlayerController.player.maxHealthPoint", "call TryOutSceneController.PauseGame",
            "click CustomButton", "wait 3", "scene", "screen");
        Assert.Contains("> scene\nTryOut", output);
        Assert.Equal("240", GameRun.Value(output, "PlayerController.player.maxHealthPoint"));
        Assert.Contains("> scene\nMenu", output);
        Assert.Contains("[Level] LV. 1\n[Name] PLANE1\n", output);
    }

    [Fact]
    public void PlaneShopRefusesWhenShortAndAtTheTopLevel()
    {
        // Buying plane 1 needs 5000 gold. The gold stays 2000, the plane's state stays 0, and the
        // shop stays at index 1.
        string output = Menu(PlaneShop, "wait 1", "click Items/GameItem(Clone) 1",
            "click PlaneShopCanvas/BuyButton", "wait 3", "get PlayerPrefsManager.gold",
            "call PlayerPrefsManager.GetIntValue plane_state_1", "get AllItemShopController.currentIndex");
        Assert.Contains("Not enough Gold: 5000 needed", output);
        Assert.Equal("2000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("> call PlayerPrefsManager.GetIntValue plane_state_1\n0\n", output);
        Assert.Equal("1", GameRun.Value(output, "AllItemShopController.currentIndex"));

        // With 9500 gold there are four upgrade attempts, but only three levels are taken and they
        // cost 8500 in total. The fourth attempt hits the top level, shown as MAX.
        output = Menu("call PlayerPrefsManager.AddMoney Gold 7500", PlaneShop, "wait 1", "click UpgradeButton",
            "click UpgradeButton", "click UpgradeButton", "call ShopSceneController.UpgradePlane",
            "get PlayerPrefsManager.gold", "call PlayerPrefsManager.GetIntValue plane_level_0",
            "call PlayerPrefsManager.GetIntValue MaxUpgrade", "screen");
        Assert.Equal("1000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Contains("> call PlayerPrefsManager.GetIntValue plane_level_0\n3\n", output);
        Assert.Contains("> call PlayerPrefsManager.GetIntValue MaxUpgrade\n1\n", output);
        Assert.Contains("[Level] LV. MAX\n", output);
    }

    [Fact]
    public void UnpaidPurchasesFailAndCreditNothing()
    {
        // The Diamond tab selects index 2. Both purchases fail as unavailable and nothing is
        // credited.
        string output = Menu("call MenuSceneController.QuickGoToScreen 3", "wait 1", "click Tabs/Diamond",
            "get AllItemShopController.currentIndex", "click Pages/Gold1", "click StarterPackCanvas/BuyButton",
            "wait 1", "get PlayerPrefsManager.gold", "get PlayerPrefsManager.hasBuyGold", "get PlayerPrefsManager.starterPack");
        Assert.Equal("2", GameRun.Value(output, "AllItemShopController.currentIndex"));
        Assert.Contains("[IAP] gold_pack_1 failed: PurchasingUnavailable", output);
        Assert.Contains("[IAP] starter_pack failed: PurchasingUnavailable", output);
        Assert.Equal("2000", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("False", GameRun.Value(output, "PlayerPrefsManager.hasBuyGold"));
        Assert.Equal("False", GameRun.Value(output, "PlayerPrefsManager.starterPack"));
    }

    [Fact]
    public void PreItemPackAddsStockAndSpendsItsPrice()
    {
        // On the map's level 0, pack P5 costs 1500 (2000 → 500) and gives 5 ammo. P10 needs 3000
        // and is refused.
        string output = Menu("call MenuSceneController.QuickGoToScreen 7", "wait 1", "call MapSceneController.SelectLevel 0",
            "wait 1", "click AmmoStock/Buy", "wait 1", "click P5/Buy", "click P10/Buy", "get PlayerPrefsManager.gold",
            "get PlayerPrefsManager.playerPreItemAmmo", "click AmmoStock/Stock", "get PlayerPrefsManager.appliedPreItemAmmo");
        Assert.Equal("500", GameRun.Value(output, "PlayerPrefsManager.gold"));
        Assert.Equal("5", GameRun.Value(output, "PlayerPrefsManager.playerPreItemAmmo"));
        Assert.Contains("Not enough Gold: 3000 needed", output);
        Assert.Equal("0.2", GameRun.Value(output, "PlayerPrefsManager.appliedPreItemAmmo"));
        Assert.DoesNotContain("Exception", output);
    }
}

/// <summary>
/// Sharing the "in-process" collection keeps xUnit from running this class in parallel with the
/// other classes that use the engine and the static prefs in this process.
/// </summary>
[Collection("in-process")]
public class PaidShopTests
{
    // Billing answers paid only through a test's own call, so this one runs the Menu in this process.
    [Fact]
    public void PaidPacksCreditTheirContentsWithTheFirstPurchaseBonus()
    {
        GameRun.InProcess();
        // Registers and loads only the Menu scene, along with the persistent managers it uses,
        // then lets one second pass before opening the gold shop.
        Engine.RegisterScene("Menu", typeof(MenuSceneController));
        foreach (Type t in new[] { typeof(SoundManager), typeof(LeaderboardManager), typeof(LocalNotificationManager), typeof(GoogleAnalyticManager) })
            Engine.CreatePersistent(t);
        Engine.LoadScene("Menu");
        Engine.Run(1);
        ((MenuSceneController)Engine.FindLive("MenuSceneController")).QuickGoToScreen(QuickViewScreen.GoldShop, false);
        Engine.Step();
        int gold = Money(GameCurrencyType.Gold), energy = Money(GameCurrencyType.Energy), diamond = Money(GameCurrencyType.Diamond);
        // A static flag, so the finally block must clear it or later in-process tests would get
        // paid answers.
        IAPButton.TestAnswerPaid = true;
        try
        {
            Tap("Gold1");
            Assert.Equal(gold + 5000, Money(GameCurrencyType.Gold));
            Tap("ReceiveButton");
            // Receiving the first-purchase bonus repeats the 5000, bringing the total to +10000.
            Assert.Equal(gold + 10000, Money(GameCurrencyType.Gold));
            Engine.Step();
            Tap("Gold1");
            Assert.Equal(gold + 15000, Money(GameCurrencyType.Gold));
            // A second Gold1 purchase pays 5000 with no bonus button.
            Assert.False(Tap("ReceiveButton"));
            Tap("Diamond2");
            Tap("ReceiveButton");
            Assert.Equal(diamond + 400, Money(GameCurrencyType.Diamond));
            Tap("PlanePack3");
            Tap("NoAds");
            Tap("BuyButton");
            // PlanePack3, NoAds and the starter pack together add 30000 gold on top of the earlier
            // 15000. They also give 20 energy and unlock planes 1 and 2.
            Assert.Equal(gold + 45000, Money(GameCurrencyType.Gold));
            Assert.Equal(energy + 20, Money(GameCurrencyType.Energy));
            Assert.True(PlayerPrefsManager.noAd && PlayerPrefsManager.starterPack);
            Assert.Equal(PlaneSpec.PlayerPlaneState.Available, PlayerPrefsManager.playerPlaneDataList[1].state);
            Assert.Equal(PlaneSpec.PlayerPlaneState.Available, PlayerPrefsManager.playerPlaneDataList[2].state);
        }
        finally
        {
            IAPButton.TestAnswerPaid = false;
        }
    }

    static int Money(GameCurrencyType type) => PlayerPrefsManager.GetMoneyWithType(type);

    /// <summary>
    /// Finds the first live Button with that name and presses it. A missing button is skipped, and
    /// the false return lets a test assert that it's gone.
    /// </summary>
    static bool Tap(string name)
    {
        Button b = Engine.FindAll(typeof(Button), false).Cast<Button>().FirstOrDefault(x => x.name == name);
        b?.onClick.Invoke();
        return b != null;
    }
}
