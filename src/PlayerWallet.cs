/*
 * Compares the saved balance of a currency with a price and passes the result to the callback,
 * which runs whether or not the balance is enough. On a shortage of gold, diamonds or energy, it
 * also asks the scene controller to open that shop. Medals have no shop, so for them only the log
 * line and a false result follow.
 */
using System;
using UnityEngine;

// Checks the player's balance before a purchase; on a shortage it opens the matching shop instead.
public static class PlayerWallet
{
    public static void RequestBalance(GameCurrencyType type, int amount, SceneController sceneController, Action<bool> callback)
    {
        bool enough = PlayerPrefsManager.GetMoneyWithType(type) >= amount;
        if (!enough)
        {
            QuickViewScreen shop = ShopFor(type);
            Debug.Log("Not enough " + type + ": " + amount + " needed");
            // No shop opens without a scene controller, though the callback still gets false.
            if (shop != QuickViewScreen.None && sceneController != null)
                sceneController.QuickGoToScreen(shop, true);
        }
        if (callback != null)
            callback(enough);
    }

    private static QuickViewScreen ShopFor(GameCurrencyType type)
    {
        switch (type)
        {
            case GameCurrencyType.Gold:
                return QuickViewScreen.GoldShop;
            case GameCurrencyType.Diamond:
                return QuickViewScreen.DiamondShop;
            case GameCurrencyType.Energy:
                return QuickViewScreen.EnergyShop;
            default:
                return QuickViewScreen.None;
        }
    }
}
