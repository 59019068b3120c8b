/*
 * Base for claimable gifts, each supplying an icon, a display amount and an Apply action.
 */
using UnityEngine;

public abstract class Giftable : ScriptableObject
{
	public abstract Sprite Thumbnail();
	public abstract string Total();
	public abstract void Apply();
}
