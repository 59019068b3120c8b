/*
 * Activate turns every non-null Behaviour in behaviors on and Deactivate turns them off; null
 * entries are skipped.
 */
using UnityEngine;

public class AirplaneBehavior : MonoBehaviour
{
	public Behaviour[] behaviors;

	public virtual void Activate () 
	{
		foreach(Behaviour behavior in behaviors)
		{
			if(!Extension.IsNull(behavior))
			{
				behavior.enabled = true;
			}
		}
	}

	public virtual void Deactivate () 
	{
		foreach(Behaviour behavior in behaviors)
		{
			if(!Extension.IsNull(behavior))
			{
				behavior.enabled = false;
			}
		}
	}
}
