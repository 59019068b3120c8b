/*
 * Flies the object forward along its local x axis at speed units per second while turning it
 * clockwise in three phases. Phase 0 turns twice deltaEuler at rotateSpeed per frame, phase 1
 * turns 180 minus twice deltaEuler at 10 per frame, and phase 2 turns twice deltaEuler again. Each
 * step's angle is scaled by deltaEulerMultiply. OnEnable first tilts the object the other way by
 * deltaEuler.
 */
using UnityEngine;

public class Boomerang : BaseMove
{
	[Range(0.0f, 180.0f)]
	public float deltaEuler = 10.0f;
	public float deltaEulerMultiply = 1.0f;
	public float rotateSpeed = 1.0f;

	private Transform cachedTransform;

	private float deltaEulerCount;
	private float targetDeltaEuler; 
	private int phase;

	void Awake()
	{
		cachedTransform = gameObject.transform;
	}

	void OnEnable()
	{
		phase = 0;
		deltaEulerCount = 0.0f;
		targetDeltaEuler = deltaEuler * 2;
		cachedTransform.rotation = Quaternion.AngleAxis(cachedTransform.rotation.eulerAngles.z + deltaEuler * deltaEulerMultiply,Vector3.forward);
	}

	void Update()
	{
		if(pause)
            return;

		if(phase == 0 || phase == 2)
		{
			deltaEulerCount += rotateSpeed;
			cachedTransform.rotation = Quaternion.AngleAxis(cachedTransform.rotation.eulerAngles.z - rotateSpeed * deltaEulerMultiply,Vector3.forward);
		}
		else if(phase == 1)
		{
			deltaEulerCount += 10;
			cachedTransform.rotation = Quaternion.AngleAxis(cachedTransform.rotation.eulerAngles.z - 10 * deltaEulerMultiply,Vector3.forward);
		}

		// For example, deltaEuler 10 gives targets of 20, 160 and 20. Any overshoot past a target
		// is dropped when the count resets. Once phase reaches 3, no branch turns the object, so
		// it flies straight.
		if(deltaEulerCount >= targetDeltaEuler)
		{
			phase++;
			if(phase == 2)
				targetDeltaEuler = deltaEuler * 2;
			else if(phase == 1)
				targetDeltaEuler = 180.0f - 2.0f * deltaEuler;

			deltaEulerCount = 0;
		}

		// Movement is scaled by frame time, but turning is a fixed amount per frame.
		cachedTransform.Translate(Vector3.right * (Time.deltaTime * speed));
	}
}
