/*
 * Mission with a time limit in seconds, shown in red in its description.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Mission/Time")]
public class TimeMission : Mission
{
    public float time;

    public override string Description()
    {
        return string.Format("Survive in <color=red>{0}</color> seconds", time);
    }
}
