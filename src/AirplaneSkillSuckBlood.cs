/*
 * Drains health from a tagged target. Activate finds an object with targetTag and subscribes to
 * its health updates. Every update heals the parent by a tenth of its max health and plays a
 * two-second animation and effect. OnDisable and Deactivate drop the subscription, so the target
 * stops feeding the skill.
 */
using System.Collections;
using UnityEngine;

public class AirplaneSkillSuckBlood : AirplaneSkill
{
    [SerializeField]
    private string targetTag;

    private Airplane target;

    public Airplane parent;

    public Animator skillAnimator;

    public GameObject skillEffect;

    public override void Activate()
    {
        GameObject obj = GameObject.FindGameObjectWithTag(targetTag);

        if (obj != null)
        {
            target = obj.GetComponent<Airplane>();
        }
        if (target != null)
        {
            // Removing before adding keeps a repeated Activate from subscribing twice and doubling
            // the heal.
            target.onUpdateHealthPoint -= OnTargetHit;
            target.onUpdateHealthPoint += OnTargetHit;
        }
    }

    private void OnDisable()
    {
        if (target != null)
        {
            target.onUpdateHealthPoint -= OnTargetHit;
        }
    }

    public void OnTargetHit(float value)
    {
        if (parent.gameObject.activeInHierarchy)
        {
            // With a max health of 500, each target update adds 50.
            parent.healthPoint += (parent.maxHealthPoint * 0.1f);
        }
        StartCoroutine(SkillApplying());
    }

    private IEnumerator SkillApplying()
    {
        if (skillAnimator != null)
        {
            skillAnimator.SetBool("useSkill", true);
        }
        skillEffect.SetActive(true);
        yield return new WaitForSeconds(2);
        if (skillAnimator != null)
        {
             skillAnimator.SetBool("useSkill", false);
        }
        skillEffect.SetActive(false);
    }

    public override void Deactivate()
    {
        StopAllCoroutines();
        if (skillAnimator != null)
        {
            skillAnimator.SetBool("useSkill", false);
        }
        skillEffect.SetActive(false);
        if (target != null)
        {
            target.onUpdateHealthPoint -= OnTargetHit;
        }
    }
}
