/*
 * Mission that requires finishing with at least a given share of health.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Mission/Survival")]
public class SurvivalMission : Mission
{
    public float percentHP; // 0.8 = 80%

    public override string Description()
    {
        if (percentHP <= 0f)
            return "Pass stage";
        // Example: a percentHP of 0.8 is shown as "80%"; zero or less means simply passing the
        // stage.
        return string.Format("Survive with <color=yellow>{0}%</color> health point", percentHP * 100f);
    }
}
