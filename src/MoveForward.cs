/*
 * Moves the object along its local x axis at speed units per second unless paused.
 */
using UnityEngine;

public class MoveForward : BaseMove
{
	Transform cachedTransform;

	private void Start()
	{
		cachedTransform = gameObject.transform;
	}
	
	void FixedUpdate()
	{
	   if (pause)
	   {
		   return;
	   }

	   cachedTransform.Translate(Vector3.right * (Time.deltaTime * speed));
	}
}
