/*
 * Eases the object's local-x speed from initSpeed to speed along the ease-out curve p(2 - p), as
 * progress p grows each physics step.
 */
using UnityEngine;

public class MoveSlowForward : BaseMove
{
    public float initSpeed = 0.1f;
    public float step = 0.1f;
    float easeStep;

    float currentLerpTime;
    Transform cachedTransform;

    void Start()
    {
        cachedTransform = gameObject.transform;
    }

    void OnEnable()
    {
        // Progress per step is step over the speed gap: gap 1 with step 0.1 reaches full speed in
        // ten steps.
        easeStep = step / Mathf.Abs(speed - initSpeed);
        currentLerpTime = 0;
    }

    protected void FixedUpdate()
    {
        if (pause)
        {
            return;
        }

        currentLerpTime = Mathf.Min(1, currentLerpTime + easeStep);
        float result = currentLerpTime;
        result = result * (2 - result);
        result = initSpeed + ((speed - initSpeed) * result);

        cachedTransform.Translate(Vector3.right * (result * Time.deltaTime));
    }

    void OnDisable()
    {
        currentLerpTime = 0;
    }
}
