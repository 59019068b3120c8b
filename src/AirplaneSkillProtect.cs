/*
 * Performs the revive heal, then starts the player's shield spawner with 5f.
 */
using UnityEngine;

public class AirplaneSkillProtect : AirplaneSkillRevive
{
    public override void Activate()
    {
        base.Activate();
        player.shieldSpawner.Activate(5f);
    }
}
