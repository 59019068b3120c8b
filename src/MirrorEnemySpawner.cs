/*
 * Enemy spawner subtype that adds a mirror setting and a saved path flip.
 */
using UnityEngine;

public class MirrorEnemySpawner : EnemySpawner
{
    public TweenPathFlip mirrorType;
    private TweenPathFlip originalPathFlip;
}
