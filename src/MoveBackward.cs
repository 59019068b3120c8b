/*
 * Moves the object along local x with a speed that falls by 2 per second since enable, so it
 * slows, stops and reverses; speed 4 stops after 2 seconds.
 */
using UnityEngine;

public class MoveBackward : BaseMove
{
    float currentLerpTime;

    void OnEnable()
    {
        currentLerpTime = 0;
    }

    protected void FixedUpdate()
    {
        if (pause)
        {
            return;
        }
        currentLerpTime += Time.deltaTime;

        float result = speed - (currentLerpTime * 2);
        transform.Translate(Vector3.right * (Time.deltaTime * result));
    }

    void OnDisable()
    {
        currentLerpTime = 0;
    }
}
