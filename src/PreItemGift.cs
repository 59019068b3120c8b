/*
 * Giftable asset that grants a number of items of one type. Thumbnail falls back to the per-type
 * sprite in DataManager when none is assigned, and Apply adds the count to the matching counter in
 * PlayerPrefsManager.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Giftable/Pre Item")]
public class PreItemGift : Giftable
{
    public Sprite thumbnail;
    public PreItem item;
    public int total;

    public override Sprite Thumbnail()
    {
        if (thumbnail == null)
            return DataManager.Instance.preitemSprites[item.type];
        return thumbnail;
    }

    public override string Total()
    {
        return total.ToString();
    }

    public override void Apply()
    {
        // Support items and other types fall through the switch, so Apply changes no counter for
        // them.
        switch (item.type)
        {
            // Damage items are counted in the ammo counter.
            case PreItemType.Damange: PlayerPrefsManager.playerPreItemAmmo += total; break;
            case PreItemType.Health: PlayerPrefsManager.playerPreItemHealth += total; break;
            case PreItemType.Skill: PlayerPrefsManager.playerPreItemSkill += total; break;
        }
    }
}
