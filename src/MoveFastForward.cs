/*
 * Accelerates the object along local x: each physics step the counter grows by step and the speed
 * used is its square, capped at speed.
 */
using UnityEngine;

public class MoveFastForward : BaseMove
{
    public float initSpeed = 0.1f;
    public float step = 0.1f;
    float currentLerpTime;
    Transform cachedTransform;

    void Start()
    {
        cachedTransform = gameObject.transform;
    }

    void OnEnable()
    {
        currentLerpTime = initSpeed;
    }

    protected void FixedUpdate()
    {
        if (pause)
        {
            return;
        }

        currentLerpTime += step;
        float result = currentLerpTime;
        // With initSpeed 0.1 and step 0.1, the first steps give 0.04, 0.09, 0.16.
        result *= result;

        if (result > speed)
        {
            result = speed;
        }
        cachedTransform.Translate(Vector3.right * (result * Time.deltaTime));
    }

    void OnDisable()
    {
        currentLerpTime = 0;
    }
}
