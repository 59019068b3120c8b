/*
 * Base for movers: a speed value and a pause flag that subclasses check every frame.
 */
using UnityEngine;

public class BaseMove : MonoBehaviour
{
    public float speed = 0f;

    protected bool pause = false;

	public virtual void Pause() {
		pause = true;
	}

	public virtual void UnPause() {
		pause = false;
	}
}
