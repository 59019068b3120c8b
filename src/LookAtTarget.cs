/*
 * Each physics step, aims this object, or a named Spine bone, at a target. A missing, inactive or
 * unseen target is replaced by tag, taking one tagged object or, with findNeareast, the closest
 * visible one. A bone is moved to the target's point in this object's local space; otherwise the
 * object turns about z to face it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class LookAtTarget : MonoBehaviour
{
    public string targetTag;
    public Transform target;
    [SpineBone]
    public string boneName;

    public Bone targetBone;
    /// <summary>
    /// Zero or below snaps to the goal every step; above zero it eases, with deltaTime times speed
    /// as the Lerp or Slerp fraction.
    /// </summary>
    public float speed = -1f;
    public bool findNeareast;

    Transform cachedTransform;

    void Start()
    {
        cachedTransform = gameObject.transform;
        if (boneName != null)
        {
            SkeletonAnimator skeletonAnimator = GetComponent<SkeletonAnimator>();
            if (skeletonAnimator != null)
            {
                targetBone = skeletonAnimator.Skeleton.FindBone(boneName);
            }
        }
    }

    void FixedUpdate()
    {
        if (target == null || !target.gameObject.activeSelf || !target.transform.position.isVisible())
        {
            GameObject temp = null;
            if (findNeareast)
            {
                GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
                float min = float.PositiveInfinity;
                foreach (GameObject g in targets)
                {
                    if (!g.transform.position.isVisible())
                    {
                        continue;
                    }

                    float sqrDist;
                    Vector3 distance = g.transform.position - cachedTransform.position;
                    sqrDist = distance.sqrMagnitude;
                    if (sqrDist < min)
                    {
                        min = sqrDist;
                        temp = g;
                    }
                }
            }
            else
            {
                temp = GameObject.FindGameObjectWithTag(targetTag);
            }

            // Rechecked because the single-object lookup does not filter on visibility; if nothing
            // qualifies, the old target stays and is still aimed at while active.
            if (temp != null && temp.transform.position.isVisible())
            {
                target = temp.transform;
            }
        }

        if (target == null || !target.gameObject.activeSelf)
        {
            return;
        }

        Vector2 direction = target.transform.position - cachedTransform.position;
        // Degrees about z from the +x axis: a target straight above this object gives 90.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        if (targetBone != null)
        {
            var localPosition = cachedTransform.InverseTransformPoint(target.position);
            if (speed > 0)
            {
                targetBone.skeleton.UpdateWorldTransform();
                localPosition = Vector3.Lerp(targetBone.GetLocalPosition(), localPosition, Time.deltaTime * speed);
            }
            targetBone.SetPosition(localPosition);
            targetBone.skeleton.UpdateWorldTransform();
        }
        else
        {
            if (speed > 0)
            {
                cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.deltaTime * speed);
            }
            else
            {
                cachedTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }
}
