/*
 * Mission to defeat a boss, tied to that boss's spawner; its description is fixed text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Mission/Target")]
public class TargetMission : Mission
{
    public BossSpawner targetSpawner;

    public override string Description()
    {
        return "Beat the <color=yellow>BOSS</color>";
    }
}
