/*
 * Groups endless-mode stages into beginning, middle and boss pools, with a count for the first two
 * pools and a time value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Endless")]
public class EndlessData : ScriptableObject
{
	public StageData[]			beginLevels;
	public StageData[] 			middleLevels;	
	public StageData[]			bossLevels;

	public int					beginTotal		= 1;
	public int					middleTotal		= 1;

	public float				deltaLevelTime	= 2;
}
