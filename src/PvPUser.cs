using System;

public class PvPUser
{
    public string name;
    public long pvpPoint;
    public int planeIndex;
    public int pvpWinCount;
}

// One row of a PvP match table: AI sensor level -> weight.
[Serializable]
public class MatchTableItem
{
    public PvPWeightedLevel weightedLevel = new PvPWeightedLevel();
}
