/*
 * Mission to destroy a share of enemies; percentKilled is stored as a fraction, so 0.75 displays
 * as 75%.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Mission/Percent Killed")]
public class PercentKilledMission : Mission
{
    public float percentKilled;

    public override string Description()
    {
        return string.Format("Destroy <color=yellow>{0}%</color> enemies", percentKilled * 100);
    }
}
