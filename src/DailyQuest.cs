/*
 * A daily quest asset works like an achievement: a counter stored under its DailyQuestCounter name
 * is tested against activationValue by activationRule, and Reward applies the gifts. Its claimed
 * flag is keyed by the asset's name rather than its title. Unlike an achievement, it can be
 * cleared with Reset, which zeroes both the flag and the counter. It also exposes a weight that
 * ranks quests as ready, in progress or claimed.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Daily Quest")]
public class DailyQuest : ScriptableObject
{
    public string title;
    public DailyQuestCounter type;
    public ActivationRule activationRule;
    public int activationValue;

    //reward
    public Giftable[] giftBox;

    public bool rewarded
    {
        get
        {
            return PlayerPrefsManager.GetBoolValue(name);
        }

        set
        {
            PlayerPrefsManager.SetBoolValue(name, value);
        }
    }

    /// <summary>
    /// Quests with the same type read one shared counter, so progress made toward one counts for
    /// all of them.
    /// </summary>
    public int value
    {
        get
        {
            return PlayerPrefsManager.GetIntValue(type.ToString());
        }
    }

    /// <summary>
    /// A type without a case leaves the template empty; ACHIVE_VALUE is then replaced with the
    /// value set in OnEnable.
    /// </summary>
    public string description
    {
        get
        {
            string output = string.Empty;
            switch (type)
            {
                case DailyQuestCounter.DailyKilledEnemy:
                    output = I2.Loc.ScriptLocalization.achievement_kill;
                    break;
                case DailyQuestCounter.DailyKilledBoss:
                    output = I2.Loc.ScriptLocalization.achievement_kill_boss;
                    break;
                case DailyQuestCounter.DailyCollectedGold:
                    output = I2.Loc.ScriptLocalization.achievement_collect_coin;
                    break;
                case DailyQuestCounter.DailyMaxCombo:
                    output = I2.Loc.ScriptLocalization.achievement_combo;
                    break;
                case DailyQuestCounter.DailyPassedEasyStage:
                    output = I2.Loc.ScriptLocalization.achievement_pass_easy;
                    break;
                case DailyQuestCounter.DailyPassedNormalStage:
                    output = I2.Loc.ScriptLocalization.achievement_pass_normal;
                    break;
                case DailyQuestCounter.DailyPassedHardStage:
                    output = I2.Loc.ScriptLocalization.achievement_pass_hard;
                    break;
            }

            //apply pairs
            //ACHIVE_VALUE
            I2.Loc.LocalizationManager.ApplyLocalizationParams(ref output, parameters);
            return output;
        }
    }

    /// <summary>
    /// Ready to claim gives 100, in progress 0, claimed -100; CanReward already fails once claimed,
    /// so the order of the two checks doesn't change the result.
    /// </summary>
    public int weight
    {
        get
        {
            //ready to be rewarded
            if (CanReward())
                return 100;

            //already rewarded
            if (rewarded)
                return -100;

            //in progress
            return 0;
        }
    }

    /// <summary>
    /// Set in OnEnable from activationValue and used to fill ACHIVE_VALUE in the description.
    /// </summary>
    Dictionary<string, object> parameters = new Dictionary<string, object>();
    void OnEnable()
    {
        //setup parameters
        //ACHIVE_VALUE
        parameters["ACHIVE_VALUE"] = activationValue.ToString();
    }

    /// <summary>
    /// Example: LessOrEqual with activationValue 3 holds for a counter from 0 up to 3; a rule
    /// without a case returns false.
    /// </summary>
    public bool CanReward()
    {
        if (rewarded)
            return false;

        switch (activationRule)
        {
            case ActivationRule.Greater:
                if (value > activationValue)
                    return true;
                break;
            case ActivationRule.GreaterOrEqual:
                if (value >= activationValue)
                    return true;
                break;
            case ActivationRule.Less:
                if (value < activationValue)
                    return true;
                break;
            case ActivationRule.LessOrEqual:
                if (value <= activationValue)
                    return true;
                break;
            case ActivationRule.Equal:
                if (value == activationValue)
                    return true;
                break;
            default:
                return false;
        }

        return false;
    }

    public void Reward()
    {
        // Marking the quest claimed first means CanReward and weight already report it as claimed
        // while the gifts apply.
        rewarded = true;
        foreach (Giftable gift in giftBox)
            gift.Apply();
    }

    /// <summary>
    /// Zeroing the counter through the type key also zeroes it for every other quest of the same
    /// type.
    /// </summary>
    public void Reset()
    {
        rewarded = false;
        PlayerPrefsManager.SetIntValue(type.ToString(), 0);
    }
}
