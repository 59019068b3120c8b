// Stand-in for DOTween (Demigiant): Tween / Tweener / TweenerCore, advanced each frame by DOTweenComponent.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object target;
        public TweenCallback onComplete, onUpdate, onStart, onStepComplete;
        public TweenCallback<int> onWaypointChange;
        internal float duration, delay, delayLeft, position;
        internal int loops = 1, completedLoops, lastWaypoint = -1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal UpdateType updateType;
        internal bool isSpeedBased, isIndependentUpdate, autoKill = true, isPlaying = true, active = true, started, isComplete;

        internal abstract float Startup();
        internal abstract void Apply(float easedPosition);

        /// <summary>
        /// Step uses dt exactly as passed, because the stub Tween has no per-tween timeScale field,
        /// whereas DOTween multiplies each tween's own timeScale into its frame time.
        /// </summary>
        internal void Step(float dt)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0)
                {
                    return;
                }
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!EnsureStarted())
            {
                return;
            }
            position += dt;
            while (duration <= 0 || position >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Finish();
                    return;
                }
                position = duration > 0 ? position - duration : 0;
                lastWaypoint = -1;
                onStepComplete?.Invoke();
                if (!active || !isPlaying)
                {
                    return;
                }
            }
            Render(position, completedLoops);
            onUpdate?.Invoke();
        }

        private bool EnsureStarted()
        {
            if (!started)
            {
                started = true;
                float distance = Startup();
                if (isSpeedBased)
                {
                    duration = duration > 0 ? distance / duration : 0;
                }
                if (loops < 0 && duration <= 0)
                {
                    loops = 1;
                }
                onStart?.Invoke();
            }
            return active;
        }

        private void Render(float at, int loopIndex)
        {
            float t = duration > 0 ? Math.Min(1, at / duration) : 1;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                t = 1 - t;
            }
            Apply(EaseCurves.Evaluate(easeType, t));
        }

        private void Finish()
        {
            position = duration;
            Render(duration, Math.Max(1, loops) - 1);
            isComplete = true;
            isPlaying = false;
            onUpdate?.Invoke();
            onStepComplete?.Invoke();
            onComplete?.Invoke();
            if (autoKill && active && isComplete)
            {
                Kill();
            }
        }

        public void Complete()
        {
            if (!active || isComplete || loops < 0 || !EnsureStarted())
            {
                return;
            }
            completedLoops = loops;
            Finish();
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete();
                if (!active)
                {
                    return;
                }
            }
            active = false;
            isPlaying = false;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active)
            {
                return;
            }
            if (started)
            {
                Render(0, 0);
            }
            position = 0;
            completedLoops = 0;
            lastWaypoint = -1;
            isComplete = false;
            isPlaying = false;
            delayLeft = includeDelay ? delay : 0;
        }

        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!active)
            {
                return;
            }
            if (changeDelayTo >= 0)
            {
                delay = changeDelayTo;
            }
            Rewind(includeDelay);
            isPlaying = true;
        }

    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        internal Func<T1> getter;
        internal Action<T1> setter;
        internal Func<TweenerCore<T1, T2, TPlugOptions>, float> onStartup;
        internal Action<TweenerCore<T1, T2, TPlugOptions>, float> onApply;

        internal override float Startup()
        {
            startValue = getter();
            return onStartup == null ? 0 : onStartup(this);
        }

        internal override void Apply(float easedPosition)
        {
            onApply(this, easedPosition);
        }
    }
}
