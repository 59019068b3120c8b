// Stand-in for DOTween (Demigiant): the Transform / Text shortcuts and the chained settings the game calls.
using System;
using System.Text;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, int axis)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions> { target = target, getter = get, setter = set, endValue = end, duration = duration };
            t.plugOptions.axisConstraint = axis == 0 ? AxisConstraint.X : axis == 1 ? AxisConstraint.Y : AxisConstraint.None;
            t.onStartup = tw => axis < 0 ? (tw.endValue - tw.startValue).magnitude : Math.Abs(Axis(tw.endValue, axis) - Axis(tw.startValue, axis));
            t.onApply = (tw, f) =>
            {
                Vector3 s = tw.startValue, e = tw.endValue, v = s + (e - s) * f;
                if (axis >= 0)
                {
                    Vector3 cur = tw.getter();
                    v = new Vector3(axis == 0 ? v.x : cur.x, axis == 1 ? v.y : cur.y, cur.z);
                }
                tw.setter(v);
            };
            return DOTweenComponent.Add(t);
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        /// <summary>
        /// snapping is ignored by every shortcut here; DOTween rounds the values to whole numbers
        /// when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, -1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), duration, 1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, -1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), duration, 1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, -1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(0, endValue, 0), duration, 1);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            var t = new TweenerCore<Vector3, Path, PathOptions> { target = target, duration = duration, getter = () => target.position, setter = v => target.position = v };
            t.endValue = new Path(pathType, path, resolution);
            t.plugOptions.mode = pathMode;
            t.plugOptions.lookAhead = 0.01f;
            t.onStartup = tw =>
            {
                tw.endValue.Build(tw.startValue, tw.plugOptions.isClosedPath);
                return tw.endValue.length;
            };
            t.onApply = ApplyPath;
            return DOTweenComponent.Add(t);
        }

        private static void ApplyPath(TweenerCore<Vector3, Path, PathOptions> tw, float f)
        {
            PathOptions o = tw.plugOptions;
            Vector3 p = tw.endValue.GetPoint(f), s = tw.startValue;
            p = new Vector3((o.lockPositionAxis & AxisConstraint.X) != 0 ? s.x : p.x, (o.lockPositionAxis & AxisConstraint.Y) != 0 ? s.y : p.y, (o.lockPositionAxis & AxisConstraint.Z) != 0 ? s.z : p.z);
            tw.setter(p);
            if (o.orientType != OrientType.None && tw.target is Transform tr)
            {
                Vector3 look = o.orientType == OrientType.LookAtPosition ? o.lookAtPosition
                    : o.orientType == OrientType.LookAtTransform ? (o.lookAtTransform != null ? o.lookAtTransform.position : p)
                    : tw.endValue.GetPoint(f + Math.Max(o.lookAhead, 0.0001f));
                Vector3 dir = look - p;
                if (o.orientType == OrientType.ToPath && dir.sqrMagnitude < 1e-10f)
                {
                    dir = p - tw.endValue.GetPoint(f - Math.Max(o.lookAhead, 0.0001f));
                }
                if (dir.sqrMagnitude > 1e-10f)
                {
                    // Always a turn about z from x and y here, whatever the path mode, and
                    // lockRotationAxis is unused; DOTween's Full3D mode turns in three dimensions.
                    double angle = Math.Atan2(dir.y, dir.x) - (o.forward.x != 0 || o.forward.y != 0 ? Math.Atan2(o.forward.y, o.forward.x) : 0);
                    tr.rotation = Quaternion.Euler(0, 0, (float)(angle * 180 / Math.PI));
                }
            }
            int index = tw.endValue.WaypointIndex(f);
            while (tw.lastWaypoint < index && tw.active)
            {
                tw.lastWaypoint++;
                tw.onWaypointChange?.Invoke(tw.lastWaypoint);
            }
        }

        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            var t = new TweenerCore<string, string, StringOptions> { target = target, duration = duration, endValue = endValue ?? "", getter = () => target.text ?? "", setter = v => target.text = v };
            // richTextEnabled is stored but never read here; when it is true, DOTween keeps
            // rich-text tags whole while revealing.
            t.plugOptions.richTextEnabled = richTextEnabled;
            t.plugOptions.scrambleMode = scrambleMode;
            string pool = scrambleMode == ScrambleMode.Numerals ? "0123456789" : scrambleMode == ScrambleMode.Uppercase ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ"
                : scrambleMode == ScrambleMode.Lowercase ? "abcdefghijklmnopqrstuvwxyz" : scrambleMode == ScrambleMode.Custom && !string.IsNullOrEmpty(scrambleChars) ? scrambleChars
                : "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            t.onStartup = tw => tw.endValue.Length;
            t.onApply = (tw, f) =>
            {
                string end = tw.endValue, start = tw.startValue;
                int n = f >= 1 ? end.Length : (int)Math.Round(end.Length * Math.Max(0, f));
                StringBuilder sb = new StringBuilder(end.Substring(0, n));
                if (scrambleMode != ScrambleMode.None)
                {
                    for (int i = n; i < end.Length; i++)
                    {
                        sb.Append(pool[UnityEngine.Random.Range(0, pool.Length)]);
                    }
                }
                else if (start.Length > n)
                {
                    sb.Append(start.Substring(n));
                }
                tw.setter(sb.ToString());
            };
            return DOTweenComponent.Add(t);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenComponent.ForTarget(target, t => t.Kill(complete));
        }

        public static int DOPause(this Component target)
        {
            return DOTweenComponent.ForTarget(target, t => t.isPlaying = false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTweenComponent.ForTarget(target, t => t.Play());
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTweenComponent.ForTarget(target, t => t.Complete());
        }
    }
}
