/*
 * Asset that holds PvP match entries per win streak, plus a serializable int-to-int dictionary
 * type.
 */
using UnityEngine;

[System.Serializable]
public class PvPWeightedLevel : SerializableDictionaryBase<int, int> { }

[CreateAssetMenu(menuName = "Custom/PvP Match Table")]
public class PvPMatchTable : ScriptableObject
{
    public MatchTableItem[] winStreaks;
}
