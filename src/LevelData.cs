/*
 * Describes one level: its environment, ordered enemy spawners, star requirement, win rewards and
 * missions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Level")]
public class LevelData : ScriptableObject
{
	public LevelEnviroment 		levelEnviroment;
	public OrderedEnemySpawner[] spawners;

    public int					starRequired;
    public GameCurrency[]		winGifts;
    public Mission[]			missions	= new Mission[3];
}
