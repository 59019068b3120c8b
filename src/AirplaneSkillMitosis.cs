/*
 * Splits a boss into two. The coroutine first freezes the parent: it stops firing, loses its
 * collider and stops drifting while it glides to the top centre. It then plays the skill animation
 * and pulls a second Boss from the pool with the parent's health and damage. The clone is wired to
 * the spawner's death and kill handlers, the two are placed side by side, and both resume floating
 * and firing. The sequence takes four seconds of scaled time.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class AirplaneSkillMitosis : AirplaneSkill
{
    public EnemySpawner spawner;
    public Boss parent;
    public Airplane airplanePrefab;
    public Animator skillAnimator;

    public SkeletonAnimator parentSkeleton;

    public override void Activate()
    {
        StartCoroutine(SkillApplying());
    }

    private IEnumerator SkillApplying()
    {
        parent.canInvincible = true;
        parent.CeaseFire();

        Collider2D col = parent.GetComponent<Collider2D>();

        if (col != null)
        {
            col.enabled = false;
        }
        parent.gameObject.GetComponent<FloatAround>().enabled = false;
        parent.transform.DOMove(new Vector3(0, 1, 0), 2f).Restart();

        yield return new WaitForSeconds(2f);
        if (skillAnimator != null)
        {
            skillAnimator.SetBool("useSkill", true);
        }

        yield return new WaitForSeconds(2f);
        if (skillAnimator != null)
        {
            skillAnimator.SetBool("useSkill", false);
        }
        // Setting usedSkill on the clone stops Boss.Fire and Boss.Hit from triggering a skill on
        // it.
        Boss newBoss = airplanePrefab.GetPooledInstance<Boss>();
        newBoss.transform.position = new Vector3(1, 1, 0);
        newBoss.maxHealthPoint = parent.maxHealthPoint;
        newBoss.healthPoint = parent.healthPoint;
        newBoss.bulletDamage = parent.bulletDamage;
        newBoss.usedSkill = true;

        newBoss.onDied += new Airplane.OnAirplaneDied(spawner.OnEnemyDied);
        newBoss.onKilled += new OnAirplaneKilled(spawner.OnEnemyKilled);

        // The parent at x = -1 and the clone at x = 1 sit mirrored about the centre point the
        // parent moved to.
        parent.transform.position = new Vector3(-1, 1, 0);
        parent.gameObject.GetComponent<FloatAround>().enabled = true;
        newBoss.gameObject.GetComponent<FloatAround>().enabled = true;

        parent.Fire();
        newBoss.Fire();
        if (col != null)
        {
            col.enabled = true;
        }
        col = newBoss.GetComponent<Collider2D>();
        if (col != null)
        {
            col.enabled = true;
        }

    }

    public override void Deactivate()
    {

    }
}
