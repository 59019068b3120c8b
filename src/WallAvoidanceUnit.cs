/*
 * Moves back and forth along a line path while avoiding walls, with wall avoidance taking
 * priority.
 */
using UnityEngine;

public class WallAvoidanceUnit : MonoBehaviour {
    public LinePath path;
    SteeringBasics steeringBasics;
    WallAvoidance wallAvoidance;
    FollowPath followPath;

    // Use this for initialization
    void Start () {
        // The path's distances are computed before the first FixedUpdate uses them.
        path.calcDistances();
        steeringBasics = GetComponent<SteeringBasics>();
        wallAvoidance = GetComponent<WallAvoidance>();
        followPath = GetComponent<FollowPath>();
	}
	
	void FixedUpdate () {
        
        if (followPath.isAtEndOfPath(path)) {
            path.reversePath();
        }

        Vector3 accel = wallAvoidance.getSteering();

        // Path following runs only when wall avoidance gives a near-zero acceleration. For
        // example, a magnitude of 0.003 falls back to following the path.
        if (accel.magnitude < 0.005f)
            accel = followPath.getSteering(path);

        steeringBasics.steer(accel);
        steeringBasics.lookWhereYoureGoing();

        path.draw();

	}

}
