// Stand-in for the Spine runtime: a skeleton of 2D bones with local values and world transforms as plain numbers.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public readonly List<Bone> bones = new List<Bone>();
        public float r = 1, g = 1, b = 1, a = 1;
        public float x, y;

        public Skeleton(IEnumerable<string> boneNames)
        {
            Bone root = new Bone("root", this, null);
            bones.Add(root);
            foreach (string name in boneNames ?? new string[0])
            {
                if (!string.IsNullOrEmpty(name) && FindBone(name) == null)
                {
                    // Every named bone hangs directly off root here, and repeated or empty names
                    // are dropped; Spine takes the bone tree and setup pose from SkeletonData.
                    bones.Add(new Bone(name, this, root));
                }
            }
            UpdateWorldTransform();
        }

        public Bone FindBone(string boneName)
        {
            return bones.Find(bone => bone.name == boneName);
        }

        public void UpdateWorldTransform()
        {
            foreach (Bone bone in bones)
            {
                bone.UpdateWorldTransform();
            }
        }
    }

    public class Bone
    {
        public readonly string name;
        public readonly Skeleton skeleton;
        public readonly Bone parent;
        public float x, y, rotation, scaleX = 1, scaleY = 1;
        public float a = 1, b, c, d = 1, worldX, worldY;

        public Bone(string name, Skeleton skeleton, Bone parent)
        {
            this.name = name;
            this.skeleton = skeleton;
            this.parent = parent;
        }

        public float WorldRotationX
        {
            get { return (float)(Math.Atan2(c, a) * 180 / Math.PI); }
        }

        /// <summary>
        /// Only position, rotation and scale are applied; Spine's bones also apply shear and
        /// inherit modes.
        /// </summary>
        public void UpdateWorldTransform()
        {
            double rad = rotation * Math.PI / 180;
            float la = (float)Math.Cos(rad) * scaleX, lb = -(float)Math.Sin(rad) * scaleY;
            float lc = (float)Math.Sin(rad) * scaleX, ld = (float)Math.Cos(rad) * scaleY;
            if (parent == null)
            {
                a = la; b = lb; c = lc; d = ld;
                worldX = x + skeleton.x;
                worldY = y + skeleton.y;
                return;
            }
            worldX = parent.a * x + parent.b * y + parent.worldX;
            worldY = parent.c * x + parent.d * y + parent.worldY;
            a = parent.a * la + parent.b * lc;
            b = parent.a * lb + parent.b * ld;
            c = parent.c * la + parent.d * lc;
            d = parent.c * lb + parent.d * ld;
        }
    }
}
