// Enemy spawner kind listed by LevelData; it spawns like EnemySpawner.
public class OrderedEnemySpawner : EnemySpawner
{
}
