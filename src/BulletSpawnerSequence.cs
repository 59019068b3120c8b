using System;

// A boss's guns for one phase; the next phase starts below remainHp (a fraction of max HP).
[Serializable]
public class BulletSpawnerSequence
{
    public BulletSpawner[] bulletSpawners = new BulletSpawner[0];
    public float remainHp;
}
