/*
 * Gift that grants a currency amount, showing it as a short-form number and adding it through
 * PlayerPrefsManager.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Custom/Giftable/Money")]
public class MoneyGift : Giftable
{
    public Sprite thumbnail;
    public GameCurrency reward;

    public override Sprite Thumbnail()
    {
        // An unset thumbnail falls back to the DataManager sprite for the reward's currency type.
        if (thumbnail == null)
        {
            return DataManager.Instance.currencySprites[reward.type];
        }

        return thumbnail;
    }

    public override string Total()
    {
        return reward.value.ToShortNumberString(); 
    }

    public override void Apply()
    {
        PlayerPrefsManager.AddMoney(reward, 1);
    }
}
