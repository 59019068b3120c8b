using System;

// Stored as a number (pvp_bet_type), so the order is fixed.
public enum GameCurrencyType
{
    Gold = 0,
    Diamond = 1,
    Energy = 2,
    PurpleMedal = 3,
    OrangeMedal = 4,
    RedMedal = 5
}

[Serializable]
public class GameCurrency
{
    public GameCurrencyType type;
    public int value;

    public GameCurrency()
    {
    }

    public GameCurrency(GameCurrencyType type, int value)
    {
        this.type = type;
        this.value = value;
    }
}
