/*
 * Sells in-app packs and drives the tabbed shop page. Each purchase callback receives a product
 * and looks its id up in one of three per-currency tables (id to amount), which are filled in the
 * inspector. It then adds that amount through PlayerPrefsManager and logs the purchase with
 * GameAnalytics. The first purchase of each currency also sets a persisted flag and shows a gift
 * popup. InAppFirstTimeCheck reads those same flags to hide its badges. Tab selection restacks the
 * tab buttons and slides the content one screen width per tab.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ProductDictionary : SerializableDictionaryBase<string, int>
{
}

public class AllItemShopController : MonoBehaviour
{
    public GameItem[] tabButtons;
    public ScrollRect scrollRect;
    public RectTransform contentRect;
    /// <summary>
    /// Index into tabButtons of the tab currently drawn as selected; it starts at 0.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Only ids present here are credited by BuyDiamondPack; an unknown id returns without granting
    /// anything.
    /// </summary>
    public ProductDictionary diamondPacks = new ProductDictionary();
    public ProductDictionary energyPacks = new ProductDictionary();
    public ProductDictionary goldPacks = new ProductDictionary();
    
    /// <summary>
    /// Screen width in layout units when the height is scaled to 1280, matching one tab page. For a
    /// 1080x1920 screen this is 1080/1920*1280 = 720.
    /// </summary>
    float screenWidth { get { return (float)Screen.width / Screen.height * 1280; } }
    
    [EnumAction(typeof(AllItemTab))]
    public void UpdateTabButton(int index)
    {
        tabButtons[currentIndex].isSelected = false;
        // Puts the deselected button back at sibling index 3 - index, so tab 0 goes to 3 and tab 3
        // goes to 0. This restores the overlap order before the new tab is moved on top.
        tabButtons[currentIndex].transform.SetSiblingIndex(3 - currentIndex);
        currentIndex = index;
        tabButtons[currentIndex].isSelected = true;
        // Last sibling draws above the others, so the selected tab overlaps its neighbours.
        tabButtons[currentIndex].transform.SetAsLastSibling();
    }

    [EnumAction(typeof(AllItemTab))]
    public void SelectTab(int index)
    {
        UpdateTabButton(index);
        SnapToTab(index);
    }

    public void SnapToTab(int index)
    {
        // Forces layout to finish so contentRect is up to date before its position is overwritten.
        Canvas.ForceUpdateCanvases();
        // Each tab is one page wide, so tab 2 on a 720-unit screen gives -1440, shifting the
        // content left by two pages.
        float targetPos = -(screenWidth * index);
        contentRect.anchoredPosition = new Vector2(targetPos, contentRect.anchoredPosition.y);
    }

    public void BuyGoldPack(UnityEngine.Purchasing.Product product)
    {
		if (product == null) {
			return;
		}
        if (!goldPacks.ContainsKey(product.definition.id))
            return;
        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, goldPacks[product.definition.id]);
        // Only the first gold purchase ever sets hasBuyGold and shows the bonus popup; later
        // purchases just add the gold.
        if (!PlayerPrefsManager.hasBuyGold)
        {
            PlayerPrefsManager.hasBuyGold = true;
            // The popup's reward shows the same amount that was just added for this pack.
            ShowFirstGift(GameCurrencyType.Gold, goldPacks[product.definition.id]); ;
        }
        // Logging happens only after a successful grant, so unknown ids and null products are not
        // reported.
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    public void BuyDiamondPack(UnityEngine.Purchasing.Product product)
    {
		if (product == null) {
			return;
		}
        if (!diamondPacks.ContainsKey(product.definition.id))
            return;
        PlayerPrefsManager.AddMoney(GameCurrencyType.Diamond, diamondPacks[product.definition.id]);
        if (!PlayerPrefsManager.hasBuyDiamond)
        {
            PlayerPrefsManager.hasBuyDiamond = true;
            ShowFirstGift(GameCurrencyType.Diamond, diamondPacks[product.definition.id]);
        }
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    public void BuyEnergyPack(UnityEngine.Purchasing.Product product)
    {
		if (product == null) {
			return;
		}
        if (!energyPacks.ContainsKey(product.definition.id))
            return;
        PlayerPrefsManager.AddMoney(GameCurrencyType.Energy, energyPacks[product.definition.id]);
        if (!PlayerPrefsManager.hasBuyEnergy)
        {
            PlayerPrefsManager.hasBuyEnergy = true;
            ShowFirstGift(GameCurrencyType.Energy, energyPacks[product.definition.id]);
        }
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    /// <summary>
    /// Wraps one currency reward in a MoneyGift and shows it in a new gift popup from DataManager's
    /// prefab, with the localized big_sale and double_value texts.
    /// </summary>
    private void ShowFirstGift(GameCurrencyType type, int value)
    {
        MoneyGift gift = new MoneyGift
        {
            reward = new GameCurrency(type, value)
        };
        GiftPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.giftPopupPrefab);
        popup.Show(new Giftable[] { gift }, I2.Loc.ScriptLocalization.big_sale, I2.Loc.ScriptLocalization.double_value);
    }

    public void BuyPlane3Pack(UnityEngine.Purchasing.Product product)
    {
        // Plane slot 2 keeps its current level and skill unlock and only has its state set to
        // Available, together with a fixed 20000 gold.
        PlaneSpec pre = PlayerPrefsManager.playerPlaneDataList[2];
        PlayerPrefsManager.UpdatePlayerPlane(2, pre.currentLevel, PlaneSpec.PlayerPlaneState.Available, pre.unlockSkill);
        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, 20000);
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    public void BuyPlane4Pack(UnityEngine.Purchasing.Product product)
    {
        // Same as the plane-3 pack but for slot 3, with 40000 gold.
        PlaneSpec pre = PlayerPrefsManager.playerPlaneDataList[3];
        PlayerPrefsManager.UpdatePlayerPlane(3, pre.currentLevel, PlaneSpec.PlayerPlaneState.Available, pre.unlockSkill);
        PlayerPrefsManager.AddMoney(GameCurrencyType.Gold, 40000);
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    public void BuyNoAdPack(UnityEngine.Purchasing.Product product)
    {
        // Only sets the persisted noAd flag and logs the purchase.
        PlayerPrefsManager.noAd = true;
        SingletonObject<GameAnalytics>.Instance.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.id);
    }

    public void BuyFail(UnityEngine.Purchasing.Product Product, UnityEngine.Purchasing.PurchaseFailureReason fail )
    {
        // Unknown failures get their own localized message. A user cancel or unavailable
        // purchasing shows nothing. Every other reason, including any reason not listed, shows the
        // general error popup.
        switch (fail) {
        case UnityEngine.Purchasing.PurchaseFailureReason.Unknown:
            InfoPopup popup0 = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
            popup0.Show(string.Empty, I2.Loc.ScriptLocalization.purchase_fail_unknow);
            break;
        case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
        case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
            break;
        case UnityEngine.Purchasing.PurchaseFailureReason.ProductUnavailable:
        case UnityEngine.Purchasing.PurchaseFailureReason.SignatureInvalid:
        case UnityEngine.Purchasing.PurchaseFailureReason.PaymentDeclined:
        case UnityEngine.Purchasing.PurchaseFailureReason.DuplicateTransaction:
        case UnityEngine.Purchasing.PurchaseFailureReason.ExistingPurchasePending:
        default:
            InfoPopup popup1 = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
            popup1.Show(string.Empty, I2.Loc.ScriptLocalization.general_error);
            break;
        }
    }
}
