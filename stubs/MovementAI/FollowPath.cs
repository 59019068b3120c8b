// Stand-in for Unity Movement AI (old version): LinePath (nodes with cumulative distances), FollowPath,
// Pursue and the two wander behaviours, all in the XY plane.
using System;
using UnityEngine;

[Serializable]
public class LinePath
{
    public Vector3[] nodes = new Vector3[0];
    [NonSerialized]
    public float[] distances;

    public float maxDist
    {
        get { return distances != null && distances.Length > 0 ? distances[distances.Length - 1] : 0; }
    }

    public void calcDistances()
    {
        distances = new float[nodes.Length];
        for (int i = 1; i < nodes.Length; i++)
        {
            distances[i] = distances[i - 1] + (nodes[i] - nodes[i - 1]).magnitude;
        }
    }

    public void reversePath()
    {
        Array.Reverse(nodes);
        calcDistances();
    }

    /// <summary>
    /// Draws nothing here; the library's LinePath draws the path with debug lines.
    /// </summary>
    public void draw()
    {
    }

    public float getParam(Vector3 position)
    {
        float best = float.PositiveInfinity, param = 0;
        for (int i = 0; i + 1 < nodes.Length; i++)
        {
            Vector3 a = nodes[i], ab = nodes[i + 1] - a, ap = position - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 > 0 ? Math.Max(0, Math.Min(1, (ap.x * ab.x + ap.y * ab.y + ap.z * ab.z) / len2)) : 0;
            float d = (ab * t - ap).sqrMagnitude;
            if (d < best)
            {
                best = d;
                param = distances[i] + (float)Math.Sqrt(len2) * t;
            }
        }
        return param;
    }

    public Vector3 getPosition(float param)
    {
        for (int i = 0; i + 1 < nodes.Length; i++)
        {
            float seg = distances[i + 1] - distances[i];
            if (param <= distances[i + 1])
            {
                return nodes[i] + (nodes[i + 1] - nodes[i]) * (seg > 0 ? Math.Max(0, param - distances[i]) / seg : 0);
            }
        }
        return nodes.Length > 0 ? nodes[nodes.Length - 1] : Vector3.zero;
    }
}

public class FollowPath : MonoBehaviour
{
    public float stopRadius = 0.005f;
    public float pathOffset = 0.71f;

    public Vector3 getSteering(LinePath path)
    {
        SteeringBasics steering = GetComponent<SteeringBasics>();
        if (path.distances == null || path.distances.Length != path.nodes.Length)
        {
            path.calcDistances();
        }
        float param = path.getParam(transform.position) + pathOffset;
        Vector3 target = path.getPosition(param);
        return param >= path.maxDist ? steering.arrive(target) : steering.seek(target);
    }

    public bool isAtEndOfPath(LinePath path)
    {
        return path.nodes.Length > 0 && SteeringBasics.Flat(path.nodes[path.nodes.Length - 1] - transform.position).magnitude < stopRadius;
    }
}

public class Pursue : MonoBehaviour
{
    public float maxPrediction = 1f;

    public Vector3 getSteering(MovementAIRigidbody target)
    {
        SteeringBasics steering = GetComponent<SteeringBasics>();
        float distance = (target.position - transform.position).magnitude, speed = steering.rb.velocity.magnitude;
        float prediction = speed <= distance / maxPrediction ? maxPrediction : distance / speed;
        return steering.seek(target.position + target.velocity * prediction);
    }
}

public class Wander1 : MonoBehaviour
{
    public float wanderOffset = 1.5f;
    public float wanderRadius = 4f;
    public float wanderRate = 0.4f;
    private float wanderOrientation;

    internal static float Binomial()
    {
        return UnityEngine.Random.Range(0f, 1f) - UnityEngine.Random.Range(0f, 1f);
    }

    internal static Vector3 Direction(double radians)
    {
        return new Vector3((float)Math.Cos(radians), (float)Math.Sin(radians), 0);
    }

    public Vector3 getSteering()
    {
        double facing = transform.rotation.eulerAngles.z * Math.PI / 180;
        wanderOrientation += Binomial() * wanderRate;
        Vector3 target = transform.position + Direction(facing) * wanderOffset + Direction(facing + wanderOrientation) * wanderRadius;
        return GetComponent<SteeringBasics>().seek(target);
    }
}

public class Wander2 : MonoBehaviour
{
    public float wanderRadius = 1.2f;
    public float wanderDistance = 2f;
    public float wanderJitter = 40f;
    private Vector3 wanderTarget;

    public Vector3 getSteering()
    {
        float jitter = wanderJitter * Time.deltaTime;
        wanderTarget = wanderTarget + new Vector3(Wander1.Binomial() * jitter, Wander1.Binomial() * jitter, 0);
        float m = wanderTarget.magnitude;
        wanderTarget = m > 0 ? wanderTarget * (wanderRadius / m) : Wander1.Direction(UnityEngine.Random.Range(0f, 6.2832f)) * wanderRadius;
        double facing = transform.rotation.eulerAngles.z * Math.PI / 180;
        return GetComponent<SteeringBasics>().seek(transform.position + Wander1.Direction(facing) * wanderDistance + wanderTarget);
    }
}
