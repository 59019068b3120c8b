// Stand-in for Unity Movement AI (old 2D-capable version): the body the steering moves; velocity kept here,
// position integrated by SteeringBasics.steer. Live bodies are listed so NearSensor can find them.
using System.Collections.Generic;
using UnityEngine;

public class MovementAIRigidbody : MonoBehaviour
{
    internal static readonly List<MovementAIRigidbody> live = new List<MovementAIRigidbody>();
    public float radius = 0.5f;
    [System.NonSerialized]
    public Vector3 velocity;

    public Vector3 position
    {
        get { return transform.position; }
    }

    void OnEnable()
    {
        if (!live.Contains(this))
        {
            live.Add(this);
        }
    }

    void OnDisable()
    {
        live.Remove(this);
    }
}
