/*
 * Each physics step, applies the Wander1 acceleration through SteeringBasics and faces the
 * direction of travel.
 */
using UnityEngine;

public class Wander1Unit : MonoBehaviour {

    SteeringBasics steeringBasics;
	Wander1 wander;

	void Start () {
		steeringBasics = GetComponent<SteeringBasics>();
		wander = GetComponent<Wander1>();
	}
	
	void FixedUpdate () {

		Vector3 accel = wander.getSteering();

		steeringBasics.steer(accel);
		steeringBasics.lookWhereYoureGoing();
	}

}
