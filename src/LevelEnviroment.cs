/*
 * Holds a level's background texture and whether it has clouds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Level Enviroment")]
public class LevelEnviroment : ScriptableObject
{
    public Texture background;
    public bool hasCloud;
}
