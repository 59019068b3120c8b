using System;

[Serializable]
public class PlayerLevelData
{
    public int highScore;
    public int star;
    // One lose count per difficulty.
    public int[] diffLoseCounts = new int[3];
}
