/*
 * Each physics step points the object down and lowers it by speed units per second.
 */
using UnityEngine;

public class Falling : BaseMove
{
    private void FixedUpdate()
    {
		if(pause)
            return;

		transform.rotation = Quaternion.Euler(0,0,-90);
        transform.position -= new Vector3(0, Time.deltaTime * speed, 0);
    }
}
