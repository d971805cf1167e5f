// Stand-in for DOTween (DG.Tweening): a small tween engine (tweens, sequences, loops, eases) on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, WorldAxisAdd }

    public enum UpdateType { Normal }

    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t, MidpointRounding.AwayFromZero),
                o => Convert.ToInt32(o));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(null, () => getter(), v => setter(v), endValue, duration,
                TweenMath.Lerp, TweenMath.ToFloat);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    /// <summary>Base of tweens and sequences. A root tween is run by the manager each frame; a nested one by its sequence.</summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;      // null for DOTween.To; the tween stops when a set target is destroyed
        internal bool hadTarget;
        internal float duration;                 // one loop
        internal int loops = 1;                  // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool unscaled;
        internal TweenCallback onComplete;
        internal bool paused;
        internal bool killed;
        internal bool completeFired;
        internal Sequence parent;

        internal float position;                 // elapsed time over all loops, as last rendered
        internal bool rendered;
        private double clock;                    // time run so far as a root tween

        internal Tween(UnityEngine.Object target, float duration, Ease ease)
        {
            this.target = target;
            hadTarget = !ReferenceEquals(target, null);
            this.duration = Math.Max(0f, duration);
            this.ease = ease;
            TweenManager.Add(this);
        }

        internal int LoopCount { get { return loops < 0 && parent != null ? 1 : loops; } }

        internal bool Infinite { get { return LoopCount < 0; } }

        internal float FullDuration { get { return Infinite ? float.PositiveInfinity : duration * Math.Max(1, LoopCount); } }

        internal virtual bool TargetGone()
        {
            return hadTarget && target == null;
        }

        /// <summary>Drawn at fraction f (0..1) of one loop, already mirrored for Yoyo, before easing.</summary>
        internal abstract void RenderFraction(float f);

        /// <summary>Moves the tween to an elapsed time over all its loops.</summary>
        internal void GoTo(float total)
        {
            float full = FullDuration;
            if (total < 0f) total = 0f;
            if (total > full) total = full;

            if (duration <= 0f)
            {
                RenderLoop(0, 1f);
            }
            else if (!rendered || total < position)
            {
                int loop; float local;
                Split(total, out loop, out local);
                RenderLoop(loop, local);
            }
            else
            {
                int fromLoop, toLoop; float fromLocal, toLocal;
                Split(position, out fromLoop, out fromLocal);
                Split(total, out toLoop, out toLocal);
                if (toLoop > fromLoop)
                {
                    // Finish the loop being played, then start the following ones.
                    RenderLoop(fromLoop, duration);
                    int first = Math.Max(fromLoop + 1, toLoop - 1);
                    for (int k = first; k <= toLoop; k++)
                    {
                        if (loopType == LoopType.Restart) RenderLoop(k, 0f);
                        RenderLoop(k, k < toLoop ? duration : toLocal);
                    }
                }
                else
                {
                    RenderLoop(toLoop, toLocal);
                }
            }

            bool reachedEnd = !Infinite && total >= full;
            if (reachedEnd && !completeFired && parent != null)
            {
                completeFired = true;
                TweenManager.Fire(onComplete);
            }
            else if (!reachedEnd)
            {
                completeFired = false;
            }
            position = total;
            rendered = true;
        }

        private void Split(float total, out int loop, out float local)
        {
            if (!Infinite && total >= FullDuration)
            {
                loop = Math.Max(1, LoopCount) - 1;
                local = duration;
                return;
            }
            loop = (int)Math.Floor(total / duration);
            local = total - loop * duration;
            if (local < 0f) local = 0f;
            if (local > duration) local = duration;
        }

        private void RenderLoop(int loop, float local)
        {
            float f = duration <= 0f ? 1f : local / duration;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) f = 1f - f;
            RenderFraction(f);
        }

        /// <summary>One frame of a root tween.</summary>
        internal void Advance(float dt)
        {
            if (TargetGone()) { killed = true; return; }
            clock += Math.Max(0f, dt);
            float next = (float)clock;
            // A tween of n frames' length ends on its n-th frame despite float rounding.
            if (!Infinite && next >= FullDuration - 1e-5f) next = FullDuration;
            try
            {
                GoTo(next);
            }
            catch (Exception e)
            {
                // As DOTween's safe mode does: a tween that fails (e.g. its target is gone) is killed.
                killed = true;
                UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error in its update: " + e.Message);
                return;
            }
            if (!Infinite && next >= FullDuration)
            {
                killed = true;
                TweenManager.Fire(onComplete);
            }
        }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration, Ease.OutQuad) { }

        /// <summary>Sets the value the tween starts from (instead of the value read when it first runs);
        /// a non-negative newDuration also changes its duration.</summary>
        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            if (killed) return this;
            SetStart(newStartValue);
            if (newDuration >= 0f) duration = newDuration;
            return this;
        }

        internal abstract void SetStart(object value);
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<object, T> convert;
        private readonly Func<T, T> relativeEnd;   // for relative tweens: end computed from the start
        private readonly T endValue;
        private T start, end;
        private bool startSet, startedUp;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<object, T> convert, Func<T, T> relativeEnd = null)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.convert = convert;
            this.relativeEnd = relativeEnd;
        }

        internal override void SetStart(object value)
        {
            start = convert(value);
            startSet = true;
            if (startedUp && relativeEnd != null) end = relativeEnd(start);
        }

        internal override void RenderFraction(float f)
        {
            if (!startedUp)
            {
                startedUp = true;
                if (!startSet) start = getter();
                end = relativeEnd != null ? relativeEnd(start) : endValue;
            }
            setter(lerp(start, end, TweenMath.Ease(ease, f)));
        }
    }

    /// <summary>Tweens placed on a time line and played as one.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public Tween tween;
            public float start;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastStart;
        private float lastTime;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        /// <summary>Adds a tween after everything already in the sequence.</summary>
        public Sequence Append(Tween t)
        {
            Add(t, ComputeDuration());
            return this;
        }

        /// <summary>Adds a tween that starts with the last added one.</summary>
        public Sequence Join(Tween t)
        {
            Add(t, lastStart);
            return this;
        }

        private void Add(Tween t, float at)
        {
            if (t == null || t.killed || t.parent != null || ReferenceEquals(t, this)) return;
            t.parent = this;
            TweenManager.Remove(t);
            entries.Add(new Entry { tween = t, start = at });
            lastStart = at;
            duration = ComputeDuration();
        }

        private float ComputeDuration()
        {
            float d = 0f;
            foreach (Entry e in entries) d = Math.Max(d, e.start + e.tween.FullDuration);
            return d;
        }

        internal override bool TargetGone()
        {
            foreach (Entry e in entries)
                if (e.tween.TargetGone()) return true;
            return false;
        }

        internal override void RenderFraction(float f)
        {
            duration = ComputeDuration();
            float time = TweenMath.Ease(ease, f) * duration;
            bool forward = !rendered || time >= lastTime;
            lastTime = time;
            if (forward)
            {
                for (int i = 0; i < entries.Count; i++) RenderEntry(entries[i], time);
            }
            else
            {
                for (int i = entries.Count - 1; i >= 0; i--) RenderEntry(entries[i], time);
            }
        }

        private static void RenderEntry(Entry e, float time)
        {
            // A nested tween first runs (and reads its start value) when the sequence reaches it;
            // before its start it is only rewound, once, so an earlier tween of the same value wins.
            if (time < e.start && (!e.tween.rendered || e.tween.position <= 0f)) return;
            e.tween.GoTo(time - e.start);
        }
    }

    internal static class TweenMath
    {
        public static float Ease(Ease ease, float f)
        {
            if (f <= 0f) return 0f;
            if (f >= 1f) return 1f;
            switch (ease)
            {
                case DG.Tweening.Ease.Linear: return f;
                default: return f * (2f - f);   // OutQuad, DOTween's default
            }
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static float ToFloat(object o)
        {
            return Convert.ToSingle(o);
        }
    }

    /// <summary>Runs the root tweens once a frame on the engine stand-in's tick.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> active = new List<Tween>();

        static TweenManager()
        {
            UnityEngine.Host.Tick += Update;
            UnityEngine.Host.WorldReset += Clear;
        }

        public static void Add(Tween t)
        {
            active.Add(t);
        }

        public static void Remove(Tween t)
        {
            active.Remove(t);
        }

        private static void Clear()
        {
            foreach (Tween t in active) t.killed = true;
            active.Clear();
        }

        private static void Update()
        {
            // Tweens made during this pass (e.g. in an OnComplete) first run on the next tick.
            Tween[] snapshot = active.ToArray();
            float scaled = UnityEngine.Time.deltaTime;
            float unscaled = UnityEngine.Time.unscaledDeltaTime;
            foreach (Tween t in snapshot)
            {
                if (t.killed || t.paused || t.parent != null) continue;
                t.Advance(t.unscaled ? unscaled : scaled);
            }
            active.RemoveAll(t => t.killed || t.parent != null);
        }

        public static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode logs an error in a callback and goes on.
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
