/*
 * Defines an achievement asset that compares a stored counter against a threshold and, once the
 * rule holds and it hasn't been claimed yet, hands out its gifts. The counter is read through
 * PlayerPrefsManager under the name of its AchievementCounter value, and the claimed flag under
 * the achievement's title. Because of those keys, achievements that share a counter type read the
 * same number. CanReward is the check to make before calling Reward, since Reward itself doesn't
 * test anything.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Achievement")]
public class Achievement : ScriptableObject
{
    public string title;
    public AchievementCounter type;
    public ActivationRule activationRule;
    public int activationValue;

    //reward
    public Giftable[] giftBox;

    /// <summary>
    /// Claimed flag keyed by title, so two achievements with the same title share one flag.
    /// </summary>
    public bool rewarded
    {
        get
        {
            return PlayerPrefsManager.GetBoolValue(title);
        }

        set
        {
            PlayerPrefsManager.SetBoolValue(title, value);
        }
    }

    public int value
    {
        get
        {
            return PlayerPrefsManager.GetIntValue(type.ToString());
        }
    }

    /// <summary>
    /// Picks the localized template for the counter type, then fills its ACHIVE_VALUE parameter
    /// with activationValue; a type without a case yields an empty template.
    /// </summary>
    public string description
    {
        get
        {
            string output = string.Empty;
            switch(type)
            {
                case AchievementCounter.KilledTotal:
                    output = I2.Loc.ScriptLocalization.achievement_kill;
                    break;
                case AchievementCounter.CollectedGold:
                    output = I2.Loc.ScriptLocalization.achievement_collect_coin;
                    break;
                case AchievementCounter.CollectedStar:
                    output = I2.Loc.ScriptLocalization.achievement_collect_star;
                    break;
                case AchievementCounter.GotLevel:
                    output = I2.Loc.ScriptLocalization.achievement_complete;
                    break;
                case AchievementCounter.MaxUpgrade:
                    output = I2.Loc.ScriptLocalization.achievement_upgrade;
                    break;
            }

            //apply pairs
            //ACHIVE_VALUE
            I2.Loc.LocalizationManager.ApplyLocalizationParams(ref output, parameters);
            return output;
        }
    }

    /// <summary>
    /// Filled only in OnEnable, so a runtime change to activationValue doesn't reach the
    /// description until the asset is enabled again.
    /// </summary>
    Dictionary<string, object> parameters = new Dictionary<string, object>();
    void OnEnable()
    {
        //setup parameters
        //ACHIVE_VALUE
        parameters["ACHIVE_VALUE"] = activationValue.ToString();
    }

    /// <summary>
    /// Example: GreaterOrEqual with activationValue 10 is true once the counter reaches 10, while
    /// Greater needs 11; a claimed achievement is always false.
    /// </summary>
    public bool CanReward()
    {
        if (rewarded)
            return false;

        switch(activationRule)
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
        // The flag is set before the gifts are applied, so CanReward already returns false while
        // they run.
        rewarded = true;
        foreach (Giftable gift in giftBox)
            gift.Apply();
    }
}
