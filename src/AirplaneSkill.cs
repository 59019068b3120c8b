/*
 * Abstract plane skill, turned on by Activate and off by Deactivate.
 */
using UnityEngine;

public abstract class AirplaneSkill: MonoBehaviour
{
    public abstract void Activate();
	public abstract void Deactivate();
}
