/*
 * Keeps a millisecond clock and a daily online-time counter, both advanced each frame by unscaled
 * time. The clock starts from device UTC time and is replaced by server time fetched through
 * NetworkHelper on each resume. Each frame outside play, a day gap resets daily state and advances
 * or restarts the login streak, then the next online gift unlocks once its threshold is reached.
 */
using System;
using UnityEngine;

public class NetworkSync : Singleton<NetworkSync>
{
    private const string URL_NETWORK_CLOCK = "https://clock.game-backend.example/timestamp";

    public bool isPlaying;

    [HideInInspector]
    public double currentTime = DateTime.UtcNow.ToJavaTimeStamp();
    
    /// <summary>
    /// Stops a second clock request while one is in flight; both callbacks clear it.
    /// </summary>
    bool requesting;

    private int maxOnlineReward; 
    public double onlineTime; 
    private double lastOnlineTime;

    /// <summary>
    /// Set on resume so the next Update leaves that frame's delta out of onlineTime.
    /// </summary>
    bool paused = false;

    public override void OnCreated ()
    {
        base.OnCreated();
        
        currentTime = DateTime.UtcNow.ToJavaTimeStamp();
        onlineTime = PlayerPrefsManager.onlineTime;
        
        maxOnlineReward = PlayerPrefsManager.maxOnlineReward;
        lastOnlineTime = PlayerPrefsManager.lastLogin;
    }

    void SyncNetworkClock()
    {
        if (requesting)
        {
            return;
        }

        requesting = true;
        NetworkHelper.Get(this, URL_NETWORK_CLOCK, (response) =>
        {
            // Cleared first, so a body that does not parse still lets the next resume sync.
            requesting = false;

            // The server value replaces the local clock, and Update keeps advancing from it.
            currentTime = JsonUtility.FromJson<NetworkClock>(response).timestamp;
        }, (errorCode, description) =>
        {
            requesting = false;
        });
    }

    private void Update()
    {
        currentTime += Time.unscaledDeltaTime * 1000;

        if (!paused)
        {
            onlineTime += Time.unscaledDeltaTime * 1000;
        }
        else
        {
            paused = false;
        }

        if (isPlaying) return;
        
        // -1 marks no recorded login: this frame stamps one, starts the streak at day 1 and resets
        // daily state.
        if (lastOnlineTime == -1)
        {
            PlayerPrefsManager.lastLogin = currentTime;
            lastOnlineTime = currentTime;
            PlayerPrefsManager.loginDay = 1;
            PlayerPrefsManager.receivedLoginReward = 0;

            ResetEachDay();
        }
        else
        {
            double deltaDay = Extension.DeltaDay(currentTime, lastOnlineTime);
            
            if (deltaDay >= 1)
            {
                PlayerPrefsManager.lastLogin = currentTime;
                lastOnlineTime = currentTime;
                
                ResetEachDay();

                // A gap under two days continues the streak, wrapping to day 1 after the last
                // daily gift; longer gaps restart it.
                if (deltaDay < 2)
                {
                    PlayerPrefsManager.loginDay++;

                    if (PlayerPrefsManager.loginDay > DataManager.Instance.dailyGifts.Length)
                    {
                        PlayerPrefsManager.loginDay = 1;
                        PlayerPrefsManager.receivedLoginReward = 0;
                    }
                }

                else
                {
                    PlayerPrefsManager.loginDay = 1;
                    PlayerPrefsManager.receivedLoginReward = 0;
                }

                EventDispatcher.Instance.PostEvent(EventID.OnPlayerDailyRewardArchieved);
            }
        }

        // Every online gift is already unlocked today, so nothing is left to check.
        if (maxOnlineReward >= DataManager.Instance.onlineGifts.Length)
        {
            return;
        }

        // At most one gift unlocks per frame; thresholds are milliseconds, like onlineTime.
        if (onlineTime >= DataManager.Instance.onlineGifts[maxOnlineReward].milisec)
        {
            maxOnlineReward++;
            PlayerPrefsManager.maxOnlineReward = maxOnlineReward;
            EventDispatcher.Instance.PostEvent(EventID.OnPlayerOnlineRewardArchieved);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            SyncNetworkClock();
            paused = true;
        }

        PlayerPrefsManager.onlineTime = onlineTime;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        PlayerPrefsManager.onlineTime = onlineTime;
    }

    void ResetEachDay()
    {
        PlayerPrefsManager.onlineTime = 0;
        PlayerPrefsManager.maxOnlineReward = 0;
        PlayerPrefsManager.receivedOnlineReward = new int[0];
        PlayerPrefsManager.winCount = 0;
        PlayerPrefsManager.receivedWinGift = 0;
        PlayerPrefsManager.dailyBuyGold = false;
        PlayerPrefsManager.dailyBuyDiamond = false;
        PlayerPrefsManager.dailyBuyEnergy = false;
        PlayerPrefsManager.dailyInviteFriends = new string[0];
        
        // Local copies are reloaded from the just-reset prefs so Update's counters restart at
        // zero.
        onlineTime = PlayerPrefsManager.onlineTime;
        maxOnlineReward = PlayerPrefsManager.maxOnlineReward;

        EventDispatcher.Instance.PostEvent(EventID.OnPlayerOnlineRewardReceived);
        EventDispatcher.Instance.PostEvent(EventID.OnPlayerDailyRewardReceived);
        
        DailyQuestManager.Instance.GenerateNewQuests(null);

        EventDispatcher.Instance.PostEvent(EventID.OnNewDay);
    }
}
