/*
 * On start, shows in this Text the mission description for the selected level and difficulty,
 * taken from the DataManager level data.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MissionText : MonoBehaviour
{
    void Start()
    {
        int selectedLevel = PlayerPrefsManager.selectedLevel;
        StageData data = SingletonScriptableObject<DataManager>.Instance.gameLevels[selectedLevel];
        GetComponent<Text>().text = data.diffs[PlayerPrefsManager.selectedLevelDifficulty].mission.Description();
    }
}
