using System;

[Serializable]
public class StageWave
{
    // Seconds after the first wave.
    public float time;
    public bool warn;
    public StageEnemy[] planes = new StageEnemy[0];
    // Laser links as "a,b" plane indexes.
    public string[] lasers;
}

[Serializable]
public class StageEnemy
{
    // Seconds after the wave starts, ascending.
    public float time;
    // Index into the stage's enemies.
    public int info;
    public PowerUpType item;
    public int coin;
    // Resources/Paths/<path>.
    public string path;
}

[Serializable]
public class StageEnemyInfo
{
    // Index into DataManager.enemies.
    public int id;
    public float hp;
    public float dam;
    public float speed;
}
