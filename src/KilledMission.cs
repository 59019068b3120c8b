/*
 * Mission to destroy a fixed number of enemies, with the count shown highlighted in yellow rich
 * text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Mission/Killed")]
public class KilledMission : Mission
{
    public int killedTotal;

    public override string Description()
    {
        return string.Format("Destroy <color=yellow>{0}</color> enemies", killedTotal);
    }
}
