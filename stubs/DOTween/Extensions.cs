// Stand-in for DOTween's extension methods (DG.Tweening): tween settings and the Transform, Image and Text shortcuts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && !t.killed) t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            // updateType is ignored in this stub, while DOTween uses it to choose the loop
            // (normal, late, fixed or manual) in which the tween updates.
            return SetUpdate(t, isIndependentUpdate);
        }

        /// <summary>loops = -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.killed) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && !t.killed) t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && !t.killed) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed) t.paused = true;
            return t;
        }

        /// <summary>Stops the tween where it is; its OnComplete does not run.</summary>
        public static void Kill(this Tween t)
        {
            // This stub has no Kill(complete) overload; DOTween's Kill(true) completes the tween
            // before killing it.
            if (t != null) t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3>(target, () => target.position,
                v => target.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v,
                endValue, duration, LerpVector, ToVector);
        }

        /// <summary>Moves by a world offset, added frame by frame, so it blends with other moves of the same transform.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 applied = new Vector3(0f, 0f, 0f);
            return new TweenerCore<Vector3>(target, () => new Vector3(0f, 0f, 0f),
                v => { target.position = target.position + (v - applied); applied = v; },
                byValue, duration, LerpVector, ToVector, s => s + byValue);
        }

        /// <summary>Fast: to the given Euler angles the short way. WorldAxisAdd: adds the angles to the current rotation.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.WorldAxisAdd)
            {
                return new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                    endValue, duration, LerpVector, ToVector, s => s + endValue);
            }
            return new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration, LerpAngles, ToVector);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, LerpVector, ToVector);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.localScale.x,
                v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; },
                endValue, duration, TweenMath.Lerp, TweenMath.ToFloat);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.localScale.y,
                v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; },
                endValue, duration, TweenMath.Lerp, TweenMath.ToFloat);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        private static Tweener Fade(Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; },
                endValue, duration, TweenMath.Lerp, TweenMath.ToFloat);
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        private static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + ShortAngle(a.x, b.x) * t, a.y + ShortAngle(a.y, b.y) * t, a.z + ShortAngle(a.z, b.z) * t);
        }

        private static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            else if (d <= -180f) d += 360f;
            return d;
        }

        private static Vector3 ToVector(object o)
        {
            if (o is Vector3) return (Vector3)o;
            if (o is Vector2) { Vector2 v = (Vector2)o; return new Vector3(v.x, v.y, 0f); }
            float f = Convert.ToSingle(o);
            return new Vector3(f, f, f);
        }
    }
}
