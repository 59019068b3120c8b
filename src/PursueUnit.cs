/*
 * Each physics step, applies the Pursue acceleration toward the target and turns to face the
 * direction of travel.
 */
using UnityEngine;

public class PursueUnit : MonoBehaviour {
	public MovementAIRigidbody target;
	SteeringBasics steeringBasics;
	Pursue pursue;

	void Start () {
		steeringBasics = GetComponent<SteeringBasics>();
		pursue = GetComponent<Pursue>();
	}

	void FixedUpdate () {
		
		Vector3 accel = pursue.getSteering(target);
		
		steeringBasics.steer(accel);
		steeringBasics.lookWhereYoureGoing();
	}

}
