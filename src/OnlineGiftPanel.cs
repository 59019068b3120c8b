/*
 * Lists every online gift as an OnlineGiftItem under itemContainer and handles claims. OnView
 * subscribes to both online reward events and builds the list. Each event rebuilds all rows, and
 * OnUnview clears the rows and unsubscribes, so the two calls must be paired.
 */
using UnityEngine;

public class OnlineGiftPanel : MonoBehaviour
{
    public Transform itemContainer;
    public OnlineGiftItem itemPrefab;

    public void OnView()
    {
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerOnlineRewardArchieved, UpdateView);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerOnlineRewardReceived, UpdateView);
        UpdateView(null);
    }

    /// <summary>
    /// A flag above 0 means the gift was already claimed, so a repeated click grants nothing.
    /// Whether the index has been reached is left to the row's getButton being interactable.
    /// </summary>
    public void ReceiveOnlineReward(int index)
    {
        OnlineGift gift = SingletonScriptableObject<DataManager>.Instance.onlineGifts[index];
        int[] received = PlayerPrefsManager.receivedOnlineReward;
        if (received[index] > 0)
            return;
        PlayerPrefsManager.AddMoney(gift.reward, 1);
        received[index] = 1;
        // The changed array is assigned back through the property rather than only edited in
        // place.
        PlayerPrefsManager.receivedOnlineReward = received;
    }

    public void OnUnview()
    {
        foreach (Transform child in itemContainer)
        {
            Destroy(child.gameObject);
        }

        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerOnlineRewardArchieved, UpdateView);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerOnlineRewardReceived, UpdateView);
    }

    /// <summary>
    /// Destroy is deferred, so old rows stay under the container until the frame ends, alongside
    /// the new ones.
    /// </summary>
    void UpdateView(object param)
    {
        foreach (Transform child in itemContainer)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < SingletonScriptableObject<DataManager>.Instance.onlineGifts.Length; i++)
            SetUpItem(i);
    }

    void SetUpItem(int index)
    {
        OnlineGiftItem item = Instantiate(itemPrefab);
        item.UpdateView(SingletonScriptableObject<DataManager>.Instance.onlineGifts[index], index);
        item.gameObject.transform.SetParent(itemContainer, false);
        // The lambda captures this call's index parameter, so each row's button claims its own
        // gift.
        item.getButton.onClick.AddListener(() =>
        {
            ReceiveOnlineReward(index);
        });
    }
}
