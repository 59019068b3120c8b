using UnityEngine;

/// <summary>
/// A LevelData asset that also carries the level it unlocks at.
/// </summary>
[CreateAssetMenu(menuName = "Custom/Special Level")]
public class SpecialLevelData : LevelData
{
    [Header("Unlock level (start from 0)")]
    public int unlockLevel;
}
