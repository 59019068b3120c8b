/*
 * Holds the current day's daily quests as indices into DataManager's quest list, persisted through
 * PlayerPrefsManager. The todayQuests getter rebuilds the list from the stored indices whenever it
 * is empty, and first generates a fresh set if none are stored. GenerateNewQuests resets every
 * quest, stores a random pick and clears the cached list so the next read reloads it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class DailyQuestManager : Singleton<DailyQuestManager>
{
    List<DailyQuest> _todayQuests;
    public List<DailyQuest> todayQuests
    {
        get
        {
            if (_todayQuests == null || _todayQuests.Count == 0)
            {
                _todayQuests = new List<DailyQuest>();

                //init from playerprefs
                int[] ids = PlayerPrefsManager.todayQuests;

                //if no quest -> generate quest
                if (ids.Length == 0)
                {
                    GenerateNewQuests(null);
                    ids = PlayerPrefsManager.todayQuests;
                }
                
                // Stored indices beyond the current quest list are skipped, so a shorter list
                // yields fewer quests instead of an error.
                foreach (int i in ids)
                {
                    if (i >= SingletonScriptableObject<DataManager>.Instance.dailyQuests.Length)
                        continue;

                    _todayQuests.Add(SingletonScriptableObject<DataManager>.Instance.dailyQuests[i]);
                }
            }
            
            return _todayQuests;
        }
    }

    public int maxQuestEachDay = 5;

    public void GenerateNewQuests(object param)
    {
        //reset progress
        foreach (DailyQuest quest in SingletonScriptableObject<DataManager>.Instance.dailyQuests)
            quest.Reset();

        //shuffle
        System.Random rnd = new System.Random();
        // Sorting the indices by random keys shuffles them; taking the first maxQuestEachDay then
        // gives distinct quests, e.g. 5 out of 12, or all of them when there are fewer.
        int[] shuffle = Enumerable.Range(0, SingletonScriptableObject<DataManager>.Instance.dailyQuests.Length).OrderBy(x => rnd.Next()).ToArray();

        //apply to playerprefs
        PlayerPrefsManager.todayQuests = shuffle.Take(maxQuestEachDay).ToArray();

        // An empty list makes the todayQuests getter reload from the newly stored indices on its
        // next call.
        _todayQuests = new List<DailyQuest>();

        //notify to hub screen
        SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnPlayerDailyQuestReset, null);
    }

}
