/*
 * Forwards each particle collision, with the object hit, to target as a HitObject message.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
	public GameObject target;

	void OnParticleCollision(GameObject other)
	{
		if (target.IsNull())
		{
			return;
		}
		
		target.SendMessage("HitObject", other);
	}
}
