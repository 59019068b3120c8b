/*
 * Charge adds a fixed 100000 of the chosen currency type to stored money.
 */
using UnityEngine;

public class MoneyCharge : MonoBehaviour
{
    public GameCurrencyType type;

    public void Charge()
    {
        PlayerPrefsManager.AddMoney(new GameCurrency(type, 100000));
    }
}
