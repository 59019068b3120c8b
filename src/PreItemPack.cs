/*
 * Sells a fixed quantity of one pre-match item. UpdateView stores the item and shows its total
 * price. BuyItem asks PlayerWallet for that amount, and only when it is allowed does it charge,
 * log the spend and add quantity to the matching stock. UpdateView must run before BuyItem,
 * because BuyItem reads the stored item.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreItemPack : MonoBehaviour
{
    public int quantity;
    public Image image;
    public MyButton buyButton;

    PreItem preItem;

    public void UpdateView(PreItem item)
    {
        preItem = item;
        image.sprite = SingletonScriptableObject<DataManager>.Instance.preitemSprites[item.type];
        // Total price is the unit price times quantity, so a unit price of 50 with a quantity of 3
        // shows 150.
        int price = item.price.value * quantity;
        buyButton.mainText.text = price.ToFullNumberString();
        buyButton.leftImage.sprite = SingletonScriptableObject<DataManager>.Instance.currencySprites[item.price.type];
    }

    public void BuyItem()
    {
        GameCurrency price = preItem.price;
        // The nearest SceneController above this pack is handed to the balance request, and the
        // purchase runs only if the callback reports true.
        PlayerWallet.RequestBalance(price.type, price.value * quantity, GetComponentInParent<SceneController>(), (bool isAllowed) =>
        {
            if (isAllowed == false)
                return;

            PlayerPrefsManager.AddMoney(price, -quantity);
            GameAnalytics.Instance.LogSpentVirtualCurrency("buy_pre_item", price.type.ToString(), price.value * quantity);
            switch (preItem.type)
            {
                case PreItemType.Damange: PlayerPrefsManager.playerPreItemAmmo += quantity; break;
                case PreItemType.Health: PlayerPrefsManager.playerPreItemHealth += quantity; break;
                case PreItemType.Skill: PlayerPrefsManager.playerPreItemSkill += quantity; break;
            }
        });
    }
}
