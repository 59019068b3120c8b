/*
 * Each physics step, seeks the target's current position through SteeringBasics and faces the
 * direction of travel.
 */
using UnityEngine;

public class SeekUnit : MonoBehaviour {
	public Transform target;
	SteeringBasics steeringBasics;

	void Start () {
		steeringBasics = GetComponent<SteeringBasics>();
	}

	void FixedUpdate () {
		
		Vector3 accel = steeringBasics.seek(target.position);
		
		steeringBasics.steer(accel);
		steeringBasics.lookWhereYoureGoing();
	}

}
