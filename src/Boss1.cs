/*
 * A boss whose health is split among its parts. SetupAirplane gives each part an equal share, and
 * every part hit reports back through OnPartHit. When every part is dead, the boss is killed
 * outright. While still on its first sequence, once every part has used its skill, the boss is
 * forced into its next sequence at 40% health and two parts start swaying.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss1 : Boss
{
    public BossPart[] parts;

    /// <summary>
    /// Both dictionaries act as sets: only their key counts are read, so a repeated part just
    /// overwrites its entry.
    /// </summary>
    private Dictionary<BossPart, bool> diedDict = new Dictionary<BossPart, bool>();

    private Dictionary<BossPart, bool> brokenDict = new Dictionary<BossPart, bool>();
    public override void Awake()
    {
        base.Awake();
        foreach (var item in parts)
        {
            item.gameObject.SetActive(true);
            item.onPartHit += OnPartHit;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Rebuilt on each enable so a pooled boss starts with no dead or broken parts.
        diedDict = new Dictionary<BossPart, bool>();
        brokenDict = new Dictionary<BossPart, bool>();
    }

    public override void SetupAirplane(float hp, float dam)
    {
        base.SetupAirplane(hp, dam);
        foreach (var item in parts)
        {
            // For example, a max health of 900 over 3 parts gives each part 300.
            item.SetupAirplane(maxHealthPoint / parts.Length, bulletDamage);
        }
    }

    private void OnPartHit(BossPart part)
    {
        if (part.healthPoint <= 0)
        {
            diedDict[part] = true;
        }
        if (diedDict.Keys.Count >= parts.Length)
        {
            this.Hit(float.MaxValue);
            return;
        }
        if (part.usedSkill)
        {
            brokenDict[part] = true;
        }

        if (sequenceIndex >= 1)
        {
            return;
        }

        if (brokenDict.Keys.Count >= parts.Length)
        {
            ForceNextSequence();
        }
    }

    private void ForceNextSequence()
    {
        foreach (var item in parts)
        {
            item.skill.Deactivate();
            if (!item.animator.IsNull())
            {
                item.animator.SetTrigger("switch");
            }
        }
        healthPoint = 0.4f * maxHealthPoint;
        StartCoroutine(ActiveNextSequence());
        StartCoroutine(Moving());
    }

    

    IEnumerator Moving()
    {
        yield return new WaitForSeconds(3);
        // Parts 1 and 2 each tween their local Y to the negation of its current value over 2.5 s
        // and back, forever; this needs at least three parts.
        parts[1].transform.DOLocalMoveY(-parts[1].transform.localPosition.y, 2.5f).SetLoops(-1, LoopType.Yoyo).Restart();
        parts[2].transform.DOLocalMoveY(-parts[2].transform.localPosition.y, 2.5f).SetLoops(-1, LoopType.Yoyo).Restart();
    }

    private void OnDestroy()
    {
        foreach (var item in parts)
        {
            item.onPartHit -= OnPartHit;
        }
    }
}
