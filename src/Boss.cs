/*
 * A boss fires one sequence of bullet spawners at a time and moves on to the next as its health
 * falls. Hit and Fire both fire the skill once health is below activeSkill times max, guarded by
 * usedSkill. Hit also starts ActiveNextSequence unless manualActiveSquence is set. ReturnToPool is
 * delayed so the boss can finish dying first.
 */
using System.Collections;
using UnityEngine;

public class Boss : Airplane
{
    public BulletSpawnerSequence[] bulletSpawnerSequences;
    public bool manualActiveSquence;

    [SerializeField]
    protected int sequenceIndex;

    public AirplaneSkill skill;

    public bool usedSkill = false;

    public bool canInvincible = false;

    [Range(0, 1)]
    public float activeSkill = 0.5f;

    protected BaseMove move;

    protected virtual void Start()
    {
        move = gameObject.GetComponent<BaseMove>();
    }

    public override void Fire(bool aPresent = false)
    {
        foreach (BulletSpawner item in bulletSpawnerSequences[sequenceIndex].bulletSpawners)
        {
            item.bulletDamage = bulletDamage;
            item.Fire();
        }

        if (skill != null && healthPoint < maxHealthPoint * activeSkill && !usedSkill)
        {
            usedSkill = true;
            skill.Activate();
        }
    }

    public override void CeaseFire()
    {
        base.CeaseFire();
        // Clamping keeps the index inside the array: an index of 5 with 3 sequences stops the last
        // one, index 2.
        sequenceIndex = Mathf.Clamp(sequenceIndex, 0, bulletSpawnerSequences.Length - 1);
        foreach (BulletSpawner item in bulletSpawnerSequences[sequenceIndex].bulletSpawners)
        {
            item.CeaseFire();
        }
        if (!skill.IsNull())
        {
        skill.Deactivate();
        }
    }

    public override void Hit(float damage)
    {
        base.Hit(damage);
        // With activeSkill 0.5 and a max of 1000, the first hit that leaves health below 500
        // triggers the skill.
        if (skill != null && healthPoint < maxHealthPoint * activeSkill && !usedSkill)
        {
            usedSkill = true;
            skill.Activate();
        }
        if (!manualActiveSquence)
        {
            StartCoroutine(ActiveNextSequence());
        }
    }

    public IEnumerator ActiveNextSequence()
    {
        if (sequenceIndex >= bulletSpawnerSequences.Length - 1)
        {
            yield break;
        }
        // Each sequence's remainHp is the fraction of max health below which it hands over; with
        // remainHp 0.6 and a max of 1000, the switch happens under 600.
        if (healthPoint < maxHealthPoint * bulletSpawnerSequences[sequenceIndex].remainHp)
        {
            if (!move.IsNull())
            {
            move.Pause();
            }
            foreach (var item in bulletSpawnerSequences[sequenceIndex].bulletSpawners)
            {
                item.CeaseFire();
            }

            sequenceIndex++;

            if (!animator.IsNull())
            {
                animator.SetTrigger("switch");
                // After the increment, moving to index 1 waits for an animator state named loop2,
                // so firing resumes only once the switch animation has landed.
                yield return new WaitUntil(()=> animator.GetCurrentAnimatorStateInfo(0).IsName("loop" + (sequenceIndex + 1)));
            }

            Fire();

            if (!move.IsNull())
            {
                move.UnPause();
            }
        }
    }

    public override void ReturnToPool()
    {
        StartCoroutine(Dying());
    }

    IEnumerator Dying()
    {
        Collider2D col = GetComponent<Collider2D>();
        if (!col.IsNull())
        {
            col.enabled = false;
        }
        // A realtime wait, so the three seconds pass regardless of the time scale.
        yield return new WaitForSecondsRealtime(3);
        base.ReturnToPool();
    }


}
