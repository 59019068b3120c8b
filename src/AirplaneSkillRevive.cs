/*
 * Refills the player's missing health evenly over duration seconds while showing an effect;
 * Deactivate halts the refill where it stands.
 */
using System.Collections;
using UnityEngine;

public class AirplaneSkillRevive : AirplaneSkill
{
    public Player player;
    public GameObject skillEffect;

    public float duration = 5f;

    private float counter;
    public override void Activate()
    {
        StartCoroutine(Activating());
    }

    private IEnumerator Activating()
    {
        counter = 0f;
        float delta = player.maxHealthPoint - player.healthPoint;
        float step = Time.deltaTime;
        skillEffect.SetActive(true);
        while (counter < duration)
        {
            // Each tick adds delta times step over duration, so 50 missing HP over 5 s with a step
            // of 0.02 adds 0.2 per tick for 250 ticks.
            player.healthPoint += delta * step / duration;
            counter += step;
            yield return new WaitForSeconds(step);
        }
        skillEffect.SetActive(false);
    }

    public override void Deactivate()
    {
        StopAllCoroutines();
    }
}
