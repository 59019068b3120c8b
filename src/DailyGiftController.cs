/*
 * Keeps a daily-gift indicator in step with login rewards. On Awake it subscribes to two
 * dispatcher events and shows the indicator if the count of received login rewards is behind the
 * login day. An achieved reward shows it, and a received reward hides it only once that count has
 * caught up. OnDestroy removes both listeners so the dispatcher keeps no handlers of a destroyed
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DailyGiftController : MonoBehaviour
{

    public  GameObject indicatorObject;

    private void Awake()
    {
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerDailyRewardArchieved,
            OnPlayerDailyRewardArchieved);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerDailyRewardReceived,
            OnPlayerDailyRewardReceived);

        if (PlayerPrefsManager.receivedLoginReward < PlayerPrefsManager.loginDay)
        {
            indicatorObject.SetActive((true));
        }
    }

    private void OnDestroy()
    {
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerDailyRewardArchieved,
            OnPlayerDailyRewardArchieved);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerDailyRewardReceived,
            OnPlayerDailyRewardReceived);
    }
    
    void OnPlayerDailyRewardArchieved(object param)
    {
        indicatorObject.SetActive(true);
    }
    void OnPlayerDailyRewardReceived(object param)
    {
        if (PlayerPrefsManager.receivedLoginReward >= PlayerPrefsManager.loginDay)
        {
            indicatorObject.SetActive(false);
        }
    }
}
