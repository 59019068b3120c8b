/*
 * Builds the daily quest list from today's quests and runs a countdown to the next day that ticks
 * once per second. Rows are rebuilt after each claim. While enabled, the panel listens for
 * OnNewDay so it can tear down and rebuild. OnUnview clears the rows and stops the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestSceneController : MonoBehaviour
{

	public GameObject itemContainer;
	public DailyQuestItem itemPrefab;
	public Text countDownText;
	Coroutine countDownCoroutine;

	void OnEnable()
	{
		SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnNewDay, Reset);
	}

	void OnDisable()
	{
		SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnNewDay, Reset);
	}

	public void UpdateView()
	{
		foreach (Transform item in itemContainer.transform)
		{
			Destroy(item.gameObject);
		}

		List<DailyQuest> quests = Singleton<DailyQuestManager>.Instance.todayQuests;

		// Sorts the list obtained from todayQuests in place by ascending weight. Rows are added
		// from the end, so the highest weight appears first.
		quests.Sort((x, y) => x.weight.CompareTo(y.weight));

		for (int i = quests.Count - 1; i >= 0; i--)
		{
			DailyQuest item = quests[i];
			SetUpItem(item);
		}

		// Stops any earlier countdown so repeated UpdateView calls, such as the one after a
		// reward, don't run several countdowns at once.
		if (countDownCoroutine != null)
			StopCoroutine(countDownCoroutine);
		countDownCoroutine = StartCoroutine(CountDownTime());
	}

	void SetUpItem(DailyQuest quest)
	{
		DailyQuestItem item = Instantiate(itemPrefab);
		item.transform.SetParent(itemContainer.transform, false);
		item.UpdateView(quest);
		item.getButton.onClick.AddListener(() => Reward(quest));
	}

	void Reward(DailyQuest quest)
	{
		quest.Reward();
		SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerDailyQuestRewardReceived);
		UpdateView();
	}

	public void OnUnview()
	{
		foreach (Transform item in itemContainer.transform)
		{
			Destroy(item.gameObject);
		}
		if (countDownCoroutine != null)
		{
			StopCoroutine(countDownCoroutine);
			countDownCoroutine = null;
		}
	}
	
	void Reset(object param)
	{
		OnUnview();
		UpdateView();
	}

	IEnumerator CountDownTime()
	{
		// The time is read once and then reduced by one for each real-time second, ignoring the
		// time scale. The loop never ends on its own; it ends only through StopCoroutine or when
		// the object is deactivated or destroyed.
		double t = Singleton<NetworkSync>.Instance.currentTime.DeltaSecondToNextDay();
		while (true)
		{
			countDownText.text = t.ToFullTimeString();
			yield return new WaitForSecondsRealtime(1);
			t--;
		}
	}
}
