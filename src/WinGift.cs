using System;

// Map win gift: a random amount from min to max (inclusive) of one currency.
[Serializable]
public class WinGift
{
    public int min;
    public int max;
    public GameCurrencyType type;
}
