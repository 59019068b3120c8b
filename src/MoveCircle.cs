/*
 * Orbits the object about its parent's position around z at speed degrees per second, doing
 * nothing without a parent.
 */
using UnityEngine;

public class MoveCircle : BaseMove
{
    void FixedUpdate()
    {
        if (pause)
        {
            return;
        }
        
        Transform parentTrans = transform.parent;

        if (parentTrans != null)
        {
            transform.RotateAround(parentTrans.position, Vector3.forward, speed * Time.deltaTime);
        }
    }
}
