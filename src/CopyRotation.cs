/*
 * Makes a Spine bone, or failing that this object, follow a target Transform's rotation each
 * physics step; Start finds the bone through a SkeletonAnimator on the same object.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class CopyRotation : MonoBehaviour
{
    public Transform target;

    [SpineBone]
    public string boneName;
    Bone targetBone;
    SkeletonAnimator skeletonAnimator;
    void Start()
    {
        if (boneName!= null)
        {
            skeletonAnimator = GetComponent<SkeletonAnimator>();
            if (skeletonAnimator != null)
            {
                targetBone = skeletonAnimator.Skeleton.FindBone(boneName);
            }
        }
    }

    void FixedUpdate()
    {
        if (targetBone != null)
        {
            skeletonAnimator.skeleton.UpdateWorldTransform();
            // Bone rotation is parent-relative, so the freshly updated parent world rotation is
            // subtracted: target at 90, parent at 30 gives 60.
            targetBone.rotation = target.rotation.eulerAngles.z - targetBone.parent.WorldRotationX;
            targetBone.UpdateWorldTransform();
        }
        else
        {
            transform.rotation = target.rotation;
        }
    }
}
