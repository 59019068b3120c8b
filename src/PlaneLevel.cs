using System;

[Serializable]
public class PlaneLevel
{
    public GameCurrency price = new GameCurrency();
    public float healthPoint;
    public float attackPoint;
    public int bulletCount;
    // Percent of extra gold at the end of a stage.
    public float bonusPoint;
}
