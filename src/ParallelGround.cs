/*
 * A pooled object that returns to its `Awake`-time position every time it is enabled.
 */
using UnityEngine;
public class ParallelGround : PooledObject
{
    private Vector3 startPosition;
    private void Awake()
    {
        startPosition = transform.position;
    }
    private void OnEnable()
    {
        transform.position = startPosition;
    }
}
