/*
 * A pooled object type that adds no members of its own.
 */
using UnityEngine;

public class ObstacleSpawner : PooledObject {
}
