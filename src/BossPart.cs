/*
 * A boss segment that triggers its own skill once health drops below activeSkill of max. The flag
 * is reset each time the part is enabled, and every hit is reported to listeners such as Boss1.
 */
using UnityEngine;

public class BossPart : Airplane
{
    public AirplaneSkill skill;

    public bool usedSkill;

    [Range(0, 1)]
    public float activeSkill = 0.5f;

    public delegate void OnPartHit(BossPart part);
    public event OnPartHit onPartHit;
    public override void OnEnable()
    {
        base.OnEnable();
        usedSkill = false;
    }

    public override void Hit(float damage)
    {
        base.Hit(damage);
        if (skill != null && healthPoint < maxHealthPoint * activeSkill && !usedSkill)
        {
            usedSkill = true;
            skill.Activate();
        }
        if (onPartHit != null)
        {
            onPartHit(this);
        }
    }

    public override void ReturnToPool()
    {
        // Replaces the pooled return with a plain deactivate, leaving the part in place under its
        // boss.
        gameObject.SetActive(false);
    }
}
