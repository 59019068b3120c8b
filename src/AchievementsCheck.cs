/*
 * Keeps an indicator lit while any achievement group's current achievement can be rewarded. It
 * checks once in Start and again each time an achievement reward is received.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsCheck : MonoBehaviour
{

	public GameObject indicator;

	void Start()
	{
		// The indicator is hidden first so it stays off when no group qualifies. The loop stops at
		// the first claimable group.
		indicator.SetActive(false);
		foreach (AchievementGroup item in SingletonScriptableObject<DataManager>.Instance.achievements)
		{
			if (item.currentAchievement.CanReward())
			{
				indicator.SetActive(true);
				break;
			}
		}

		SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnPlayerAchievementRewardReceived, OnPlayerReceivedReward);
	}

	void OnDestroy()
	{
		// This pairs with the listener registration in Start.
		SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnPlayerAchievementRewardReceived, OnPlayerReceivedReward);
	}

	void OnPlayerReceivedReward(object param)
	{
		indicator.SetActive(false);
		foreach (AchievementGroup item in SingletonScriptableObject<DataManager>.Instance.achievements)
		{
			if (item.currentAchievement.CanReward())
			{
				indicator.SetActive(true);
				break;
			}
		}
	}
}
