/*
 * Holds a list of player names and returns one at random, or empty when none.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Player Name")]
public class PlayerName : ScriptableObject
{
    public string[] names;

    public string RandomName()
    {
        if (names.Length <= 0)
            return string.Empty;

        return names[Random.Range(0, names.Length)];
    }

}
