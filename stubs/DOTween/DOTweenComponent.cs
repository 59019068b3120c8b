// Stand-in for DOTween (Demigiant): the hidden persistent object whose Update / LateUpdate advance every live tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            Advance(false);
        }

        void LateUpdate()
        {
            Advance(true);
        }

        private static void Advance(bool late)
        {
            foreach (Tween t in tweens.ToArray())
            {
                // Fixed and Manual tweens step in Update here; DOTween steps them in FixedUpdate,
                // or only on ManualUpdate.
                if (!t.active || (t.updateType == UpdateType.Late) != late)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Step(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    action(t);
                    count++;
                }
            }
            return count;
        }
    }
}
