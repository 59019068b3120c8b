// Stand-in for Unity Movement AI (old version): NearSensor (bodies within its circle), CollisionAvoidance
// (steer away from the soonest predicted collision) and WallAvoidance (whisker ray against wall layers).
using System.Collections.Generic;
using UnityEngine;

public class NearSensor : MonoBehaviour
{
    public float radius = 3f;

    /// <summary>
    /// Rebuilt on each read by scanning every enabled MovementAIRigidbody instead of collecting
    /// trigger events; a body counts when its edge comes within the sensor's radius, the
    /// CircleCollider2D's if present, and bodies under this transform are skipped.
    /// </summary>
    public HashSet<MovementAIRigidbody> targets
    {
        get
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            float r = circle != null ? circle.radius : radius;
            HashSet<MovementAIRigidbody> found = new HashSet<MovementAIRigidbody>();
            foreach (MovementAIRigidbody body in MovementAIRigidbody.live)
            {
                if (body != null && !SteeringBasics.Within(transform, body.transform) && (SteeringBasics.Flat(body.position - transform.position)).magnitude <= r + body.radius)
                {
                    found.Add(body);
                }
            }
            return found;
        }
    }
}

public class CollisionAvoidance : MonoBehaviour
{
    public float maxAcceleration = 15f;
    public float agentRadius = 0.25f;
    private SteeringBasics steering;

    public Vector3 getSteering(ICollection<MovementAIRigidbody> targets)
    {
        steering = steering ?? GetComponent<SteeringBasics>();
        Vector3 position = transform.position, velocity = steering != null ? steering.rb.velocity : Vector3.zero;
        float shortestTime = float.PositiveInfinity;
        Vector3 bestRelPos = Vector3.zero;
        bool found = false;
        foreach (MovementAIRigidbody target in targets)
        {
            Vector3 relPos = SteeringBasics.Flat(position - target.position);
            Vector3 relVel = SteeringBasics.Flat(velocity - target.velocity);
            float speed2 = relVel.sqrMagnitude;
            float time = speed2 > 0 ? -(relPos.x * relVel.x + relPos.y * relVel.y) / speed2 : 0;
            float separation = (relPos + relVel * time).magnitude;
            float minDist = agentRadius + target.radius;
            if (relPos.magnitude <= minDist)
            {
                time = 0;
            }
            else if (time <= 0 || separation > minDist)
            {
                continue;
            }
            if (time < shortestTime)
            {
                shortestTime = time;
                bestRelPos = relPos + relVel * time;
                found = true;
            }
        }
        if (!found || bestRelPos.sqrMagnitude <= 0)
        {
            return Vector3.zero;
        }
        return bestRelPos * (maxAcceleration / bestRelPos.magnitude);
    }
}

public class WallAvoidance : MonoBehaviour
{
    public float mainWhiskerLen = 1.25f;
    public float wallAvoidDistance = 0.5f;
    public int wallLayerMask;
    private SteeringBasics steering;

    public Vector3 getSteering()
    {
        steering = steering ?? GetComponent<SteeringBasics>();
        Vector3 v = steering != null ? steering.rb.velocity : Vector3.zero;
        if (wallLayerMask == 0 || v.sqrMagnitude <= 0)
        {
            return Vector3.zero;
        }
        Vector2 origin = transform.position;
        Vector3 dir = v * (1f / v.magnitude);
        RaycastHit2D hit = Physics2D.Raycast(origin, dir, mainWhiskerLen, wallLayerMask);
        if (hit.collider == null || SteeringBasics.Within(hit.collider.transform, transform))
        {
            return Vector3.zero;
        }
        Vector3 point = hit.point;
        Vector3 away = SteeringBasics.Flat(transform.position - point);
        Vector3 target = point + (away.sqrMagnitude > 0 ? away * (wallAvoidDistance / away.magnitude) : dir * -wallAvoidDistance);
        return steering.seek(target);
    }
}
