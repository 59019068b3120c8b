using System;

public enum StageMissionType
{
    KillTotal = 0,
    HPPC = 1,
    KillPC = 2,
    Target = 3
}

// Key of DataManager.enviroments.
public enum StageBackground
{
    Space = 0,
    Nebula = 1,
    Planet = 2,
    Asteroid = 3,
    Galaxy = 4
}

// One difficulty of a stage, read from the stage JSON.
[Serializable]
public class StageDiff
{
    public StageMission mission;
    public GameCurrency firstReward = new GameCurrency();
    public StageBackground background;
    public StageWave[] waves = new StageWave[0];
    public StageEnemyInfo[] enemies = new StageEnemyInfo[0];
}
