// Stand-in for Unity Movement AI (old version): seek / arrive accelerations, steer (integrates velocity and
// position in the XY plane) and lookWhereYoureGoing (turns the transform's right axis along the velocity).
using System;
using UnityEngine;

public class SteeringBasics : MonoBehaviour
{
    public float maxVelocity = 3.5f;
    public float maxAcceleration = 10f;
    public float targetRadius = 0.005f;
    public float slowRadius = 1f;
    public float timeToTarget = 0.1f;
    private MovementAIRigidbody body;

    public MovementAIRigidbody rb
    {
        get
        {
            if (body == null)
            {
                body = GetComponent<MovementAIRigidbody>() ?? gameObject.AddComponent<MovementAIRigidbody>();
            }
            return body;
        }
    }

    internal static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, v.y, 0);
    }

    internal static bool Within(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    internal static Vector3 Limit(Vector3 v, float max)
    {
        float m = v.magnitude;
        return m > max && m > 0 ? v * (max / m) : v;
    }

    public void steer(Vector3 linearAcceleration)
    {
        // Velocity is integrated by hand and the transform moved directly, so no physics collision
        // stops the body; the library hands the velocity to a Unity Rigidbody instead.
        rb.velocity = Limit(Flat(rb.velocity + linearAcceleration * Time.deltaTime), maxVelocity);
        transform.position = transform.position + rb.velocity * Time.deltaTime;
    }

    public Vector3 seek(Vector3 targetPosition, float maxSeekAccel)
    {
        Vector3 d = Flat(targetPosition - transform.position);
        float m = d.magnitude;
        return m > 0 ? d * (maxSeekAccel / m) : Vector3.zero;
    }

    public Vector3 seek(Vector3 targetPosition)
    {
        return seek(targetPosition, maxAcceleration);
    }

    public Vector3 arrive(Vector3 targetPosition)
    {
        Vector3 d = Flat(targetPosition - transform.position);
        float dist = d.magnitude;
        if (dist < targetRadius)
        {
            rb.velocity = Vector3.zero;
            return Vector3.zero;
        }
        float speed = dist > slowRadius ? maxVelocity : maxVelocity * (dist / slowRadius);
        Vector3 accel = (d * (speed / dist) - rb.velocity) * (1f / timeToTarget);
        return Limit(accel, maxAcceleration);
    }

    public void lookWhereYoureGoing()
    {
        Vector3 v = rb.velocity;
        if (v.sqrMagnitude > 1e-8f)
        {
            transform.rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(v.y, v.x) * 180 / Math.PI));
        }
    }
}
