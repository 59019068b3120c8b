/*
 * Describes a player plane: its prefab and thumbnail, a skill with its active level, sprite, text
 * and price, and per-level data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Player Plane")]
public class PlayerPlane : ScriptableObject
{
	public Player planePrefab;
	public Sprite thumb;

	public int skillActiveLevel;
	public Sprite skillSprite;
	public string skillDescription;
	public GameCurrency skillPrice;

	public PlaneLevel[] levels;
}
