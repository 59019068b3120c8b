// Stand-in for DOTween (Demigiant): a path through waypoints (linear or Catmull-Rom), walked at constant speed by length.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public PathType type;
        public int subdivisionsXSegment;
        public Vector3[] wps;
        public float length;
        private readonly List<Vector3> points = new List<Vector3>();
        private readonly List<float> distances = new List<float>();
        private float[] waypointDistances = new float[0];

        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            this.type = type;
            this.subdivisionsXSegment = Math.Max(1, subdivisionsXSegment);
            wps = waypoints ?? new Vector3[0];
        }

        internal void Build(Vector3 start, bool closed)
        {
            List<Vector3> nodes = new List<Vector3> { start };
            nodes.AddRange(wps);
            if (closed)
            {
                nodes.Add(start);
            }
            // Anything but Linear, CubicBezier included, is drawn as Catmull-Rom here; DOTween
            // reads CubicBezier waypoints as groups of a point and two control points.
            int res = type == PathType.Linear ? 1 : subdivisionsXSegment;
            points.Clear();
            distances.Clear();
            points.Add(start);
            distances.Add(0);
            waypointDistances = new float[nodes.Count - 1];
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                Vector3 p1 = nodes[i], p2 = nodes[i + 1];
                Vector3 p0 = i > 0 ? nodes[i - 1] : (closed && nodes.Count > 2 ? nodes[nodes.Count - 2] : p1 + (p1 - p2));
                Vector3 p3 = i + 2 < nodes.Count ? nodes[i + 2] : (closed && nodes.Count > 2 ? nodes[1] : p2 + (p2 - p1));
                for (int s = 1; s <= res; s++)
                {
                    Vector3 p = res == 1 ? p2 : CatmullRom(p0, p1, p2, p3, (float)s / res);
                    distances.Add(distances[distances.Count - 1] + (p - points[points.Count - 1]).magnitude);
                    points.Add(p);
                }
                waypointDistances[i] = distances[distances.Count - 1];
            }
            length = distances[distances.Count - 1];
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * t2 + (p1 * 3 - p0 - p2 * 3 + p3) * t3) * 0.5f;
        }

        public Vector3 GetPoint(float perc)
        {
            float d = Math.Max(0, Math.Min(1, perc)) * length;
            for (int i = 1; i < points.Count; i++)
            {
                if (distances[i] >= d)
                {
                    float seg = distances[i] - distances[i - 1];
                    float f = seg > 0 ? (d - distances[i - 1]) / seg : 1;
                    return points[i - 1] + (points[i] - points[i - 1]) * f;
                }
            }
            return points.Count > 0 ? points[points.Count - 1] : Vector3.zero;
        }

        internal int WaypointIndex(float perc)
        {
            float d = Math.Max(0, Math.Min(1, perc)) * length + 0.0001f;
            int index = 0;
            while (index < waypointDistances.Length && waypointDistances[index] <= d)
            {
                index++;
            }
            return index;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        public PathMode mode;
        public OrientType orientType;
        public AxisConstraint lockPositionAxis, lockRotationAxis;
        public bool isClosedPath;
        public Vector3 lookAtPosition;
        public Transform lookAtTransform;
        public float lookAhead;
        public Vector3 forward;
    }

    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }

    public struct StringOptions
    {
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;
    }
}
