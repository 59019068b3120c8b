// Stand-in for Spine's Unity runtime: SkeletonAnimator holds a Skeleton built from its bone names, plus the
// bone extension methods and the [SpineBone] inspector attribute the game uses.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        public string[] boneNames = new string[0];
        private Skeleton built;

        public Skeleton skeleton
        {
            get
            {
                if (built == null)
                {
                    built = new Skeleton(boneNames);
                }
                return built;
            }
        }

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }
    }

    public static class SkeletonExtensions
    {
        public static Vector2 GetLocalPosition(this Bone bone)
        {
            return new Vector2(bone.x, bone.y);
        }

        public static void SetPosition(this Bone bone, Vector3 position)
        {
            bone.x = position.x;
            bone.y = position.y;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : Attribute
    {
        public SpineBone(string startsWith = "", bool includeInDialog = false, string dataField = "", bool fallbackToTextField = false)
        {
        }
    }
}
