/*
 * Hides a first-purchase badge once the player has bought the currency named by type. On enable it
 * deactivates itself at once if the matching PlayerPrefsManager flag is already set. Otherwise it
 * listens for that currency's purchase event and deactivates when the event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppFirstTimeCheck : MonoBehaviour
{
    public GameCurrencyType type;
    private bool hasBuy;
    /// <summary>
    /// Only the event matching type is registered, and only while no purchase of that currency has
    /// been recorded.
    /// </summary>
    private void OnEnable()
    {
        switch (type)
        {
            case GameCurrencyType.Gold:
                if (!PlayerPrefsManager.hasBuyGold)
                {
                    SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPurchaseGold, OnPurchase);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                break;
            case GameCurrencyType.Diamond:
                if (!PlayerPrefsManager.hasBuyDiamond)
                {
                    SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPurchaseDiamond, OnPurchase);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                break;
            case GameCurrencyType.Energy:
                if (!PlayerPrefsManager.hasBuyEnergy)
                {
                    SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPurchaseEnergy, OnPurchase);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    private void OnDisable()
    {
        // All three events are removed because OnDisable does not check which one OnEnable
        // registered, if any.
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPurchaseGold, OnPurchase);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPurchaseDiamond, OnPurchase);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPurchaseEnergy, OnPurchase);
    }

    private void OnPurchase(object param)
    {
        // The event payload is ignored; any notification on the registered event hides the badge.
        gameObject.SetActive(false);
    }
}
