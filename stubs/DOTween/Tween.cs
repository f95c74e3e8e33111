// Stand-in for DOTween (DG.Tweening): tweens, their settings and control. Tweens run on the game clock:
// a hidden driver object advances them each frame by Time.deltaTime. Eases are Linear, OutSine and OutQuad
// (DOTween's default); targets that were destroyed stop their tweens, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear,
        OutSine,
        OutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum LogBehaviour
    {
        Verbose,
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class DOTween : IDOTweenInit
    {
        private static readonly DOTween _settings = new DOTween();

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            TweenDriver.Ensure();
            return _settings;
        }

        // Tweens are made as they are needed, so there is nothing to set aside.
        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            return this;
        }
    }

    public abstract class Tween
    {
        internal readonly object target;
        internal readonly float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal float lookAhead;
        internal bool active = true;

        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;
        private float _elapsed;

        // begin reads the start value when the tween first runs and gives back the setter of the
        // eased position (0 = start, 1 = end).
        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            _begin = begin;
            TweenDriver.Add(this);
        }

        internal bool TargetDestroyed
        {
            get
            {
                var unityObject = target as UnityEngine.Object;
                return unityObject is not null && unityObject == null;
            }
        }

        internal void Step(float deltaTime)
        {
            if (TargetDestroyed)
            {
                active = false;
                return;
            }
            if (_apply == null)
            {
                _apply = _begin();
            }
            _elapsed += deltaTime;
            if (loops >= 0 && _elapsed >= duration * loops)
            {
                Complete();
                return;
            }
            float position = 1f;
            if (duration > 0f)
            {
                float cycles = _elapsed / duration;
                int loop = (int)cycles;
                position = cycles - loop;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    position = 1f - position;
                }
            }
            _apply(Evaluate(position));
        }

        internal void Complete()
        {
            if (!active)
            {
                return;
            }
            if (_apply == null)
            {
                _apply = _begin();
            }
            // A yoyo that ran an even number of times ends where it started.
            _apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> begin)
            : base(target, duration, begin)
        {
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => f => onVirtualUpdate(from + (to - from) * f));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // A path tween turns its target to look at the point lookAhead (a share of the path) further on.
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            t.lookAhead = lookAhead;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete sets the end value and calls OnComplete before the tween stops.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
            {
                t.Complete();
            }
            t.active = false;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(t);
        }

        private class WaitForTween : CustomYieldInstruction
        {
            private readonly Tween _tween;

            public WaitForTween(Tween tween)
            {
                _tween = tween;
            }

            public override bool keepWaiting
            {
                get { return _tween.active; }
            }
        }
    }

    /// <summary>
    /// Hidden object that advances the running tweens each frame.
    /// </summary>
    internal class TweenDriver : MonoBehaviour
    {
        private static TweenDriver _instance;
        private static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Ensure()
        {
            if (_instance == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TweenDriver>();
            }
        }

        internal static void Add(Tween tween)
        {
            Ensure();
            _tweens.Add(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.active && tween.target == target)
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    // Safe mode: a failing tween stops and the others go on.
                    tween.active = false;
                    Debug.LogWarning("DOTween: a tween stopped on an error: " + e);
                }
            }
            _tweens.RemoveAll(t => !t.active);
        }
    }
}
