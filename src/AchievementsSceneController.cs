/*
 * Rebuilds the achievements list by clearing old rows, sorting a copy of the DataManager groups
 * and creating one AchievementItem per group. Claiming through a row's button rewards that group,
 * posts OnPlayerAchievementRewardReceived and rebuilds the whole list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsSceneController : MonoBehaviour
{

	public GameObject itemContainer;
	public AchievementItem itemPrefab;


	public void UpdateView()
	{
		foreach (Transform item in itemContainer.transform)
		{
			Destroy(item.gameObject);
		}

		List<AchievementGroup> groups = new List<AchievementGroup>(SingletonScriptableObject<DataManager>.Instance.achievements);

		// The comparer places done groups first and claimable groups last. Rows are added from the
		// end of the list, so claimable rows appear at the top and done rows at the bottom.
		groups.Sort((x, y) =>
		{
			if (x.currentAchievement.CanReward())
				return y.currentAchievement.CanReward() ? 0 : 1;
			if (x.isDone)
				return y.isDone ? 0 : -1;
			if (y.currentAchievement.CanReward())
				return -1;
			if (y.isDone )
				return 1;
			return 0;
		});

		for (int i = groups.Count - 1; i >= 0; i--)
		{
			AchievementGroup item = groups[i];
			SetUpItem(item);
		}
	}

	void SetUpItem(AchievementGroup achv)
	{
		AchievementItem item = Instantiate(itemPrefab);
		item.transform.SetParent(itemContainer.transform, false);
		item.UpdateView(achv);
		// Each new row's listener captures that row's own group.
		item.getButton.onClick.AddListener(() => Reward(achv));
	}

	void Reward(AchievementGroup achv)
	{
		achv.Reward();
		SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerAchievementRewardReceived);
		UpdateView();
	}

	public void OnUnview()
	{
		foreach (Transform item in itemContainer.transform)
		{
			Destroy(item.gameObject);
		}
	}
}
