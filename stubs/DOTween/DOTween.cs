// Stand-in for the DOTween library: tweens on scaled or unscaled time, advanced every frame by a hidden object.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { InOutSine, OutQuad, InCirc }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public class Tween
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal int born;
        internal bool unscaled, speedBased, started, complete, killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Func<float> start;
        internal Action<float> apply;

        internal bool Alive => !killed && !complete && (target is null || target != null);

        internal bool Advance()
        {
            if (!Alive) return false;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return true;
            if (!started)
            {
                started = true;
                float distance = start();
                if (speedBased) duration = distance / duration;
            }
            float p = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            apply(ease switch
            {
                Ease.InOutSine => (1 - MathF.Cos(MathF.PI * p)) / 2,
                Ease.InCirc => 1 - MathF.Sqrt(1 - p * p),
                _ => 1 - (1 - p) * (1 - p)
            });
            if (p < 1) return true;
            complete = true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject host;

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToArray())
                    if (t.born != Time.frameCount && !t.Advance()) tweens.Remove(t);
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Float(null, getter, setter, endValue, duration);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Float(null, () => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);

        internal static Tweener Float(Object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
        {
            float from = 0;
            return Add(target, duration, () => Math.Abs(end - (from = get())), e => set(from + (end - from) * e));
        }

        internal static Tweener Vector(Object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
        {
            Vector3 from = default;
            return Add(target, duration, () => MathF.Sqrt((end - (from = get())).sqrMagnitude), e => set(Vector3.Lerp(from, end, e)));
        }

        internal static Tweener Add(Object target, float duration, Func<float> start, Action<float> apply)
        {
            if (host == null)
            {
                foreach (var t in tweens) t.killed = true;
                tweens.Clear();
                host = new GameObject("[DOTween]", typeof(Runner));
                Object.DontDestroyOnLoad(host);
            }
            var tween = new Tweener { target = target, duration = duration, start = start, apply = apply, born = Time.frameCount };
            tweens.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Vector(target, () => target.position, v => target.position = v, endValue, duration);

        /// <summary>
        /// The snapping argument is ignored in this stub, whereas DOTween rounds the tweened value
        /// to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            DOTween.Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);

        /// <summary>
        /// This stub makes one sine-shaped bump out and back and ignores vibrato and elasticity.
        /// DOTween instead oscillates the scale, using vibrato and elasticity.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = default;
            return DOTween.Add(target, duration, () => { from = target.localScale; return 0; },
                e => target.localScale = from + punch * (e < 1 ? MathF.Sin(MathF.PI * e) : 0));
        }

        /// <summary>
        /// This stub moves along straight segments from the current position through each point and
        /// ignores pathType, pathMode and resolution. DOTween follows a curved Catmull-Rom path
        /// when asked for one.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            var points = new Vector3[path.Length + 1];
            Array.Copy(path, 0, points, 1, path.Length);
            float length = 0;
            return DOTween.Add(target, duration, () =>
            {
                points[0] = target.position;
                for (int i = 1; i < points.Length; i++) length += MathF.Sqrt((points[i] - points[i - 1]).sqrMagnitude);
                return length;
            }, e =>
            {
                float d = e * length;
                for (int i = 1; i < points.Length && e < 1; i++)
                {
                    float s = MathF.Sqrt((points[i] - points[i - 1]).sqrMagnitude);
                    if (d < s) { target.position = Vector3.Lerp(points[i - 1], points[i], d / s); return; }
                    d -= s;
                }
                target.position = points[points.Length - 1];
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => t.Alive;
        public static void Kill(this Tween t) => t.killed = true;
        public static YieldInstruction WaitForCompletion(this Tween t) => new Wait { tween = t };

        class Wait : YieldInstruction, IEnumerator
        {
            internal Tween tween;
            public object Current => null;
            public bool MoveNext() => tween.Alive;
            public void Reset() { }
        }
    }
}
