/*
 * Keeps a notification indicator in step with the online gift state. It turns on when
 * OnPlayerOnlineRewardArchieved fires, and it is recomputed from the claim records when
 * OnPlayerOnlineRewardReceived fires, as well as once in Awake.
 */
using UnityEngine;

public class OnlineGiftController : MonoBehaviour
{
    public GameObject indicatorObject;

    void Awake()
    {
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerOnlineRewardArchieved, OnPlayerOnlineRewardArchieved);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerOnlineRewardReceived, OnPlayerOnlineRewardReceived);
        OnPlayerOnlineRewardReceived(null);
    }

    void OnDestroy()
    {
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerOnlineRewardArchieved, OnPlayerOnlineRewardArchieved);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerOnlineRewardReceived, OnPlayerOnlineRewardReceived);
    }

    void OnPlayerOnlineRewardArchieved(object param)
    {
        indicatorObject.SetActive(true);
    }

    void OnPlayerOnlineRewardReceived(object param)
    {
        bool archieved = false;
        // The indicator stays on only while at least one reached reward, below maxOnlineReward,
        // still has a claim flag of 0.
        for (int i = 0; i < PlayerPrefsManager.maxOnlineReward; i++)
        {
            if (PlayerPrefsManager.receivedOnlineReward[i] == 0)
            {
                archieved = true;
                break;
            }
        }
        indicatorObject.SetActive(archieved);
    }
}
