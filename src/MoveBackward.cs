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
        // Elapsed time is scaled by timeScale, so a time scale of 0 resets it every step.
        currentLerpTime += Time.deltaTime;
        currentLerpTime *= Time.timeScale;

        // Speed drops by 2 units per second of elapsed time and goes negative later, so the object
        // reverses.
        float result = speed - (currentLerpTime * 2);
        transform.Translate(Vector3.right * (Time.deltaTime * result));
    }

    void OnDisable()
    {
        currentLerpTime = 0;
    }
}
