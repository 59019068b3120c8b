/*
 * Abstract base for level missions; subclasses only supply the text describing their goal.
 */
using UnityEngine;

public abstract class Mission : ScriptableObject
{
	public abstract string Description();

}
