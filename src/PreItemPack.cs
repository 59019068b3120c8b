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
        int price = item.price.value * quantity;
        buyButton.mainText.text = price.ToFullNumberString();
        buyButton.leftImage.sprite = SingletonScriptableObject<DataManager>.Instance.currencySprites[item.price.type];
    }

    public void BuyItem()
    {
    }
}
