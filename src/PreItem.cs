/*
 * Asset that describes an item by type, value and price.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Pre Item")]
public class PreItem : ScriptableObject
{
    public PreItemType type;
    public float value;
    public GameCurrency price;

    /// <summary>
    /// Description builds localized text. It inserts the value for damage and health items, uses
    /// fixed text for skill and support items, and returns an empty string for any other type.
    /// </summary>
    public string Description()
    {
        switch (type)
        {
            case PreItemType.Damange: return string.Format(ScriptLocalization.item_damage, value);
            case PreItemType.Health: return string.Format(ScriptLocalization.item_health, value);
            case PreItemType.Skill: return ScriptLocalization.item_skill;
            case PreItemType.Support: return ScriptLocalization.item_support;
        }

        return string.Empty;
    }
}
