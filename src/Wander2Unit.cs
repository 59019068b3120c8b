/*
 * Each physics step, applies the Wander2 acceleration through SteeringBasics and faces the
 * direction of travel.
 */
using UnityEngine;

public class Wander2Unit : MonoBehaviour {

	SteeringBasics steeringBasics;
	Wander2 wander;

	void Start () {
		steeringBasics = GetComponent<SteeringBasics>();
		wander = GetComponent<Wander2>();
	}
	
	void FixedUpdate () {

		Vector3 accel = wander.getSteering();

		steeringBasics.steer(accel);
		steeringBasics.lookWhereYoureGoing();
	}

}
